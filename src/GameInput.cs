using System.Collections.Generic;
using UnityEngine;
using TouchDetection;

/// <summary>
/// Turns the engine's keys, mouse and touches into the game's input: touch, tap and swipe events, and key-mapping
/// events for keys and screen areas. Static members wrap the engine's input for the scripts that poll.
/// </summary>
public class GameInput : GameComponent {
	public event InputDelegates.OnTouchEventDelegate OnTouchStart;
	public event InputDelegates.OnTouchEventDelegate OnTouchUpdate;
	public event InputDelegates.OnTouchEventDelegate OnTouchEnd;
	public event InputDelegates.OnTouchEventDelegate OnTapEvent;
	public event InputDelegates.OnTouchEventDelegate OnSwipeEvent;

	public event InputDelegates.OnKeyMappingDelegate OnKeyDown;
	public event InputDelegates.OnKeyMappingDelegate OnKeyUp;

	List<KeyMapping> m_keyMappings = new List<KeyMapping>();
	TouchTracker m_tracker = new TouchTracker();

	/// <summary>
	/// Tap and swipe mappings are down for one frame: they are released at the start of the next.
	/// </summary>
	List<KeyMapping> m_releaseNextFrame = new List<KeyMapping>();

	#region statics
	/// <summary>
	/// True under an OUYA licence: the controller drives the game.
	/// </summary>
	public static bool enableOuyaInput {
		get {
			Game game = Game.instance;
			return game != null && game.m_gameLicense != null && game.m_gameLicense.currentLicense.m_isOuya;
		}
	}

	public static Vector3 mousePosition {
		get { return Input.mousePosition; }
	}

	public static bool GetKeyDown(KeyCode _key) {
		return Input.GetKeyDown(_key);
	}

	public static bool GetKeyUp(KeyCode _key) {
		return Input.GetKeyUp(_key);
	}

	public static float GetAxisRaw(string _axis) {
		return Input.GetAxisRaw(_axis);
	}

	public static bool GetMouseButtonDown(int _button) {
		return Input.GetMouseButtonDown(_button);
	}

	/// <summary>
	/// Whether the OUYA controller button is held; the buttons arrive as the engine's joystick buttons.
	/// </summary>
	public static bool GetButton(EOuyaButtons _button) {
		switch (_button) {
		case EOuyaButtons.O:
			return Input.GetKey(KeyCode.JoystickButton0);
		case EOuyaButtons.A:
			return Input.GetKey(KeyCode.JoystickButton1);
		case EOuyaButtons.U:
			return Input.GetKey(KeyCode.JoystickButton2);
		default:
			return Input.GetKey(KeyCode.JoystickButton3);
		}
	}

	/// <summary>
	/// Whether the OUYA controller button was released this frame (the buttons in GetButton's order).
	/// </summary>
	public static bool GetButtonUp(EOuyaButtons _button) {
		return Input.GetKeyUp(KeyCode.JoystickButton0 + (int)_button);
	}
	#endregion

	/// <summary>
	/// Game adds this component bare, so the mappings are set here: "Jump" is Space or a touch on the right half of
	/// the screen, "Move" a touch held on the left half, the pad around its start.
	/// </summary>
	void Awake() {
		m_keyMappings.Add(CreateMapping("Jump", KeyCode.Space, KeyMapping.EKeyMode.Any, new Rect(0.5f, 0f, 0.5f, 1f)));
		m_keyMappings.Add(CreateMapping("Move", KeyCode.None, KeyMapping.EKeyMode.None, new Rect(0f, 0f, 0.5f, 1f)));
	}

	KeyMapping CreateMapping(string _name, KeyCode _key, KeyMapping.EKeyMode _keyMode, Rect _relativeScreenRect) {
		KeyMapping mapping = new KeyMapping();
		mapping.m_name = _name;
		mapping.m_keyCode = _key;
		mapping.m_keyMode = _keyMode;
		mapping.m_relativeScreenRect = _relativeScreenRect;
		return mapping;
	}

	/// <summary>
	/// The touch bound to the mapping, or null when none is.
	/// </summary>
	public TouchInformation GetTouch(string _keyMappingName) {
		foreach (KeyMapping mapping in m_keyMappings) {
			if (mapping.m_name == _keyMappingName && mapping.GetTouchId() >= 0) {
				return FindTouch(mapping.GetTouchId());
			}
		}
		return null;
	}

	TouchInformation FindTouch(int _id) {
		TouchInformation ti = m_tracker.Find(_id);
		if (ti != null) {
			return ti;
		}
		// A touch that ended this frame is still reachable while its events run.
		foreach (TouchInformation ended in m_tracker.m_ended) {
			if (ended.m_id == _id) {
				return ended;
			}
		}
		return null;
	}

