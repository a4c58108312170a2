using UnityEngine;

/// <summary>
/// One piece of PathRenderer's tube: a ring of vertices around each end of the edge, joined by
/// triangles. The positions are in world space.
/// </summary>
public class PathEdge {
	/// <summary>
	/// Vertices of one ring; an edge's mesh holds two rings.
	/// </summary>
	public const int kRingVertexCount = 8;

	Vector3 m_start;
	Vector3 m_end;
	Mesh m_mesh;

	public float Diameter { get; set; }
	public float ZOffset { get; set; }

	public PathEdge(Vector3 _start, Vector3 _end) {
		m_start = _start;
		m_end = _end;
		Diameter = 1;
	}

	/// <summary>
	/// The edge's sideways direction in the XY plane: its direction turned a quarter about z.
	/// </summary>
	public Vector3 Normal {
		get {
			Vector3 dir = m_end - m_start;
			return new Vector3(-dir.y, dir.x, 0).normalized;
		}
	}

	public Mesh MeshData {
		get { return m_mesh; }
	}

	public void GenerateMeshData(bool _invertNormals) {
		GenerateMeshData(Normal, Normal, _invertNormals);
	}

	/// <summary>
	/// Each end's ring is turned halfway to the neighbour's normal, so the rings of neighbouring
	/// edges meet.
	/// </summary>
	public void GenerateMeshData(Vector3 _prevNormal, Vector3 _nextNormal, bool _invertNormals) {
		Vector3 offset = new Vector3(0, 0, ZOffset);
		Vector3[] vertices = new Vector3[kRingVertexCount * 2];
		Vector3[] normals = new Vector3[kRingVertexCount * 2];

		AddRing(vertices, normals, 0, m_start + offset, HalfwayNormal(_prevNormal), _invertNormals);
		AddRing(vertices, normals, kRingVertexCount, m_end + offset, HalfwayNormal(_nextNormal), _invertNormals);

		// Two triangles per side between the rings, wound so their faces point outwards (inwards
		// when inverted).
		int[] triangles = new int[kRingVertexCount * 6];
		for (int i = 0; i < kRingVertexCount; i++) {
			int s0 = i;
			int s1 = (i + 1) % kRingVertexCount;
			int e0 = kRingVertexCount + s0;
			int e1 = kRingVertexCount + s1;
			int t = i * 6;

			triangles[t] = s0;
			triangles[t + 1] = _invertNormals ? e0 : s1;
			triangles[t + 2] = _invertNormals ? s1 : e0;
			triangles[t + 3] = s1;
			triangles[t + 4] = _invertNormals ? e0 : e1;
			triangles[t + 5] = _invertNormals ? e1 : e0;
		}

		Destroy();
		m_mesh = new Mesh();
		m_mesh.vertices = vertices;
		m_mesh.normals = normals;
		m_mesh.triangles = triangles;
		m_mesh.RecalculateBounds();
	}

	public void Destroy() {
		if (m_mesh != null) {
			Object.Destroy(m_mesh);
			m_mesh = null;
		}
	}

	public void DrawGizmos() {
		Vector3 offset = new Vector3(0, 0, ZOffset);
		Vector3 center = (m_start + m_end) / 2 + offset;
		Gizmos.DrawLine(m_start + offset, m_end + offset);
		Gizmos.DrawLine(center, center + Normal * Diameter / 2);
	}

	Vector3 HalfwayNormal(Vector3 _neighbourNormal) {
		Vector3 n = Normal + _neighbourNormal;
		// Opposite normals (the path turning back on itself) keep the edge's own.
		if (n.sqrMagnitude < 0.0001f) {
			return Normal;
		}
		return n.normalized;
	}

	/// <summary>
	/// A ring of the diameter around _center in the plane of _side and z.
	/// </summary>
	void AddRing(Vector3[] _vertices, Vector3[] _normals, int _first, Vector3 _center, Vector3 _side, bool _invertNormals) {
		for (int i = 0; i < kRingVertexCount; i++) {
			float angle = i * Mathf.PI * 2 / kRingVertexCount;
			Vector3 radial = _side * Mathf.Cos(angle) + Vector3.forward * Mathf.Sin(angle);
			_vertices[_first + i] = _center + radial * (Diameter / 2);
			_normals[_first + i] = _invertNormals ? -radial : radial;
		}
	}
}
