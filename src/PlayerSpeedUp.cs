/*
 * A trigger zone: when the player enters it moving within 90 degrees of m_direction, the player is
 * pushed along its own current heading for m_duration seconds. Each frame adds m_acceleration *
 * deltaTime of velocity. Gizmos draw the box and m_direction.
 */
using UnityEngine;

public class PlayerSpeedUp : GameComponent {
	
	private bool m_active = false;
	
	private float m_activeTime;
	
	public float m_acceleration = 5.0f;
	
	public Vector3 m_direction = Vector3.right;
	
	public float m_duration = 1.0f;
	
	private void Start () 
	{
		collider.isTrigger = true;
	}

	private void Update () 
	{
		if (m_active)
		{
			// The push follows the normalized current velocity, not m_direction. VelocityChange
			// ignores mass, so with the defaults the speed rises by about 5 over the one second.
			GPlayer.PlayerController.rigidbody.AddForce(Vector3.Normalize(GPlayer.PlayerController.rigidbody.velocity) * m_acceleration * Time.deltaTime, ForceMode.VelocityChange); 
		
			if (Time.time - m_activeTime > m_duration)
			{
				m_active = false;
			}
		}
	}
	
	private void OnTriggerEnter(Collider _c)
	{
		// An angle below 90 degrees means the velocity has a positive component along m_direction;
		// entering against it does nothing.
		if (_c.gameObject.tag == "Player" && Vector3.Angle(GPlayer.PlayerController.rigidbody.velocity, m_direction) < 90.0f)
		{
			Debug.Log ("accelerate");
			m_active = true;
			m_activeTime = Time.time;
		}
	}
	
	BoxCollider bCollider
	{
		get
		{
			return collider as BoxCollider;
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;
		Gizmos.DrawCube(transform.position + bCollider.center, bCollider.size);
		Gizmos.color = Color.black;
		Gizmos.DrawLine(transform.position, transform.position + m_direction);
	}
}
