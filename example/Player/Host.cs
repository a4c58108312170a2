using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Player {
	/// <summary>
	/// The engine's part: starts the game at scene 0, runs frames and turns command lines into the input a person
	/// gives, printing what that person would see. Holds no game logic: the scripts of src/ do the playing.
	/// </summary>
	public class Host {
		static bool s_startedBefore;

		int m_shownScene = -1;
		bool m_fingerDown;
		Vector2 m_finger;

		/// <summary>The scene names by index, as registered from the level list.</summary>
		public string[] SceneNames { get; private set; }

		/// <summary>A fresh engine with the scenes registered, scene 0 loaded and its first frame run.</summary>
		public void Start() {
			FreshProcess();
			Engine.Reset();
			SceneNames = Scenes.RegisterAll();
			m_shownScene = -1;
			m_fingerDown = false;
			Application.LoadLevel(0);
			Frame();
		}

		/// <summary>One command; false once the game is over (quit, or the game quit itself).</summary>
		public bool Execute(string _line) {
			string[] a = _line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0 || a[0].StartsWith("#")) {
				return !Engine.QuitRequested;
			}
			Console.WriteLine("> " + _line.Trim());
			try {
				if (!Command(a)) {
					return false;
				}
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) {
				Console.WriteLine("? " + a[0] + ": " + e.Message);
			}
			return !Engine.QuitRequested;
		}

		bool Command(string[] a) {
			switch (a[0].ToLowerInvariant()) {
			case "wait": Run(Number(a[1])); break;
			case "press": Press(Key(a[1])); break;
			case "hold": Hold(a); break;
			case "release": Release(Key(a[1])); break;
			case "click": Click(Name(a)); break;
			case "tap": Tap(Point(a, 1)); break;
			case "swipe": Swipe(Point(a, 1), Point(a, 3)); break;
			case "mouse": Mouse(Point(a, 1)); break;
			case "contact": Contact(Name(a)); break;
			case "pause": ApplicationPause(true); break;
			case "resume": ApplicationPause(false); break;
			case "answer": Answer(a[1]); break;
			case "screen": Screen(); break;
			case "show": Show(Name(a)); break;
			case "quit": return false;
			default: Console.WriteLine("? unknown command: " + a[0]); break;
			}
			return true;
		}

		#region frames
		/// <summary>One frame of 1/60 s; a newly loaded scene is announced.</summary>
		public void Frame() {
			Engine.Frame();
			if (Application.loadedLevel != m_shownScene) {
				m_shownScene = Application.loadedLevel;
				Console.WriteLine("== scene " + m_shownScene + " " + Application.loadedLevelName + " ==");
			}
		}

		/// <summary>
		/// A frame in which the action runs among the frame's updates (as the UI kit's clicks, the physics step's
		/// contacts and the platform's callbacks do), so what it destroys or loads is done at that frame's end.
		/// </summary>
		void InFrame(Action _action) {
			Action<float> hook = null;
			hook = delegate(float _dt) {
				Engine.FrameHooks.Remove(hook);
				_action();
			};
			Engine.FrameHooks.Insert(0, hook);
			Frame();
		}

		/// <summary>Frames for that much game time, or until the game quits.</summary>
		public void Run(float _seconds) {
			int frames = (int)Math.Round(_seconds * 60f);
			for (int i = 0; i < frames && !Engine.QuitRequested; i++) {
				Frame();
			}
		}
		#endregion

		#region input
		void Press(KeyCode _key) {
			Input.SetKey(_key, true);
			Input.SetKey(_key, false);
			Frame();
			Frame();
		}

		/// <summary>"hold KEY", or "hold Mouse0 X Y": a finger put down there, or moved there while it is down.</summary>
		void Hold(string[] a) {
			KeyCode key = Key(a[1]);
			if (key == KeyCode.Mouse0) {
				Vector2 p = a.Length >= 4 ? Point(a, 2) : (m_fingerDown ? m_finger : new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f));
				Finger(p, m_fingerDown ? TouchPhase.Moved : TouchPhase.Began);
			}
			else {
				Input.SetKey(key, true);
			}
			Frame();
		}

		void Release(KeyCode _key) {
			if (_key == KeyCode.Mouse0) {
				if (m_fingerDown) {
					Finger(m_finger, TouchPhase.Ended);
				}
			}
			else {
				Input.SetKey(_key, false);
			}
			Frame();
		}

		/// <summary>Finger 0 as the engine reports it: a touch, and the left mouse where the mouse stands in for it.</summary>
		void Finger(Vector2 _p, TouchPhase _phase) {
			Vector2 delta = _phase == TouchPhase.Began ? Vector2.zero : _p - m_finger;
			Input.SetTouches(new Touch[] { new Touch(0, _p, delta, _phase) });
			bool down = _phase != TouchPhase.Ended && _phase != TouchPhase.Canceled;
			Input.SetMouse(new Vector3(_p.x, _p.y, 0f), down);
			m_finger = _p;
			m_fingerDown = down;
		}

		void Tap(Vector2 _p) {
			Finger(_p, TouchPhase.Began);
			Frame();
			Finger(_p, TouchPhase.Ended);
			Frame();
		}

		/// <summary>A quick stroke: down, five moves, up, over seven frames.</summary>
		void Swipe(Vector2 _from, Vector2 _to) {
			Finger(_from, TouchPhase.Began);
			Frame();
			for (int i = 1; i <= 5; i++) {
				Finger(Vector2.Lerp(_from, _to, i / 5f), TouchPhase.Moved);
				Frame();
			}
			Finger(_to, TouchPhase.Ended);
			Frame();
		}

		/// <summary>A left click: the mouse goes down and up there, and the immediate-mode GUI sees the click on the release.</summary>
		void Mouse(Vector2 _p) {
			Input.SetMouse(new Vector3(_p.x, _p.y, 0f), true);
			Frame();
			GUI.QueueClick(new Vector2(_p.x, UnityEngine.Screen.height - _p.y));
			Input.SetMouse(new Vector3(_p.x, _p.y, 0f), false);
			Frame();
		}

		/// <summary>The UI-kit control of that name, if a person could click it.</summary>
		void Click(string _name) {
			List<dfControl> named = new List<dfControl>();
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(dfControl))) {
				if (((dfControl)o).gameObject.name == _name) {
					named.Add((dfControl)o);
				}
			}
			if (named.Count == 0) {
				Console.WriteLine("click: no control named " + _name);
				return;
			}
			dfControl modal = dfGUIManager.GetModalControl();
			string why = null;
			foreach (dfControl c in named) {
				if (!Visible(c)) {
					why = why ?? _name + " is not visible";
				}
				else if (!c.IsEnabled) {
					why = _name + " is disabled";
				}
				else if (modal != null && !Under(c.transform, modal.transform)) {
					why = _name + " is behind the open " + modal.gameObject.name;
				}
				else {
					Console.WriteLine("click: " + _name);
					InFrame(c.DoClick);
					return;
				}
			}
			Console.WriteLine("click: " + why);
		}

		/// <summary>The player touches the object: trigger or collision, sent to both sides.</summary>
		void Contact(string _name) {
			GameObject target = FindObject(_name);
			PlayerController2 player = PlayerController();
			if (target == null) {
				Console.WriteLine("contact: no object named " + _name);
				return;
			}
			if (player == null) {
				Console.WriteLine("contact: no player in this scene");
				return;
			}
			Collider trigger = null;
			foreach (Collider c in target.GetComponents<Collider>()) {
				if (c.enabled && c.isTrigger) {
					trigger = c;
				}
			}
			Console.WriteLine("contact: " + _name + (trigger != null ? " (trigger)" : " (collision)"));
			InFrame(delegate() { Meet(target, player, trigger); });
		}

		/// <summary>The messages the physics step sends when the ball meets the object.</summary>
		static void Meet(GameObject target, PlayerController2 player, Collider trigger) {
			if (trigger != null) {
				target.SendMessage("OnTriggerEnter", player.collider, SendMessageOptions.DontRequireReceiver);
				player.gameObject.SendMessage("OnTriggerEnter", trigger, SendMessageOptions.DontRequireReceiver);
			}
			else {
				Vector3 point = player.transform.position + Vector3.down * player.GetDiameter() / 2f;
				ContactPoint[] contacts = { new ContactPoint(point, Vector3.up) };
				target.SendMessage("OnCollisionEnter", new Collision(player.gameObject, contacts, Vector3.zero), SendMessageOptions.DontRequireReceiver);
				player.gameObject.SendMessage("OnCollisionEnter", new Collision(target, contacts, Vector3.zero), SendMessageOptions.DontRequireReceiver);
			}
		}

		void ApplicationPause(bool _paused) {
			Engine.SendToAll("OnApplicationPause", _paused);
			Frame();
		}

		void Answer(string _result) {
			IOSRateUsPopUp popup = IOSRateUsPopUp.Current;
			if (popup == null) {
				Console.WriteLine("answer: no rate popup is open");
				return;
			}
			IOSDialogResult result = (IOSDialogResult)Enum.Parse(typeof(IOSDialogResult), _result, true);
			InFrame(delegate() { popup.Answer(result); });
		}
		#endregion

		#region output
		/// <summary>Scene and state, the visible UI-kit controls, what the GUI drew, the player and the save game.</summary>
		void Screen() {
			Game game = Game.instance;
			string state = game != null && game.m_gameState != null ? game.m_gameState.CurrentGameState.ToString() : "-";
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "scene {0} {1}, state {2}, time {3:0.00}",
				Application.loadedLevel, Application.loadedLevelName, state, Time.time));
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(dfControl))) {
				dfControl c = (dfControl)o;
				if (c is dfPanel || c is dfScrollPanel || !Visible(c)) {
					continue;
				}
				StringBuilder s = new StringBuilder("ui " + c.gameObject.name);
				string text = Text(c);
				if (text != null) {
					s.Append(" \"" + text + "\"");
				}
				if (c is dfProgressBar) {
					s.Append(string.Format(CultureInfo.InvariantCulture, " {0:0.##}", ((dfProgressBar)c).Value));
				}
				if (!c.IsEnabled) {
					s.Append(" (disabled)");
				}
				float opacity = Opacity(c);
				if (opacity < 1f) {
					s.Append(string.Format(CultureInfo.InvariantCulture, " opacity {0:0.##}", opacity));
				}
				Console.WriteLine(s);
			}
			foreach (GUIRecord r in GUI.Records) {
				Console.WriteLine("gui " + r);
			}
			PlayerController2 player = PlayerController();
			if (player != null) {
				Console.WriteLine("player at " + Vec(player.transform.position) + ", colour " + game.m_gamePlayer.CurrentPlayerColor
					+ ", diameter " + Num(player.GetDiameter()));
			}
			SaveGameEntry save = game != null && game.m_gameSaveGames != null ? game.m_gameSaveGames.CurrentSaveGame : null;
			if (save != null) {
				TimeSpan played = new TimeSpan(save.m_playTime);
				Console.WriteLine(string.Format("save game {0}: level {1}, colour {2}, played levels [{3}], play time {4:00}:{5:00}",
					save.m_id, save.m_level, save.m_color, string.Join(", ", save.m_playedLevels), (int)played.TotalMinutes, played.Seconds));
			}
		}

		/// <summary>The object's pose and its scripts' public fields.</summary>
		void Show(string _name) {
			GameObject g = FindObject(_name);
			if (g == null) {
				Console.WriteLine("show: no object named " + _name);
				return;
			}
			Transform t = g.transform;
			Console.WriteLine(g.name + (g.tag != "Untagged" ? " [" + g.tag + "]" : "") + (g.activeInHierarchy ? "" : " (inactive)")
				+ ": position " + Vec(t.position) + ", rotation " + Vec(t.eulerAngles) + ", scale " + Vec(t.localScale));
			foreach (Component c in g.GetComponents<Component>()) {
				if (c is Transform) {
					continue;
				}
				StringBuilder s = new StringBuilder("  " + c.GetType().Name);
				if (c is dfControl) {
					dfControl control = (dfControl)c;
					s.Append(": text=" + (Text(control) ?? "-") + ", visible=" + control.IsVisible + ", enabled=" + control.IsEnabled
						+ ", opacity=" + Num(control.Opacity));
				}
				else if (c is MonoBehaviour) {
					List<string> fields = new List<string>();
					foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
						fields.Add(f.Name + "=" + Value(f.GetValue(c)));
					}
					if (fields.Count > 0) {
						s.Append(": " + string.Join(", ", fields));
					}
				}
				Console.WriteLine(s);
			}
		}

		static string Value(object _v) {
			if (_v is UnityEngine.Object) {
				UnityEngine.Object o = (UnityEngine.Object)_v;
				return o == null ? "null" : o.name;
			}
			if (_v == null) {
				return "null";
			}
			if (_v is Vector3) {
				return Vec((Vector3)_v);
			}
			if (_v is float) {
				return Num((float)_v);
			}
			if (_v is string) {
				return "\"" + _v + "\"";
			}
			if (_v is IEnumerable) {
				List<string> items = new List<string>();
				foreach (object item in (IEnumerable)_v) {
					items.Add(Value(item));
				}
				return "[" + string.Join(", ", items) + "]";
			}
			if (_v.GetType().IsClass && _v.GetType().Namespace == null) {
				List<string> fields = new List<string>();
				foreach (FieldInfo f in _v.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					fields.Add(f.Name + "=" + Value(f.GetValue(_v)));
				}
				return "{" + string.Join(", ", fields) + "}";
			}
			if (_v.GetType().IsValueType && _v.GetType().Namespace == "UnityEngine" && !_v.GetType().IsEnum) {
				// The engine's values (Vector2, Color, Rect ...) by their public fields and settable properties.
				List<string> members = new List<string>();
				foreach (FieldInfo f in _v.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					members.Add(f.Name + "=" + Value(f.GetValue(_v)));
				}
				foreach (PropertyInfo p in _v.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)) {
					if (p.GetIndexParameters().Length == 0 && p.CanWrite) {
						members.Add(p.Name + "=" + Value(p.GetValue(_v, null)));
					}
				}
				return "{" + string.Join(", ", members) + "}";
			}
			return Convert.ToString(_v, CultureInfo.InvariantCulture);
		}

		static string Num(float _f) {
			return _f.ToString("0.##", CultureInfo.InvariantCulture);
		}

		static string Vec(Vector3 _v) {
			return "(" + Num(_v.x) + ", " + Num(_v.y) + ", " + Num(_v.z) + ")";
		}

		static string Text(dfControl _c) {
			if (_c is dfLabel) {
				return ((dfLabel)_c).Text;
			}
			if (_c is dfButton) {
				return ((dfButton)_c).Text;
			}
			return null;
		}
		#endregion

		#region lookups
		static PlayerController2 PlayerController() {
			Game game = Game.instance;
			if (game == null || game.m_gamePlayer == null) {
				return null;
			}
			PlayerController2 player = game.m_gamePlayer.PlayerController;
			return player != null ? player : null;
		}

		/// <summary>The live object of that name (the player answers to "Player" too), active ones first.</summary>
		static GameObject FindObject(string _name) {
			GameObject found = null;
			foreach (GameObject g in Engine.AllGameObjects) {
				if (g.name == _name && (found == null || (g.activeInHierarchy && !found.activeInHierarchy))) {
					found = g;
				}
			}
			if (found == null && _name == "Player" && PlayerController() != null) {
				found = PlayerController().gameObject;
			}
			return found;
		}

		/// <summary>Seen by a person: the control and its parents visible, not faded out, on an active object.</summary>
		static bool Visible(dfControl _c) {
			return _c.gameObject.activeInHierarchy && _c.IsVisible && Opacity(_c) > 0f;
		}

		static float Opacity(dfControl _c) {
			float opacity = 1f;
			for (Transform t = _c.transform; t != null; t = t.parent) {
				dfControl c = t.GetComponent<dfControl>();
				if (c != null) {
					opacity *= c.Opacity;
				}
			}
			return opacity;
		}

		static bool Under(Transform _t, Transform _root) {
			for (; _t != null; _t = _t.parent) {
				if (_t == _root) {
					return true;
				}
			}
			return false;
		}

		static KeyCode Key(string _name) {
			return (KeyCode)Enum.Parse(typeof(KeyCode), _name, true);
		}

		static float Number(string _s) {
			return float.Parse(_s, CultureInfo.InvariantCulture);
		}

		/// <summary>An object's name: the rest of the line, so names with spaces ("Main Camera") work.</summary>
		static string Name(string[] a) {
			return string.Join(" ", a, 1, a.Length - 1);
		}

		static Vector2 Point(string[] a, int _at) {
			return new Vector2(Number(a[_at]), Number(a[_at + 1]));
		}
		#endregion

		/// <summary>
		/// A second start in one process begins as a new process would: the game's and the plugins' static state
		/// (registered screens, event subscribers, singletons, recorded platform calls) emptied or back to its default.
		/// </summary>
		static void FreshProcess() {
			if (!s_startedBefore) {
				s_startedBefore = true;
				return;
			}
			foreach (Assembly assembly in new Assembly[] { typeof(Game).Assembly, typeof(dfControl).Assembly }) {
				foreach (Type type in assembly.GetTypes()) {
					if (type.IsGenericTypeDefinition || type.Name.Contains("<")) {
						continue;
					}
					foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.IsLiteral) {
							continue;
						}
						// Lists (registries, recorded calls) are emptied; everything else is set back to its default.
						IList list = f.GetValue(null) as IList;
						if (list != null && !list.IsFixedSize) {
							list.Clear();
						}
						else if (!f.IsInitOnly) {
							f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
						}
					}
				}
			}
		}
	}
}
