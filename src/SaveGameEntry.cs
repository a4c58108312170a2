using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// One save game slot: the level it stands at, the player's colour, the levels played so far, and
/// the play time and last save in ticks.
/// </summary>
public class SaveGameEntry {
	[XmlAttribute("id")]
	public int m_id;

	[XmlAttribute("level")]
	public int m_level;

	[XmlAttribute("color")]
	public int m_color;

	[XmlAttribute("playTime")]
	public long m_playTime;

	[XmlAttribute("timeStamp")]
	public long m_timeStamp;

	/// <summary>
	/// The game version the entry was last upgraded to; 0 for an entry that has never been.
	/// </summary>
	[XmlAttribute("version")]
	public int m_version;

	[XmlElement("played")]
	public List<int> m_playedLevels = new List<int>();

	/// <summary>
	/// Brings an entry saved under an older game version up to _version and records it.
	/// </summary>
	public void Upgrade(int _version) {
		if (m_version >= _version) {
			return;
		}

		// Entries from before version 1 kept only the level they stood at: every level up to it
		// counts as played, so the level select opens them again.
		if (m_version < 1 && m_level > 0) {
			for (int level = 0; level <= m_level; level++) {
				if (!m_playedLevels.Contains(level)) {
					m_playedLevels.Add(level);
				}
			}
		}

		m_version = _version;
	}
}
