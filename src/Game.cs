/*
 * Root singleton that survives scene loads, attaches every game subsystem component to its own
 * object, configures the screen for the current license, and then opens the main menu. In testing
 * mode it instead treats the already loaded scene as a playable level. It also drives scene
 * navigation by fixed build index (1 main menu, 2 save game select, 3 episode select) and the
 * Escape-key back behaviour. It keeps simple score and death counters and registries of
 * collectables and gates.
 */
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;


public class Game : MonoBehaviour {
	public const string kIOSAppStoreIdPaid = "YOUR_IOS_APPSTORE_ID_PAID";
	public const string kIOSAppStoreIdFree = "YOUR_IOS_APPSTORE_ID_FREE";
	public const string kAppleAppStoreLink = "http://www.game-site.example/ios_appstore_{0}.php";

	const string m_mainMenuLevel = "MainMenu";
	const string m_saveGameLevel = "SaveGameSelect";
	List<Collectable> m_collectables = new List<Collectable>();
	List<LevelGate> m_levelGates = new List<LevelGate>();
	
	public bool m_testing;
	public int m_testingPlayerColor;
	
	/// <summary>
	/// Set in OnEnable and again in Start, and read by other components through the instance
	/// property.
	/// </summary>
	static Game m_instance;

	public GameOptions m_gameOptions;
	public GameLevels m_gameLevels;
	public GameState m_gameState;
	public GameLogic m_gameLogic;
	public GameSaveGames m_gameSaveGames;
	public GamePlayer m_gamePlayer;
	public GameCamera m_gameCamera;
	public GameStory m_gameStory;
	public GameMusic m_gameMusic;
	public GameLocalization m_gameLoca;
	public GamePause m_gamePause;
	public GameInput m_gameInput;
	public GameLicense m_gameLicense;
	public SceneTransition m_sceneTransition;
	public UINewsScreen m_newsDisplay;
	public HeyZapConnector m_heyZapConnector;
	public GameCenterConnector m_gameCenter;
	
	
	public int m_version;
	public int m_levelPackIndex;
	public int m_currentLevelIndex;
	public bool m_heyZapEnabled = true;
	
	int m_score;
	int m_playerDeathCnt;
	
	#region statics
	public static Game instance {
		get { return m_instance; }
	}

	/// <summary>
	/// Fills the link's placeholder with the current language from the localization component.
	/// </summary>
	public static string GetAppleStoreLink() {
		return String.Format(kAppleAppStoreLink, instance.m_gameLoca.currentLanguage);
	}
	#endregion
	
	#region unity
	void Start () {
		Screen.showCursor = false;
		// A testing instance only survives inside the editor.
		if (m_testing && !Application.isEditor) {
			Destroy(gameObject);
			Debug.Log("Destroyed Test Game Instance");
			return;
		}
		// Assigned before the subsystems are created, so their setup can already reach
		// Game.instance.
		m_instance = this;
		DontDestroyOnLoad(this);

		LoadVersion();

		// The license is created first because GameLevels and GameCenterConnector read GLicense
		// while setting up.
		m_gameLicense = Helpers.CreateComponentIfNotExists<GameLicense>(this);	
		m_gameOptions = Helpers.CreateComponentIfNotExists<GameOptions>(this);
		m_gameLogic = Helpers.CreateComponentIfNotExists<GameLogic>(this);
		m_gameState = Helpers.CreateComponentIfNotExists<GameState>(this);
		m_gameLevels = Helpers.CreateComponentIfNotExists<GameLevels>(this);
		m_gameSaveGames = Helpers.CreateComponentIfNotExists<GameSaveGames>(this);
		m_gamePlayer = Helpers.CreateComponentIfNotExists<GamePlayer>(this);
		m_gameCamera = Helpers.CreateComponentIfNotExists<GameCamera>(this);
		m_gameStory = Helpers.CreateComponentIfNotExists<GameStory>(this);
		m_gameMusic = Helpers.CreateComponentIfNotExists<GameMusic>(this);
		m_gameLoca = Helpers.CreateComponentIfNotExists<GameLocalization>(this);
		m_gamePause = Helpers.CreateComponentIfNotExists<GamePause>(this);
		m_gameInput = Helpers.CreateComponentIfNotExists<GameInput>(this);
		m_sceneTransition = Helpers.CreateComponentIfNotExists<SceneTransition>(this);
		m_heyZapConnector = Helpers.CreateComponentIfNotExists<HeyZapConnector>(this);
		m_gameCenter = Helpers.CreateComponentIfNotExists<GameCenterConnector>(this);
		#region resolution
		// For the license flagged m_isOuya: fixed 1280x720 fullscreen, quality level 1 and HeyZap
		// turned off.
		if(m_gameLicense.currentLicense.m_isOuya) {
			m_heyZapEnabled = false;
			Screen.SetResolution(1280, 720, true);
			OuyaSDK.OuyaJava.JavaSetResolution("1280x720");
			m_gameOptions.SetQuality(1);
		}
		else {
			// Other builds start in left landscape and then allow auto rotation, limited to the
			// two landscape orientations.
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToLandscapeLeft = true;
			
			Screen.orientation = ScreenOrientation.AutoRotation;
		}
		#endregion
		
		if (!m_testing) {
			EnterMainMenu();
		} else {
			// Testing adopts the open scene as the current level and runs loaded-level handling at
			// once, using the inspector's player color.
			m_gameLevels.CurrentLevelIdx = Application.loadedLevel;
			m_gameLogic.OnLevelChange(Application.loadedLevel, m_testingPlayerColor);
			m_gameLogic.OnLevelLoaded();
		}
	}
	
