using UnityEngine;

/// <summary>
/// Orbits m_lookTarget on a sphere of m_radius, aiming at angles from m_positions picked by
/// MainMenu.menuIdx.
/// </summary>
public class MainMenuCamera : GameComponent
{
	public Vector2[] m_positions 							 = null;
	public Vector3 m_lookTarget								 = Vector3.zero;

	private float m_speed									 = 6f;
	public float m_radius									 = 6f;
	public Vector2 m_mouseNatDelta 							 = new Vector2(25f, 5f);
	

	private Vector2 m_currentPosition;
	private Vector2 m_targetPosition;

	private float m_currentRadius							 = 100f;

	private UINewsScreen mNewsScreen;

	void Start ()
	{
		// m_positions needs at least one entry.
		m_targetPosition = m_positions[0];
		// Starts at radius 100 and eases in to m_radius for a zoom-in at start.
		m_currentRadius = 100f;

		mNewsScreen = BaseScreen.GetScreen<UINewsScreen>("default");
	}
	
	void Update () 
	{
		if(IsPaused)
			return;
		
		if(m_currentRadius != m_radius)
		{
			m_currentRadius = Mathf.Lerp(m_currentRadius, m_radius, Time.deltaTime * 2f);
		
			if(Mathf.Abs(m_currentRadius - m_radius) < 0.1f)
			{
				m_currentRadius = m_radius;
			}
		}

		//position based implementation
		Vector2 targetPosition = m_targetPosition;	
		
		targetPosition.x += (Input.acceleration.y * m_mouseNatDelta.y);
		targetPosition.y += Input.acceleration.x * m_mouseNatDelta.x;

		m_currentPosition = Vector2.Lerp(m_currentPosition, 
		                                 targetPosition,
		                                 Time.deltaTime * m_speed);
		
		// Compared with the untilted target, so a tilted device keeps it from snapping.
		if(Vector2.Distance(m_currentPosition, m_targetPosition) < 0.1f)
		{
			m_currentPosition = m_targetPosition;
		}

		// Angles are degrees: x gives height and depth, y gives the sideways part; e.g. x 90 puts
		// the camera straight above at full radius.
		transform.position = new Vector3(Mathf.Sin(m_currentPosition.y / 360f * Mathf.PI * 2f), 
		                               	 Mathf.Sin(m_currentPosition.x / 360f * Mathf.PI * 2f), 
		                                 Mathf.Cos(m_currentPosition.x / 360f * Mathf.PI * 2f))
		                                 * m_currentRadius;
	}
	
	private void OnUpClicked()
	{
		MainMenu.menuIdx++;
		// Wraps the menu index so it stays a valid index into m_positions.
		MainMenu.menuIdx %= m_positions.Length;
		m_targetPosition = m_positions[MainMenu.menuIdx];
	}

	private void LateUpdate()
	{
		transform.LookAt(m_lookTarget, Vector3.up);
	}
	
	private void OnPauseGame(bool _value)
	{
		IsPaused = _value;
	}
	
	private void OnGUI ()
	{
		if(IsPaused)
			return;	
	}
}
