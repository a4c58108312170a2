/*
 * Tests the level-select screen reached from a fresh slot with the intro played. It covers the
 * buttons for each level and their enabled or blocked states, the full-version popup, the flash on
 * a disabled cell, loading a played level by button or by tapping its cell, and scrolling. The
 * helpers turn the last frame's drawing into input: At finds a matching GUI record and builds a
 * command at its centre, and Cell applies At to label images. Ui fetches a dfControl by object
 * name.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

namespace GameTests {
	public class LevelSelectTests {
		/// <summary>Slot 1 with the intro (level 0) played, at the level select.</summary>
		static readonly string[] kLevelSelect = { "wait 3", "press Return", "wait 2", "press Return", "wait 3", "press Escape", "wait 3" };

		/// <summary>
		/// Returns null instead of throwing when no object has that name.
		/// </summary>
		static T Ui<T>(string _name) where T : dfControl {
			GameObject g = Engine.Find(_name);
			return g != null ? g.GetComponent<T>() : null;
		}

		/// <summary>A touch (or, for a button, a click) on the middle of the _nth thing drawn last frame that matches.</summary>
		static string At(string _command, System.Predicate<GUIRecord> _match, int _nth = 0) {
			// GUI rects count y from the top and input counts it from the bottom, so the centre is
			// flipped. With Screen.height 720, a rect at y 100 with height 40 gives 720 - 100 - 20
			// = 600. Invariant culture keeps the decimal point a dot. Indexing throws if fewer
			// than _nth + 1 records match.
			Rect r = GUI.Records.FindAll(_match)[_nth].Rect;
			return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", _command, r.x + r.width / 2, Screen.height - r.y - r.height / 2);
		}

		static string Cell(string _image, int _nth = 0) {
			return At("tap", r => r.Kind == "label" && r.Image == _image, _nth);
		}

		static bool Flash() {
			// A flash is a full-width UnityWhite draw that is not fully transparent.
			return GUI.Records.Exists(r => r.Text == "UnityWhite" && r.Rect.width == Screen.width && r.Color.a > 0f);
		}

		[Fact]
		public void TheScreenHasAButtonPerLevelAndAPlayedOneLoads() {
			using (GameRun run = new GameRun(kLevelSelect)) {
				// n numbers the controls in order: each episode's label, then one button for each
				// of its levels, with three-digit zero-padded names. The first episode's label is
				// 000 and its first level's button is 001.
				int n = 0;
				foreach (EpisodeEntryData episode in Game.instance.m_gameLevels.m_episodeData.m_episodes) {
					Assert.Equal("Episode " + episode.m_id, Ui<dfLabel>((n++).ToString("000")).Text);
					foreach (int level in episode.m_levels) {
						Assert.True(Ui<dfButton>((n++).ToString("000")).IsVisible);
					}
				}
				// Level 0 played, level 1 not yet, level 14 in a paid episode.
				Assert.True(Ui<dfButton>("001").IsEnabled);
				Assert.False(Ui<dfButton>("002").IsEnabled);
				Assert.Equal("LevelButtonBlocked", Ui<dfButton>("017").BackgroundSprite);

				// Button 001 is level 0, which loads the Intro scene.
				run.Do("click 001", "wait 3");
				Assert.Equal("Intro", Application.loadedLevelName);
			}
		}

		[Fact]
		public void ABlockedLevelOffersTheFullVersionAndEscapeGoesBack() {
			using (GameRun run = new GameRun(kLevelSelect)) {
				run.Do("click 017", "wait 0.1");
				Assert.NotNull(Engine.Find("SelectEpisodeScreen").GetComponent<UIBuyFullVersionPopup>());
				// The popup button is clicked at its drawn centre. This opens the store URL,
				// closes the popup and stays on the level select.
				run.Do(At("mouse", r => r.Kind == "button" && r.Text == "Get the full version"), "wait 0.1");
				Assert.Contains(UILicenseBatch.kStoreUrl, Application.OpenedUrls);
				Assert.Null(Engine.Find("SelectEpisodeScreen").GetComponent<UIBuyFullVersionPopup>());
				Assert.DoesNotContain(GUI.Records, r => r.Text == "Full version");
				Assert.Equal("LevelSelect", Application.loadedLevelName);

				// Left open, it closes with its scene.
				run.Do("click 017", "wait 0.1", "press Escape", "wait 3");
				Assert.Equal("SaveGameSelect", Application.loadedLevelName);
				Assert.Null(Engine.Find("SelectEpisodeScreen").GetComponent<UIBuyFullVersionPopup>());
				Assert.DoesNotContain(GUI.Records, r => r.Text == "Full version");
			}
		}

		[Fact]
		public void APaidLicenceBlocksNothing() {
			using (GameRun run = new GameRun()) {
				// The licence is set before the level select is reached. 017 then shows as an
				// ordinary button, not yet enabled because it has not been played.
				Game.instance.m_gameLicense.currentLicense = new LicenseInformation { m_licenseName = "full", m_levelList = "levels_free" };
				run.Do(kLevelSelect);
				Assert.False(Ui<dfButton>("017").IsEnabled);
				Assert.Equal("LevelButton", Ui<dfButton>("017").BackgroundSprite);
				Assert.DoesNotContain(GUI.Records, r => r.Image == "LevelBlocked");
				Assert.Contains(GUI.Records, r => r.Image == "LevelPlayed");
			}
		}

		[Fact]
		public void LevelsPlayedInTheSaveGameOpenOnBothScreens() {
			// The intro skipped by holding a finger 3 s: level 1 played.
			using (GameRun run = new GameRun("wait 3", "press Return", "wait 2", "press Return", "wait 3",
				"hold Mouse0", "wait 3.2", "release Mouse0", "wait 2", "press Escape", "wait 3")) {
				Assert.True(Ui<dfButton>("002").IsEnabled);
				Assert.False(Ui<dfButton>("003").IsEnabled);
				run.Do("click 002", "wait 3");
				Assert.Equal("Level01", Application.loadedLevelName);

				run.Do("press Escape", "wait 3");
				// Back on the level select both played levels draw a LevelPlayed cell, and tapping
				// the second loads Level01.
				Assert.Equal(2, GUI.Records.FindAll(r => r.Image == "LevelPlayed").Count);
				run.Do(Cell("LevelPlayed", 1), "wait 3");
				Assert.Equal("Level01", Application.loadedLevelName);
			}
		}

		[Fact]
		public void ATapOnAPlayedCellLoadsItsLevel() {
			using (GameRun run = new GameRun(kLevelSelect)) {
				Assert.Contains(GUI.Records, r => r.Kind == "label" && r.Text == "Episode 1");
				string cell = Cell("LevelPlayed");
				// With the options open the cell under the tap takes none.
				run.Do("click ShowSettingsButton2", "wait 1", cell, "wait 1", "click BackButton", "wait 1");
				Assert.Equal("LevelSelect", Application.loadedLevelName);
				run.Do(cell, "wait 3");
				Assert.Equal("Intro", Application.loadedLevelName);
			}
		}

		[Fact]
		public void CellsFlashOrOfferTheFullVersionAndTheListScrolls() {
			using (GameRun run = new GameRun(kLevelSelect)) {
				GameObject select = Engine.Find("EpisodeSelect");
				// Tapping a disabled cell adds UILevelDisabledFX and a flash. Both are gone 0.5 s
				// later, and no level loads.
				run.Do(Cell("LevelDisabled"), "wait 0.1");
				Assert.NotNull(select.GetComponent<UILevelDisabledFX>());
				Assert.True(Flash());
				run.Do("wait 0.5");
				Assert.Null(select.GetComponent<UILevelDisabledFX>());
				Assert.False(Flash());
				Assert.Equal("LevelSelect", Application.loadedLevelName);

				run.Do(Cell("LevelBlocked"), "wait 0.1");
				Assert.NotNull(select.GetComponent<UIBuyFullVersionPopup>());
				// Its button lies over level 13's cell, which takes no tap from it.
				run.Do(At("mouse", r => r.Kind == "button" && r.Text == "Get the full version"), "wait 0.1");
				Assert.Contains(UILicenseBatch.kStoreUrl, Application.OpenedUrls);
				Assert.Null(select.GetComponent<UIBuyFullVersionPopup>());
				Assert.Null(select.GetComponent<UILevelDisabledFX>());

				// A finger beside the list drags it 200 px up.
				float y = GUI.Records.Find(r => r.Image == "LevelBlocked").Rect.y;
				run.Do("hold Mouse0 1000 200", "hold Mouse0 1000 300", "hold Mouse0 1000 400");
				Assert.Equal(y - 200f, GUI.Records.Find(r => r.Image == "LevelBlocked").Rect.y, 1);
				run.Do("release Mouse0");
			}
		}
	}
}
