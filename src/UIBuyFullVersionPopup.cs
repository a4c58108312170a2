using UnityEngine;

/// <summary>
/// Popup for a level of the full version: a button opens the store page the free badge opens, the
/// other closes the popup. Either removes the component.
/// </summary>
public class UIBuyFullVersionPopup : GameComponent {
	const string kTitleKey = "BUY_Title";
	const string kMessageKey = "BUY_Message";
	const string kBuyKey = "BUY_Buy";
	const string kCloseKey = "BUY_Close";

	bool m_closed;

	void Awake() {
		// One popup at a time: another tap on a blocked level while one is open adds no second.
		foreach (UIBuyFullVersionPopup popup in GetComponents<UIBuyFullVersionPopup>()) {
			if (popup != this) {
				Close();
				return;
			}
		}
	}

	void OnGUI() {
		if (m_closed) {
			return;
		}

		float width = Screen.width / 2;
		float height = Screen.height / 2;
		Rect box = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
		float buttonWidth = (width - 60) / 2;
		float buttonHeight = 50;
		float buttonY = box.y + height - buttonHeight - 20;

		GUI.Box(box, GLoca.GetText(kTitleKey));
		GUI.Label(new Rect(box.x + 20, box.y + 40, width - 40, buttonY - box.y - 60), GLoca.GetText(kMessageKey));

		if (GUI.Button(new Rect(box.x + 20, buttonY, buttonWidth, buttonHeight), GLoca.GetText(kBuyKey))) {
			Application.OpenURL(UILicenseBatch.kStoreUrl);
			Close();
		}
		if (GUI.Button(new Rect(box.x + 40 + buttonWidth, buttonY, buttonWidth, buttonHeight), GLoca.GetText(kCloseKey))) {
			Close();
		}
	}

	/// <summary>
	/// The popup belongs to the screen it was opened on.
	/// </summary>
	void OnLevelWasLoaded(int _idx) {
		Close();
	}

	/// <summary>
	/// Removes the component; it draws nothing more, also in the rest of this frame.
	/// </summary>
	void Close() {
		m_closed = true;
		Destroy(this);
	}
}
