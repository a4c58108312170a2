// Stand-in for the UnityEngine API (engine stand-in): Bounds, an axis-aligned box given by its center and extents.
using System;

namespace UnityEngine {
	public struct Bounds {
		Vector3 m_extents;

		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			m_extents = size * 0.5f;
		}

		public Vector3 center { get; set; }
		/// <summary>
		/// The extents, size, min and max are read-only in this stub; Unity's Bounds lets each be
		/// set.
		/// </summary>
		public Vector3 extents { get { return m_extents; } }
		public Vector3 size { get { return m_extents * 2f; } }
		public Vector3 min { get { return center - m_extents; } }
		public Vector3 max { get { return center + m_extents; } }

		void SetMinMax(Vector3 min, Vector3 max) {
			m_extents = (max - min) * 0.5f;
			center = min + m_extents;
		}

		// Points on the faces count as inside.
		public bool Contains(Vector3 point) {
			Vector3 lo = min;
			Vector3 hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public void Encapsulate(Vector3 point) {
			Vector3 lo = min;
			Vector3 hi = max;
			SetMinMax(new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z)),
				new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z)));
		}

		public void Encapsulate(Bounds bounds) {
			Encapsulate(bounds.min);
			Encapsulate(bounds.max);
		}
	}
}
