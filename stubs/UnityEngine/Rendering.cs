// Stand-in for the UnityEngine API (engine stand-in): cameras, lights, materials, renderers, meshes, particles,
// render settings and textures. Nothing is drawn: each keeps the state the scripts set, and the camera's
// projection is computed so screen points map to rays and back.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		Color m_backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		float m_fieldOfView = 60f;
		float m_nearClipPlane = 0.3f;

		public Color backgroundColor { get { return m_backgroundColor; } set { m_backgroundColor = value; } }
		// The vertical field of view in degrees.
		public float fieldOfView { get { return m_fieldOfView; } set { m_fieldOfView = value; } }
		public float nearClipPlane { get { return m_nearClipPlane; } set { m_nearClipPlane = value; } }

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

		float TanHalfFov { get { return (float)Math.Tan(m_fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		static float Aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		// A ray from the near plane through the screen point (pixels, origin bottom left).
		public Ray ScreenPointToRay(Vector3 position) {
			float nx = position.x / Screen.width * 2f - 1f;
			float ny = position.y / Screen.height * 2f - 1f;
			float tan = TanHalfFov;
			Vector3 local = new Vector3(nx * tan * Aspect, ny * tan, 1f);
			Quaternion rotation = transform.rotation;
			Vector3 origin = transform.position + rotation * (local * m_nearClipPlane);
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
		float m_intensity = 1f;
		Color m_color = Color.white;

		public float intensity { get { return m_intensity; } set { m_intensity = value; } }
		public Color color { get { return m_color; } set { m_color = value; } }
	}

	public class LensFlare : Behaviour {
		float m_brightness = 1f;

		public float brightness { get { return m_brightness; } set { m_brightness = value; } }
	}

	// Properties are kept by name: colours and texture offsets and scales.
	public class Material : Object {
		Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> m_scales = new Dictionary<string, Vector2>();

		// Stand-in: Resources makes a material this way and names it.
		public Material() {
			m_colors["_Color"] = Color.white;
		}

		public Material(Material source) {
			name = source.name;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_offsets = new Dictionary<string, Vector2>(source.m_offsets);
			m_scales = new Dictionary<string, Vector2>(source.m_scales);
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

		public void SetTextureScale(string propertyName, Vector2 scale) {
			m_scales[propertyName] = scale;
		}

		public Vector2 GetTextureScale(string propertyName) {
			Vector2 v;
			return m_scales.TryGetValue(propertyName, out v) ? v : Vector2.one;
		}
	}

	public class Renderer : Component {
		bool m_enabled = true;
		Material m_sharedMaterial;
		// True when m_sharedMaterial is the copy this renderer made on a read of material.
		bool m_ownsMaterial;

		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }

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
		Mesh m_mesh;
		int m_subMeshIndex;
		Matrix4x4 m_transform;

		public Mesh mesh { get { return m_mesh; } set { m_mesh = value; } }
		public int subMeshIndex { get { return m_subMeshIndex; } set { m_subMeshIndex = value; } }
		public Matrix4x4 transform { get { return m_transform; } set { m_transform = value; } }
	}

	// Arrays are copied in and out, as the engine does.
	public class Mesh : Object {
		Vector3[] m_vertices = new Vector3[0];
		Vector3[] m_normals = new Vector3[0];
		int[] m_triangles = new int[0];
		Bounds m_bounds;

		public Mesh() {
		}

		internal static Mesh Copy(Mesh source) {
			Mesh m = new Mesh();
			m.name = source.name + " Instance";
			m.m_vertices = (Vector3[])source.m_vertices.Clone();
			m.m_normals = (Vector3[])source.m_normals.Clone();
			m.m_triangles = (int[])source.m_triangles.Clone();
			m.m_bounds = source.m_bounds;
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

		// Setting the triangles recomputes the bounds, as the engine does.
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
				RecalculateBounds();
			}
		}

		public Bounds bounds { get { return m_bounds; } set { m_bounds = value; } }

		// Normals must match the vertices one to one (or be empty).
		Vector3[] CheckedPerVertex(Vector3[] value, string what) {
			Vector3[] v = value ?? new Vector3[0];
			if (v.Length != 0 && v.Length != m_vertices.Length) {
				Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
				return new Vector3[0];
			}
			return (Vector3[])v.Clone();
		}

		public void RecalculateBounds() {
			if (m_vertices.Length == 0) {
				m_bounds = new Bounds();
				return;
			}
			Bounds b = new Bounds(m_vertices[0], Vector3.zero);
			for (int i = 1; i < m_vertices.Length; i++) {
				b.Encapsulate(m_vertices[i]);
			}
			m_bounds = b;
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
			RecalculateBounds();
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
		float m_startWidth = 1f;
		bool m_autodestruct;
		Vector3 m_lastPosition;
		float m_stillFor;

		public float time { get { return m_time; } set { m_time = value; } }
		public float startWidth { get { return m_startWidth; } set { m_startWidth = value; } }
		public bool autodestruct { get { return m_autodestruct; } set { m_autodestruct = value; } }

		protected internal override void EngineFrameStep(float dt) {
			Vector3 p = transform.position;
			if (p != m_lastPosition) {
				m_lastPosition = p;
				m_stillFor = 0f;
				return;
			}
			m_stillFor += dt;
			if (m_autodestruct && m_stillFor >= m_time) {
				Object.Destroy(gameObject);
			}
		}
	}

	// Particles are counted: each lives startLifetime seconds.
	public class ParticleSystem : Component {
		List<float> m_ages = new List<float>();
		float m_startLifetime = 5f;
		int m_emittedTotal;

		public float startLifetime { get { return m_startLifetime; } set { m_startLifetime = value; } }
		public int particleCount { get { return m_ages.Count; } }

		// Stand-in only: how many particles were emitted since the system was made.
		public int EmittedTotal { get { return m_emittedTotal; } }

		public void Emit(int count) {
			for (int i = 0; i < count; i++) {
				m_ages.Add(0f);
			}
			m_emittedTotal += Math.Max(count, 0);
		}

		protected internal override void EngineFrameStep(float dt) {
			for (int i = m_ages.Count - 1; i >= 0; i--) {
				m_ages[i] += dt;
				if (m_ages[i] >= m_startLifetime) {
					m_ages.RemoveAt(i);
				}
			}
		}

		protected internal override void EngineAfterClone() {
			m_ages = new List<float>(m_ages);
		}
	}

	public enum FogMode {
		Linear = 1,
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
		protected int m_width;
		protected int m_height;

		protected Texture() {
		}

		public int width { get { return m_width; } }
		public int height { get { return m_height; } }
	}

	// Pixels are kept once one is set (Resources' textures keep only their size).
	public class Texture2D : Texture {
		Color[] m_pixels;
		static Texture2D s_white;

		public Texture2D(int width, int height) {
			m_width = width;
			m_height = height;
		}

		public static Texture2D whiteTexture {
			get {
				if (s_white == null) {
					s_white = new Texture2D(4, 4);
					s_white.name = "UnityWhite";
					for (int y = 0; y < 4; y++) {
						for (int x = 0; x < 4; x++) {
							s_white.SetPixel(x, y, Color.white);
						}
					}
				}
				return s_white;
			}
		}

		public void SetPixel(int x, int y, Color color) {
			if (x < 0 || y < 0 || x >= m_width || y >= m_height) {
				return;
			}
			if (m_pixels == null) {
				m_pixels = new Color[m_width * m_height];
			}
			m_pixels[y * m_width + x] = color;
		}

		public Color GetPixel(int x, int y) {
			if (m_pixels == null || m_width == 0 || m_height == 0) {
				return Color.clear;
			}
			x = Math.Min(Math.Max(x, 0), m_width - 1);
			y = Math.Min(Math.Max(y, 0), m_height - 1);
			return m_pixels[y * m_width + x];
		}

		public void Apply() {
		}

		public void Compress(bool highQuality) {
		}
	}
}
