using System;
using System.IO;
using UnityEngine;

namespace Player {
	/// <summary>
	/// The scenes of the build, made in code with the objects and inspector values the editor's scenes hold. The
	/// scene list is the game's level list: the menus by name, every "LevelNN" the one play level, "Outro*" the outro.
	/// </summary>
	static class Scenes {
		public const string kLevelList = "levels/levels_free";

		/// <summary>Registers a builder for every scene of the level list; returns the scene names by index.</summary>
		public static string[] RegisterAll() {
			TextAsset list = Resources.Load(kLevelList) as TextAsset;
			string[] names = list.text.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 0; i < names.Length; i++) {
				string name = names[i].Trim();
				names[i] = name;
				Engine.RegisterScene(i, name, BuilderFor(i, name));
			}
			return names;
		}

		static Action BuilderFor(int _index, string _name) {
			switch (_name) {
			case "Boot": return Boot;
			case "MainMenu": return MainMenu;
			case "SaveGameSelect": return SaveGameSelect;
			case "LevelSelect": return LevelSelect;
			case "Intro": return delegate() { Levels.Intro(_index); };
			}
			if (_name.StartsWith("Outro")) {
				return Levels.Outro;
			}
			return delegate() { Levels.PlayLevel(_index); };
		}

		#region Boot
		/// <summary>The persistent Game object with its services' values, and the UI root with the five screens.</summary>
		static void Boot() {
			// Game comes first, so its Start has made the services when the other components start.
			GameObject gameObject = new GameObject("Game");
			Game game = gameObject.AddComponent<Game>();

			GameStory story = gameObject.AddComponent<GameStory>();
			story.m_colors = new Color[] { Color.white, new Color(1f, 0.85f, 0.3f, 1f), new Color(0.5f, 0.8f, 1f, 1f) };
			story.m_storySkin = Make.Skin("StorySkin");

			GameMusic music = gameObject.AddComponent<GameMusic>();
			music.m_mainMenuMusic = Make.Sound("MenuMusic", 120f);
			music.m_pauseMenuMusic = Make.Sound("PauseMusic", 60f);
			music.m_defaultMusic = Make.Sound("GameMusic", 120f);
			music.m_npcTalkMusic = Make.Sound("StoryMusic", 60f);
			music.m_volume = 0.8f;

			GamePlayer player = gameObject.AddComponent<GamePlayer>();
			player.m_playerPrefab = Prefabs.Player().transform;

			SceneTransition transition = gameObject.AddComponent<SceneTransition>();
			transition.m_fadeTexture = Make.Tex("FadeBlack", 4, 4);

			TouchIndicator touch = gameObject.AddComponent<TouchIndicator>();
			touch.m_touchTexture = Make.Tex("TouchMarker", 64, 64);
			touch.m_padTexture = Make.Tex("TouchPad", 256, 256);

			UIPauseText pauseText = gameObject.AddComponent<UIPauseText>();
			pauseText.m_skin = Make.Skin("PauseSkin");

			game.m_newsDisplay = UIRoot();
		}

