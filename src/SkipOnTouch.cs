using UnityEngine;

/// <summary>
/// Loads m_levelIdx once a touch has been held for about 3 seconds.
/// </summary>
public class SkipOnTouch : GameComponent
{
	public GUISkin m_holdToSkipSkin;
	public string m_styleName;
	public int m_levelIdx;
	
	private bool m_visible = false;
	private float m_delta = 3f;
	private Vector2 m_position = Vector2.zero;
	private Color m_guiColor = new Color(1f, 1f, 1f, 0f);

	private void Start() 
	{
		// Handlers are removed in OnDestroy so the static events do not keep calling a destroyed
		// component.
		GInput.OnTouchStart += HandleGInputOnTouchStart;
		GInput.OnTouchEnd += HandleGInputOnTouchEnd;
		m_styleName = UIHelpers.GetScaledStyle(m_styleName);

		m_position.x = Screen.width / 3;
		m_position.y = Screen.height / 3 * 2;
		m_position.y -= m_holdToSkipSkin.GetStyle(m_styleName).fixedHeight;
	}
	
	private void OnDestroy()
	{
		GInput.OnTouchStart -= HandleGInputOnTouchStart;
		GInput.OnTouchEnd -= HandleGInputOnTouchEnd;
	}

	private void HandleGInputOnTouchEnd (TouchInformation _ti)
	{
		m_visible = false;
	}

	private void HandleGInputOnTouchStart (TouchInformation _ti)
	{
		if(GOptions.IsOptionsDialogVisible) return;
		
		m_visible = true;
		// Every new touch restarts the full 3 second countdown.
		m_delta = 3f;
	}
	private void Update ()
	{
		if(m_visible)
		{
			m_delta -= Time.deltaTime;
		}
		else
		{
			// Released touches refill the counter, capped at 2, so it cannot reach zero while no
			// touch is held.
			m_delta += Time.deltaTime;
			m_delta = Mathf.Clamp(m_delta, 0f, 2f);
		}
		
		if(m_delta <= 0f)
		{
			m_visible = false;
			
			GLevels.LoadLevel(m_levelIdx);
			// Destroying the component stops a second LoadLevel call in later frames.
			Destroy(this);
		}
	}	
	
	private void OnGUI()
	{
		if(m_visible)
			m_guiColor = Color.white;
		else
			m_guiColor = Color.Lerp(m_guiColor, new Color(1f, 1f, 1f, 0f), Time.deltaTime * 1f);
		
		GUI.color = m_guiColor;
		GUI.skin = m_holdToSkipSkin;
		GUILayout.BeginArea(new Rect(m_position.x, m_position.y, 512, 512));
		
		if(Game.instance == null)
			GUILayout.Label("Überspringen in 3", m_styleName);
		else
			GUILayout.Label(GLoca.GetText("Intro_Skip", (int) m_delta + 1), m_styleName);
		GUILayout.EndArea();
	}
}
