/*
 * Copies the application's pause state into the inherited IsPaused flag.
 */
using UnityEngine;

public class GamePause : GameComponent {
	
	private void OnApplicationPause(bool _pause) {
		IsPaused = _pause;
	}
}
