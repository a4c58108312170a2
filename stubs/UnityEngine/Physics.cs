// Stand-in for the UnityEngine API (engine stand-in): rigidbodies, colliders, raycasts, collisions and joints.
// No solver: no gravity, no collision response, no contact detection. A body moves by its velocity each fixed
// step; contacts and triggers are messages the host sends; rays are tested against the colliders' world bounds.
using System;

namespace UnityEngine {
	public enum ForceMode {
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	[Flags]
	public enum RigidbodyConstraints {
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}

	public class Rigidbody : Component {
		Vector3 m_velocity;
		Vector3 m_angularVelocity;
		float m_mass = 1f;

		public Vector3 velocity { get { return m_velocity; } set { m_velocity = value; } }
		// Radians per second, as the engine keeps it.
		public Vector3 angularVelocity { get { return m_angularVelocity; } set { m_angularVelocity = value; } }
		public float mass { get { return m_mass; } set { m_mass = Math.Max(value, 1e-7f); } }
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 centerOfMass { get; set; }

		public Vector3 position { get { return transform.position; } }

		public void MovePosition(Vector3 position) {
			transform.position = position;
		}

		public void AddForce(Vector3 force) {
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode) {
			if (isKinematic) {
				return;
			}
			m_velocity += VelocityChangeOf(force, mode);
		}

		// No inertia tensor: the mass stands in for it.
		public void AddTorque(Vector3 torque) {
			if (isKinematic) {
				return;
			}
			m_angularVelocity += VelocityChangeOf(torque, ForceMode.Force);
		}

		// The force falls off linearly from the explosion's centre to its radius; nothing beyond it.
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
			if (isKinematic) {
				return;
			}
			Vector3 center = transform.position + transform.rotation * centerOfMass;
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
			if (isKinematic) {
				return;
			}
			m_velocity = m_velocity * Mathf.Clamp01(1f - drag * dt);
			m_angularVelocity = m_angularVelocity * Mathf.Clamp01(1f - angularDrag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) { m_velocity.x = 0f; }
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) { m_velocity.y = 0f; }
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) { m_velocity.z = 0f; }
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) { m_angularVelocity.x = 0f; }
			if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) { m_angularVelocity.y = 0f; }
			if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) { m_angularVelocity.z = 0f; }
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
		internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider) {
			this.point = point;
			this.normal = normal;
			this.distance = distance;
			this.collider = collider;
		}

		public Vector3 point { get; }
		public Vector3 normal { get; }
		public float distance { get; }
		public Collider collider { get; }
	}

	// A collider is a plain box in world space for the stand-in: its bounds.
	public class Collider : Component {
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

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
			if (!enabled || !gameObject.activeInHierarchy) {
				return false;
			}
			return Physics.TestBounds(this, ray, distance, out hitInfo);
		}
	}

	public class BoxCollider : Collider {
		// Never moved off the object's origin: no caller sets it.
		public Vector3 center { get { return Vector3.zero; } }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds LocalBox() {
			return new Bounds(Vector3.zero, size);
		}
	}

	public class SphereCollider : Collider {
		public float radius { get; set; } = 0.5f;

		internal override Bounds LocalBox() {
			return new Bounds(Vector3.zero, Vector3.one * (2f * radius));
		}
	}

	// Radius 0.5 along y, about the object's origin.
	public class CapsuleCollider : Collider {
		public float height { get; set; } = 2f;

		internal override Bounds LocalBox() {
			Vector3 size = Vector3.one;
			size.y = Math.Max(height, 1f);
			return new Bounds(Vector3.zero, size);
		}
	}

	public struct ContactPoint {
		// Stand-in: the host makes the contacts it reports.
		public ContactPoint(Vector3 point, Vector3 normal) {
			this.point = point;
			this.normal = normal.normalized;
		}

		public Vector3 point { get; }
		public Vector3 normal { get; }
	}

	// What OnCollisionEnter/Stay/Exit receive: the other object of the contact.
	public class Collision {
		// Stand-in: the host builds the collision it sends; other is the object that was hit.
		public Collision(GameObject other, ContactPoint[] contacts, Vector3 impactForceSum) {
			gameObject = other;
			this.contacts = contacts ?? new ContactPoint[0];
			this.impactForceSum = impactForceSum;
		}

		public GameObject gameObject { get; }
		public Rigidbody rigidbody { get { return gameObject != null ? gameObject.GetComponent<Rigidbody>() : null; } }
		public ContactPoint[] contacts { get; }
		public Vector3 impactForceSum { get; }
	}

	public class Joint : Component {
		public Rigidbody connectedBody { get; set; }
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
