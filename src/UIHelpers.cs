using UnityEngine;

/// <summary>
/// Screen size and dpi helpers, scaled style names and translation of UI buttons.
/// </summary>
public static class UIHelpers {
	/// <summary>
	/// Screens narrower than this many pixels are small.
	/// </summary>
	const int kSmallScreenWidth = 600;

	/// <summary>
	/// The dpi assumed when the screen reports none: the usual medium-density phone screen.
	/// </summary>
	const float kDefaultDpi = 160f;

	/// <summary>
	/// True from 600 pixels wide on.
	/// </summary>
	public static bool largeScreen {
		get { return Screen.width >= kSmallScreenWidth; }
	}

	/// <summary>
	/// The screen's dpi, or 160 when the screen reports 0.
	/// </summary>
	public static float Dpi {
		get {
			if (Screen.dpi <= 0) {
				return kDefaultDpi;
			}
			return Screen.dpi;
		}
	}

	/// <summary>
	/// The style name for the screen: on a small screen the "Small" variant, e.g. "button" becomes "buttonSmall".
	/// </summary>
	public static string GetScaledStyle(string _styleName) {
		if (largeScreen) {
			return _styleName;
		}
		return _styleName + "Small";
	}

	/// <summary>
	/// The rect with its size scaled by the factor; the top-left corner stays.
	/// </summary>
	public static Rect ScaleRect(Rect _rect, float _factor) {
		return new Rect(_rect.x, _rect.y, _rect.width * _factor, _rect.height * _factor);
	}

	/// <summary>
	/// A plain white texture for tinted boxes and lines.
	/// </summary>
	public static Texture2D whiteTexture {
		get { return Texture2D.whiteTexture; }
	}

	/// <summary>
	/// Replaces the button's text, a loca key, by its translation; a key without a translation stays.
	/// </summary>
	public static void Translate(dfButton _button) {
		string text = Game.instance.m_gameLoca.GetText(_button.Text);
		if (text != null) {
			_button.Text = text;
		}
	}
}
