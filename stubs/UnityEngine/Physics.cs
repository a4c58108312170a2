// Stand-in for the UnityEngine API (engine stand-in): rigidbodies, colliders, raycasts, collisions and joints.
// No solver: no gravity, no collision response, no contact detection. A body moves by its velocity each fixed
// step; contacts and triggers are messages the host sends; rays are tested against the colliders' world bounds.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ForceMode {
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	[Flags]
	public enum RigidbodyConstraints {
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public class Rigidbody : Component {
		Vector3 m_velocity;
		Vector3 m_angularVelocity;
		float m_mass = 1f;
		float m_drag;
		float m_angularDrag = 0.05f;
		bool m_useGravity = true;
		bool m_isKinematic;
		RigidbodyConstraints m_constraints;
		Vector3 m_centerOfMass;

		public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; } }
		// Radians per second, as the engine keeps it.
		public Vector3 angularVelocity { get { return m_angularVelocity; } set { m_angularVelocity = value; } }
		public float mass { get { return m_mass; } set { m_mass = Math.Max(value, 1e-7f); } }
		public float drag { get { return m_drag; } set { m_drag = value; } }
		public float angularDrag { get { return m_angularDrag; } set { m_angularDrag = value; } }
		public bool useGravity { get { return m_useGravity; } set { m_useGravity = value; } }
		public bool isKinematic { get { return m_isKinematic; } set { m_isKinematic = value; } }
		public RigidbodyConstraints constraints { get { return m_constraints; } set { m_constraints = value; } }
		public Vector3 centerOfMass { get { return m_centerOfMass; } set { m_centerOfMass = value; } }

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void MovePosition(Vector3 position) {
			transform.position = position;
		}

		public void AddForce(Vector3 force) {
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode) {
			if (m_isKinematic) {
				return;
			}
			m_velocity += VelocityChangeOf(force, mode);
		}

		// No inertia tensor: the mass stands in for it.
		public void AddTorque(Vector3 torque) {
			if (m_isKinematic) {
				return;
			}
			m_angularVelocity += VelocityChangeOf(torque, ForceMode.Force);
		}

		// The force falls off linearly from the explosion's centre to its radius; nothing beyond it.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
			if (m_isKinematic) {
				return;
			}
			Vector3 center = transform.position + transform.rotation * m_centerOfMass;
			Vector3 delta = center - explosionPosition;
			float distance = delta.magnitude;
			if (explosionRadius > 0f && distance > explosionRadius) {
				return;
			}
			float strength = explosionRadius > 0f ? explosionForce * (1f - distance / explosionRadius) : explosionForce;
			Vector3 direction = distance > 1e-6f ? delta / distance : Vector3.up;
			m_velocity += VelocityChangeOf(direction * strength, ForceMode.Force);
		}

		// The nearest point on the bounds of the body's colliders (the point itself when inside).
		public Vector3 ClosestPointOnBounds(Vector3 position) {
			bool any = false;
			Bounds all = new Bounds();
			foreach (Collider c in GetComponentsInChildren<Collider>()) {
				if (!c.enabled || c.attachedRigidbody != this) {
					continue;
				}
				if (!any) {
					all = c.bounds;
					any = true;
				} else {
					all.Encapsulate(c.bounds);
				}
			}
			if (!any) {
				return position;
			}
			Vector3 lo = all.min;
			Vector3 hi = all.max;
			return new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
		}

		Vector3 VelocityChangeOf(Vector3 force, ForceMode mode) {
			float dt = Time.fixedDeltaTime;
			switch (mode) {
				case ForceMode.Impulse: return force / m_mass;
				case ForceMode.VelocityChange: return force;
				case ForceMode.Acceleration: return force * dt;
				default: return force * (dt / m_mass);
			}
		}

		// One fixed step: drag damps the velocities, frozen axes are held, the body moves and turns.
		protected internal override void EngineFixedStep(float dt) {
			if (m_isKinematic) {
				return;
			}
			m_velocity = m_velocity * Mathf.Clamp01(1f - m_drag * dt);
			m_angularVelocity = m_angularVelocity * Mathf.Clamp01(1f - m_angularDrag * dt);
			if ((m_constraints & RigidbodyConstraints.FreezePositionX) != 0) { m_velocity.x = 0f; }
			if ((m_constraints & RigidbodyConstraints.FreezePositionY) != 0) { m_velocity.y = 0f; }
			if ((m_constraints & RigidbodyConstraints.FreezePositionZ) != 0) { m_velocity.z = 0f; }
			if ((m_constraints & RigidbodyConstraints.FreezeRotationX) != 0) { m_angularVelocity.x = 0f; }
			if ((m_constraints & RigidbodyConstraints.FreezeRotationY) != 0) { m_angularVelocity.y = 0f; }
			if ((m_constraints & RigidbodyConstraints.FreezeRotationZ) != 0) { m_angularVelocity.z = 0f; }
			if (m_velocity != Vector3.zero) {
				transform.position = transform.position + m_velocity * dt;
			}
			float angle = m_angularVelocity.magnitude * dt;
			if (angle > 1e-7f) {
				transform.rotation = Quaternion.AngleAxis(angle * Mathf.Rad2Deg, m_angularVelocity.normalized) * transform.rotation;
			}
		}
	}

	public struct RaycastHit {
		Vector3 m_point;
		Vector3 m_normal;
		float m_distance;
		Collider m_collider;

		internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider) {
			m_point = point;
			m_normal = normal;
			m_distance = distance;
			m_collider = collider;
		}

		public Vector3 point { get { return m_point; } }
		public Vector3 normal { get { return m_normal; } }
		public float distance { get { return m_distance; } }
		public Collider collider { get { return m_collider; } }
	}

	// A collider is a plain box in world space for the stand-in: its bounds.
	public class Collider : Component {
		bool m_enabled = true;
		bool m_isTrigger;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
		public bool isTrigger { get { return m_isTrigger; } set { m_isTrigger = value; } }

		// The rigidbody on this object or the nearest parent.
		public Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null) {
						return body;
					}
				}
				return null;
			}
		}

		// The box in local space; the world bounds are that box turned and scaled by the transform.
		internal virtual Bounds LocalBox() {
			return new Bounds(Vector3.zero, Vector3.zero);
		}

		public Bounds bounds {
			get {
				Bounds local = LocalBox();
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 c = m.MultiplyPoint3x4(local.center);
				Vector3 e = local.extents;
				Vector3 ax = m.MultiplyVector(new Vector3(e.x, 0f, 0f));
				Vector3 ay = m.MultiplyVector(new Vector3(0f, e.y, 0f));
				Vector3 az = m.MultiplyVector(new Vector3(0f, 0f, e.z));
				Vector3 world = new Vector3(
					Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
					Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
					Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(c, world * 2f);
			}
		}

		// A ray that starts inside the collider does not hit it, as with the engine.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			hitInfo = new RaycastHit();
			if (!m_enabled || !gameObject.activeInHierarchy) {
				return false;
			}
			return Physics.TestBounds(this, ray, distance, out hitInfo);
		}
	}

	public class BoxCollider : Collider {
		Vector3 m_center;
		Vector3 m_size = Vector3.one;

		public Vector3 center { get { return m_center; } set { m_center = value; } }
		public Vector3 size { get { return m_size; } set { m_size = value; } }

		internal override Bounds LocalBox() {
			return new Bounds(m_center, m_size);
		}
	}

	public class SphereCollider : Collider {
		Vector3 m_center;
		float m_radius = 0.5f;

		public Vector3 center { get { return m_center; } set { m_center = value; } }
		public float radius { get { return m_radius; } set { m_radius = value; } }

		internal override Bounds LocalBox() {
			return new Bounds(m_center, Vector3.one * (2f * m_radius));
		}
	}

	public class CapsuleCollider : Collider {
		Vector3 m_center;
		float m_radius = 0.5f;
		float m_height = 2f;
		int m_direction = 1;

		public Vector3 center { get { return m_center; } set { m_center = value; } }
		public float radius { get { return m_radius; } set { m_radius = value; } }
		public float height { get { return m_height; } set { m_height = value; } }
		// The axis of the capsule: 0 = x, 1 = y, 2 = z.
		public int direction { get { return m_direction; } set { m_direction = value; } }

		internal override Bounds LocalBox() {
			Vector3 size = Vector3.one * (2f * m_radius);
			size[m_direction] = Math.Max(m_height, 2f * m_radius);
			return new Bounds(m_center, size);
		}
	}

	public struct ContactPoint {
		Vector3 m_point;
		Vector3 m_normal;

		// Stand-in: the host makes the contacts it reports.
		public ContactPoint(Vector3 point, Vector3 normal) {
			m_point = point;
			m_normal = normal.normalized;
		}

		public Vector3 point { get { return m_point; } }
		public Vector3 normal { get { return m_normal; } }
	}

	// What OnCollisionEnter/Stay/Exit receive: the other object of the contact.
	public class Collision {
		GameObject m_gameObject;
		ContactPoint[] m_contacts;
		Vector3 m_impactForceSum;

		// Stand-in: the host builds the collision it sends; other is the object that was hit.
		public Collision(GameObject other, ContactPoint[] contacts, Vector3 impactForceSum) {
			m_gameObject = other;
			m_contacts = contacts ?? new ContactPoint[0];
			m_impactForceSum = impactForceSum;
		}

		public GameObject gameObject { get { return m_gameObject; } }
		public Rigidbody rigidbody { get { return m_gameObject != null ? m_gameObject.GetComponent<Rigidbody>() : null; } }
		public ContactPoint[] contacts { get { return m_contacts; } }
		public Vector3 impactForceSum { get { return m_impactForceSum; } }
	}

	public class Joint : Component {
		Rigidbody m_connectedBody;

		public Rigidbody connectedBody { get { return m_connectedBody; } set { m_connectedBody = value; } }
	}

	public class HingeJoint : Joint {
	}

	public class CharacterJoint : Joint {
	}

	public static class Physics {
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
		}

		// The nearest enabled collider on an active object whose layer is in the mask, within distance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider))) {
				Collider c = o as Collider;
				if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) {
					continue;
				}
				if (((1 << c.gameObject.layer) & layerMask) == 0) {
					continue;
				}
				RaycastHit hit;
				if (TestBounds(c, ray, distance, out hit) && (!found || hit.distance < hitInfo.distance)) {
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		// Slab test against the collider's world bounds; the normal is that of the face the ray enters.
		internal static bool TestBounds(Collider c, Ray ray, float maxDistance, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit();
			Bounds b = c.bounds;
			Vector3 lo = b.min;
			Vector3 hi = b.max;
			Vector3 o = ray.origin;
			Vector3 d = ray.direction;
			float tEnter = float.NegativeInfinity;
			float tExit = float.PositiveInfinity;
			int enterAxis = -1;
			float enterSign = 0f;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-12f) {
					if (o[i] < lo[i] || o[i] > hi[i]) {
						return false;
					}
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i];
				float t2 = (hi[i] - o[i]) / d[i];
				float sign = -1f;
				if (t1 > t2) {
					float t = t1; t1 = t2; t2 = t;
					sign = 1f;
				}
				if (t1 > tEnter) {
					tEnter = t1;
					enterAxis = i;
					enterSign = sign;
				}
				tExit = Math.Min(tExit, t2);
				if (tEnter > tExit) {
					return false;
				}
			}
			if (enterAxis < 0 || tEnter < 0f || tEnter > maxDistance) {
				return false;
			}
			Vector3 normal = Vector3.zero;
			normal[enterAxis] = enterSign;
			hitInfo = new RaycastHit(ray.GetPoint(tEnter), normal, tEnter, c);
			return true;
		}
	}
}
