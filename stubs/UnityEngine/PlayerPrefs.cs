// Stand-in for the UnityEngine API (engine stand-in): PlayerPrefs, kept in prefs.txt under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine {
	public static class PlayerPrefs {
		// Each value is stored with its kind: 'i' int, 's' string.
		static Dictionary<string, KeyValuePair<char, string>> s_values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		/// Reads the file again (Engine.Reset): one "kind<TAB>key<TAB>value" line per entry, with \\, \t and \n escaped.
		internal static void EngineReload() {
			s_values = new Dictionary<string, KeyValuePair<char, string>>();
			if (!File.Exists(FilePath)) return;
			foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8)) {
				string[] parts = line.Split('\t');
				if (parts.Length == 3 && parts[0].Length == 1) s_values[Unescape(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Unescape(parts[2]));
			}
		}

		static Dictionary<string, KeyValuePair<char, string>> Values { get { if (s_values == null) EngineReload(); return s_values; } }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) {
			StringBuilder b = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] == '\\' && i + 1 < s.Length) {
					char c = s[++i];
					b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
				}
				else b.Append(s[i]);
			}
			return b.ToString();
		}

		static string Get(string key, char kind) {
			KeyValuePair<char, string> v;
			return Values.TryGetValue(key, out v) && v.Key == kind ? v.Value : null;
		}
		static void Set(string key, char kind, string value) {
			Values[key] = new KeyValuePair<char, string>(kind, value);
			// Every set writes the whole file at once, while Unity keeps changes in memory until
			// Save is called or the application quits.
			Save();
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
		public static void SetString(string key, string value) { Set(key, 's', value ?? ""); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void Save() {
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, KeyValuePair<char, string>> kv in Values) {
				b.Append(kv.Value.Key).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.Value)).Append('\n');
			}
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, b.ToString(), new UTF8Encoding(false));
		}
	}
}
