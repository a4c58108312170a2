/*
 * Moves the object along a fixed direction at a frame-rate independent constant speed.
 */
using UnityEngine;

public class ConstMover : MonoBehaviour {

    public Vector3 m_direction;
    public float m_speed;

	private void Start () {
	
	}
	
	private void Update () {
        transform.position += m_direction * m_speed * Time.deltaTime;
	}
}
