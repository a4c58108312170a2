// Stand-in for the UnityEngine API (engine stand-in): Resources, loading assets from the Resources folder beside the
// game assembly, and TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine {
	public class TextAsset : Object {
		internal TextAsset(string name, byte[] bytes) { m_name = name; this.bytes = bytes; }
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public byte[] bytes { get; }
		public override string ToString() { return text; }
	}

	public static class Resources {
		static Dictionary<string, Object> s_cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		internal static void EngineReset() { s_cache.Clear(); }

		/// The asset at path (no ending, '/' separated) below the Resources folder, or null. The same object each time.
		public static Object Load(string path) {
			path = path.Replace('\\', '/').Trim('/');
			Object cached;
			if (s_cache.TryGetValue(path, out cached) && cached != null) return cached;
			string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
			if (!Directory.Exists(dir)) return null;
			string name = Path.GetFileName(path);
			List<string> files = new List<string>(Directory.GetFiles(dir, name + ".*"));
			files.Sort(StringComparer.Ordinal);
			foreach (string file in files) {
				if (!string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)) continue;
				Object asset = Make(file);
				if (asset != null) {
					s_cache[path] = asset;
					return asset;
				}
			}
			return null;
		}

		/// Every asset in the folder and its subfolders, sorted by name.
		public static Object[] LoadAll(string path) {
			path = path.Replace('\\', '/').Trim('/');
			string dir = Path.Combine(Root, path);
			List<Object> found = new List<Object>();
			if (!Directory.Exists(dir)) return found.ToArray();
			List<string> files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
			files.Sort((a, b) => string.CompareOrdinal(Path.GetFileName(a), Path.GetFileName(b)));
			foreach (string file in files) {
				string rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
				string assetPath = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
				Object asset = Load(assetPath);
				if (asset != null && !found.Contains(asset)) found.Add(asset);
			}
			return found.ToArray();
		}

		static Object Make(string file) {
			string name = Path.GetFileNameWithoutExtension(file);
			switch (Path.GetExtension(file).ToLowerInvariant()) {
				case ".txt": case ".xml":
					return new TextAsset(name, File.ReadAllBytes(file));
				case ".mat": {
					Material m = new Material();
					m.name = name;
					return m;
				}
				case ".png": {
					// Width and height are the first two big-endian ints of the IHDR chunk (bytes 16 to 23).
					byte[] head = new byte[24];
					using (FileStream fs = File.OpenRead(file)) fs.ReadAtLeast(head, 24, false);
					Texture2D t = new Texture2D(BigEndian(head, 16), BigEndian(head, 20));
					t.name = name;
					return t;
				}
				case ".prefab":
					return GameObject.CreatePrefab(name);
				case ".guiskin": {
					GUISkin s = new GUISkin();
					s.name = name;
					return s;
				}
			}
			return null;
		}

		static int BigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
	}
}
