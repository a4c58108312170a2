/*
 * Drives the save-slot picker, a marble that turns half a revolution to bring one of three
 * numbered slots to the front. Buttons, swipes, arrow keys and, on licences flagged m_isOuya, the
 * horizontal axis all go through ShowLevel. ShowLevel loads the slot's number prefab, looks up its
 * save entry, spawns a removal bomb when an entry exists and updates the UI screen. Update counts
 * m_targetRotation down to zero, and ShowLevel ignores requests until it gets there. When a bomb
 * ends, the shown slot's entry is deleted and the slot is drawn again.
 */
using UnityEngine;

public class GameSelect : GameComponent {
	
	private const string pathToNumberPrefabs = "NumberPrefabs/";
	
	private int m_currentSaveGameNo;

	public Transform m_gameSelectMarble; //transform of root of selectMarble
	public float m_rotationSpeed = 270; // Number Rotatetion Speed
	public Vector3 m_newNumberPosition = new Vector3( 0, -0.25f, 1 ); //relative Position of new Number
	public SaveGameData m_saveGameData;

	private SelectableGame m_selectableGame = null; // script-attached
	private GameObject m_recentNumberGO; // recently moved out Number
	private GameObject m_currentNumberGO; // New Number

	public float m_targetRotation;

	// Remove SaveGame
	public Transform m_removeSaveGamePrefab;
	public Vector3 m_removeSaveGamePosition;
	public Vector3 m_removeSaveGameRotation;
	private RemoveSaveGame m_removeSaveGameInstance = null;
	private SaveGameEntry sge = null;

	private RemoveSaveGame m_removeSaveGame;
	UISaveGameSelectionScreen mScreen;
	private float mLastSelectSwitchTime;
	
	private void OnLeftButtonClicked() {
		ShowLevel( m_currentSaveGameNo - 1 );
	}

	private void OnRightButtonClicked() {
		ShowLevel( m_currentSaveGameNo + 1 );
	}
	
	private void OnPauseGame(bool _value) {
		IsPaused = _value;
	}

	// Use this for initialization
	void Start () {
		mScreen = BaseScreen.GetScreen<UISaveGameSelectionScreen>("default");
		mScreen.Show(null);
		// Next steps one slot right and Previous one slot left.
		mScreen.mNext.Click += delegate(dfControl control, dfMouseEventArgs mouseEvent) {
			OnRightButtonClicked();
		};
		
		mScreen.mPrevious.Click += delegate(dfControl control, dfMouseEventArgs mouseEvent) {
			OnLeftButtonClicked();
		};
		
        m_selectableGame = m_gameSelectMarble.GetComponent<SelectableGame>();
        // A current level index of 0 falls back to slot 1.
        if (Game.instance != null && Game.instance.m_currentLevelIndex == 0)
        {
            ShowLevel(1);
        }
        else
        {
            ShowLevel(Game.instance.m_currentLevelIndex);
        }

        GInput.OnSwipeEvent += HandleGInputOnSwipeEvent;
	}

    void HandleGInputOnSwipeEvent(TouchInformation _ti)
    {
        TouchInformation.ESwipeDirection swipeDir = _ti.GetSwipeDirection();
        
        // A right swipe shows the previous slot and a left swipe the next.
        if(swipeDir == TouchInformation.ESwipeDirection.Right) {
            OnLeftButtonClicked();
        }

        if(swipeDir == TouchInformation.ESwipeDirection.Left) {
            OnRightButtonClicked();
        }
    }

    private void OnDestroy()
    {
        // Unsubscribes so swipes no longer reach a destroyed selector.
        GInput.OnSwipeEvent -= HandleGInputOnSwipeEvent;
    }
	
	public void OnDisable() {
		if (m_removeSaveGameInstance != null) {
			// Detaches before destroying the bomb so its end event cannot delete a save after the
			// picker is disabled.
			m_removeSaveGameInstance.OnBombEnded -= OnBombEnded;
			Destroy(m_removeSaveGameInstance.gameObject);
			m_removeSaveGameInstance = null;
		}
		
		if (m_currentNumberGO != null)
			Destroy(m_currentNumberGO);
		
		if (m_recentNumberGO != null)
			Destroy(m_recentNumberGO);
		
	}
	
	private void OnBombEnded() {
		// Deletes the slot that is in front, then redraws it; the redraw finds no entry and so
		// spawns no bomb.
		GSaveGames.RemoveSaveGameEntry( m_currentSaveGameNo );
		if (m_removeSaveGameInstance != null) {
			m_removeSaveGameInstance.OnBombEnded -= OnBombEnded;
		}
		m_removeSaveGameInstance = null;
		ShowLevel(m_currentSaveGameNo);
	}

