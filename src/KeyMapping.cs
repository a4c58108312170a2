/*
 * Serializable binding of a named input to a key and key mode, a tap, a swipe direction or a
 * relative screen rectangle, with a touch id that starts at -1.
 */
using UnityEngine;

[System.Serializable]
public class KeyMapping {
	public enum EKeyMode {
		Any, Up, Down, None
	}
	public EKeyMode m_keyMode = EKeyMode.Any;
	public KeyCode m_keyCode;

	public string m_name;
	public bool m_isTap;
    public TouchInformation.ESwipeDirection m_swipDirection;

    public Rect m_relativeScreenRect;

	private int m_touchId = -1;
	public int GetTouchId() {
		return m_touchId;
	}

	public void SetTouchId(int _value) {
		m_touchId = _value;
	}
}
