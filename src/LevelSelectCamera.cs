using UnityEngine;

/// <summary>
/// Tilting the device shifts the camera around m_cameraPosition while it keeps looking at
/// m_cameraLookAt.
/// </summary>
public class LevelSelectCamera : MonoBehaviour
{
	public float m_speed								 = 10f;
	public Vector2 m_mouseNatDelta 						 = new Vector2(4f, 4f);
	public float m_desktopNatDamping 					 = 2f;
	
	public Vector3 m_cameraPosition;
	public Vector3 m_cameraLookAt;
	
	public Vector3 m_currentPosition;

	void Start ()
	{
	}

	void Update () 
	{
		Vector3 targetPosition = m_cameraPosition;	

		// Device y tilt moves x and device x tilt moves y, each scaled by the other axis of
		// m_mouseNatDelta.
		targetPosition.x += (Input.acceleration.y * m_mouseNatDelta.y);
		targetPosition.y += Input.acceleration.x * m_mouseNatDelta.x;

		m_currentPosition = Vector3.Lerp(m_currentPosition, 
		                                 targetPosition,
		                                 Time.deltaTime * m_speed);
		
		transform.position = m_currentPosition;
		transform.LookAt(m_cameraLookAt);

	}
}
