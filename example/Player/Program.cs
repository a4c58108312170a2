using System;

namespace Player {
	/// <summary>
	/// The host program: starts the game and feeds it the command lines typed on standard input until quit, the
	/// end of the input, or the game quitting itself.
	/// </summary>
	public static class Program {
		public static int Main(string[] _args) {
			Host host = new Host();
			host.Start();
			string line;
			while ((line = Console.ReadLine()) != null) {
				if (!host.Execute(line)) {
					break;
				}
			}
			return 0;
		}
	}
}