		/// <summary>The UI root and its screens, each on a panel with a control for every field it names.</summary>
		static UINewsScreen UIRoot() {
			GameObject root = new GameObject("UI Root");
			root.AddComponent<dfGUIManager>();
			root.AddComponent<UIRootProtector>();

			// Save slots: shown by the save select scene.
			dfPanel panel = Make.Control<dfPanel>(root.transform, "SaveGameSelectionScreen", false);
			UISaveGameSelectionScreen save = panel.gameObject.AddComponent<UISaveGameSelectionScreen>();
			// The bomb's hint: visible but transparent until a bomb shows it.
			save.mRemoveSprite = Make.Control<dfSprite>(panel, "RemoveSprite");
			save.mRemoveSprite.Opacity = 0f;
			save.mPrevious = Make.Button(panel, "Previous", "Previous");
			save.mNext = Make.Button(panel, "Next", "Next");
			save.mAchievements = Make.Button(panel, "Achievements", "Achievements");
			save.mDuration = Make.Label(panel, "Duration");
			save.mLastPlayed = Make.Label(panel, "LastPlayed");
			save.mProgress = Make.Control<dfProgressBar>(panel, "Progress");

			// Level select: the level buttons are copies of the hidden templates, put in the scroll panel.
			panel = Make.Control<dfPanel>(root.transform, "SelectEpisodeScreen");
			UISelectEpisodeScreen episodes = panel.gameObject.AddComponent<UISelectEpisodeScreen>();
			episodes.mScrollPanelBackground = Make.Control<dfPanel>(panel, "ScrollPanelBackground");
			episodes.mScrollPanel = Make.Control<dfScrollPanel>(panel, "ScrollPanel");
			episodes.mEpisodeButton = Make.Button(panel, "EpisodeButton", "");
			episodes.mEpisodeLabel = Make.Label(panel, "EpisodeLabel");
			episodes.mBackgroundSprite = "LevelButton";
			episodes.mBlockedSprite = "LevelButtonBlocked";

			Settings(root);

			// News: the screen hides itself at start and shows once the news arrived.
			panel = Make.Control<dfPanel>(root.transform, "NewsScreen");
			UINewsScreen news = panel.gameObject.AddComponent<UINewsScreen>();
			news.mContentPanel = Make.Control<dfPanel>(panel, "ContentPanel");
			news.mContentLabel = Make.Label(news.mContentPanel, "ContentLabel");
			news.mContinueButton = Make.Button(news.mContentPanel, "ContinueButton", "Continue");
			news.mMoreButton = Make.Button(news.mContentPanel, "MoreButton", "More");
			news.mToggleNewsDisplayButton = Make.Button(panel, "ToggleNewsDisplayButton", "ReadNews");

			panel = Make.Control<dfPanel>(root.transform, "SocialButtons");
			UISocialButtons social = panel.gameObject.AddComponent<UISocialButtons>();
			social.mFBButton = Make.Button(panel, "FBButton", "Facebook", false);
			social.mGPButton = Make.Button(panel, "GPButton", "Google+", false);
			return news;
		}

		static void Settings(GameObject _root) {
			dfPanel panel = Make.Control<dfPanel>(_root.transform, "SettingsScreen");
			UISettingsScreen settings = panel.gameObject.AddComponent<UISettingsScreen>();
			// Menus show the in-game panel (settings and back); in a level only the settings button shows.
			settings.mInGamePanel = Make.Control<dfPanel>(panel, "InGamePanel");
			settings.mShowSettingsButton2 = Make.Button(settings.mInGamePanel, "ShowSettingsButton2", "Settings");
			settings.mBackButton2 = Make.Button(settings.mInGamePanel, "BackButton2", "Back");
			settings.mShowSettingsButton = Make.Button(panel, "ShowSettingsButton", "Settings", false);
			settings.mBackButton = Make.Button(panel, "BackButton", "Back");

			dfPanel options = Make.Control<dfPanel>(panel, "SettingsPanel");
			settings.mSettingsPanel = options;
			settings.mTitleLabel = Make.Label(options, "TitleLabel");
			settings.mMusicLabel = Make.Label(options, "MusicLabel");
			settings.mSoundLabel = Make.Label(options, "SoundLabel");
			settings.mGraphicsLabel = Make.Label(options, "GraphicsLabel");
			settings.mTouchLabel = Make.Label(options, "TouchLabel");
			settings.mLanguageLabel = Make.Label(options, "LanguageLabel");
			settings.mMusicValue = Make.Label(options, "MusicValue");
			settings.mSoundValue = Make.Label(options, "SoundValue");
			settings.mGraphicsValue = Make.Label(options, "GraphicsValue");
			settings.mTouchValue = Make.Label(options, "TouchValue");
			settings.mLanguageValue = Make.Label(options, "LanguageValue");
			settings.mLanguageChanged = Make.Label(options, "LanguageChanged");

			// The controller's button hints, one beside each choice (only shown on OUYA).
			dfControl[] targets = { settings.mMusicValue, settings.mSoundValue, settings.mGraphicsValue, settings.mTouchValue, settings.mLanguageValue, settings.mBackButton };
			settings.mOuyaButtons = new OuyaButtonControl[targets.Length];
			for (int i = 0; i < targets.Length; i++) {
				dfSprite hint = Make.Control<dfSprite>(options, "Ouya" + targets[i].gameObject.name, false);
				OuyaButtonControl control = hint.gameObject.AddComponent<OuyaButtonControl>();
				control.mButtonType = EOuyaButtons.O;
				control.mOuyaButtonSprite = hint;
				control.mTargetControl = targets[i];
				settings.mOuyaButtons[i] = control;
			}

			// The backdrop behind the options, kept across loads by the screen, off until the options open.
			GameObject background = new GameObject("OptionsBackground");
			Camera camera = background.AddComponent<Camera>();
			camera.enabled = false;
			background.SetActive(false);
			settings.mOptionsBackgroundGameObject = background;
			settings.mOptionsBackgroundCamera = camera;
		}
		#endregion

