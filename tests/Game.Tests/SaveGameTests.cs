/*
 * Each test drives the game through a GameRun script of input commands to the save-slot screen,
 * then checks slot state through Game.instance.m_gameSaveGames and the named UI controls. kToSlots
 * reaches the slots with slot 1 still empty, while kUsedSlot first starts a game in slot 1 so that
 * slot already holds an entry. Restart is used to check that an entry, or its deletion, is still
 * there when the game starts again.
 */
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using Xunit;

namespace GameTests {
	public class SaveGameTests {
		/// <summary>To the save slots; slot 1 holds nothing yet.</summary>
		internal static readonly string[] kToSlots = { "wait 3", "press Return", "wait 2" };

		/// <summary>A new game in slot 1 (into the intro), then back over the level select to the save slots.</summary>
		internal static readonly string[] kUsedSlot = { "wait 3", "press Return", "wait 2", "press Return", "wait 3",
			"press Escape", "wait 3", "press Escape", "wait 3" };

		/// <summary>
		/// Read from Game.instance on every access rather than cached, so after run.Restart it
		/// reads whatever instance Game.instance holds at that time.
		/// </summary>
		static GameSaveGames Saves { get { return Game.instance.m_gameSaveGames; } }
		/// <summary>
		/// The slot index held by the SelectableGame on the object named "Marble"; the tests expect
		/// values from 1 to 3.
		/// </summary>
		static int ShownSlot { get { return Engine.Find("Marble").GetComponent<SelectableGame>().m_gameIdx; } }
		static T Ui<T>(string _name) where T : dfControl { return Engine.Find(_name).GetComponent<T>(); }

		/// <summary>
		/// Projects the object's world position through the main camera into screen pixels and
		/// builds a tap command there, e.g. a screen point of (512.5, 300) gives "tap 512.5 300".
		/// </summary>
		static string TapOn(string _name) {
			Vector3 p = Camera.main.WorldToScreenPoint(Engine.Find(_name).transform.position);
			// InvariantCulture keeps '.' as the decimal mark, so the command reads the same under
			// a culture such as German.
			return string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y);
		}

		[Fact]
		public void AnEmptySlotStartsANewGameInTheIntro() {
			using (GameRun run = new GameRun(kToSlots)) {
				Assert.Equal("Empty slot", Ui<dfLabel>("Duration").Text);
				// The controller's O button held chooses the slot once.
				run.Do("hold JoystickButton0", "wait 1", "release JoystickButton0", "wait 3");
				Assert.Equal("Intro", Application.loadedLevelName);
				Assert.Equal(1, Saves.CurrentSaveGame.m_id);
				Assert.NotNull(Saves.GetSaveGameEntry(1));
				Assert.DoesNotContain("Already loading game", run.Output);
			}
		}

		[Fact]
		public void ArrowsSwipesAndButtonsBrowseTheThreeSlots() {
			// The ends are fixed: Previous is disabled on slot 1, and on slot 3 Next is disabled
			// and RightArrow leaves slot 3 shown. A right-to-left swipe steps forward like Next.
			using (GameRun run = new GameRun(kToSlots)) {
				Assert.Equal(1, ShownSlot);
				Assert.False(Ui<dfButton>("Previous").IsEnabled);
				run.Do("press RightArrow", "wait 1");
				Assert.Equal(2, ShownSlot);
				Assert.True(Ui<dfButton>("Previous").IsEnabled);
				run.Do("swipe 900 300 300 300", "wait 1");
				Assert.Equal(3, ShownSlot);
				Assert.False(Ui<dfButton>("Next").IsEnabled);
				run.Do("press RightArrow", "wait 1");
				Assert.Equal(3, ShownSlot);
				run.Do("click Previous", "wait 1", "swipe 300 300 900 300", "wait 1");
				Assert.Equal(1, ShownSlot);
				run.Do("click Next", "wait 1");
				Assert.Equal(2, ShownSlot);

				// The slot shown is the one chosen.
				run.Do("press Return", "wait 3");
				Assert.Equal("Intro", Application.loadedLevelName);
				Assert.Equal(2, Saves.CurrentSaveGame.m_id);
			}
		}

