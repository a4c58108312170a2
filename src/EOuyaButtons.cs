/// <summary>
/// The face buttons of the OUYA controller. Each value is the number of the engine's joystick button it arrives as.
/// </summary>
public enum EOuyaButtons {
	O = 0,
	A = 1,
	U = 2,
	Y = 3
}