		#region menus
		public static GameObject MainCamera(Vector3 _position, Vector3 _euler) {
			GameObject g = Make.Obj("Main Camera", _position);
			g.tag = "MainCamera";
			g.transform.rotation = Quaternion.Euler(_euler);
			g.AddComponent<Camera>();
			return g;
		}

		/// <summary>The camera orbits the origin; the start button sits there, the exit button below it.</summary>
		static void MainMenu() {
			MainMenuCamera orbit = MainCamera(new Vector3(0f, 0f, 100f), new Vector3(0f, 180f, 0f)).AddComponent<MainMenuCamera>();
			orbit.m_positions = new Vector2[] { Vector2.zero, new Vector2(-25f, 0f) };
			orbit.m_lookTarget = Vector3.zero;
			orbit.m_radius = 6f;

			MainMenu menu = Make.Obj("MainMenu", Vector3.zero).AddComponent<MainMenu>();
			menu.m_startBtn = Make.Box(Make.Obj("StartButton", Vector3.zero), new Vector3(3f, 1f, 0.5f));
			menu.m_exitBtn = Make.Box(Make.Obj("ExitButton", new Vector3(0f, -2f, 0f)), new Vector3(3f, 1f, 0.5f));
			menu.m_startBtnLight = Make.Obj("StartButtonLight", new Vector3(0f, 1f, 2f)).AddComponent<Light>();
			menu.m_exitBtnLight = Make.Obj("ExitButtonLight", new Vector3(0f, -1f, 2f)).AddComponent<Light>();
		}

		/// <summary>The marble in the middle of the view, the bomb appears to its lower right for a used slot.</summary>
		static void SaveGameSelect() {
			MainCamera(new Vector3(0f, 0f, -10f), Vector3.zero);

			GameObject marble = Make.Obj("Marble", Vector3.zero);
			Make.Sphere(marble, 1.5f);
			Make.Mesh(marble);
			marble.AddComponent<SelectableGame>();

			GameSelect select = Make.Obj("GameSelect", Vector3.zero).AddComponent<GameSelect>();
			select.m_gameSelectMarble = marble.transform;
			select.m_removeSaveGamePrefab = Prefabs.Bomb().transform;
			select.m_removeSaveGamePosition = new Vector3(3f, -1.5f, 0f);
			select.m_removeSaveGameRotation = Vector3.zero;
		}

		static void LevelSelect() {
			LevelSelectCamera camera = MainCamera(new Vector3(0f, 0f, -10f), Vector3.zero).AddComponent<LevelSelectCamera>();
			camera.m_cameraPosition = new Vector3(0f, 0f, -10f);
			camera.m_cameraLookAt = Vector3.zero;

			EpisodeSelect select = Make.Obj("EpisodeSelect", Vector3.zero).AddComponent<EpisodeSelect>();
			select.m_skin = Make.Skin("LevelSelectSkin");
			select.m_blockedTexture = Make.Tex("LevelBlocked", 128, 128);
			select.m_defaultTexture = Make.Tex("LevelDisabled", 128, 128);
			select.m_playedTexture = Make.Tex("LevelPlayed", 128, 128);
		}
		#endregion
	}
}
