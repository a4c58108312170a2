/// <summary>
/// The music that GameMusic plays.
/// </summary>
public enum EGameMusicState {
	defaultGamePlay,
	mainMenu,
	pauseMenu,
	storyTelling
}
