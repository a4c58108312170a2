/*
 * Draws a top bar with the score, the death count and a rotating help line. Update slides the bar
 * into view while the game state is InGame and back above the screen otherwise. It also copies the
 * camera background at 85% opacity, advances the help text every two seconds and steps the shown
 * score toward the game's score. OnGUI draws everything at the current slide offset.
 */
using UnityEngine;


public class ScoreDisplay : GameComponent {
	
	const int 			m_height = 50;
	
	Texture2D			m_whiteTexture;
	
	public GUISkin 		m_skin;
	
	private int 		m_displayedScore = 0;
	
	private float 		m_displayedY;
	
	private int			m_helpIndex = 0;
	
	private float		m_nextHelpTextTime = 0.0f;
	
	string[] m_helpTexts = 
	{
		"Use arrow keys to move.",
		"Use space bar to jump.",
		"Press ESC to return to Menu."
	};
	
	/// <summary>
	/// Builds a 4x4 white texture on first use; GUI.color tints it to the background color when the
	/// bar is drawn.
	/// </summary>
	public Texture2D whiteTexture
	{
		get
		{
			if (m_whiteTexture == null)
			{
				m_whiteTexture = new Texture2D(4,4);
				for (int i = 0; i < 4; ++i)
				{
					for (int c = 0; c < 4; ++c)
					{
						m_whiteTexture.SetPixel(i, c, Color.white);
					}
				}
				m_whiteTexture.Apply();
				m_whiteTexture.Compress(true);
			}
			
			return m_whiteTexture;
		}
	}
	
	Color m_backgroundColor;
	
	void Start()
	{
		// Starting at -m_height places the bar's 50 pixels fully above the screen.
		m_displayedY = - m_height;
	}
	
	void Update()
	{	
		if (GState.CurrentGameState == EGameState.InGame)
		{
			// The factor is deltaTime * 10, about a sixth of the remaining gap per frame at 60
			// fps.
			m_displayedY = Mathf.Lerp(m_displayedY, 0, Time.deltaTime * 10);
			
			// The color is only refreshed while InGame, so when the bar slides away it keeps the
			// last color.
			m_backgroundColor = Camera.main.backgroundColor;
			m_backgroundColor.a = 0.85f;
			
			if (Time.time > m_nextHelpTextTime)
			{
				// The modulo wraps from the third text back to the first. Since m_nextHelpTextTime
				// starts at 0, the first in-game frame already moves from index 0 to 1.
				m_helpIndex = (m_helpIndex + 1) % m_helpTexts.Length;
				
				m_nextHelpTextTime = Time.time + 2.0f;
			}
		}
		else
		{
			m_displayedY = Mathf.Lerp(m_displayedY, - m_height, Time.deltaTime * 10);
		}
		
		if (m_displayedScore != Game.instance.GetScore())
		{
			// Moves an eighth of the gap per frame, e.g. 80 behind gives +10; below 8, offs is 0
			// and it snaps. A drop snaps at once, as the first step leaves it above the score.
			int offs = (Game.instance.GetScore() - m_displayedScore) / 8;
			m_displayedScore += offs;
			
			if (m_displayedScore > Game.instance.GetScore() || offs == 0)
			{
				m_displayedScore = Game.instance.GetScore();
			}
		}
		
	}
	
	void OnGUI()
	{
		// The group clips and offsets every label by m_displayedY, so they all slide with the bar.
		GUI.BeginGroup(new Rect(0f, m_displayedY, Screen.width, m_height));
		
		GUI.color = m_backgroundColor;
			GUI.DrawTexture(	new Rect(0, 0, Screen.width, m_height),
								whiteTexture,
								ScaleMode.StretchToFill);
			
			GUI.color = Color.white;
			
			#region draw score
			GUI.Label(new Rect(0, 0, 300, m_height), "Score: " + m_displayedScore, m_skin.GetStyle("scoreLabel"));
			
			#endregion
			
			#region draw deaths
			GUI.Label(new Rect(Screen.width - 300, 0, 300, m_height), "Deaths: " + Game.instance.GetPlayerDeathCnt(), m_skin.GetStyle("deathLabel"));
			#endregion
			
			#region draw help text
			// The help label is centered: it is 300 wide and starts 150 left of the screen's
			// middle.
			GUI.Label(new Rect(Screen.width / 2 - 150, 0, 300, m_height), m_helpTexts[m_helpIndex], m_skin.GetStyle("helpLabel"));
			#endregion
		
		GUI.EndGroup();
	}
}
