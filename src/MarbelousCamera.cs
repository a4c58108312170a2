using UnityEngine;

/// <summary>
/// Follows the player with damped position and look, clamping yaw to 170..190 and pitch to 5..25
/// degrees.
/// </summary>
public class MarbelousCamera : GameComponent
{	
    public Transform m_playerTransform;
	public Vector3 m_CameraOffset;
	public float m_damping;
	
	public bool m_run;

	void Start ()
    {
	}

	void Update ()
    {
        if(!m_run)
            return;

		if(m_playerTransform != null)
		{			
            transform.position = Vector3.Lerp(transform.position,
                                              m_playerTransform.position + m_CameraOffset,
                                              Time.deltaTime * m_damping);

			Quaternion desiredRotation = Quaternion.LookRotation(m_playerTransform.position + GCamera.cameraTargetOffset - transform.position);
			desiredRotation = Quaternion.Slerp(transform.rotation,
					                           desiredRotation,
		                                       Time.deltaTime * m_damping);
											   
			Vector3 rot = desiredRotation.eulerAngles;
			// Clamping the Euler angles keeps the camera behind the player even when the slerp
			// would turn further.
			rot.y = Mathf.Clamp(rot.y, 170f, 190f);
			rot.x = Mathf.Clamp(rot.x, 5f, 25f);
			
			transform.rotation = Quaternion.Euler(rot);			
		}
		
		// The distance takes effect next frame, since the position above used the old offset.
		m_CameraOffset.z = GCamera.cameraDistance;
	}
}
