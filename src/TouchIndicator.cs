/*
 * Draws touch feedback with immediate-mode GUI. The touch events keep an array of current
 * positions indexed by finger id, where (-1,-1) marks an empty slot. Key events for the "Move" and
 * "Jump" mappings store the pad touch, the last jump position and the jump time. Update fades the
 * pad alpha between 0.1 and 0.5. During play, OnGUI draws the pad, the pad's touch point and a
 * fading jump marker; at other times it draws a faint marker for every tracked finger. Y is
 * flipped against the screen height because GUI coordinates start at the top.
 */
using UnityEngine;
using TouchDetection;


public class TouchIndicator : GameComponent
{
	private const float		kTouchSize	= 0.2f; // percentage of dpi
	
	/// <summary>
	/// Marks an unused finger slot or an unset jump position; (-1,-1) lies off screen.
	/// </summary>
	private Vector2 		m_invalidVector = Vector2.one * -1;

	public Texture2D		m_touchTexture;
	public Texture2D		m_padTexture;

	private float			m_padSize	= 0.5f; // percentage of dpi

	private Vector2[]		m_touches;

	private Rect			m_touchRect;
	private Rect			m_padRect;

	private int				m_screenHeight;
	
	private bool			m_padActive;
	private float			m_padAlpha;

	private TouchInformation 	m_padTouch;

	private Vector2			m_padPosition;

	private Vector2			m_jumpPosition = Vector2.zero;
	private float			m_jumpImpulse;

	// Use this for initialization
	void Start()
	{
		m_jumpPosition = m_invalidVector;
		
		// Sizes scale with screen DPI. At 160 dpi the touch marker is 32 px square and the pad is
		// 2 * 0.5 * 160 = 160 px square.
		m_touchRect = new Rect(
			0, 0,
			UIHelpers.Dpi * kTouchSize,
			UIHelpers.Dpi * kTouchSize);

		m_padRect = new Rect(
			0, 0,
			UIHelpers.Dpi * 2 * m_padSize,
			UIHelpers.Dpi * 2 * m_padSize);

		m_screenHeight = Screen.height;

		// One slot per finger id; the touch handlers write to it directly by m_fingerId.
		m_touches = new Vector2[255];
		for( int i = 0 ; i < m_touches.Length ; i++ )
		{
			m_touches[i] = m_invalidVector;
		}

		// hook in channels
		GInput.OnTouchStart			+= HandleGInputOnTouchStart;
		GInput.OnTouchEnd			+= HandleGInputOnTouchEnd;
		GInput.OnTouchUpdate		+= HandleGInputOnTouchUpdate;

		GInput.OnKeyDown			+= HandleGInputOnKeyDown;
		GInput.OnKeyUp				+= HandleGInputOnKeyUp;
	}

	void HandleGInputOnKeyDown(string _keyMappingName)
	{
		if( _keyMappingName == "Move" )
		{
			// detect pad thing
			m_padTouch = GInput.GetTouch(_keyMappingName);
			Debug.Log ("Move Touch: " + m_padTouch.m_id + " " + m_padTouch.m_fingerId);
			// The pad stays centred where the move touch started, while OnGUI draws the touch
			// marker at the touch's current end position.
			m_padPosition = m_padTouch.m_startPosition;
			
			m_padActive = true;
		} 
		else
		
		if( _keyMappingName == "Jump" )
		{
			// find jump touch
			TouchInformation ti = GInput.GetTouch(_keyMappingName);
			
			if( ti != null )
			{
				Debug.Log ("Jump Touch: " + ti.m_id + " " + ti.m_fingerId);
				m_jumpPosition = ti.m_endPosition;
				// The jump time drives the marker's fade in OnGUI; zero means no jump has happened
				// yet.
				m_jumpImpulse = Time.time;
			}
		}
	}

