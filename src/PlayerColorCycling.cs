/*
 * Cycles the player's color through the material indices at m_speed steps per second. It starts
 * from StartCycling, or from a collision with the player when m_onCollision is set. Manual color
 * changes are blocked during the cycle. After the index passes m_rounds full passes, StopCycling
 * restores the original color and unblocks color changes.
 */
using UnityEngine;

public class PlayerColorCycling : GameComponent {
	
	private const int m_rounds = 2;
	
	private const float m_speed = 16.0f;
	
	private bool m_running = false;
	
	private int playerColorIdx;
	
	private int currentColorIdx;
	
	private float m_runningTime;
	
	public bool m_onCollision = false;
		
	private void Start()
	{
		 
	}
	
	private void Update()
	{
		if (m_running == true)
		{
			m_runningTime += Time.deltaTime * m_speed;

			// m_runningTime starts at the player's index and rises by 16 per second. Each time its
			// floor passes currentColorIdx, the index advances by one, at most one step per frame.
			if (Mathf.FloorToInt(m_runningTime) > currentColorIdx)
			{
				++currentColorIdx;
				GPlayer.SetColor(currentColorIdx % MaterialProvider.kMaterialCount);
			}
			
			// This uses integer division, so cycling stops once currentColorIdx reaches (m_rounds
			// + 1) * kMaterialCount.
			if (currentColorIdx / MaterialProvider.kMaterialCount > m_rounds)
			{
				StopCycling();
			}	
		}
	}
	
	private void OnCollisionEnter(Collision _c)
	{
		if (m_onCollision == false) return;
		
		if (_c.gameObject.tag == "Player")
		{
			StartCycling();
		}
	}
	
	private void StopCycling()
	{	
		GPlayer.SetColor(playerColorIdx);
		GPlayer.SetCanChangeColor(true);
		Debug.Log ("Stopping Cycling");
		m_running = false;
	}
	
	public void StartCycling()
	{
		// Without this guard, a second start would capture a mid-cycle color as the one to
		// restore.
		if (m_running) return;
		m_running = true;
		playerColorIdx = GPlayer.CurrentPlayerColor;
		currentColorIdx = playerColorIdx;
		m_runningTime = playerColorIdx;
		GPlayer.SetCanChangeColor(false);
		Debug.Log ("Starting Cycling");
	}
}