	void OnEnable() {
		// OnEnable runs before Start, so a duplicate testing instance is removed before it can
		// claim m_instance.
		if (
			(m_testing && !Application.isEditor) ||			// Use for testing from standalone
			(Application.isEditor && m_testing && m_instance != null)	// Destroy when in editor to prevent double game instances
						) {		
			Destroy(gameObject);
			Debug.Log("Destroyed Test Game Instance");
			return;
		}
		m_instance = this;
	}
	
	
	public void NotePlayerDeath () {
		++m_playerDeathCnt;
	}
	
	public int GetPlayerDeathCnt() {
		return m_playerDeathCnt;
	}
	
	public int GetScore() {
		return m_score;
	}
	
	void AddScore(int _value) {
		m_score += _value;
	}
	#endregion
	
	#region colleactables
	public void RegisterCollectable(Collectable _c) {
		m_collectables.Add(_c);
	}
	
	public void DeRegisterCollectable(Collectable _c) {
		// Remove drops only the first occurrence, and Register does not prevent duplicates.
		if (m_collectables.Contains(_c)) {
			m_collectables.Remove(_c);
		}
	}
	#endregion
	
	#region Gates
	public void RegisterGate(LevelGate _s) {
		m_levelGates.Add(_s);
	}
	
	public void DeRegisterGate(LevelGate _s) {
		if (m_levelGates.Contains(_s)) {
			m_levelGates.Remove(_s);
		}
	}
	#endregion
	
	#region Logic

	public void EnterEpisodeSelect () {
		m_gameLevels.LoadLevel(3);
	}

	public void EnterMainMenu() {
		UISaveGameSelectionScreen saveSelectScreen = BaseScreen.GetScreen<UISaveGameSelectionScreen>("default");
		// The scene load waits until the save selection screen has finished hiding.
		saveSelectScreen.Hide(delegate() { 
			m_gameLevels.LoadLevel(1);
		} );
	}
	
	public void ShowSaveGameSelect () {
		m_gameLevels.LoadLevel(2);
	}

	public void QuitGame () {
		Application.Quit();
	}
	#endregion
	
	#region unity
	void Update () {
		// Escape goes back one step. It first closes the options dialog; otherwise it leaves a
		// level for episode select, or leaves episode select for save game select. Other states
		// ignore it.
		if (GameInput.GetKeyDown(KeyCode.Escape)) {
			if (m_gameOptions.IsOptionsDialogVisible) {
				m_gameOptions.IsOptionsDialogVisible = false;
			}
			else if (m_gameState.CurrentGameState == EGameState.InGame) {
				EnterEpisodeSelect();
			}
			else if (m_gameState.CurrentGameState == EGameState.LevelSelect) {
				ShowSaveGameSelect();
			}
		}
	}
	#endregion
	
	#region level management
	void LoadVersion() {
		// Only the first line of the resource is read as the version number. A non-numeric line
		// makes Convert.ToInt32 throw, and an empty resource yields 0.
		TextAsset txtAsset = Resources.Load("levels/version") as TextAsset;
		MemoryStream ms = new MemoryStream(txtAsset.bytes);
		TextReader reader = new StreamReader(ms);
		string l = reader.ReadLine();
		reader.Dispose();
		m_version = Convert.ToInt32(l);
	}
	#endregion
}
