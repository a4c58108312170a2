using System.Xml.Serialization;

/// <summary>
/// One message of a conversation: its text as a loca key and its colour, an index into
/// GameStory's colours.
/// </summary>
public class StoryMessage {
	[XmlAttribute("text")]
	public string m_text;

	[XmlAttribute("color")]
	public int m_color;
}
