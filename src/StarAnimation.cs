/*
 * Keeps m_star at its starting offset from this object, bobbing it vertically by a sine of
 * amplitude height and spinning it about the up axis at speed.
 */
using UnityEngine;

public class StarAnimation : MonoBehaviour {
	
	public Transform	m_star;
	public Vector3		m_offs;
	public float		speed = 3.0f;
	public float		height = 0.5f;
	
	// Use this for initialization
	void Start ()
	{
		m_offs = m_star.transform.position - transform.position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3 newPos = transform.position + m_offs;
		// The bob runs at speed * 2 radians per second.
		newPos.y += Mathf.Sin(Time.time * speed * 2) * height;
		m_star.transform.position = newPos;
		m_star.transform.RotateAround(Vector3.up, Time.deltaTime * speed);
	}
}
