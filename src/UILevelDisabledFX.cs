using UnityEngine;

/// <summary>
/// A short white flash over the screen for a level that is not open yet; it removes itself when
/// faded.
/// </summary>
public class UILevelDisabledFX : GameComponent {
	const float kDuration = 0.4f;
	const float kStartAlpha = 0.6f;

	float m_startTime;

	void Awake() {
		// Set on adding, since OnGUI may run before Start in the frame the component is added.
		m_startTime = Time.time;
	}

	void Update() {
		if (Time.time - m_startTime >= kDuration) {
			Destroy(this);
		}
	}

	void OnGUI() {
		float t = Mathf.Clamp01((Time.time - m_startTime) / kDuration);
		GUI.color = new Color(1, 1, 1, kStartAlpha * (1 - t));
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), UIHelpers.whiteTexture);
		GUI.color = Color.white;
	}
}
