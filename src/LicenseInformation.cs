using System.Xml.Serialization;

/// <summary>
/// One licence of the game, read from Resources/license/license: its name (the news file's prefix), the level list
/// under levels/, whether it is the OUYA build, and the version shown in the options.
/// </summary>
[XmlRoot("license")]
public class LicenseInformation {
	[XmlElement("name")]
	public string m_licenseName;

	[XmlElement("levelList")]
	public string m_levelList;

	[XmlElement("ouya")]
	public bool m_isOuya;

	[XmlElement("versionName")]
	public string m_vName;

	[XmlElement("versionCode")]
	public int m_vCode;
}
