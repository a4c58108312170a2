/// <summary>
/// The game's states, one per kind of scene: 0 none, 1 main menu, 2 save select, 3 level select, 4 and up the levels.
/// </summary>
public enum EGameState {
	Invalid,
	MainMenu,
	SaveGameSelect,
	LevelSelect,
	InGame
}
