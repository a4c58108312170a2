using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The game's texts by language and key, read from Resources/loca/loca.
/// </summary>
[XmlRoot("loca")]
public class LocaData {
	const string kResourcePath = "loca/loca";

	/// <summary>
	/// One text: its language, its key and the text itself.
	/// </summary>
	public class Entry {
		[XmlAttribute("lang")]
		public ELanguages m_language;

		[XmlAttribute("key")]
		public string m_key;

		[XmlText]
		public string m_text = string.Empty;
	}

	[XmlElement("text")]
	public List<Entry> m_entries = new List<Entry>();

	Dictionary<ELanguages, Dictionary<string, string>> m_texts;

	public static LocaData Load() {
		TextAsset txt = Resources.Load(kResourcePath) as TextAsset;

		XmlReaderSettings settings = new XmlReaderSettings();
		settings.XmlResolver = null;
		XmlReader reader = XmlReader.Create(new MemoryStream(txt.bytes), settings);

		LocaData data = (LocaData)new XmlSerializer(typeof(LocaData)).Deserialize(reader);
		reader.Close();

		data.m_texts = new Dictionary<ELanguages, Dictionary<string, string>>();
		foreach (Entry e in data.m_entries) {
			if (!data.m_texts.ContainsKey(e.m_language)) {
				data.m_texts.Add(e.m_language, new Dictionary<string, string>());
			}
			// A key listed twice for one language keeps its last text.
			data.m_texts[e.m_language][e.m_key] = e.m_text;
		}
		return data;
	}

	/// <summary>
	/// The key's text in that language; a key the language lacks gives the key itself.
	/// </summary>
	public string GetText(ELanguages _language, string _key) {
		Dictionary<string, string> texts;
		string text;
		if (m_texts.TryGetValue(_language, out texts) && texts.TryGetValue(_key, out text)) {
			return text;
		}
		return _key;
	}
}
