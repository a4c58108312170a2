// Stand-in for the UnityEngine API (engine stand-in): Rect, a 2D rectangle (x, y at its top-left in GUI coordinates).
namespace UnityEngine {
	public struct Rect {
		public Rect(float left, float top, float width, float height) {
			x = left;
			y = top;
			this.width = width;
			this.height = height;
		}

		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }

		// Inside when on or past the min edges and before the max edges.
		public bool Contains(Vector2 point) {
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}
	}
}
