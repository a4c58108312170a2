using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// All save games, kept as one XML string in PlayerPrefs so they survive a restart.
/// </summary>
[XmlRoot("saveGames")]
public class SaveGameData {
	const string kPrefsKey = "SaveGames";

	[XmlElement("saveGame")]
	public List<SaveGameEntry> m_saveGames = new List<SaveGameEntry>();

	/// <summary>
	/// The stored save games; none when nothing is stored or the stored text cannot be read.
	/// </summary>
	public static SaveGameData Load() {
		string xml = PlayerPrefs.GetString(kPrefsKey, string.Empty);
		if (xml == string.Empty) {
			return new SaveGameData();
		}

		try {
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.XmlResolver = null;
			XmlReader reader = XmlReader.Create(new StringReader(xml), settings);
			SaveGameData data = (SaveGameData)new XmlSerializer(typeof(SaveGameData)).Deserialize(reader);
			reader.Close();
			return data;
		}
		catch (Exception e) {
			Debug.LogError("Could not read the save games: " + e.Message);
			return new SaveGameData();
		}
	}

	public void Save() {
		// One line without declaration, so the value stays a plain single-line string.
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.OmitXmlDeclaration = true;
		settings.Indent = false;
		StringBuilder sb = new StringBuilder();
		XmlWriter writer = XmlWriter.Create(sb, settings);
		XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
		ns.Add(string.Empty, string.Empty);
		new XmlSerializer(typeof(SaveGameData)).Serialize(writer, this, ns);
		writer.Close();

		PlayerPrefs.SetString(kPrefsKey, sb.ToString());
		PlayerPrefs.Save();
	}
}
