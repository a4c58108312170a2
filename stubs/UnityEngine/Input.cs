// Stand-in for the UnityEngine API (engine stand-in): Input (fed by the host through stand-in-only Set* calls), Touch,
// TouchPhase and KeyCode.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		/// Stand-in only: a touch as the host reports it.
		public Touch(int fingerId, Vector2 pos, Vector2 delta, TouchPhase phase) {
			this.fingerId = fingerId;
			position = pos;
			deltaPosition = delta;
			this.phase = phase;
		}
	}

	public enum KeyCode {
		None = 0, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, LeftControl = 306,
		Mouse0 = 323, JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3
	}

	/// The state the host reported; a key or button change shows in the next frame, one change per key and frame,
	/// so a press and release between two frames still gives a Down frame and then an Up frame.
	public static class Input {
		static HashSet<KeyCode> s_held = new HashSet<KeyCode>(), s_down = new HashSet<KeyCode>(), s_up = new HashSet<KeyCode>();
		static List<KeyValuePair<KeyCode, bool>> s_keyQueue = new List<KeyValuePair<KeyCode, bool>>();
		static List<KeyValuePair<Vector3, bool>> s_mouseQueue = new List<KeyValuePair<Vector3, bool>>();
		static List<Touch[]> s_touchQueue = new List<Touch[]>();
		static Touch[] s_touches = new Touch[0];
		static Vector3 s_mousePosition;
		static bool s_mouseHeld, s_mouseDown, s_mouseUp;
		static Dictionary<string, float> s_smoothed = new Dictionary<string, float>();

		// Stand-in only: the host's input.
		public static void SetKey(KeyCode key, bool down) { s_keyQueue.Add(new KeyValuePair<KeyCode, bool>(key, down)); }
		public static void SetMouse(Vector3 pos, bool leftDown) { s_mouseQueue.Add(new KeyValuePair<Vector3, bool>(pos, leftDown)); }
		public static void SetTouches(Touch[] touches) { s_touchQueue.Add(touches ?? new Touch[0]); }

		internal static void EngineReset() {
			s_held.Clear(); s_down.Clear(); s_up.Clear();
			s_keyQueue.Clear(); s_mouseQueue.Clear(); s_touchQueue.Clear();
			s_touches = new Touch[0];
			s_mousePosition = Vector3.zero;
			s_mouseHeld = s_mouseDown = s_mouseUp = false;
			s_smoothed.Clear();
		}

		/// Called by the player loop before Update: applies the reported changes and computes the one-frame edges.
		internal static void EngineBeginFrame() {
			s_down.Clear();
			s_up.Clear();
			HashSet<KeyCode> changed = new HashSet<KeyCode>();
			for (int i = 0; i < s_keyQueue.Count; ) {
				KeyValuePair<KeyCode, bool> e = s_keyQueue[i];
				if (changed.Contains(e.Key)) { i++; continue; }
				s_keyQueue.RemoveAt(i);
				if (e.Value == s_held.Contains(e.Key)) continue;
				changed.Add(e.Key);
				if (e.Value) { s_held.Add(e.Key); s_down.Add(e.Key); }
				else { s_held.Remove(e.Key); s_up.Add(e.Key); }
			}
			s_mouseDown = s_mouseUp = false;
			while (s_mouseQueue.Count > 0) {
				KeyValuePair<Vector3, bool> e = s_mouseQueue[0];
				if (e.Value != s_mouseHeld && (s_mouseDown || s_mouseUp)) break;
				s_mouseQueue.RemoveAt(0);
				s_mousePosition = e.Key;
				if (e.Value != s_mouseHeld) {
					s_mouseHeld = e.Value;
					if (e.Value) s_mouseDown = true; else s_mouseUp = true;
				}
			}
			if (s_touchQueue.Count > 0) {
				s_touches = s_touchQueue[0];
				s_touchQueue.RemoveAt(0);
			}
			else {
				// Without news from the host, a touch that began or moved rests, and an ended one is gone.
				List<Touch> next = new List<Touch>();
				foreach (Touch t in s_touches) {
					if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
					Touch n = t;
					n.phase = TouchPhase.Stationary;
					n.deltaPosition = Vector2.zero;
					next.Add(n);
				}
				s_touches = next.ToArray();
			}
			// Keyboard axes move towards their target at 3 units a second and snap to 0 when reversed, as the default input settings do.
			foreach (string axis in new string[] { "Horizontal", "Vertical" }) {
				float target = KeyAxis(axis), v;
				s_smoothed.TryGetValue(axis, out v);
				if (target != 0f && Math.Sign(target) != Math.Sign(v) && v != 0f) v = 0f;
				float step = 3f * Engine.kFrameTime;
				v = target > v ? Math.Min(target, v + step) : Math.Max(target, v - step);
				s_smoothed[axis] = v;
			}
		}

		public static bool GetKey(KeyCode key) { return key == KeyCode.Mouse0 ? s_mouseHeld : s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Mouse0 ? s_mouseDown : s_down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return key == KeyCode.Mouse0 ? s_mouseUp : s_up.Contains(key); }

		public static Vector3 mousePosition { get { return s_mousePosition; } }
		public static bool GetMouseButton(int button) { return button == 0 && s_mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_mouseUp; }

		public static Vector3 acceleration { get { return Vector3.zero; } }
		public static int touchCount { get { return s_touches.Length; } }
		public static Touch GetTouch(int index) { return s_touches[index]; }

		// The default input settings' virtual buttons.
		static KeyCode[] ButtonKeys(string button) {
			switch (button) {
				case "Fire1": return new KeyCode[] { KeyCode.Mouse0, KeyCode.LeftControl, KeyCode.JoystickButton0 };
			}
			throw new ArgumentException("Input Button " + button + " is not setup.");
		}
		public static bool GetButton(string buttonName) { return Array.Exists(ButtonKeys(buttonName), GetKey); }
		public static bool GetButtonUp(string buttonName) { return Array.Exists(ButtonKeys(buttonName), GetKeyUp); }

		static float KeyAxis(string axis) {
			if (axis == "Horizontal") return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
			if (axis == "Vertical") return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
			return 0f;
		}

		/// The keyboard axis, smoothed.
		public static float GetAxis(string axisName) {
			float keys;
			s_smoothed.TryGetValue(axisName, out keys);
			return keys;
		}
		public static float GetAxisRaw(string axisName) { return KeyAxis(axisName); }
	}
}
