// Stand-in for the UnityEngine API (engine stand-in): Application, Time, Screen, QualitySettings and their enums.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

	public enum ScreenOrientation { LandscapeLeft = 3, AutoRotation = 5 }

	public static class Application {
		internal static int s_loadedLevel;
		internal static string s_loadedLevelName = "";

		/// Stand-in only: every address passed to OpenURL.
		public static List<string> OpenedUrls = new List<string>();

		public static int loadedLevel { get { return s_loadedLevel; } }
		public static string loadedLevelName { get { return s_loadedLevelName; } }
		/// <summary>
		/// In this stub these are fixed: never the editor, always LinuxPlayer, always on a local
		/// network, whereas Unity reports the real editor state, platform and connection.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		/// The folder named by the environment variable GAME_DATA_DIR, else "game-data" in the current directory.
		public static string persistentDataPath {
			get {
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				return string.IsNullOrEmpty(dir) ? Path.Combine(Directory.GetCurrentDirectory(), "game-data") : dir;
			}
		}

		public static void LoadLevel(int index) { Engine.RequestLoad(index); }

		public static void OpenURL(string url) {
			OpenedUrls.Add(url);
			Console.WriteLine("OpenURL: " + url);
		}

		public static void Quit() {
			Engine.QuitRequested = true;
			Console.WriteLine("Quit");
		}

		internal static void EngineReset() {
			s_loadedLevel = 0;
			s_loadedLevelName = "";
			OpenedUrls.Clear();
		}
	}

	public static class Time {
		static double s_time, s_realtime;
		static float s_deltaTime = Engine.kFrameTime;
		static int s_frameCount;
		internal static bool s_inFixed;

		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_deltaTime; } }
		public static float fixedDeltaTime { get { return Engine.kFrameTime; } }
		public static float realtimeSinceStartup { get { return (float)s_realtime; } }
		public static float timeScale = 1f;
		public static int frameCount { get { return s_frameCount; } }

		/// <summary>
		/// In this stub each frame adds exactly 1/60 s to time and realtimeSinceStartup, whereas
		/// Unity measures these from the real clock.
		/// </summary>
		internal static void EngineAdvance() {
			s_frameCount++;
			s_deltaTime = Engine.kFrameTime * timeScale;
			s_time += 1.0 / 60 * timeScale;
			s_realtime += 1.0 / 60;
		}
		internal static void EngineReset() {
			s_time = s_realtime = 0;
			s_deltaTime = Engine.kFrameTime;
			s_frameCount = 0;
			s_inFixed = false;
			timeScale = 1f;
		}
	}

	public static class Screen {
		static int s_width = 1280, s_height = 720;

		public static int width { get { return s_width; } }
		public static int height { get { return s_height; } }
		public static float dpi { get { return 0f; } }
		public static bool showCursor = true;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait, autorotateToPortraitUpsideDown, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;

		/// <summary>
		/// This stub ignores the fullscreen argument, whereas Unity also switches fullscreen mode.
		/// </summary>
		public static void SetResolution(int width, int height, bool fullscreen) {
			s_width = width;
			s_height = height;
		}

		internal static void EngineReset() {
			s_width = 1280;
			s_height = 720;
			showCursor = true;
			orientation = ScreenOrientation.LandscapeLeft;
			autorotateToPortrait = autorotateToPortraitUpsideDown = false;
			autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
		}
	}

	public static class QualitySettings {
		static readonly string[] s_names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		const int kDefaultLevel = 3;
		static int s_level = kDefaultLevel;

		public static string[] names { get { return (string[])s_names.Clone(); } }
		public static int GetQualityLevel() { return s_level; }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		/// <summary>
		/// This stub ignores applyExpensiveChanges.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_level = Math.Max(0, Math.Min(index, s_names.Length - 1)); }

		internal static void EngineReset() { s_level = kDefaultLevel; }
	}
}
