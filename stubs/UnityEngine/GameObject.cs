// Stand-in for the UnityEngine API (engine stand-in): GameObject, a named holder of components in a scene.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal List<Component> m_components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool m_inScene;	// false for prefab templates: no messages, not found by the Find calls
		internal bool m_dontDestroy;

		/// <summary>
		/// A plain field that takes any int, while Unity's layer property only accepts values from
		/// 0 to 31 and logs an error otherwise.
		/// </summary>
		public int layer;

		public GameObject(string name) : this(name, true) {}
		internal GameObject(string name, bool inScene) {
			m_name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			if (inScene) {
				m_inScene = true;
				Engine.s_objects.Add(this);
			}
		}

		/// Stand-in only: a prefab template that belongs to no scene and gets no messages until instantiated.
		public static GameObject CreatePrefab(string name) { return new GameObject(name, false); }

		public Transform transform { get { return m_transform; } }
		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws when the tag is not defined in
		/// the project's tag list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool activeInHierarchy {
			get {
				for (Transform t = m_transform; t != null; t = t.m_parent) if (!t.m_gameObject.m_activeSelf) return false;
				return true;
			}
		}
		internal bool IsLive { get { return m_inScene && !m_destroyed && activeInHierarchy; } }

		public void SetActive(bool value) {
			if (m_activeSelf == value) return;
			m_activeSelf = value;
			Engine.RefreshSubtree(this);
		}

		public Component AddComponent(Type type) {
			if (m_destroyed) return null;
			if (type == typeof(Transform)) return m_transform;
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (!rc.m_Type0.IsAbstract && GetComponent(rc.m_Type0) == null) AddComponent(rc.m_Type0);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			Engine.UpdateEnabledState(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach (Component c in m_components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return m_components.FindAll(c => type.IsInstanceOfType(c)).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return Array.ConvertAll(GetComponents(typeof(T)), c => (T)c); }

		public Component GetComponentInChildren(Type type) {
			Component[] all = GetComponentsInChildren(type, false);
			return all.Length > 0 ? all[0] : null;
		}
		public T GetComponentInChildren<T>() where T : Component { return (T)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) {
			List<Component> found = new List<Component>();
			CollectInChildren(type, includeInactive, found);
			return found.ToArray();
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component {
			return Array.ConvertAll(GetComponentsInChildren(typeof(T), includeInactive), c => (T)c);
		}
		void CollectInChildren(Type type, bool includeInactive, List<Component> found) {
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_components) if (type.IsInstanceOfType(c)) found.Add(c);
			foreach (Transform child in m_transform.m_children) child.m_gameObject.CollectInChildren(type, includeInactive, found);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			if (m_destroyed || !activeInHierarchy) return;
			bool received = false;
			foreach (Component c in m_components.ToArray()) {
				if (!c.m_destroyed && Engine.Send(c, methodName, value)) received = true;
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}
}
