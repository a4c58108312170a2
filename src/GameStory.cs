/*
 * Loads the story line at start and returns messages by conversation id and index, or null when
 * nothing matches.
 */
using UnityEngine;

public class GameStory : GameComponent {
	public Color[] m_colors;
	public GUISkin m_storySkin;
	
	private StoryLine m_storyLine;
	
	private void Start() {
		m_storyLine = StoryLine.Load();
	}
	
	public StoryMessage GetStoryMessage(int _conversation, int _idx) {
		Debug.Log("search Story Message " + _conversation + " " + _idx);
		foreach (StoryConversation _c in m_storyLine.m_conversations) {
			if (_c.m_id == _conversation && _c.m_messages.Count > _idx )
				return _c.m_messages[_idx];
		}
		return null;
	}

	public Color GetForegroundColor(int _color) {
		// Colour indices wrap around; with 4 colours, for example, index 5 returns the second
		// colour.
		return m_colors[_color % m_colors.Length];
	}

	public GUISkin GetSkin(){
		return m_storySkin;
	}

	
}
