/// <summary>
/// A level's state in the level select. Undefined is the default, meaning not looked up yet.
/// </summary>
public enum ELevelState {
	Undefined,
	Played,
	Blocked,
	Disabled
}
