// Stand-in for the UnityEngine API (engine stand-in): Object, the base of every engine object.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		static int s_nextId;
		internal string m_name = "";
		internal bool m_destroyed;
		internal int m_id = ++s_nextId;

		public string name {
			get { Component c = this as Component; return c != null && !ReferenceEquals(c.m_gameObject, null) ? c.m_gameObject.m_name : m_name; }
			set { Component c = this as Component; if (c != null && !ReferenceEquals(c.m_gameObject, null)) c.m_gameObject.m_name = value; else m_name = value; }
		}

		internal static bool IsDead(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		public static bool operator ==(Object a, Object b) {
			bool an = IsDead(a), bn = IsDead(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsDead(o); }
		/// <summary>
		/// Two distinct destroyed objects are unequal here, because only a null argument is checked
		/// against m_destroyed; Unity's Equals treats both as null and returns true, as the ==
		/// operator above does.
		/// </summary>
		public override bool Equals(object other) { return other == null ? m_destroyed : ReferenceEquals(this, other); }
		public override int GetHashCode() { return m_id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal Object ShallowCopy() { Object o = (Object)MemberwiseClone(); o.m_id = ++s_nextId; o.m_destroyed = false; return o; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (!IsDead(obj)) Engine.s_pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		public static Object Instantiate(Object original) { return Engine.Clone(original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, true, position, rotation); }

		public static void DontDestroyOnLoad(Object target) {
			GameObject g = target as GameObject;
			if (target is Component) g = ((Component)target).gameObject;
			if (!IsDead(g)) g.m_dontDestroy = true;
		}

		public static Object FindObjectOfType(Type type) { Object[] all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject g in Engine.s_objects) {
				if (g.m_destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.m_components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}
	}
}
