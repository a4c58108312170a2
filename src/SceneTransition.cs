/*
 * Fades a full-screen texture in, loads the requested level once the texture is fully opaque, then
 * fades back out once the new level is reported as loaded. LoadLevel starts the sequence, Update
 * advances the alpha and the state flags, and OnGUI draws the texture whenever the alpha is above
 * zero.
 */
using UnityEngine;

public class SceneTransition : GameComponent
{
	
	public Texture2D m_fadeTexture;
	public float	 m_fadeDuration	= 0.5f;
	
	private bool	m_fadingOut			= false;
	private bool	m_fadingIn			= false;
	private bool	m_waitForLevelChange= false;
	private float	m_guiAlpha;
	
	private int	m_nextLevelIdx;
	
	private float m_fadeStartTime;
	
	// Use this for initialization
	void Start ()
	{
	
	}
	
	public void LoadLevel(int _idx)
	{
		LoadLevel(_idx, false);
	}
	
	public void LoadLevel(int _idx, bool _force)
	{
		// skip if the level is already loaded!
		if (_idx == Application.loadedLevel && !_force) return;
		
		// check if the level is already requested!
		if (_idx == m_nextLevelIdx && !_force) return;
		
		Debug.Log ("Requested Level " + _idx, this);
		
		m_fadingIn		= true;
		m_fadingOut		= false;
		m_nextLevelIdx 	= _idx;
		m_fadeStartTime	= Time.time;
	}
	
	void Update ()
	{
		if (m_fadingIn)
		{
			// Mathf.Lerp clamps its t, so the alpha reaches 1 after m_fadeDuration seconds and
			// stays there.
			m_guiAlpha = Mathf.Lerp(0, 1, (Time.time - m_fadeStartTime) / m_fadeDuration);
		}
		
		if (m_fadingOut)
		{
			m_guiAlpha = Mathf.Lerp(1, 0, (Time.time - m_fadeStartTime) / m_fadeDuration);
		}
		
		if (m_fadingIn && m_guiAlpha >= 1)
		{
			Application.LoadLevel( m_nextLevelIdx );
			m_fadingIn			= false;	
			m_waitForLevelChange = true;
		}
		
		// This waits until Application.loadedLevel reports the new index, then restarts the clock
		// for the fade-out.
		if (Application.loadedLevel == m_nextLevelIdx && m_waitForLevelChange)
		{
			m_fadingIn = false;
			m_fadingOut = true;
			m_waitForLevelChange = false;
			m_fadeStartTime	= Time.time;
		}

		// stop fading out as gui has arrived at beginning point!	
		if (m_guiAlpha == 0)
		{
			m_fadingOut = false;
		}
	}
	
	void OnGUI()
	{
		if (m_guiAlpha == 0) return;
		
		// GUI elements with a lower depth are drawn on top, so the minimum keeps the fade above
		// all other GUI.
		GUI.depth = int.MinValue;
		GUI.color = new Color(1,1,1,m_guiAlpha);
		GUI.DrawTexture(new Rect(0,0, Screen.width, Screen.height), m_fadeTexture, ScaleMode.StretchToFill);	
	}
}
