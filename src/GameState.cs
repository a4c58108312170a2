/*
 * Polls the loaded scene index every frame and maps it to a game state, notifying GLogic once per
 * change; scenes 0 to 3 have fixed states and higher indices count as in-game.
 */
using UnityEngine;

public class GameState : GameComponent {

	private EGameState m_currentState;

	public EGameState CurrentGameState {
		get {
			return m_currentState;
		}
	}

	private void Update() {
		EGameState _oldState = CurrentGameState;
		m_currentState = GetCurrentGameState();
		if( _oldState != m_currentState ) {
			GLogic.OnGameStateChange( _oldState, m_currentState );
		}
	}
	
	private EGameState GetCurrentGameState() {
		switch( Application.loadedLevel ) {
		case 0:
			return EGameState.Invalid;
		case 1:
			return EGameState.MainMenu;
		case 2:
			return EGameState.SaveGameSelect;
		case 3:
			return EGameState.LevelSelect;
		default:
			return EGameState.InGame;
		}
	}
}
