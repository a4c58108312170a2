// Stand-in for the iOS native plugin (IOSNative, GameCenterManager, IOSRateUsPopUp): calls are printed (the last two keep them in Calls); the host answers the rate popup.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum IOSDialogResult {
	RATED,
	REMIND,
	DECLINED
}

public class CEvent {
	public object data;

	public CEvent(object data) {
		this.data = data;
	}
}

public delegate void DataEventHandlerFunction(CEvent e);

public class IOSNative : MonoBehaviour {
	public string appId;

	public void init() {
		Console.WriteLine("IOSNative.init(" + appId + ")");
	}

	internal static void Record(List<string> calls, string call) {
		Console.WriteLine(call);
		calls.Add(call);
	}
}

public static class GameCenterManager {
	/// <summary>Every call made, as printed, e.g. "GameCenterManager.reportAchievement(grp.e0, 100)".</summary>
	public static List<string> Calls = new List<string>();

	public static void init() {
		IOSNative.Record(Calls, "GameCenterManager.init()");
	}

	public static void showAchievements() {
		IOSNative.Record(Calls, "GameCenterManager.showAchievements()");
	}

	public static void reportAchievement(string achievementId, float percent) {
		IOSNative.Record(Calls, "GameCenterManager.reportAchievement(" + achievementId + ", " + percent.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")");
	}
}

public class IOSRateUsPopUp {
	/// <summary>Every call made, as printed, e.g. "IOSRateUsPopUp.Create(title, message, rate, later, no)".</summary>
	public static List<string> Calls = new List<string>();

	/// <summary>The open popup waiting for the user's answer, or null.</summary>
	public static IOSRateUsPopUp Current;

	Dictionary<string, List<DataEventHandlerFunction>> m_listeners = new Dictionary<string, List<DataEventHandlerFunction>>();

	public static IOSRateUsPopUp Create(string title, string message, string rate, string remind, string declined) {
		IOSNative.Record(Calls, "IOSRateUsPopUp.Create(" + title + ", " + message + ", " + rate + ", " + remind + ", " + declined + ")");
		Current = new IOSRateUsPopUp();
		return Current;
	}

	public void addEventListener(string eventName, DataEventHandlerFunction handler) {
		if (!m_listeners.ContainsKey(eventName)) {
			m_listeners[eventName] = new List<DataEventHandlerFunction>();
		}
		m_listeners[eventName].Add(handler);
	}

	public void removeEventListener(string eventName, DataEventHandlerFunction handler) {
		if (m_listeners.ContainsKey(eventName)) {
			m_listeners[eventName].Remove(handler);
		}
	}

	/// <summary>The user's answer (the host's answer command): closes the popup and dispatches "complete" with the result as data.</summary>
	public void Answer(IOSDialogResult result) {
		IOSNative.Record(Calls, "IOSRateUsPopUp.Answer(" + result + ")");
		if (Current == this) {
			Current = null;
		}
		if (m_listeners.ContainsKey("complete")) {
			CEvent e = new CEvent(result);
			foreach (DataEventHandlerFunction handler in m_listeners["complete"].ToArray()) {
				handler(e);
			}
		}
	}
}
