// Stand-in for the UnityEngine API (engine stand-in): Rect, a 2D rectangle (x, y at its top-left in GUI coordinates).
using System.Globalization;

namespace UnityEngine {
	public struct Rect {
		float m_x;
		float m_y;
		float m_width;
		float m_height;

		public Rect(float left, float top, float width, float height) {
			m_x = left;
			m_y = top;
			m_width = width;
			m_height = height;
		}

		public float x { get { return m_x; } set { m_x = value; } }
		public float y { get { return m_y; } set { m_y = value; } }
		public float width { get { return m_width; } set { m_width = value; } }
		public float height { get { return m_height; } set { m_height = value; } }

		// Moving a min edge keeps the max edge in place, as the engine does.
		public float xMin { get { return m_x; } set { float oldMax = xMax; m_x = value; m_width = oldMax - m_x; } }
		public float yMin { get { return m_y; } set { float oldMax = yMax; m_y = value; m_height = oldMax - m_y; } }
		public float xMax { get { return m_x + m_width; } set { m_width = value - m_x; } }
		public float yMax { get { return m_y + m_height; } set { m_height = value - m_y; } }

		public Vector2 center {
			get { return new Vector2(m_x + m_width / 2f, m_y + m_height / 2f); }
			set { m_x = value.x - m_width / 2f; m_y = value.y - m_height / 2f; }
		}

		public Vector2 position {
			get { return new Vector2(m_x, m_y); }
			set { m_x = value.x; m_y = value.y; }
		}

		public Vector2 size {
			get { return new Vector2(m_width, m_height); }
			set { m_width = value.x; m_height = value.y; }
		}

		// Inside when on or past the min edges and before the max edges.
		public bool Contains(Vector2 point) {
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}

		public bool Contains(Vector3 point) {
			return Contains(new Vector2(point.x, point.y));
		}

		public static bool operator ==(Rect lhs, Rect rhs) {
			return lhs.m_x == rhs.m_x && lhs.m_y == rhs.m_y && lhs.m_width == rhs.m_width && lhs.m_height == rhs.m_height;
		}

		public static bool operator !=(Rect lhs, Rect rhs) { return !(lhs == rhs); }

		public override bool Equals(object other) {
			return other is Rect && this == (Rect)other;
		}

		public override int GetHashCode() {
			return m_x.GetHashCode() ^ (m_width.GetHashCode() << 2) ^ (m_y.GetHashCode() >> 2) ^ (m_height.GetHashCode() >> 1);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_width, m_height);
		}
	}
}
