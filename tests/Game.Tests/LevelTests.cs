/*
 * Runs the play in Level01 and beyond, each test from a fresh game that NewGameInLevel01 takes
 * through the save slots and a skipped intro. WaitForLevel polls in 0.05 s steps until the wanted
 * scene is loaded and has a player. The tests then read the player, the stored save game, GUI
 * records, the music channel and the recorded platform calls. GatesTo chains gate contacts and
 * taps to pass through several levels in one run, as the rate-popup test needs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests {
	public class LevelTests {
		/// <summary>A new game: the save slots, an empty slot, the intro skipped by a held touch, on until Level01 has its player.</summary>
		internal static GameRun NewGameInLevel01() {
			// Return twice reaches an empty slot and starts the intro, and the 3.2 s hold skips
			// it.
			GameRun run = new GameRun("wait 3", "press Return", "wait 2", "press Return", "wait 2", "hold Mouse0", "wait 3.2", "release Mouse0");
			return WaitForLevel(run, 5);
		}

		internal static GameRun WaitForLevel(GameRun _run, int _index) {
			// At most 100 polls of 0.05 s, which is 5 s. The loop needs both the scene index and a
			// player, so callers can read Player at once. Running out of time fails on the index.
			for (int i = 0; i < 100 && (Application.loadedLevel != _index || Player == null); i++) {
				_run.Do("wait 0.05");
			}
			Assert.Equal(_index, Application.loadedLevel);
			return _run;
		}

		/// <summary>
		/// Null until a level's player exists, which is why WaitForLevel checks it.
		/// </summary>
		internal static PlayerController2 Player { get { return Game.instance.m_gamePlayer.PlayerController; } }

		internal static T Script<T>(string _name) where T : Component {
			return Engine.Find(_name).GetComponent<T>();
		}

		/// <summary>Drawn in the last frame and not fully transparent.</summary>
		internal static bool Drawn(string _text) {
			return GUI.Records.Any(r => r.Text == _text && r.Color.a > 0f);
		}

		static string PlayingClip() {
			AudioSource playing = MusicTests.Channel();
			// Null when there is no channel or nothing is playing, so a stopped clip is not
			// reported by name.
			return playing != null && playing.isPlaying ? playing.clip.name : null;
		}

		[Fact]
		public void EnteringALevelSpawnsTheFollowedPlayerAndRecordsTheLevel() {
			using (GameRun run = NewGameInLevel01()) {
				// The player spawns within 0.1 of the return position, takes the save game's
				// colour and is the camera's follow target.
				Vector3 returnPosition = Object.FindObjectOfType<LevelLeaveDetector>().m_returnPosition;
				Assert.True(Vector3.Distance(returnPosition, Player.transform.position) < 0.1f);
				Assert.Equal(Game.instance.m_gameSaveGames.CurrentSaveGame.m_color, Game.instance.m_gamePlayer.CurrentPlayerColor);
				Assert.Same(Player.transform, Object.FindObjectOfType<MarbelousCamera>().m_playerTransform);
				Assert.Equal("Level01Music", PlayingClip());
				Assert.Contains("Heyzap.unlockAchievements(hqM)", Heyzap.Calls);
				Assert.Contains("GameCenterManager.reportAchievement(grp.e0, 100)", GameCenterManager.Calls);
				Assert.Null(IOSRateUsPopUp.Current);

				// Single throws unless the stored data holds exactly one save. That save must be
				// at level 1, with levels 0 and 1 played and some play time.
				SaveGameEntry stored = SaveGameData.Load().m_saveGames.Single();
				Assert.Equal(1, stored.m_level);
				Assert.Equal(new int[] { 0, 1 }, stored.m_playedLevels);
				Assert.True(stored.m_playTime > 0);

				float cameraX = Camera.main.transform.position.x;
				// Right arrow lowers x in this level, and the camera must follow by more than 1.
				run.Do("hold RightArrow", "wait 1", "release RightArrow");
				Assert.True(Camera.main.transform.position.x < cameraX - 1f);
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void ArrowsAndTouchPadMoveSpaceJumpsAndColouredObjectsRecolour() {
			using (GameRun run = NewGameInLevel01()) {
				run.Do("press Space");
				Assert.True(Player.rigidbody.velocity.y > 5f);

				float x = Player.transform.position.x;
				run.Do("hold RightArrow", "wait 0.5", "release RightArrow");
				// Holding RightArrow lowers x by more than 0.3. A finger put down at x 300 and
				// dragged to 200 then raises the x velocity by more than 1.
				Assert.True(Player.transform.position.x < x - 0.3f);
				float vx = Player.rigidbody.velocity.x;
				run.Do("hold Mouse0 300 360", "hold Mouse0 200 360", "wait 0.5", "release Mouse0");
				Assert.True(Player.rigidbody.velocity.x > vx + 1f);

				// Wall gives colour 2 along with MaterialProvider's material for index 2, and
				// ConstMover gives colour 4.
				run.Do("contact Wall");
				Assert.Equal(2, Game.instance.m_gamePlayer.CurrentPlayerColor);
				Assert.Same(MaterialProvider.instance.GetPlayerMaterialForColorIndex(2), Player.meshRenderer.sharedMaterial);
				run.Do("contact ConstMover");
				Assert.Equal(4, Game.instance.m_gamePlayer.CurrentPlayerColor);
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void OnlyTheRightHalfTapJumpsOnlyWhenGroundedAndUncolouredObjectsKeepTheColour() {
			using (GameRun run = NewGameInLevel01()) {
				// A tap at x 300 is on the left half and does not jump, while one at 1000 does.
				// Space pressed 0.3 s later, in the air, must add no vertical speed.
				run.Do("tap 300 360");
				Assert.True(Player.rigidbody.velocity.y <= 0f);
				run.Do("tap 1000 360");
				float vy = Player.rigidbody.velocity.y;
				Assert.True(vy > 5f);
				run.Do("wait 0.3", "press Space");
				Assert.True(Player.rigidbody.velocity.y <= vy);

				// Floor and ColoredGate leave the colour at 0.
				run.Do("contact Floor", "contact ColoredGate");
				Assert.Equal(0, Game.instance.m_gamePlayer.CurrentPlayerColor);
			}
		}

		[Fact]
		public void LeavingTheBoundsReturnsThePlayerAtNormalSizeAndResetsTheLevel() {
			using (GameRun run = NewGameInLevel01()) {
				LevelLeaveDetector detector = Object.FindObjectOfType<LevelLeaveDetector>();
				Vector3 boundsCenter = detector.m_bounds.center;
				TetrisBlock tetris = Script<TetrisBlock>("TetrisBlock");
				Transform block = tetris.m_TestrisBlock.transform;
				// Growing, the falling block and the mover that shifts the bounds: after 1.5 s the
				// size is 2, the block is down and the bounds centre has risen by more than 0.5.
				run.Do("contact PlayerSizeGrow", "contact TetrisBlock", "contact TetrisLevelLeaveMover", "wait 1.5");
				Assert.Equal(2f, Player.GetDiameter());
				Assert.True(Vector3.Distance(tetris.m_endPosition, block.position) < 0.1f);
				Assert.True(detector.m_bounds.center.y > boundsCenter.y + 0.5f);

				// Polls at most 200 times 0.05 s, which is 10 s, for the first death.
				for (int i = 0; i < 200 && Game.instance.GetPlayerDeathCnt() == 0; i++) {
					run.Do("wait 0.05");
				}
				Assert.Equal(1, Game.instance.GetPlayerDeathCnt());
				// The death resets the return position, diameter 1, the block's start and the
				// bounds centre, and draws the death count.
				Assert.True(Vector3.Distance(detector.m_returnPosition, Player.transform.position) < 0.1f);
				Assert.Equal(1f, Player.GetDiameter());
				Assert.Equal(tetris.m_startPosition, block.position);
				Assert.Equal(boundsCenter, detector.m_bounds.center);
				Assert.True(Drawn("Deaths: 1"));
			}
		}

		[Fact]
		public void TheGateDrawsThePlayerInShowsTheEndMessageAndATapLoadsTheNextLevel() {
			using (GameRun run = NewGameInLevel01()) {
				Transform gate = Engine.Find("Gate").transform;
				// 1.5 s after the gate contact the player is disabled and no message shows. At 2.5
				// s the player rests 1 up and 3 back from the gate, and the message is shown.
				run.Do("contact Gate", "wait 1.5");
				Assert.False(Player.m_enabled);
				Assert.False(Drawn("Well done!"));
				run.Do("wait 1");
				Assert.True(Vector3.Distance(gate.position + Vector3.up - gate.forward * 3f, Player.transform.position) < 0.5f);
				Assert.True(Drawn("Well done!"));
				Assert.True(Drawn("Tap to roll on to the next level."));
				// The tap loads scene 6, gives control back and saves level 2.
				run.Do("tap 900 300");
				WaitForLevel(run, 6);
				Assert.True(Player.m_enabled);
				Assert.Equal(2, Game.instance.m_gameSaveGames.CurrentSaveGame.m_level);
			}
		}

		[Fact]
		public void AGateMarkedForTheLevelSelectGoesThereAndReturnDismissesTheMessage() {
			using (GameRun run = NewGameInLevel01()) {
				Script<LevelGate>("Gate").m_returnToEpisodeSelect = true;
				// With m_returnToEpisodeSelect set, Return on the end message leads to scene 3 and
				// the LevelSelect state.
				run.Do("contact Gate", "wait 2.5", "press Return", "wait 2");
				Assert.Equal(3, Application.loadedLevel);
				Assert.Equal(EGameState.LevelSelect, Game.instance.m_gameState.CurrentGameState);
			}
		}

		[Fact]
		public void TheStoryNpcTellsItsConversationWordByWordAndGivesControlBack() {
			using (GameRun run = NewGameInLevel01()) {
				// The NPC talks while it tells, and idles again after.
				Animation npc = Engine.Find("NPC").animation;
				bool talked = false;
				// The hook checks every frame whether talk played while the player was disabled,
				// because that moment falls between the checks below.
				Engine.FrameHooks.Add(_dt => talked |= !Player.m_enabled && npc.IsPlaying("talk"));
				run.Do("contact NPC", "wait 0.2");
				Assert.False(Player.m_enabled);
				Assert.Equal("StoryMusic", PlayingClip());
				const string kFirst = "Hello, little marble! You finally woke up.";
				// At 0.2 s the first line is only partly drawn, which shows the word-by-word
				// reveal. It is whole 1 s later.
				Assert.Contains(GUI.Records, r => r.Text.StartsWith("Hello,") && r.Text.Length < kFirst.Length);
				run.Do("wait 1");
				Assert.True(Drawn(kFirst));
				// Space or a tap moves on a line. After the fourth press control and the level
				// music are back, and no line starting "And mind" is drawn.
				run.Do("press Space", "wait 1");
				Assert.True(Drawn("Where am I? Everything is so colourful."));
				run.Do("tap 900 300", "wait 1.5");
				Assert.True(Drawn("This is the world of colours. Roll through the gate to move on."));
				run.Do("press Space", "wait 1");
				Assert.False(Player.m_enabled);
				run.Do("press Space", "wait 0.2");
				Assert.True(Player.m_enabled);
				Assert.Equal("Level01Music", PlayingClip());
				Assert.DoesNotContain(GUI.Records, r => r.Text.StartsWith("And mind"));

				// A second contact does not take control again, and the loop then waits up to 5 s
				// for idle.
				run.Do("contact NPC", "wait 0.2");
				Assert.True(Player.m_enabled);
				Assert.True(talked);
				for (int i = 0; i < 50 && !npc.IsPlaying("idle"); i++) {
					run.Do("wait 0.1");
				}
				Assert.True(npc.IsPlaying("idle"));
			}
		}

		/// <summary>Through the gates from Level01 to the scene index.</summary>
		static void GatesTo(GameRun _run, int _index) {
			while (Application.loadedLevel < _index) {
				int next = Application.loadedLevel + 1;
				// Each pass waits 2.5 s for the end message and taps to load the next scene.
				// WaitForLevel fails the test if that scene does not come.
				_run.Do("contact Gate", "wait 2.5", "tap 900 300");
				WaitForLevel(_run, next);
			}
		}

		[Fact]
		public void TheRatePopupComesEveryThirdLevelFromNineUntilRated() {
			using (GameRun run = NewGameInLevel01()) {
				// No popup shows up to scene 8. Reaching scene 9 shows it.
				GatesTo(run, 8);
				Assert.Null(IOSRateUsPopUp.Current);
				GatesTo(run, 9);
				Assert.NotNull(IOSRateUsPopUp.Current);
				// After REMIND no popup shows through scene 12, and the achievement calls for that
				// point are made.
				run.Do("answer REMIND");
				GatesTo(run, 12);
				Assert.Null(IOSRateUsPopUp.Current);
				Assert.Contains("Heyzap.unlockAchievements(hqM, hqu)", Heyzap.Calls);
				Assert.Contains("GameCenterManager.reportAchievement(grp.e1, 100)", GameCenterManager.Calls);

				// Later only holds for this session; a rating holds for good.
				string[] toLevel5 = { "wait 3", "press Return", "wait 2", "press Return", "wait 2", "click 006" };
				WaitForLevel(run.Restart(toLevel5), 9);
				Assert.NotNull(IOSRateUsPopUp.Current);
				run.Do("answer RATED");
				// RATED stores GameRated = 1 in PlayerPrefs. After the next restart scene 9
				// creates no popup.
				Assert.Equal(1, PlayerPrefs.GetInt("GameRated"));
				WaitForLevel(run.Restart(toLevel5), 9);
				run.Do("press Escape", "wait 2");
				Assert.Equal(3, Application.loadedLevel);
				Assert.DoesNotContain(IOSRateUsPopUp.Calls, c => c.StartsWith("IOSRateUsPopUp.Create"));
			}
		}
	}
}
