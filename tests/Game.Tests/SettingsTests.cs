using System;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace GameTests {
	/// <summary>The menus' UI-kit screens: settings, the back key, application pause, social buttons.</summary>
	public class SettingsTests {
		/// <summary>From the start into Level01: a new game in slot 1, the intro skipped by holding a finger.</summary>
		public static readonly string[] ToLevel1 = { "wait 3", "press Return", "wait 2", "press Return", "wait 1", "hold Mouse0", "wait 3.5", "release Mouse0", "wait 1" };

		/// <summary>What the host's screen command prints now.</summary>
		public static string Seen(GameRun _run) {
			int at = _run.Output.Length;
			_run.Do("screen");
			return _run.Output.Substring(at);
		}

		[Fact]
		public void OptionsChangeAndTheLanguageNoticeRestartsInTheNewLanguage() {
			using (GameRun run = new GameRun("wait 3", "press Return", "wait 2", "click ShowSettingsButton2", "wait 1")) {
				string seen = Seen(run);
				Assert.Contains("ui TitleLabel \"Options\"", seen);
				Assert.Contains("ui MusicValue \"On\"", seen);
				Assert.Contains("ui GraphicsValue \"Good\"", seen);

				run.Do("click MusicValue", "click SoundValue", "click TouchValue", "click GraphicsValue", "click LanguageValue", "wait 1");
				seen = Seen(run);
				Assert.Contains("ui MusicValue \"Off\"", seen);
				Assert.Contains("ui SoundValue \"Off\"", seen);
				Assert.Contains("ui TouchValue \"Off\"", seen);
				Assert.Contains("ui GraphicsValue \"Beautiful\"", seen);
				Assert.Contains("ui LanguageValue \"Deutsch\"", seen);
				Assert.Contains("ui LanguageChanged \"The new language applies after a restart.", seen);

				// The notice restarts the game: the menus built anew work, in German.
				run.Do("click LanguageChanged", "wait 4", "press Return", "wait 2");
				seen = Seen(run);
				Assert.Equal(EGameState.SaveGameSelect, Game.instance.m_gameState.CurrentGameState);
				Assert.Contains("ui Duration \"Leerer Spielstand\"", seen);
				run.Do("click ShowSettingsButton2", "wait 1");
				seen = Seen(run);
				Assert.Contains("ui TitleLabel \"Optionen\"", seen);
				Assert.Contains("ui MusicValue \"Aus\"", seen);
				// The screens the restart destroyed no longer hear the game's state.
				Delegate listeners = (Delegate)typeof(BaseScreen).GetField("GameStateChange", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
				Assert.All(listeners.GetInvocationList(), l => Assert.True((BaseScreen)l.Target != null));

				// A new start of the program keeps every option.
				run.Restart("wait 3", "press Return", "wait 2", "click ShowSettingsButton2", "wait 1");
				seen = Seen(run);
				Assert.Contains("ui MusicValue \"Aus\"", seen);
				Assert.Contains("ui SoundValue \"Aus\"", seen);
				Assert.Contains("ui TouchValue \"Aus\"", seen);
				Assert.Contains("ui GraphicsValue \"Schön\"", seen);
				Assert.Contains("ui LanguageValue \"Deutsch\"", seen);
				Assert.True(MusicTests.Silent());
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void OpenSettingsPauseTheStoryUntilTheyClose() {
			// The settings used on the save slots first, their button clicked twice as they open: the level's settings
			// button works all the same.
			using (GameRun run = new GameRun("wait 3", "press Return", "wait 2", "click ShowSettingsButton2", "click ShowSettingsButton2", "wait 1",
				"click BackButton", "wait 1")) {
				Assert.Null(dfGUIManager.GetModalControl());
				run.Do(ToLevel1[3..]);
				run.Do("contact NPC", "wait 1");
				const string first = "label \"Hello, little marble! You finally woke up.\"";
				Assert.Contains(first, Seen(run));

				run.Do("click ShowSettingsButton", "wait 1", "press Space", "wait 0.5");
				string seen = Seen(run);
				Assert.Contains("ui MusicValue", seen);
				Assert.DoesNotContain("Hello, little marble!", seen);
				Assert.Contains("Paused.", seen);

				// Closed: the same message again, and Space goes on to the next.
				run.Do("click BackButton", "wait 1");
				seen = Seen(run);
				Assert.Contains(first, seen);
				Assert.DoesNotContain("ui MusicValue", seen);
				run.Do("press Space", "wait 1");
				Assert.Contains("Where am I?", Seen(run));
			}
		}

		[Fact]
		public void BackKeyClosesTheSettingsThenStepsFromTheLevelToTheMainMenu() {
			using (GameRun run = new GameRun(ToLevel1)) {
				run.Do("click ShowSettingsButton", "wait 1", "press Escape", "wait 1");
				Assert.DoesNotContain("ui MusicValue", Seen(run));
				Assert.DoesNotContain("Paused.", Seen(run));
				Assert.Equal(EGameState.InGame, Game.instance.m_gameState.CurrentGameState);
				run.Do("press Escape", "wait 2");
				Assert.Equal(EGameState.LevelSelect, Game.instance.m_gameState.CurrentGameState);
				run.Do("press Escape", "wait 2");
				Assert.Equal(EGameState.SaveGameSelect, Game.instance.m_gameState.CurrentGameState);
				run.Do("press Escape", "wait 2");
				Assert.Equal(EGameState.MainMenu, Game.instance.m_gameState.CurrentGameState);
				Assert.Equal(1, Application.loadedLevel);
			}
		}

		[Fact]
		public void ApplicationPauseShowsThePauseTextHidesTheBadgeAndStopsThePlayTime() {
			using (GameRun run = new GameRun(ToLevel1)) {
				// The level's play-time stopwatch (real time) is private to the save games.
				StopWatch timer = (StopWatch)typeof(GameSaveGames).GetField("PlayTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.instance.m_gameSaveGames);
				Assert.True(timer.IsRunning);
				Assert.Contains("freeBatch", Seen(run));
				run.Do("pause");
				Assert.Contains("Paused. Tap to go on.", Seen(run));
				Assert.DoesNotContain("freeBatch", Seen(run));
				Assert.False(timer.IsRunning);
				run.Do("resume");
				Assert.DoesNotContain("Paused.", Seen(run));
				Assert.Contains("freeBatch", Seen(run));
				Assert.True(timer.IsRunning);
			}
		}

		[Fact]
		public void SocialButtonsOpenTheAppThenTheBrowserLinkAndHideInALevel() {
			using (GameRun run = new GameRun("wait 3", "click FBButton", "wait 1")) {
				Assert.Equal(new[] { "fb://profile/000000000000000" }, Application.OpenedUrls);
				run.Do("wait 0.6");
				Assert.Equal(new[] { "fb://profile/000000000000000", "https://www.facebook.com/examplegame" }, Application.OpenedUrls);

				run.Do(ToLevel1);
				run.Do("click GPButton");
				Assert.Contains("click: GPButton is not visible", run.Output);
				Assert.Equal(2, Application.OpenedUrls.Count);
			}
		}
	}
}
