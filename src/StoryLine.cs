/*
 * Loads every conversation from the story/story text resource by XML deserialization into
 * StoryConversation records, which keep their messages in document order.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// All conversations of the game, read from Resources/story/story.
/// </summary>
[XmlRoot("story")]
public class StoryLine {
	const string kResourcePath = "story/story";

	/// <summary>
	/// Each conversation element directly under the story root becomes one entry, in file order.
	/// </summary>
	[XmlElement("conversation")]
	public List<StoryConversation> m_conversations = new List<StoryConversation>();

	public static StoryLine Load() {
		TextAsset txt = Resources.Load(kResourcePath) as TextAsset;

		XmlReaderSettings settings = new XmlReaderSettings();
		// With no resolver, the reader fetches no external DTDs or entities.
		settings.XmlResolver = null;
		XmlReader reader = XmlReader.Create(new MemoryStream(txt.bytes), settings);

		StoryLine data = (StoryLine)new XmlSerializer(typeof(StoryLine)).Deserialize(reader);
		reader.Close();
		return data;
	}
}
