// Stand-in for the OUYA SDK (OuyaSDK.OuyaJava): each call is printed; nothing else happens.
using System;

public class OuyaSDK {
	public class OuyaJava {
		public static void JavaSetResolution(string resolution) {
			Console.WriteLine("OuyaSDK.OuyaJava.JavaSetResolution(" + resolution + ")");
		}
	}
}
