// Stand-in for the UnityEngine API (engine stand-in): Engine, the stand-in-only player loop, scene registry,
// message dispatch, coroutines, deferred destruction and Instantiate's hierarchy copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal const float kFrameTime = 1f / 60f;
		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<KeyValuePair<Object, float>> s_pendingDestroy = new List<KeyValuePair<Object, float>>();
		static List<Coroutine> s_coroutines = new List<Coroutine>();
		static Dictionary<int, KeyValuePair<string, Action>> s_scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> s_methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		internal static int s_pendingLoad = -1;
		static int s_building;

		/// Called once a frame with deltaTime, after the coroutines (plugins such as the tween stand-in). Survive scene loads.
		public static List<Action<float>> FrameHooks = new List<Action<float>>();
		/// Set by Application.Quit: the host ends its loop.
		public static bool QuitRequested;
		/// Every exception thrown by a script message or coroutine (printed too, as the engine logs them).
		public static List<Exception> Exceptions = new List<Exception>();

		/// A fresh engine: every object gone at once (no messages), scenes, time, input, GUI records, prefs and random state reset.
		public static void Reset() {
			foreach (GameObject g in s_objects) {
				g.m_destroyed = true;
				foreach (Component c in g.m_components) c.m_destroyed = true;
			}
			s_objects.Clear();
			s_pendingDestroy.Clear();
			s_coroutines.Clear();
			s_scenes.Clear();
			s_pendingLoad = -1;
			s_building = 0;
			FrameHooks.Clear();
			Exceptions.Clear();
			QuitRequested = false;
			Time.EngineReset();
			Input.EngineReset();
			Screen.EngineReset();
			QualitySettings.EngineReset();
			Application.EngineReset();
			Resources.EngineReset();
			PlayerPrefs.EngineReload();
			Random.EngineReset();
			GUI.Records.Clear();
		}

		public static void RegisterScene(int index, string name, Action build) {
			s_scenes[index] = new KeyValuePair<string, Action>(name, build);
		}

		public static List<GameObject> AllGameObjects { get { return s_objects.FindAll(g => !g.m_destroyed); } }
		public static GameObject Find(string name) {
			foreach (GameObject g in s_objects) if (!g.m_destroyed && g.m_name == name) return g;
			return null;
		}
		public static void SendToAll(string message, object arg) {
			foreach (GameObject g in s_objects.ToArray()) {
				if (!g.m_destroyed && g.activeInHierarchy) g.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
			}
		}

		/// One frame of 1/60 s of game time.
		public static void Frame() {
			if (s_pendingLoad >= 0) LoadScene(s_pendingLoad);	// asked for outside a frame
			Time.EngineAdvance();
			RunStarts();
			if (Time.timeScale > 0f) {
				Time.s_inFixed = true;
				CallAll("FixedUpdate");
				foreach (Component c in LiveComponents()) if (!c.m_destroyed) Guard(() => c.EngineFixedStep(Time.fixedDeltaTime));
				Time.s_inFixed = false;
			}
			Input.EngineBeginFrame();
			CallAll("Update");
			RunCoroutines();
			foreach (Action<float> hook in FrameHooks.ToArray()) Guard(() => hook(Time.deltaTime));
			CallAll("LateUpdate");
			foreach (Component c in LiveComponents()) if (!c.m_destroyed) Guard(() => c.EngineFrameStep(Time.deltaTime));
			RunOnGUI();
			ProcessDestroys();
			if (s_pendingLoad >= 0) LoadScene(s_pendingLoad);
		}

		static List<Component> LiveComponents() {
			List<Component> list = new List<Component>();
			foreach (GameObject g in s_objects.ToArray()) if (g.IsLive) list.AddRange(g.m_components);
			return list;
		}
		static bool Runs(MonoBehaviour mb) { return !mb.m_destroyed && mb.m_enabled && mb.m_started && mb.m_gameObject.IsLive; }

		static void CallAll(string message) {
			foreach (Component c in LiveComponents()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && Runs(mb)) Send(mb, message, null);
			}
		}

		static void RunStarts() {
			for (int pass = 0; pass < 20; pass++) {
				bool any = false;
				foreach (Component c in LiveComponents()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.m_started || !mb.m_enabledSent || mb.m_destroyed || !mb.m_enabled || !mb.m_gameObject.IsLive) continue;
					mb.m_started = true;
					any = true;
					Send(mb, "Start", null);
				}
				if (!any) break;
			}
		}

		static void RunOnGUI() {
			GUI.EngineBeginFrame();
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (Component c in LiveComponents()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && Runs(mb) && FindMethod(mb.GetType(), "OnGUI") != null) list.Add(mb);
			}
			// Higher GUI.depth (as set in the previous frame) is drawn first, i.e. further back; stable order otherwise.
			List<MonoBehaviour> ordered = new List<MonoBehaviour>(list);
			ordered.Sort((a, b) => a.m_guiDepth != b.m_guiDepth ? b.m_guiDepth.CompareTo(a.m_guiDepth) : list.IndexOf(a).CompareTo(list.IndexOf(b)));
			foreach (MonoBehaviour mb in ordered) {
				if (!Runs(mb)) continue;
				GUI.EngineBeginOnGUI(mb.m_guiDepth);
				Send(mb, "OnGUI", null);
				mb.m_guiDepth = GUI.depth;
			}
			GUI.EngineEndFrame();
		}

		static void ProcessDestroys() {
			List<KeyValuePair<Object, float>> due = s_pendingDestroy.FindAll(kv => kv.Value <= Time.time);
			s_pendingDestroy.RemoveAll(kv => kv.Value <= Time.time);
			foreach (KeyValuePair<Object, float> kv in due) DestroyNow(kv.Key);
		}

		#region scenes
		internal static void RequestLoad(int index) { s_pendingLoad = index; }

		static void LoadScene(int index) {
			s_pendingLoad = -1;
			KeyValuePair<string, Action> scene;
			if (!s_scenes.TryGetValue(index, out scene)) {
				Debug.LogError("Level '" + index + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject g in s_objects.ToArray()) {
				if (!g.m_destroyed && g.m_transform.m_parent == null && !KeptOnLoad(g)) DestroyNow(g);
			}
			Application.s_loadedLevel = index;
			Application.s_loadedLevelName = scene.Key;
			// Scene objects get their fields set by the builder before any Awake, as when the engine loads a scene.
			s_building++;
			try { if (scene.Value != null) scene.Value(); }
			catch (Exception e) { Report(e); }
			finally { s_building--; }
			foreach (GameObject g in s_objects.ToArray()) {
				foreach (Component c in g.m_components.ToArray()) UpdateEnabledState(c);
			}
			SendToAll("OnLevelWasLoaded", index);
		}
		static bool KeptOnLoad(GameObject g) {
			if (g.m_dontDestroy) return true;
			foreach (Transform c in g.m_transform.m_children) if (KeptOnLoad(c.m_gameObject)) return true;
			return false;
		}
		#endregion

		#region lifecycle
		/// Sends Awake, OnEnable or OnDisable as the component's state asks (each only on a change).
		internal static void UpdateEnabledState(Component c) {
			if (s_building > 0 || c.m_destroyed) return;
			GameObject g = c.m_gameObject;
			bool live = g.IsLive;
			if (live && !c.m_awoken) {
				c.m_awoken = true;
				Send(c, "Awake", null);
				if (c.m_destroyed) return;
				live = g.IsLive;
			}
			Behaviour b = c as Behaviour;
			bool on = live && (b == null || b.m_enabled);
			if (on && !c.m_enabledSent) {
				c.m_enabledSent = true;
				Send(c, "OnEnable", null);
			}
			else if (!on && c.m_enabledSent) {
				c.m_enabledSent = false;
				Send(c, "OnDisable", null);
			}
			if (!live && c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
		}

		internal static void RefreshSubtree(GameObject g) {
			foreach (Component c in g.m_components.ToArray()) UpdateEnabledState(c);
			foreach (Transform t in g.m_transform.m_children.ToArray()) RefreshSubtree(t.m_gameObject);
		}

		/// A hierarchy moved under a prefab template becomes part of that template.
		internal static void MakeTemplate(GameObject g) {
			if (!g.m_inScene) return;
			g.m_inScene = false;
			s_objects.Remove(g);
			foreach (Transform t in g.m_transform.m_children) MakeTemplate(t.m_gameObject);
		}

		static void Collect(GameObject g, List<GameObject> list) {
			list.Add(g);
			foreach (Transform t in g.m_transform.m_children) Collect(t.m_gameObject, list);
		}

		internal static void DestroyNow(Object o) {
			if (Object.IsDead(o)) return;
			GameObject g = o as GameObject;
			if (g != null) {
				List<GameObject> tree = new List<GameObject>();
				Collect(g, tree);
				foreach (GameObject x in tree) {
					foreach (Component c in x.m_components.ToArray()) {
						if (c.m_enabledSent) { c.m_enabledSent = false; Send(c, "OnDisable", null); }
					}
				}
				foreach (GameObject x in tree) {
					foreach (Component c in x.m_components.ToArray()) Kill(c);
					x.m_destroyed = true;
					s_objects.Remove(x);
				}
				Transform p = g.m_transform.m_parent;
				if (p != null) p.m_children.Remove(g.m_transform);
				return;
			}
			Component comp = o as Component;
			if (comp != null) {
				if (comp is Transform) {
					Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				if (comp.m_enabledSent) { comp.m_enabledSent = false; Send(comp, "OnDisable", null); }
				Kill(comp);
				comp.m_gameObject.m_components.Remove(comp);
				return;
			}
			o.m_destroyed = true;
		}

		static void Kill(Component c) {
			if (c.m_destroyed) return;
			if (c.m_awoken) Send(c, "OnDestroy", null);
			c.m_destroyed = true;
			if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, null);
		}
		#endregion

		#region messages
		internal static MethodInfo FindMethod(Type type, string name) {
			Dictionary<string, MethodInfo> byName;
			if (!s_methods.TryGetValue(type, out byName)) s_methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (byName.TryGetValue(name, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { found = m; break; }
				}
			}
			byName[name] = found;
			return found;
		}

		/// Calls the script method of that name, whatever its access level; false when the component has none.
		internal static bool Send(Component c, string name, object arg) {
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return false;
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				args = new object[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg };
			}
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (ArgumentException e) { Report(e); }
			return true;
		}

		internal static void Report(Exception e) {
			Exceptions.Add(e);
			Console.WriteLine("EXCEPTION: " + e);
		}
		static void Guard(Action a) {
			try { a(); }
			catch (Exception e) { Report(e); }
		}
		#endregion

		#region coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (routine == null) { Debug.LogError("StartCoroutine: the routine is null"); return null; }
			if (!owner.m_gameObject.IsLive) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine);
			Step(co);
			if (!co.m_done) s_coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Coroutine which) {
			foreach (Coroutine co in s_coroutines) {
				if (ReferenceEquals(co.m_owner, owner) && (which == null || ReferenceEquals(co, which))) co.m_done = true;
			}
			if (which != null) which.m_done = true;
		}

		static void Step(Coroutine co) {
			try {
				if (!co.m_routine.MoveNext()) { co.m_done = true; return; }
			}
			catch (Exception e) {
				Report(e);
				co.m_done = true;
				return;
			}
			// The value the routine yields is never read, so unlike Unity a WaitForSeconds, a
			// WaitForEndOfFrame or a nested coroutine does not delay it longer: each resumes the
			// routine in the RunCoroutines of the next frame.
			co.m_waitFrame = Time.frameCount;
		}

		static void RunCoroutines() {
			foreach (Coroutine co in s_coroutines.ToArray()) {
				if (co.m_done) continue;
				if (Object.IsDead(co.m_owner) || !co.m_owner.m_gameObject.IsLive) { co.m_done = true; continue; }
				if (Time.frameCount > co.m_waitFrame) Step(co);
			}
			s_coroutines.RemoveAll(co => co.m_done);
		}
		#endregion

		#region instantiate
		internal static Object Clone(Object original, bool setPose, Vector3 position, Quaternion rotation) {
			if (Object.IsDead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject;
			if (original is Component) src = ((Component)original).m_gameObject;
			if (src == null) {
				Object copy = original.ShallowCopy();
				copy.m_name = original.m_name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			GameObject root = CopyTree(src, null, map, made);
			root.m_name = src.m_name + "(Clone)";
			root.m_transform.m_localPosition = setPose ? position : src.m_transform.position;
			root.m_transform.m_localRotation = setPose ? rotation : src.m_transform.rotation;
			foreach (KeyValuePair<Object, Object> kv in map) {
				if (kv.Key is Component && !(kv.Key is Transform)) CopyFields((Component)kv.Key, (Component)kv.Value, map);
			}
			foreach (Object o in map.Values) if (o is Component) Guard(() => ((Component)o).EngineAfterClone());
			foreach (GameObject g in made) {
				g.m_inScene = true;
				s_objects.Add(g);
			}
			RefreshSubtree(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made) {
			GameObject g = new GameObject(src.m_name, false);
			g.tag = src.tag;
			g.layer = src.layer;
			g.m_activeSelf = src.m_activeSelf;
			Transform t = g.m_transform, st = src.m_transform;
			t.m_localPosition = st.m_localPosition;
			t.m_localRotation = st.m_localRotation;
			t.m_localScale = st.m_localScale;
			if (parent != null) {
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			map[src] = g;
			map[st] = t;
			made.Add(g);
			foreach (Component c in src.m_components) {
				if (c is Transform || c.m_destroyed) continue;
				Component n = (Component)c.ShallowCopy();
				n.m_gameObject = g;
				n.m_awoken = n.m_started = n.m_enabledSent = false;
				g.m_components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in st.m_children) CopyTree(child.m_gameObject, t, map, made);
			return g;
		}

		/// Copies the field values into the copy, re-pointing references into the copied hierarchy. Script fields that the
		/// engine would not serialize (delegates, dictionaries, other plain objects, [NonSerialized]) get a fresh instance's value.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map) {
			object fresh = null;
			Assembly engine = typeof(Object).Assembly;
			for (Type t = dst.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (t.Assembly != engine && (f.IsDefined(typeof(NonSerializedAttribute), false) || !Serializable(f.FieldType, 0))) {
						if (fresh == null) fresh = Activator.CreateInstance(dst.GetType(), true);
						f.SetValue(dst, f.GetValue(fresh));
					}
					else f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
				}
			}
		}

		static bool Serializable(Type t, int depth) {
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (depth > 1) return false;
			if (t.IsArray) return Serializable(t.GetElementType(), depth + 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0], depth + 1);
			return PlainSerializable(t);
		}
		static bool PlainSerializable(Type t) {
			return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth) {
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object n; return map.TryGetValue(o, out n) ? n : o; }
			Type t = v.GetType();
			if (t.IsValueType || v is string || depth > 8) return v;
			Array a = v as Array;
			if (a != null) {
				Array b = (Array)a.Clone();
				if (!t.GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return b;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) list.Add(CopyValue(e, map, depth + 1));
				return list;
			}
			if (PlainSerializable(t)) {
				object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
				for (Type x = t; x != null && x != typeof(object); x = x.BaseType) {
					foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
					}
				}
				return copy;
			}
			return v;
		}
		#endregion
	}
}
