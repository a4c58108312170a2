/*
 * Each physics step, spins the attached rigidbody by a torque scaled by a fresh random factor and
 * forces its velocity to a fixed vector.
 */
using UnityEngine;

public class AVelocityRigidbody : MonoBehaviour {

	public Vector3 m_angularVelocity = Vector3.one;
	public Vector3 m_velocity = Vector3.down;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void FixedUpdate () 
	{
		rigidbody.AddTorque(m_angularVelocity * Random.value);
		rigidbody.velocity = m_velocity;
	}
}
