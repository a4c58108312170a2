using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A message over the whole screen: while enabled it fades in and draws its texture and texts. A
/// tap, Return or Space (the OUYA O button on OUYA) fades it out over m_fadeOutTime, after which it
/// disables itself.
/// </summary>
public class UIFullScreenMessage : GameComponent {
	const float kFadeInTime = 0.5f;

	public delegate void MessageDelegate();
	public event MessageDelegate OnStartFadeOut;
	public event MessageDelegate OnFullyInvible;

	public bool m_stretch;
	public RuntimePlatform m_platform;
	public bool m_onOuya;
	public GUISkin m_skin;
	public Texture2D m_texture;
	public List<UIScreenText> m_texts = new List<UIScreenText>();
	public float m_fadeOutTime = 0.5f;

	float m_alpha;
	bool m_fadingOut;
	float m_fadeOutStartTime;
	float m_fadeOutStartAlpha;
	bool m_touched;

	void OnEnable() {
		// Every enabling shows the message anew, from invisible.
		m_alpha = 0;
		m_fadingOut = false;
		m_touched = false;
		GInput.OnTapEvent += HandleGInputOnTapEvent;
	}

	void OnDisable() {
		GInput.OnTapEvent -= HandleGInputOnTapEvent;
	}

	void HandleGInputOnTapEvent(TouchInformation _ti) {
		m_touched = true;
	}

	void Update() {
		if (m_fadingOut) {
			float t = m_fadeOutTime > 0 ? (Time.time - m_fadeOutStartTime) / m_fadeOutTime : 1;
			m_alpha = m_fadeOutStartAlpha * (1 - Mathf.Clamp01(t));
			if (t >= 1) {
				m_fadingOut = false;
				if (OnFullyInvible != null) {
					OnFullyInvible();
				}
				enabled = false;
			}
			return;
		}

		m_alpha = Mathf.Min(1, m_alpha + Time.deltaTime / kFadeInTime);

		bool skip = m_touched || GameInput.GetKeyDown(KeyCode.Return) || GameInput.GetKeyDown(KeyCode.Space);
		if (m_onOuya && GameInput.GetButton(EOuyaButtons.O)) {
			skip = true;
		}
		m_touched = false;

		if (skip && !IsPaused) {
			StartFadeOut();
		}
	}

	void StartFadeOut() {
		m_fadingOut = true;
		m_fadeOutStartTime = Time.time;
		m_fadeOutStartAlpha = m_alpha;
		if (OnStartFadeOut != null) {
			OnStartFadeOut();
		}
	}

	void OnGUI() {
		GUI.color = new Color(1, 1, 1, m_alpha);

		if (m_texture != null) {
			GUI.DrawTexture(GetTextureRect(), m_texture);
		}

		GUISkin skin = m_skin != null ? m_skin : GUI.skin;
		foreach (UIScreenText text in m_texts) {
			string key = text.m_platformDep ? GLoca.MakeKeyPlatformDepending(text.m_text) : text.m_text;
			GUIContent content = new GUIContent(GLoca.GetText(key));
			GUIStyle style = skin.GetStyle(text.m_styleName);
			GUI.Label(GetTextRect(text.m_position, style, content), content, style);
		}

		GUI.color = Color.white;
	}

	/// <summary>
	/// The whole screen when stretched; else centred at the texture's size, shrunk uniformly to fit
	/// a smaller screen.
	/// </summary>
	Rect GetTextureRect() {
		if (m_stretch) {
			return new Rect(0, 0, Screen.width, Screen.height);
		}

		float scale = Mathf.Min(1, Mathf.Min(Screen.width / (float)m_texture.width, Screen.height / (float)m_texture.height));
		float width = m_texture.width * scale;
		float height = m_texture.height * scale;
		return new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
	}

	/// <summary>
	/// A centred style is centred on the position, in a box reaching the nearer screen edge; any
	/// other starts at the position, keeping the same margin on the right.
	/// </summary>
	Rect GetTextRect(Vector2 _position, GUIStyle _style, GUIContent _content) {
		float x = _position.x * Screen.width;
		float width;
		if (_style.alignment == TextAnchor.UpperCenter || _style.alignment == TextAnchor.MiddleCenter || _style.alignment == TextAnchor.LowerCenter) {
			width = 2 * Mathf.Min(x, Screen.width - x);
			x -= width / 2;
		}
		else {
			width = Screen.width - 2 * x;
			if (width <= 0) {
				width = Screen.width - x;
			}
		}
		float height = _style.CalcHeight(_content, width);
		return new Rect(x, _position.y * Screen.height, width, height);
	}
}