		[Fact]
		public void AUsedSlotShowsItsPlayAfterARestartAndGoesToTheLevelSelect() {
			using (GameRun run = new GameRun(kToSlots)) {
				run.Do("press Return", "wait 3");
				// Play time is counted in real time; the intro is skipped by holding a finger 3 s.
				Thread.Sleep(1100);
				run.Do("hold Mouse0", "wait 3.2", "release Mouse0", "wait 2");
				Assert.Equal("Level01", Application.loadedLevelName);

				run.Restart(kToSlots);
				SaveGameEntry entry = Saves.GetSaveGameEntry(1);
				TimeSpan played = new TimeSpan(entry.m_playTime);
				Assert.True(played.TotalSeconds >= 1);
				// The minutes are whole total minutes and the seconds are the remainder, e.g. 75
				// seconds gives "Played: 01:15".
				Assert.Equal(string.Format("Played: {0:00}:{1:00}", (int)played.TotalMinutes, played.Seconds), Ui<dfLabel>("Duration").Text);
				Assert.Equal("Last played: " + new DateTime(entry.m_timeStamp).ToLocalTime().ToShortTimeString(), Ui<dfLabel>("LastPlayed").Text);
				// Level 1 of the 14 after the menus and the intro.
				Assert.Equal(1, entry.m_level);
				// Level 1 of 14 gives about 0.071, compared to three decimals.
				Assert.Equal(1f / 14f, Ui<dfProgressBar>("Progress").Value, 3);

				run.Do("press Return", "wait 3");
				Assert.Equal("LevelSelect", Application.loadedLevelName);
				Assert.Equal(1, Saves.CurrentSaveGame.m_id);
			}
		}

		[Fact]
		public void TheBombEmptiesTheSlotForGood() {
			using (GameRun run = new GameRun(kUsedSlot)) {
				Assert.NotNull(Saves.GetSaveGameEntry(1));
				// The 16 seconds give the lit fuse time to burn down before the slot is checked to
				// be empty.
				run.Do(TapOn("Bomb(Clone)"), "wait 16");
				Assert.Null(Saves.GetSaveGameEntry(1));
				Assert.Equal("Empty slot", Ui<dfLabel>("Duration").Text);
				Assert.Null(Engine.Find("Bomb(Clone)"));

				run.Restart(kToSlots);
				Assert.Null(Saves.GetSaveGameEntry(1));
				Assert.Equal("Empty slot", Ui<dfLabel>("Duration").Text);
			}
		}

		[Fact]
		public void AFusePutOutOrLeftBehindDeletesNothing() {
			using (GameRun run = new GameRun(kUsedSlot)) {
				string tap = TapOn("Bomb(Clone)");
				run.Do(tap, "wait 1");
				Assert.NotNull(Engine.Find("FuseParticles(Clone)"));
				Assert.True(Engine.Find("FuseSound").GetComponent<AudioSource>().isPlaying);
				// A second tap on a burning fuse puts it out, which stops both its particles and
				// its sound.
				run.Do(tap);
				Assert.Null(Engine.Find("FuseParticles(Clone)"));
				Assert.False(Engine.Find("FuseSound").GetComponent<AudioSource>().isPlaying);
				// The same 16-second wait as in the bomb test, so any delayed explosion would have
				// removed the entry by now.
				run.Do("wait 16");
				Assert.NotNull(Saves.GetSaveGameEntry(1));

				// Lit, then another slot shown: the old bomb goes away without its explosion.
				run.Do(tap, "wait 1", "press RightArrow", "wait 16");
				Assert.DoesNotContain("Explode", run.Output);
				Assert.NotNull(Saves.GetSaveGameEntry(1));
				run.Do("press LeftArrow", "wait 1");
				Assert.StartsWith("Played: ", Ui<dfLabel>("Duration").Text);
			}
		}
	}
}
