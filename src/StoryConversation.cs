using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// The messages an NPC tells, in order; m_id is the story index the NPC carries.
/// </summary>
public class StoryConversation {
	[XmlAttribute("id")]
	public int m_id;

	[XmlElement("message")]
	public List<StoryMessage> m_messages = new List<StoryMessage>();
}
