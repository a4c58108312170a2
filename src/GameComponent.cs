using UnityEngine;

/// <summary>
/// Base of the game's scripts: short accessors to the services on Game.instance and the shared pause flag.
/// </summary>
public class GameComponent : MonoBehaviour {
	static bool m_isPaused;

	/// <summary>
	/// One flag shared by every component: whoever sets it sets it for all.
	/// </summary>
	public bool IsPaused {
		get { return m_isPaused; }
		set { m_isPaused = value; }
	}

	public GameLogic GLogic {
		get { return Game.instance.m_gameLogic; }
	}

	public GameLevels GLevels {
		get { return Game.instance.m_gameLevels; }
	}

	public GameSaveGames GSaveGames {
		get { return Game.instance.m_gameSaveGames; }
	}

	public GamePlayer GPlayer {
		get { return Game.instance.m_gamePlayer; }
	}

	public GameCamera GCamera {
		get { return Game.instance.m_gameCamera; }
	}

	public GameMusic GMusic {
		get { return Game.instance.m_gameMusic; }
	}

	public HeyZapConnector GHeyZap {
		get { return Game.instance.m_heyZapConnector; }
	}

	public GameLicense GLicense {
		get { return Game.instance.m_gameLicense; }
	}

	public GameOptions GOptions {
		get { return Game.instance.m_gameOptions; }
	}

	public GameState GState {
		get { return Game.instance.m_gameState; }
	}

	public GameLocalization GLoca {
		get { return Game.instance.m_gameLoca; }
	}

	public GamePause GPause {
		get { return Game.instance.m_gamePause; }
	}

	public GameInput GInput {
		get { return Game.instance.m_gameInput; }
	}

	public GameStory GStory {
		get { return Game.instance.m_gameStory; }
	}
}
