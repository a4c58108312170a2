// Stand-in for the UnityEngine API (engine stand-in): Debug (logs print to standard output), Gizmos (draws nothing)
// and Random (seedable).
using System;

namespace UnityEngine {
	public static class Debug {
		/// <summary>
		/// Always false here; Unity gives true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild { get { return false; } }
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("WARNING: " + message); }
		public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
		public static void Break() {}
		public static void DebugBreak() {}
		public static void DrawRay(Vector3 start, Vector3 dir) {}
	}

	public static class Gizmos {
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) {}
		public static void DrawRay(Ray r) {}
		public static void DrawCube(Vector3 center, Vector3 size) {}
		public static void DrawWireCube(Vector3 center, Vector3 size) {}
		public static void DrawSphere(Vector3 center, float radius) {}
		public static void DrawWireSphere(Vector3 center, float radius) {}
	}

	public static class Random {
		const int kDefaultSeed = 1;
		/// <summary>
		/// Fixed seed: each run repeats the sequence, unlike Unity, whose seed varies per run.
		/// </summary>
		static System.Random s_random = new System.Random(kDefaultSeed);

		/// 0 to 1, both included.
		public static float value { get { return (float)(s_random.Next(0, 16777217) / 16777216.0); } }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		/// min included, max excluded (min when they are equal).
		public static int Range(int min, int max) { return max > min ? min + s_random.Next(max - min) : min; }

		internal static void EngineReset() { s_random = new System.Random(kDefaultSeed); }
	}
}
