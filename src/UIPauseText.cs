/*
 * Shows a localized pause text centered on screen while GPause reports paused. Update rebuilds the
 * layout only when the pause state flips to paused, and sizes the label to three quarters of the
 * screen width.
 */
using UnityEngine;

public class UIPauseText : GameComponent
{
	const string styleName = "pauseText";
	
	private bool m_paused = false;
	
	public GUISkin m_skin;
	
	private LString m_pauseText = null;
	private Rect r;
	private GUIStyle style;
	private GUIContent content;
	
	// Update is called once per frame
	void Update ()
	{
		if (GPause.IsPaused != m_paused)
		{
			m_paused = GPause.IsPaused;
			if (m_paused)
			{
				// The text is created on the first pause and reused for later ones.
				if (m_pauseText == null)
				{
					m_pauseText = GLoca.MakeKeyPlatformDepending("PauseText");
				}	
				
				style = m_skin.GetStyle(styleName);
				content = new GUIContent(m_pauseText);
				
				// The height is measured at the label's width, so wrapped text gets enough lines.
				float h = style.CalcHeight(content, GetWidth());
				
				r = new Rect(0,0,	GetWidth(), h);
				r.x = (Screen.width - r.width) / 2.0f;
				r.y = (Screen.height - r.height) / 2.0f; 
			}
		}
	}
	
	private float GetWidth()
	{
		// Integer division runs first, e.g. a width of 1366 gives 170 * 6 = 1020.
		return Screen.width / 8 * 6; 
	}
	
	void OnGUI()
	{
		if (m_paused)
		{
			GUI.skin = m_skin;
			GUI.Label(r, m_pauseText, styleName);
		}
	}
}
