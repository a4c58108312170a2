// Stand-in for the Heyzap social SDK: each call is printed and kept in Calls; nothing else happens.
using System;
using System.Collections.Generic;

public static class Heyzap {
	/// <summary>Every call made, as printed, e.g. "Heyzap.unlockAchievements(hqM, hqu)".</summary>
	public static List<string> Calls = new List<string>();

	public static void showLeaderboards(string levelId) {
		Record("showLeaderboards(" + levelId + ")");
	}

	public static void showAchievements() {
		Record("showAchievements()");
	}

	public static void checkin() {
		Record("checkin()");
	}

	public static void unlockAchievements(string[] achievementIds) {
		Record("unlockAchievements(" + string.Join(", ", achievementIds) + ")");
	}

	static void Record(string call) {
		call = "Heyzap." + call;
		Console.WriteLine(call);
		Calls.Add(call);
	}
}
