/*
 * Shows an NPC's conversation one message at a time in a box in the lower part of the screen,
 * revealing each message word by word. SetNPC loads the first message of the NPC's conversation,
 * each tap, click, key or button advances to the next, and when GStory returns no message the NPC
 * is told the story ended and drawing stops. Pausing suspends both input and drawing.
 */
using UnityEngine;
using System.Text;

public class StoryTelling : GameComponent {

	GUIStyle m_backgroundStyle;
	GUIStyle m_textStyle;
	
	Vector2 m_calculatedSize = new Vector2();
	
	float m_messageStartTime = 0f;
	
	string [] m_textElements;
	
	int messageIdx = 0;
	int conversationIdx = 0;
	
	StoryNPC m_npc;
	
	StoryMessage currentStoryMessage;
	
	LString currentStoryText;
	
	bool m_touched = false;
	
	// Use this for initialization
	void Start () 
	{
		GUISkin s = GStory.GetSkin();
		
		m_backgroundStyle = s.GetStyle("StoryText24BG");
		m_textStyle = s.GetStyle("StoryText24");
		
		GInput.OnTapEvent += HandleGInputOnTapEvent;
	}

	void HandleGInputOnTapEvent (TouchInformation _ti)
	{
		if(GLogic.IsPaused) return;
		m_touched = true;
	}
	
	
	void OnDestroy ()
	{
		GInput.OnTapEvent -= HandleGInputOnTapEvent;
	}
	
	public void SetNPC (StoryNPC _npc)
	{
		conversationIdx = _npc.m_storyIdx;
		m_npc = _npc;
		// Conversations always restart from their first message.
		messageIdx = 0;
		
		GetStoryText();
	}
	
	void GetStoryText ()
	{
		StoryMessage msg = GStory.GetStoryMessage(conversationIdx,messageIdx);
		
		// A null message marks the end of the conversation; clearing currentStoryMessage stops
		// Update and OnGUI from using it.
		if(msg == null)
		{
			m_npc.OnEndStory();
			currentStoryMessage = null;
			return;
		}
		
		currentStoryMessage = msg;
		
		currentStoryText = msg.m_text;
		
		m_calculatedSize.x = GetWidth();
		// Height is measured once per message for the full text, so the box keeps its size while
		// words are revealed.
		m_calculatedSize.y = m_backgroundStyle.CalcHeight(new GUIContent(currentStoryText),GetWidth());
		
		m_messageStartTime = Time.time;
	
		// Split with no arguments breaks on whitespace; the words feed GetText.
		m_textElements = currentStoryText.Split();
	}
	
	void NextStoryText ()
	{
		messageIdx ++;
		GetStoryText();
	}
	
	void Update () 
	{
		if(GLogic.IsPaused) return;
		
		if(Application.isEditor || !Helpers.onMobilePlatform)
		{
			// On desktop or in the editor this overwrites any tap flag for the frame with mouse
			// and key input.
			m_touched = Input.GetMouseButtonDown(0) || Input.GetKeyUp(KeyCode.Space)
			|| Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow);
		}
		
		if(GLicense.currentLicense.m_isOuya)
		{
			// Holding the button advances at most once every 0.5 seconds.
			if(Time.time > m_lastOuyaInputTime + 0.5f && GameInput.GetButton(EOuyaButtons.O))
			{
				m_touched = true;
				m_lastOuyaInputTime = Time.time;
			}
		}
		
		if(currentStoryMessage != null && m_touched)
		{
			NextStoryText();
		}
		
		// Clearing the flag every frame keeps one input from advancing more than one message.
		m_touched = false;
	}
	
	string GetText ()
	{
		// Ten words per second: 0.35 s after the message starts, animIdx is 3 and the first three
		// words show.
		int animIdx = Mathf.FloorToInt((Time.time - m_messageStartTime) * 10);
		
		if(animIdx >= m_textElements.Length) return currentStoryText;
		
		StringBuilder c = new StringBuilder();
		
		for(int a = 0; a < Mathf.Min(m_textElements.Length,animIdx);a++)
		{
			c.Append(m_textElements[a]);
			
			if(m_textElements.Length - 1 != a) c.Append(" ");
		}
		
		return c.ToString();
	}
	
	float GetWidth ()
	{
		return (Screen.width / 8) * 6;
	}
	
	Rect GetRect ()
	{
		// Integer division places the box; on a 1280 by 720 screen it starts at x 160 and y 480
		// and is 960 wide.
		return new Rect(Screen.width / 8,Screen.height/3 * 2,m_calculatedSize.x,m_calculatedSize.y);
	}
	
    float m_lastOuyaInputTime;
	
	void OnGUI()
	{	
		if(GLogic.IsPaused)
		{
			return;
		}
		
		if(currentStoryMessage != null) 
		{
			GUI. color = GStory.GetForegroundColor(currentStoryMessage.m_color);
			GUI.skin = GStory.GetSkin();
			// The background label is drawn first so the text label sits on top of it in the same
			// rect.
			GUI.Label(GetRect(),string.Empty,m_backgroundStyle);
			GUI.Label(GetRect(),GetText(),m_textStyle);
		}
	}
}
