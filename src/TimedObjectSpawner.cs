using UnityEngine;

/// <summary>
/// After m_timeOffset seconds spawns one random prefab from m_objects with a physics body, start
/// velocity and 5 second lifetime, then removes itself.
/// </summary>
public class TimedObjectSpawner : MonoBehaviour
{
	public float m_timeOffset;
	public Transform[] m_objects;
	public Vector3 m_rotation;
	public Vector3 m_scale = Vector3.one * 0.2f;
	public bool m_randomizeRotation = true;
	public Vector3 m_velocity = Vector3.down * 90f;

	private float m_startTime;

	void Start ()
	{
		// The random rotation is chosen once in Start, not per spawn.
		if(m_randomizeRotation)
		{
			m_rotation.x = 360f * Random.value;
			m_rotation.y = 360f * Random.value;
			m_rotation.z = 360f * Random.value;
		}
		m_startTime = Time.time;
	}
	
	void Update ()
	{
		if(Time.time - m_startTime > m_timeOffset)
		{
			// An empty array always fails here.
			Transform instance = Instantiate(m_objects[Random.Range(0, m_objects.Length)]) as Transform;
			instance.rotation = Quaternion.Euler(m_rotation);
			instance.position = transform.position;
			instance.localScale = m_scale;

			instance.gameObject.AddComponent<Rigidbody>();
			AVelocityRigidbody velocity = instance.gameObject.AddComponent<AVelocityRigidbody>();
			velocity.m_velocity = m_velocity;
			velocity.m_angularVelocity = new Vector3(Random.value, Random.value, Random.value);

			TimedAutoDestroy destroy = instance.gameObject.AddComponent<TimedAutoDestroy>();
			destroy.m_timeToLive = 5f;

			Destroy(this);
		}
	}
}
