using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Holds the licence the game runs under, read from Resources/license/license, and shows the free badge from the
/// main menu on while the licence is not paid.
/// </summary>
public class GameLicense : GameComponent {
	const string kResourcePath = "license/license";

	/// <summary>
	/// The name of the free licence; every other licence is a paid one.
	/// </summary>
	public const string kFreeLicenseName = "free";

	public LicenseInformation currentLicense;

	UILicenseBatch m_licenseBatch;

	public bool paidLicense {
		get { return currentLicense.m_licenseName != kFreeLicenseName; }
	}

	void Awake() {
		currentLicense = Load();
	}

	static LicenseInformation Load() {
		TextAsset txt = Resources.Load(kResourcePath) as TextAsset;

		XmlReaderSettings settings = new XmlReaderSettings();
		settings.XmlResolver = null;
		XmlReader reader = XmlReader.Create(new MemoryStream(txt.bytes), settings);

		LicenseInformation license = (LicenseInformation)new XmlSerializer(typeof(LicenseInformation)).Deserialize(reader);
		reader.Close();
		Debug.Log("License: " + license.m_licenseName);
		return license;
	}

	/// <summary>
	/// The first time the game reaches the main menu under an unpaid licence, the free badge starts on a GameObject of
	/// its own; the badge keeps itself across scene loads.
	/// </summary>
	public void OnGameStateChange(EGameState _old, EGameState _new) {
		if (_new == EGameState.MainMenu && !paidLicense && m_licenseBatch == null) {
			GameObject batchObject = new GameObject("LicenseBatch");
			m_licenseBatch = batchObject.AddComponent<UILicenseBatch>();
		}
	}
}
