using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One episode of the level select: its levels (level numbers, scene index less 4, in play order),
/// whether the free version includes it, and the episode that has to come before it (0 for none).
/// </summary>
public class EpisodeEntryData {
	[XmlAttribute("id")]
	public int m_id;

	[XmlAttribute("free")]
	public bool m_includedInFreeVersion;

	[XmlAttribute("previous")]
	public int m_previousEpisode;

	[XmlElement("level")]
	public List<int> m_levels = new List<int>();
}
