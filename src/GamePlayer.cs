/*
 * Spawns the player prefab at the level's return position and wraps the spawned PlayerController2
 * for control, braking and colour. OnCreatePlayerInstance must run first, because HasControl,
 * SetHasControl and Brake use the controller without a null check. SetColor records the colour
 * index, raises OnPlayerColorChange only when the index differs, and swaps the mesh material to
 * match.
 */
using UnityEngine;

public class GamePlayer : GameComponent {

	public const float kDefaultPlayerSize = 1f;

	public Transform m_playerPrefab;

	private Transform m_playerInstance = null;
	private PlayerController2 m_playerController = null;
	private bool m_canChangeColor = true;

	public delegate void OnColorChangeDelegate(int _newColorIdx);
	public event OnColorChangeDelegate OnPlayerColorChange;

	public Transform PlayerTransform {
		get {
			// Stays null until OnCreatePlayerInstance has found a LevelLeaveDetector and spawned
			// the prefab.
			return m_playerController != null ? m_playerController.transform : null;
		}
	}

	public PlayerController2 PlayerController {
		get {
			return m_playerController;
		}
	}

	
	public bool IsGrounded {
		get {
			if (m_playerController == null)
				return false;
			return m_playerController.IsGrounded;
		}
	}

	public int CurrentPlayerColor { get; private set; }

	public bool HasControl {
		get {
			return m_playerController.m_enabled;
		}
	}

	public void SetHasControl( bool _value ) {
		m_playerController.m_enabled = _value;
	}

	public void Brake( bool _value ) {
		m_playerController.Brake( _value );
	}

	public void SetCanChangeColor( bool _value ) {
		m_canChangeColor = _value;
	}

	public bool CanChangeColor {
		get {
			return m_canChangeColor;
		}
	}

	// Provide button with the color to change player color
	public void SetColor( int _colorIdx ) {
		// Listeners hear only real changes, but setting the same index again still records it and
		// reapplies the material below.
		if (_colorIdx != CurrentPlayerColor) {

			if( OnPlayerColorChange != null ) {
				OnPlayerColorChange( _colorIdx );
			}
		}

		CurrentPlayerColor = _colorIdx;

		if( m_playerController != null ) {
			Material newMaterial = MaterialProvider.instance.GetPlayerMaterialForColorIndex( _colorIdx );
			m_playerController.meshRenderer.material = newMaterial;
		} else {
			Debug.LogError( "Could not set color. No Player Controller found" );
		}
	}


	// **** Create ****
	public void OnCreatePlayerInstance() {
		// Removes the previous instance before a new one is spawned.
		OnDestroyPlayerInstance();

		// Without a LevelLeaveDetector, no player is spawned and the controller stays as it was.
		LevelLeaveDetector detector = FindObjectOfType(typeof(LevelLeaveDetector)) as LevelLeaveDetector;
		if (detector) {
			m_playerInstance = Instantiate(m_playerPrefab) as Transform;
			m_playerController = m_playerInstance.GetComponentInChildren<PlayerController2>();
			// The player starts at the detector's return position, set through the controller's
			// transform rather than the prefab root.
			PlayerTransform.position = detector.m_returnPosition;
            // The detector gets the controller's transform, not the instantiated root.
            detector.m_player = m_playerController.transform;
		} else {
			Debug.LogError("No LevelLeaveDetector Found in Level!");
		}
	}

	public void OnDestroyPlayerInstance() {
		if (m_playerInstance != null) {
			Destroy(m_playerInstance.gameObject);
		}
	}
}
