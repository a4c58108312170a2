// Stand-in for the UnityEngine API (engine stand-in): cameras, lights, materials, renderers, meshes, particles,
// render settings and textures. Nothing is drawn: each keeps the state the scripts set, and the camera's
// projection is computed so screen points map to rays and back.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		// The vertical field of view in degrees.
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;

		// The first enabled camera on an active object tagged "MainCamera".
		public static Camera main {
			get {
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera))) {
					Camera c = o as Camera;
					if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") {
						return c;
					}
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		float TanHalfFov { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		static float Aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		// A ray from the near plane through the screen point (pixels, origin bottom left).
		public Ray ScreenPointToRay(Vector3 position) {
			float nx = position.x / Screen.width * 2f - 1f;
			float ny = position.y / Screen.height * 2f - 1f;
			float tan = TanHalfFov;
			Vector3 local = new Vector3(nx * tan * Aspect, ny * tan, 1f);
			Quaternion rotation = transform.rotation;
			Vector3 origin = transform.position + rotation * (local * nearClipPlane);
			return new Ray(origin, rotation * local);
		}

		// Screen pixels (origin bottom left) with z the depth in world units in front of the camera.
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float tan = TanHalfFov;
			float z = local.z;
			if (Math.Abs(z) < 1e-7f) {
				z = 1e-7f;
			}
			float nx = local.x / (z * tan * Aspect);
			float ny = local.y / (z * tan);
			return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, local.z);
		}
	}

	public class Light : Behaviour {
		public float intensity { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
	}

	public class LensFlare : Behaviour {
		public float brightness { get; set; } = 1f;
	}

	// Properties are kept by name: colours and texture offsets; no texture scale is ever set.
	public class Material : Object {
		Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();

		// Stand-in: Resources makes a material this way and names it.
		public Material() {
			m_colors["_Color"] = Color.white;
		}

		public Material(Material source) {
			name = source.name;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string propertyName, Color color) {
			m_colors[propertyName] = color;
		}

		// A colour never set reads as clear, like a property the shader lacks.
		public Color GetColor(string propertyName) {
			Color c;
			return m_colors.TryGetValue(propertyName, out c) ? c : Color.clear;
		}

		public void SetTextureOffset(string propertyName, Vector2 offset) {
			m_offsets[propertyName] = offset;
		}

		public Vector2 GetTextureOffset(string propertyName) {
			Vector2 v;
			return m_offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero;
		}

		public Vector2 GetTextureScale(string propertyName) {
			return Vector2.one;
		}
	}

	public class Renderer : Component {
		Material m_sharedMaterial;
		// True when m_sharedMaterial is the copy this renderer made on a read of material.
		bool m_ownsMaterial;

		public bool enabled { get; set; } = true;

		public Material sharedMaterial {
			get { return m_sharedMaterial; }
			set {
				m_sharedMaterial = value;
				m_ownsMaterial = false;
			}
		}

		// The first read copies the shared material and uses the copy from then on; later reads give that copy.
		public Material material {
			get {
				if (!m_ownsMaterial && m_sharedMaterial != null) {
					Material copy = new Material(m_sharedMaterial);
					copy.name = m_sharedMaterial.name + " (Instance)";
					m_sharedMaterial = copy;
					m_ownsMaterial = true;
				}
				return m_sharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		// A copy starts with the same material but does not own it.
		protected internal override void EngineAfterClone() {
			m_ownsMaterial = false;
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class MeshFilter : Component {
		Mesh m_sharedMesh;
		bool m_ownsMesh;

		public Mesh sharedMesh {
			get { return m_sharedMesh; }
			set {
				m_sharedMesh = value;
				m_ownsMesh = false;
			}
		}

		// The first read copies the shared mesh (or makes an empty one); later reads give that same copy.
		public Mesh mesh {
			get {
				if (!m_ownsMesh || m_sharedMesh == null) {
					Mesh copy = m_sharedMesh != null ? Mesh.Copy(m_sharedMesh) : new Mesh();
					m_sharedMesh = copy;
					m_ownsMesh = true;
				}
				return m_sharedMesh;
			}
			set { sharedMesh = value; }
		}

		protected internal override void EngineAfterClone() {
			m_ownsMesh = false;
		}
	}

	public struct CombineInstance {
		public Mesh mesh { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	// Arrays are copied in and out, as the engine does.
	public class Mesh : Object {
		Vector3[] m_vertices = new Vector3[0];
		Vector3[] m_normals = new Vector3[0];
		int[] m_triangles = new int[0];

		public Mesh() {
		}

		internal static Mesh Copy(Mesh source) {
			Mesh m = new Mesh();
			m.name = source.name + " Instance";
			m.m_vertices = (Vector3[])source.m_vertices.Clone();
			m.m_normals = (Vector3[])source.m_normals.Clone();
			m.m_triangles = (int[])source.m_triangles.Clone();
			return m;
		}

		public int vertexCount { get { return m_vertices.Length; } }

		public Vector3[] vertices {
			get { return (Vector3[])m_vertices.Clone(); }
			set { m_vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; }
		}

		public Vector3[] normals {
			get { return (Vector3[])m_normals.Clone(); }
			set { m_normals = CheckedPerVertex(value, "normals"); }
		}

		public int[] triangles {
			get { return (int[])m_triangles.Clone(); }
			set {
				int[] t = value ?? new int[0];
				if (t.Length % 3 != 0) {
					Debug.LogError("Failed setting triangles. The number of supplied triangle indices must be a multiple of 3.");
					return;
				}
				foreach (int i in t) {
					if (i < 0 || i >= m_vertices.Length) {
						Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
						return;
					}
				}
				m_triangles = (int[])t.Clone();
			}
		}

		// Normals must match the vertices one to one (or be empty).
		Vector3[] CheckedPerVertex(Vector3[] value, string what) {
			Vector3[] v = value ?? new Vector3[0];
			if (v.Length != 0 && v.Length != m_vertices.Length) {
				Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
				return new Vector3[0];
			}
			return (Vector3[])v.Clone();
		}

		// No bounds are kept: nothing reads them.
		public void RecalculateBounds() {
		}

		// Concatenates the meshes into this one, each moved by its matrix when useMatrices; one list of
		// triangles holds them all.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices) {
			List<Vector3> vertices = new List<Vector3>();
			List<Vector3> normals = new List<Vector3>();
			List<int> triangles = new List<int>();
			bool allNormals = true;
			foreach (CombineInstance ci in combine) {
				Mesh m = ci.mesh;
				if (m == null) {
					continue;
				}
				int start = vertices.Count;
				int count = m.m_vertices.Length;
				for (int i = 0; i < count; i++) {
					vertices.Add(useMatrices ? ci.transform.MultiplyPoint3x4(m.m_vertices[i]) : m.m_vertices[i]);
				}
				if (m.m_normals.Length == count) {
					for (int i = 0; i < count; i++) {
						normals.Add(useMatrices ? ci.transform.MultiplyVector(m.m_normals[i]).normalized : m.m_normals[i]);
					}
				} else {
					allNormals = false;
				}
				foreach (int t in m.m_triangles) {
					triangles.Add(start + t);
				}
			}
			m_vertices = vertices.ToArray();
			m_normals = allNormals ? normals.ToArray() : new Vector3[0];
			m_triangles = triangles.ToArray();
		}
	}

	public class LineRenderer : Renderer {
		Vector3[] m_positions = new Vector3[0];

		public void SetVertexCount(int count) {
			Vector3[] p = new Vector3[Math.Max(count, 0)];
			Array.Copy(m_positions, p, Math.Min(p.Length, m_positions.Length));
			m_positions = p;
		}

		public void SetPosition(int index, Vector3 position) {
			if (index < 0 || index >= m_positions.Length) {
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			m_positions[index] = position;
		}

		protected internal override void EngineAfterClone() {
			base.EngineAfterClone();
			m_positions = (Vector3[])m_positions.Clone();
		}
	}

	// With autodestruct, the object is destroyed once it has stood still for the trail's time.
	public class TrailRenderer : Renderer {
		float m_time = 5f;
		Vector3 m_lastPosition;
		float m_stillFor;

		public float startWidth { get; set; } = 1f;
		public bool autodestruct { get; set; }

		protected internal override void EngineFrameStep(float dt) {
			Vector3 p = transform.position;
			if (p != m_lastPosition) {
				m_lastPosition = p;
				m_stillFor = 0f;
				return;
			}
			m_stillFor += dt;
			if (autodestruct && m_stillFor >= m_time) {
				Object.Destroy(gameObject);
			}
		}
	}

	// Nothing reads the particles, so none are kept.
	public class ParticleSystem : Component {
		public void Emit(int count) {
		}
	}

	public enum FogMode {
		Exponential = 2,
		ExponentialSquared = 3
	}

	public static class RenderSettings {
		public static bool fog { get; set; }
		public static FogMode fogMode { get; set; } = FogMode.ExponentialSquared;
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
		public static float fogStartDistance { get; set; } = 0f;
		public static float fogEndDistance { get; set; } = 300f;
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static Material skybox { get; set; }
	}

	public class Texture : Object {

		protected Texture() {
		}

		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	// Only the size is kept: nothing reads the pixels.
	public class Texture2D : Texture {
		static Texture2D s_white;

		public Texture2D(int width, int height) {
			this.width = width;
			this.height = height;
		}

		public static Texture2D whiteTexture {
			get {
				if (s_white == null) {
					s_white = new Texture2D(4, 4);
					s_white.name = "UnityWhite";
				}
				return s_white;
			}
		}

		public void SetPixel(int x, int y, Color color) {
		}

		public void Apply() {
		}

		public void Compress(bool highQuality) {
		}
	}
}
