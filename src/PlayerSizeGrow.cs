/*
 * When the player collides, eases the player's diameter toward m_targetSize, or toward 1 when
 * m_toDefaultSize is set. It snaps to the target once within 0.05. Each resize also starts the
 * PlayerColorCycling that Start looks up on this object; the collision path calls it without a
 * null check, so one must be attached.
 */
using UnityEngine;

public class PlayerSizeGrow : GameComponent {
	
	private const float m_speed = 6.0f;
	
	public float m_targetSize;
	
	public bool m_toDefaultSize;
	
	private bool m_active;
	
	private float m_currentTargetSize;
	
	private PlayerColorCycling m_colorCycling;
	
	// Use this for initialization
	void Start () {
		m_colorCycling = gameObject.GetComponent<PlayerColorCycling>();
	}
	
	private void OnCollisionEnter(Collision _c)
	{
		if (_c.gameObject.tag == "Player")
		{
			// Hits are ignored while a resize runs, so the target is not replaced midway.
			if (m_active) return;
			
			if (m_toDefaultSize)
			{
				m_currentTargetSize = 1.0f;
			}
			else
			{
				m_currentTargetSize = m_targetSize;
			}
			
			// If the player is already exactly at the target size, there is no resize and no color
			// cycling.
			if (GPlayer.PlayerController.GetDiameter() == m_currentTargetSize) return;
			
			m_active = true;
			m_colorCycling.StartCycling();
		}
	}
	
	private	void Update()
	{
		if (m_active)
		{
			// The factor is deltaTime * 6, about 0.1 at 60 fps, so each frame covers 10% of the
			// remaining gap.
			float currentSize = 	Mathf.Lerp(	GPlayer.PlayerController.GetDiameter(), 
												m_currentTargetSize, 
												Time.deltaTime * m_speed);
			
			GPlayer.PlayerController.SetDiameter(currentSize);
			
			if (Mathf.Abs(currentSize - m_currentTargetSize) < 0.05f)
			{
				GPlayer.PlayerController.SetDiameter(m_currentTargetSize);
				m_active = false;
			}
		}
	}
}
