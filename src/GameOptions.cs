using System;
using UnityEngine;

/// <summary>
/// The player's options, kept in PlayerPrefs so they survive a restart. Every change fires OnAnyOptionChanged.
/// </summary>
public class GameOptions : GameComponent {
	const string kMusicKey = "options_music";
	const string kSoundKey = "options_sound";
	const string kTouchFeedbackKey = "options_touchFeedback";
	const string kLanguageKey = "options_language";
	const string kQualityKey = "options_quality";

	public event Action OnOptionDialogToggled;
	public event Action OnAnyOptionChanged;

	bool m_optionsDialogVisible;

	/// <summary>
	/// Whether the options dialog is open; every set fires OnOptionDialogToggled.
	/// </summary>
	public bool IsOptionsDialogVisible {
		get { return m_optionsDialogVisible; }
		set {
			m_optionsDialogVisible = value;
			if (OnOptionDialogToggled != null) {
				OnOptionDialogToggled();
			}
		}
	}

	public bool IsMusicOn {
		get { return GetFlag(kMusicKey); }
		set { SetFlag(kMusicKey, value); }
	}

	public bool IsSoundOn {
		get { return GetFlag(kSoundKey); }
		set { SetFlag(kSoundKey, value); }
	}

	public bool ShowTouchFeedBack {
		get { return GetFlag(kTouchFeedbackKey); }
		set { SetFlag(kTouchFeedbackKey, value); }
	}

	/// <summary>
	/// The name of an ELanguages member; English until another is chosen. It takes effect at the next start.
	/// </summary>
	public string Language {
		get {
			string language = PlayerPrefs.GetString(kLanguageKey, ELanguages.en.ToString());
			if (!Enum.IsDefined(typeof(ELanguages), language)) {
				return ELanguages.en.ToString();
			}
			return language;
		}
		set {
			PlayerPrefs.SetString(kLanguageKey, value);
			Changed();
		}
	}

	/// <summary>
	/// The language after the current one, wrapping from the last to the first.
	/// </summary>
	public string NextLanguage {
		get {
			string[] names = Enum.GetNames(typeof(ELanguages));
			int idx = Array.IndexOf(names, Language);
			return names[(idx + 1) % names.Length];
		}
	}

	/// <summary>
	/// The quality level after the current one, wrapping from the last to 0.
	/// </summary>
	public int NextQuality {
		get { return (GetQuality() + 1) % QualitySettings.names.Length; }
	}

	public int GetQuality() {
		return QualitySettings.GetQualityLevel();
	}

	public void SetQuality(int _level) {
		QualitySettings.SetQualityLevel(_level);
		PlayerPrefs.SetInt(kQualityKey, _level);
		Changed();
	}

	void Awake() {
		// The dialog starts closed, also after a restart from inside it, so the shared pause flag starts cleared.
		IsPaused = false;
		if (PlayerPrefs.HasKey(kQualityKey)) {
			QualitySettings.SetQualityLevel(PlayerPrefs.GetInt(kQualityKey));
		}
	}

	/// <summary>
	/// Game creates the localization after the options, so the stored language is handed over here, before any text
	/// is read.
	/// </summary>
	void Start() {
		GLoca.SetLanguage(Language);
	}

	bool GetFlag(string _key) {
		// Options are on until switched off.
		return PlayerPrefs.GetInt(_key, 1) == 1;
	}

	void SetFlag(string _key, bool _value) {
		PlayerPrefs.SetInt(_key, _value ? 1 : 0);
		Changed();
	}

	void Changed() {
		if (OnAnyOptionChanged != null) {
			OnAnyOptionChanged();
		}
	}
}
