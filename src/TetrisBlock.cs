/*
 * When the player enters the trigger, waits m_delay seconds of real time, then moves the
 * m_TestrisBlock rigidbody from m_startPosition to m_endPosition along m_curve at m_speed. The
 * movement is applied with MovePosition in each physics step. In play mode it also attaches a
 * TetrisBlockPlayerKiller to the block and listens for level resets. A reset puts the block back
 * and re-arms the trigger.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent (typeof (BoxCollider))]
public class TetrisBlock : GameComponent {
	
	// initial settings
	public	float			m_speed			= 1.0f;
	public	Vector3			m_startPosition;
	public	Vector3			m_endPosition;
	public float			m_delay			= 0.0f;
	public AnimationCurve	m_curve;
	public	Rigidbody		m_TestrisBlock;

	// time out
	private float m_startTime	= 0.0f;
	private bool m_entered		= false;
	
	private bool	 m_triggered;
	private Vector3	 m_desiredPosition;
	
	private float	m_frag = 0.0f;
		
	void OnEnable()
	{
		collider.isTrigger	= true;
		
		// ExecuteInEditMode runs OnEnable in the editor as well; the isPlaying check keeps edit
		// mode from adding components or subscribing.
		if (m_TestrisBlock != null && Application.isPlaying)
		{	
			m_desiredPosition = m_startPosition;
			m_TestrisBlock.gameObject.AddComponent<TetrisBlockPlayerKiller>();
			GLogic.OnResetLevelEvent += OnLevelReset;
		}
	}
	
	void OnDisable()
	{
		if (Game.instance != null && GLogic != null)
		{
			GLogic.OnResetLevelEvent -= OnLevelReset;
		}
	}
	
	void OnLevelReset()
	{
		m_TestrisBlock.MovePosition(m_startPosition);
		m_triggered = false;
		m_entered	= false;
	}
	
	void FixedUpdate()
	{
		// Update only computes m_desiredPosition; here it is applied in the physics step.
		m_TestrisBlock.MovePosition(m_desiredPosition);
	}
	
	void Update()
	{
		if (m_triggered)
		{
			if (m_frag < 1.0f && Application.isPlaying)
			{	
				// m_frag grows by m_speed per second and is clamped to [0, 1] before sampling the
				// curve, e.g. at speed 1 the move takes one second; a curve value of 0 means start
				// and 1 means end.
				m_frag += Time.deltaTime * m_speed;
				
				m_desiredPosition = Vector3.Lerp(	m_startPosition, 
													m_endPosition, 
													m_curve.Evaluate(Mathf.Clamp01(m_frag)));
			}
		}
		else
		{
			// Until triggered, the block is held at its start position every frame.
			m_desiredPosition = m_startPosition;
		}	
		
		// realtimeSinceStartup ignores Time.timeScale, so the delay keeps running while game time
		// is slowed or stopped.
		if (m_entered && Time.realtimeSinceStartup - m_startTime > m_delay)
		{
			m_triggered = true;
			m_entered 	= false;
		}
	}

	void StartTimeOut()
	{
		m_startTime = Time.realtimeSinceStartup;
		m_entered = true;
		// Resetting m_frag here lets the next trigger after a level reset replay the move from the
		// start.
		m_frag = 0;
	}

	void OnTriggerEnter(Collider _other)
	{
		if (_other.gameObject.tag == "Player")
		{
			// The trigger is one-shot until OnLevelReset clears both flags.
			if (m_triggered || m_entered) return;
			
			StartTimeOut();

		}
	}
}
