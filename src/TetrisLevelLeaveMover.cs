/*
 * After the player enters the trigger and m_delay real-time seconds pass, moves the center of
 * m_levelLeaveDetector's bounds by m_movement per second. Start records the original center and
 * subscribes to level resets; a reset restores the center and re-arms the trigger. OnDisable also
 * restores the center if the sequence had started, and OnDestroy unsubscribes.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TetrisLevelLeaveMover : GameComponent {
	
	public LevelLeaveDetector 	m_levelLeaveDetector;
	
	public float				m_delay;
	
	public Vector3				m_movement;
	
	private Vector3				m_originalCenter;
	
	private bool				m_triggered;
	
	private bool				m_entered;
	
	private float				m_startTime;
	
	// Use this for initialization
	void Start () {
		GLogic.OnResetLevelEvent += OnLevelReset;
		// This is captured once, and every restore returns to it.
		m_originalCenter = m_levelLeaveDetector.m_bounds.center;
	}
	
	// Update is called once per frame
	void Update () {
		if (m_triggered)
		{
			// The drift has no end while triggered, e.g. an m_movement of (0, -1, 0) lowers the
			// bounds one unit per second until a reset.
			m_levelLeaveDetector.m_bounds.center += Time.deltaTime * m_movement;
		}
		
		if (m_entered && Time.realtimeSinceStartup - m_startTime > m_delay)
		{
			m_triggered = true;
			m_entered 	= false;
		}
	}
	
	void OnDestroy()
	{
		// Skips the unsubscribe when the game instance or its logic is already gone.
		if (Game.instance != null && GLogic != null)
		{
			GLogic.OnResetLevelEvent -= OnLevelReset;
		}
	}
	
	void OnDisable()
	{
		if (Game.instance != null && GLogic != null)
		{
			if (m_entered || m_triggered)
				m_levelLeaveDetector.m_bounds.center = m_originalCenter;
		}
	}
	
	void OnLevelReset()
	{
		m_triggered = false;
		m_entered = false;
		m_levelLeaveDetector.m_bounds.center = m_originalCenter;
	}
	
	void StartTimeOut()
	{
		m_startTime = Time.realtimeSinceStartup;
		m_entered = true;
	}

	void OnTriggerEnter(Collider _other)
	{
		
		if (_other.gameObject.tag == "Player")
		{
			// The trigger is one-shot until OnLevelReset clears both flags.
			if (m_triggered || m_entered) return;
			
			Debug.Log ("Trigger Entered");
			StartTimeOut();

		}
	}
}
