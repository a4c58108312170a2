// Stand-in for the UnityEngine API (engine stand-in): Component, Behaviour and MonoBehaviour.
using System.Collections;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject m_gameObject;
		internal bool m_awoken, m_started, m_enabledSent;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.m_transform; } }

		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public HingeJoint hingeJoint { get { return GetComponent<HingeJoint>(); } }

		// Engine hooks for the stand-in components (world, gui): overridden where needed.
		/// Every fixed step (once a frame) on each component of an active GameObject.
		protected internal virtual void EngineFixedStep(float dt) {}
		/// Once a frame after LateUpdate on each component of an active GameObject.
		protected internal virtual void EngineFrameStep(float dt) {}
		/// On the copy made by Instantiate, after the field copy: deep-copy state that must not be shared.
		protected internal virtual void EngineAfterClone() {}
	}

	public class Behaviour : Component {
		internal bool m_enabled = true;
		public bool enabled {
			get { return m_enabled; }
			set { if (m_enabled == value) return; m_enabled = value; Engine.UpdateEnabledState(this); }
		}
	}

	public class MonoBehaviour : Behaviour {
		internal int m_guiDepth;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}
}
