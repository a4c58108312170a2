using UnityEngine;

/// <summary>
/// Shows one line of text that slides in from above, holds in the middle, then slides out below,
/// starting m_timeOffset seconds after Start.
/// </summary>
public class IntroTextEffect : MonoBehaviour
{
	private const float m_moveSpeed              = 0.8f;
	private const float m_duration				 = 4f;

	private Vector2 m_StartPosition				 = new Vector2(0.5f, 1.5f);
	private Vector2 m_MiddlePosition			 = new Vector2(0.5f, 0.5f);
	private Vector2 m_EndPosition				 = new Vector2(0.5f, -1.5f);
	
	public float   m_timeOffset;
	public string  m_text;
	public string  m_styleName;
	public GUISkin m_skin;

	private Vector2 m_position;
	private float   m_alpha;
	private float   m_startTime;
	private int     stage = -1;

	void Start()
	{
		m_startTime = Time.time;
	}
	void Update()
	{
		if(stage>2)
			return;

		if(Time.time - m_startTime > m_timeOffset)
		{
			float value = 0f;

			if(stage==-1)
			{
				Debug.Log("" + (Time.time - m_startTime) + " stage 0");
				stage++;
			}

			// Stage 0 takes 1 / 0.8 = 1.25 s to reach value 1, which is why the later stages add
			// 1.25f.
			if(stage==0)
			{//fade in and move left
				value = (Time.time - m_startTime - m_timeOffset) * m_moveSpeed;

				m_position = Vector2.Lerp(m_StartPosition, m_MiddlePosition, value);
				m_alpha = Mathf.Lerp(0f, 1f, value);

				if(value >= 1f)
					stage++;
			}
			if(stage==1)
			{//wait
				m_position = m_MiddlePosition;
				m_alpha = 1f;

				// Hold ends at start + offset + 1.25 s fade-in + 4 s hold; e.g. offset 2 gives
				// 7.25 s after Start.
				value = m_startTime + m_timeOffset + 1.25f + m_duration;
				if(Time.time > value)
					stage++;
			}
			// Stages fall through in one frame, so a finished fade-in can run the wait check in
			// the same Update.
			if(stage==2)
			{//fade out
				value = m_startTime + m_timeOffset + 1.25f + m_duration;
				value = (Time.time - value) * m_moveSpeed;

				m_position = Vector2.Lerp(m_MiddlePosition, m_EndPosition, value);
				m_alpha = Mathf.Lerp(1f, 0f, value);

				if(value >= 1f)
					stage++;
			}
		}
	}

	void OnGUI()
	{
		// Draws nothing before the offset has passed (stage -1) or after the fade-out (stage 3).
		if(stage>2 || stage==-1)
			return;

		if(Game.instance.m_gameOptions.IsOptionsDialogVisible)
			return;

		GUI.skin = m_skin;
		GUIStyle guiStyle = m_skin.GetStyle (m_styleName);

		GUIContent content = new GUIContent (m_text);
		
		float minWidth, maxWidth;
		guiStyle.CalcMinMaxWidth (content, out minWidth, out maxWidth);
		
		float height = guiStyle.CalcHeight (content, maxWidth);

		Vector2 size = new Vector2 (maxWidth, height);

		GUI.color = new Color (1f, 1f, 1f, m_alpha);
		// Positions are screen fractions, so x 0.5 centres the text and y 1.5 or -1.5 keep it off
		// screen.
		GUI.Label (new Rect (m_position.x * Screen.width  - size.x/2f, 
		                     m_position.y * Screen.height - size.y/2f, 
		                     size.x, 
		                     size.y), 
		           m_text,
		           m_styleName);
	}
}