	private void ShowLevel(int _n) {

		// Slots run from 1 to 3; pressing left on slot 1, for example, asks for 0 and is ignored.
		if( m_targetRotation!=0 || _n <1 || _n>3 ) // ignore while rotating or when out of range
			return;

		// Prefabs are loaded by slot number; slot 2, for example, loads NumberPrefabs/2.
		GameObject _newNumberPrefab =Resources.Load( pathToNumberPrefabs + _n) as GameObject;
		if( _newNumberPrefab==null ) {
			Debug.LogError( "No Prefab found for " + _n );
			return;
		}
		
		if (Game.instance != null && Game.instance.m_gameSaveGames != null) {
			sge = Game.instance.m_gameSaveGames.GetSaveGameEntry(_n);
			Debug.Log("SaveGame: " + m_currentSaveGameNo + " " + (sge == null ? "null" : "valid"));
		}
		
		// The old bomb is detached and removed whether or not the new slot has an entry.
		if (m_removeSaveGameInstance != null) {
			m_removeSaveGameInstance.OnBombEnded -= OnBombEnded;
			m_removeSaveGameInstance.Remove();
		}
			
		if ( sge != null ) {
			Transform _b = Instantiate(m_removeSaveGamePrefab, m_removeSaveGamePosition, Quaternion.Euler(m_removeSaveGameRotation)) as Transform;
			m_removeSaveGameInstance = _b.GetComponent<RemoveSaveGame>();
			m_removeSaveGameInstance.OnBombEnded += OnBombEnded;
		}

		// The new number is placed at m_newNumberPosition and then parented to the marble so it
		// turns with it.
		_newNumberPrefab = Instantiate( _newNumberPrefab ) as GameObject;
		_newNumberPrefab.transform.position = m_newNumberPosition;
		_newNumberPrefab.transform.rotation = Quaternion.identity;
		_newNumberPrefab.transform.parent = m_gameSelectMarble;

		// Moving to a higher slot turns by +180 degrees, otherwise by -180; redrawing the same
		// slot, for example after a bomb, also turns by -180.
		if ( _n > m_currentSaveGameNo ) {
			m_targetRotation = 180f;
		} else {
			m_targetRotation = -180f;
		}

		//kill recent NumberGO
		if (m_recentNumberGO != null)
			Destroy(m_recentNumberGO);

		m_currentSaveGameNo = _n;
		// The outgoing number stays until the next switch, so the old and new numbers both exist
		// while the marble turns.
		m_recentNumberGO = m_currentNumberGO;
		m_currentNumberGO = _newNumberPrefab;
		// Tells SelectableGame which slot is in front.
		m_selectableGame.m_gameIdx = m_currentSaveGameNo;
		mScreen.DisplaySaveGameEntry(sge, _n);
	}

	void Update () {
		if (IsPaused)
			return;

		if( m_targetRotation != 0 ) {
			// Turns by speed times frame time; at 270 degrees per second and 0.02 s a frame that
			// is 5.4 degrees, and the last step turns only the remainder, so the total is exactly
			// 180.
			float _toRot = Time.deltaTime * m_rotationSpeed;
			if( Mathf.Abs( m_targetRotation ) < _toRot ) {
				m_gameSelectMarble.Rotate( Vector3.up, m_targetRotation );
				m_targetRotation = 0;
			} else {
				m_gameSelectMarble.Rotate( Vector3.up, _toRot * Mathf.Sign( m_targetRotation ) );
				m_targetRotation = m_targetRotation - _toRot * Mathf.Sign( m_targetRotation );
			}
		}
		
		if (GameInput.GetKeyDown(KeyCode.Escape)) {
			Game.instance.EnterMainMenu();
		}
		
		if (GameInput.GetKeyUp(KeyCode.LeftArrow)) 
		{
			OnLeftButtonClicked();
		}
		
		if (GameInput.GetKeyUp(KeyCode.RightArrow)) 
		{
			OnRightButtonClicked();
		}
		// The axis switches slots at most once a second, and only at full deflection of exactly 1
		// or -1.
		if(GLicense.currentLicense.m_isOuya && mLastSelectSwitchTime + 1.0f < Time.time){
			float v = Input.GetAxis("Horizontal");
			if(v == 1){
				OnRightButtonClicked();
				mLastSelectSwitchTime = Time.time;
			}
			else if(v == -1){
				OnLeftButtonClicked();
				mLastSelectSwitchTime = Time.time;
			}
		}
	}
	
	private void OnDrawGizmos(){
		Gizmos.DrawWireSphere(m_removeSaveGamePosition, 1);
	}

}
