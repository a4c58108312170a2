using UnityEngine;

/// <summary>
/// A text of a full screen message: a loca key (made platform depending first when m_platformDep),
/// drawn in the skin's style m_styleName at m_position, in fractions of the screen.
/// </summary>
[System.Serializable]
public class UIScreenText {
	public bool m_platformDep;
	public Vector2 m_position;
	public string m_text;
	public string m_styleName;
}
