using UnityEngine;

public class LookAtTarget : MonoBehaviour
{
	public Transform m_target;
	public Vector3 m_anglesOffset;
	
	void Start ()
	{
	
	}

	/// <summary>
	/// Rotate runs after LookAt, so the offset is relative to the facing direction.
	/// </summary>
	void Update ()
	{
		transform.LookAt(m_target);
		transform.Rotate(m_anglesOffset);
	}
}