	void Update() {
		foreach (KeyMapping mapping in m_releaseNextFrame) {
			Release(mapping);
		}
		m_releaseNextFrame.Clear();

		m_tracker.Track();

		foreach (TouchInformation ti in m_tracker.m_started) {
			Fire(OnTouchStart, ti);
			StartTouchMappings(ti);
		}

		foreach (TouchInformation ti in m_tracker.m_updated) {
			Fire(OnTouchUpdate, ti);
		}

		foreach (TouchInformation ti in m_tracker.m_ended) {
			Fire(OnTouchEnd, ti);

			bool isTap = ti.IsTap;
			if (isTap) {
				Fire(OnTapEvent, ti);
			}

			TouchInformation.ESwipeDirection swipe = ti.GetSwipeDirection();
			if (swipe != TouchInformation.ESwipeDirection.None) {
				Fire(OnSwipeEvent, ti);
			}

			EndTouchMappings(ti, isTap, swipe);
		}

		UpdateKeys();
	}

	/// <summary>
	/// A touch starting inside a free held mapping's screen area binds to it and presses it until the touch ends.
	/// </summary>
	void StartTouchMappings(TouchInformation _ti) {
		foreach (KeyMapping mapping in m_keyMappings) {
			if (IsHeldTouchMapping(mapping) && mapping.GetTouchId() < 0 && StartsInside(mapping, _ti)) {
				mapping.SetTouchId(_ti.m_id);
				FireKey(OnKeyDown, mapping.m_name);
			}
		}
	}

	/// <summary>
	/// Releases the held mappings bound to the touch, and presses for one frame the tap and swipe mappings whose area
	/// it started in.
	/// </summary>
	void EndTouchMappings(TouchInformation _ti, bool _isTap, TouchInformation.ESwipeDirection _swipe) {
		foreach (KeyMapping mapping in m_keyMappings) {
			if (mapping.GetTouchId() == _ti.m_id && IsHeldTouchMapping(mapping)) {
				Release(mapping);
				continue;
			}

			bool tapped = mapping.m_isTap && _isTap;
			bool swiped = mapping.m_swipDirection != TouchInformation.ESwipeDirection.None && mapping.m_swipDirection == _swipe;
			if ((tapped || swiped) && mapping.GetTouchId() < 0 && StartsInside(mapping, _ti)) {
				mapping.SetTouchId(_ti.m_id);
				FireKey(OnKeyDown, mapping.m_name);
				m_releaseNextFrame.Add(mapping);
			}
		}
	}

	void Release(KeyMapping _mapping) {
		FireKey(OnKeyUp, _mapping.m_name);
		_mapping.SetTouchId(-1);
	}

	/// <summary>
	/// Keys: Any fires both down and up, Down only down, Up only up, None leaves the key out.
	/// </summary>
	void UpdateKeys() {
		foreach (KeyMapping mapping in m_keyMappings) {
			if (mapping.m_keyCode == KeyCode.None || mapping.m_keyMode == KeyMapping.EKeyMode.None) {
				continue;
			}
			bool fireDown = mapping.m_keyMode == KeyMapping.EKeyMode.Any || mapping.m_keyMode == KeyMapping.EKeyMode.Down;
			bool fireUp = mapping.m_keyMode == KeyMapping.EKeyMode.Any || mapping.m_keyMode == KeyMapping.EKeyMode.Up;
			if (fireDown && Input.GetKeyDown(mapping.m_keyCode)) {
				FireKey(OnKeyDown, mapping.m_name);
			}
			if (fireUp && Input.GetKeyUp(mapping.m_keyCode)) {
				FireKey(OnKeyUp, mapping.m_name);
			}
		}
	}

	bool IsHeldTouchMapping(KeyMapping _mapping) {
		return HasScreenArea(_mapping) && !_mapping.m_isTap && _mapping.m_swipDirection == TouchInformation.ESwipeDirection.None;
	}

	bool HasScreenArea(KeyMapping _mapping) {
		return _mapping.m_relativeScreenRect.width > 0 && _mapping.m_relativeScreenRect.height > 0;
	}

	/// <summary>
	/// Whether the touch started inside the mapping's area, given relative to the screen (0..1, origin bottom-left).
	/// </summary>
	bool StartsInside(KeyMapping _mapping, TouchInformation _ti) {
		if (!HasScreenArea(_mapping)) {
			return false;
		}
		Vector2 relative = new Vector2(_ti.m_startPosition.x / Screen.width, _ti.m_startPosition.y / Screen.height);
		return _mapping.m_relativeScreenRect.Contains(relative);
	}

	void Fire(InputDelegates.OnTouchEventDelegate _event, TouchInformation _ti) {
		if (_event != null) {
			_event(_ti);
		}
	}

	void FireKey(InputDelegates.OnKeyMappingDelegate _event, string _keyMappingName) {
		if (_event != null) {
			_event(_keyMappingName);
		}
	}
}
