/*
 * Reads the episode list from an XML text resource into an EpisodeData, each "episode" element
 * becoming an entry of m_episodes, and sums their levels on demand.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The episodes of the level select, read from Resources/levels/episodes.
/// </summary>
[XmlRoot("episodes")]
public class EpisodeData {
	const string kResourcePath = "levels/episodes";

	[XmlElement("episode")]
	public List<EpisodeEntryData> m_episodes = new List<EpisodeEntryData>();

	/// <summary>
	/// The levels of all episodes together.
	/// </summary>
	public int totalLevelCnt {
		get {
			int cnt = 0;
			foreach (EpisodeEntryData episode in m_episodes) {
				// Episodes of 3 and 5 levels give 8; no episodes give 0.
				cnt += episode.m_levels.Count;
			}
			return cnt;
		}
	}

	public static EpisodeData Load() {
		TextAsset txt = Resources.Load(kResourcePath) as TextAsset;

		XmlReaderSettings settings = new XmlReaderSettings();
		settings.XmlResolver = null;
		// With no resolver, references the XML makes to external documents are not fetched.
		XmlReader reader = XmlReader.Create(new MemoryStream(txt.bytes), settings);

		EpisodeData data = (EpisodeData)new XmlSerializer(typeof(EpisodeData)).Deserialize(reader);
		reader.Close();
		Debug.Log("Read " + data.m_episodes.Count + " episodes");
		return data;
	}
}
