using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests {
	/// <summary>
	/// The game started through the host in process, with its own PlayerPrefs folder and a fresh engine,
	/// its printed output captured. Restart() starts the program again on the same folder.
	/// </summary>
	public sealed class GameRun : IDisposable {
		readonly TextWriter m_console = Console.Out;
		readonly StringWriter m_output = new StringWriter();
		public readonly string DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		public readonly Player.Host Host = new Player.Host();

		public GameRun(params string[] _lines) {
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
			Console.SetOut(m_output);
			Host.Start();
			Do(_lines);
		}

		/// <summary>Everything printed since the start (or the last Restart).</summary>
		public string Output { get { return m_output.ToString(); } }

		public GameRun Do(params string[] _lines) {
			foreach (string line in _lines) {
				Host.Execute(line);
			}
			return this;
		}

		/// <summary>The program started anew on the same PlayerPrefs folder.</summary>
		public GameRun Restart(params string[] _lines) {
			m_output.GetStringBuilder().Clear();
			Host.Start();
			return Do(_lines);
		}

		public void Dispose() {
			Console.SetOut(m_console);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
			if (Directory.Exists(DataDir)) {
				Directory.Delete(DataDir, true);
			}
		}
	}
}
