// Stand-in for the OUYA SDK (OuyaSDK.OuyaJava): each call is printed and kept in OuyaSDK.Calls; nothing else happens.
using System;
using System.Collections.Generic;

public class OuyaSDK {
	/// <summary>Every call made, as printed, e.g. "OuyaSDK.OuyaJava.JavaSetResolution(1280x720)".</summary>
	public static List<string> Calls = new List<string>();

	public class OuyaJava {
		public static void JavaSetResolution(string resolution) {
			string call = "OuyaSDK.OuyaJava.JavaSetResolution(" + resolution + ")";
			Console.WriteLine(call);
			Calls.Add(call);
		}
	}
}
