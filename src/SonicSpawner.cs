/*
 * Every m_spawnFrequency seconds, instantiates m_spawnObject at this position as a child of this
 * object. A rigidbody on the copy, if present, gets the configured angular velocity, a launch
 * velocity of m_spawnDirection * m_spawnTension and the gravity setting. A TimedAutoDestroy
 * removes the copy after m_spawnTTL seconds.
 */
using UnityEngine;

public class SonicSpawner : GameComponent {
	
	public Vector3 m_spawnDirection;
	
	public float m_spawnTension;
	
	public bool m_spawnUseGravity = true;
	
	public Transform m_spawnObject;
	
	public Vector3 m_initialAngularVelocity;
	
	public float m_spawnFrequency;
	
	public float m_spawnTTL;
	
	private float	m_lastSpawnTime;
	
	private void Start () 
	{
	}

	private void Update () 
	{
	  	if (m_lastSpawnTime + m_spawnFrequency < Time.time)
		{
			m_lastSpawnTime = Time.time;
			
			Transform t2 = Instantiate(m_spawnObject) as Transform;
			t2.parent = transform;
			t2.position = transform.position;
			t2.rotation = Quaternion.identity;
			
			if (t2.rigidbody != null)
			{
				t2.rigidbody.angularVelocity = m_initialAngularVelocity;
				// m_spawnDirection is not normalized, so its length scales the speed, e.g. (0, 2,
				// 0) with tension 3 gives 6.
				t2.rigidbody.velocity = m_spawnDirection * m_spawnTension;
				t2.rigidbody.useGravity = m_spawnUseGravity;
			}
			
			// other settings
			TimedAutoDestroy t = t2.gameObject.AddComponent<TimedAutoDestroy>();
			// This is set before the added component's Start runs; that Start reads m_timeToLive
			// and starts the countdown.
			t.m_timeToLive = m_spawnTTL;
		}
	}

}