	void HandleGInputOnKeyUp (string _keyMappingName)
	{
		if( _keyMappingName == "Move" )
		{
			// detect pad thing
			m_padActive = false;
			m_padTouch = null;
		}
	}
	
	void HandleGInputOnTouchUpdate (TouchInformation _ti)
	{
		m_touches[_ti.m_fingerId] = _ti.m_endPosition;
	}
	
	void HandleGInputOnTouchEnd (TouchInformation _ti)
	{
		m_touches[_ti.m_fingerId] = m_invalidVector;
	}
	
	void HandleGInputOnTouchStart (TouchInformation _ti)
	{
		m_touches[_ti.m_fingerId] = _ti.m_endPosition;
	}

	void OnDestroy()
	{
		GInput.OnTouchStart			-= HandleGInputOnTouchStart;
		GInput.OnTouchEnd			-= HandleGInputOnTouchEnd;
		GInput.OnTouchUpdate		-= HandleGInputOnTouchUpdate;

		GInput.OnKeyDown			-= HandleGInputOnKeyDown;
		GInput.OnKeyUp				-= HandleGInputOnKeyUp;
	}

	// Update is called once per frame
	void Update()
	{
		m_screenHeight = Screen.height;

		if( m_padActive )
		{
			// Fades in six times faster than it fades out: from 0.1 to 0.5 takes about 0.07 s in
			// and 0.4 s out. The clamp keeps the idle pad faintly visible at 0.1.
			m_padAlpha += Time.deltaTime * 6;
		}
		else
		{
			m_padAlpha -= Time.deltaTime;
		}

		m_padAlpha = Mathf.Clamp(m_padAlpha, 0.1f, 0.5f);
	}

	void OnGUI()
	{
		if(!GOptions.ShowTouchFeedBack)
		{
			return;
		}
		
		if( GState.CurrentGameState == EGameState.InGame && !GOptions.IsOptionsDialogVisible )
		{
			// draw pad
			GUI.color = new Color(1, 1, 1, m_padAlpha);

			m_padRect.x = m_padPosition.x - m_padRect.width / 2;
			m_padRect.y = m_screenHeight - m_padPosition.y - m_padRect.height / 2;

			GUI.DrawTexture(m_padRect, m_padTexture);


			if( m_padTouch != null )
			{
				// draw touch thing
				Vector2 touch = m_padTouch.m_endPosition;

				m_touchRect.x = touch.x - m_touchRect.width / 2;
				m_touchRect.y = m_screenHeight - touch.y - m_touchRect.height / 2;

				GUI.DrawTexture(m_touchRect, m_touchTexture);
			}
			
			if( m_jumpImpulse > 0 )
			{
				// Alpha falls from 1 to 0 over half a second after the jump; Lerp clamps, so at
				// 0.25 s the alpha is 0.5 and after 0.5 s it stays at 0.
				GUI.color = new Color(1, 1, 1, Mathf.Lerp(1, 0, (Time.time - m_jumpImpulse) * 2));
				m_touchRect.x = m_jumpPosition.x - m_touchRect.width / 2;
				m_touchRect.y = m_screenHeight - m_jumpPosition.y - m_touchRect.height / 2;
				
				GUI.DrawTexture(m_touchRect, m_touchTexture);
			}
		}

		// Outside play, or while the options dialog is open, every tracked finger gets a marker at
		// 30 percent opacity instead of the pad.
		if( GState.CurrentGameState != EGameState.InGame || GOptions.IsOptionsDialogVisible )
		{
			GUI.color = Color.white;
			foreach( Vector2 v in m_touches )
			{
				if( v == m_invalidVector )
				{
					continue;
				}

				GUI.color = new Color(1, 1, 1, 0.3f);

				m_touchRect.x = v.x - m_touchRect.width / 2;
				m_touchRect.y = m_screenHeight - v.y - m_touchRect.height / 2;

				GUI.DrawTexture(m_touchRect, m_touchTexture);
			}
		}
	}
}
