/*
 * Checks the free licence's effects and that a paid licence set on Game.instance before play
 * removes them. Under the free licence, the badge is drawn after about ten seconds and its corner
 * opens the store, the paid episodes are blocked, and the middle of the free outro opens the
 * store. Assertions read the drawn frame as text through SettingsTests.Seen and the store URLs
 * recorded in Application.OpenedUrls.
 */
using UnityEngine;
using Xunit;

namespace GameTests {
	/// <summary>The free licence: its badge, the blocked paid episodes, the free outro; and a paid licence.</summary>
	public class LicenseTests {
		const string kBadge = "texture \"freeBatch\" at (1152, 0, 128, 128)";
		const string kBlocked = "[LevelBlocked]";

		[Fact]
		public void FreeBadgeComesAfterTenSecondsAndItsCornerOpensTheStore() {
			using (GameRun run = new GameRun("wait 9")) {
				Assert.DoesNotContain("freeBatch", SettingsTests.Seen(run));
				run.Do("wait 4");
				Assert.Contains(kBadge, SettingsTests.Seen(run));

				// Only the badge's upper right triangle answers (screen pixels, origin bottom left).
				run.Do("tap 1160 600");
				Assert.Empty(Application.OpenedUrls);
				run.Do("tap 1270 710");
				Assert.Equal(new[] { UILicenseBatch.kStoreUrl }, Application.OpenedUrls);

				// Hidden while the settings pause the game.
				run.Do("click ShowSettingsButton2", "wait 1");
				Assert.DoesNotContain("freeBatch", SettingsTests.Seen(run));
				run.Do("click BackButton", "wait 1");
				Assert.Contains(kBadge, SettingsTests.Seen(run));
			}
		}

		[Fact]
		public void FreeLicenceBlocksThePaidEpisodesAPaidOneDoesNot() {
			using (GameRun run = new GameRun(SettingsTests.ToLevel1)) {
				run.Do("press Escape", "wait 2");
				Assert.Contains(kBlocked, SettingsTests.Seen(run));
				// 017: the first level of episode 3, the first paid one.
				Assert.Equal("LevelButtonBlocked", Engine.Find("017").GetComponent<dfButton>().BackgroundSprite);
			}
			using (GameRun run = new GameRun()) {
				LicenseInformation paid = new LicenseInformation();
				paid.m_licenseName = "full";
				paid.m_levelList = "levels_free";
				paid.m_vName = "1.0";
				paid.m_vCode = 1;
				Game.instance.m_gameLicense.currentLicense = paid;

				run.Do(SettingsTests.ToLevel1);
				// By now the free badge would be showing, so its absence here rests on the
				// licence. No LicenseBatch object exists.
				run.Do("wait 10", "press Escape", "wait 2");
				string seen = SettingsTests.Seen(run);
				Assert.DoesNotContain("freeBatch", seen);
				Assert.DoesNotContain(kBlocked, seen);
				Assert.Equal("LevelButton", Engine.Find("017").GetComponent<dfButton>().BackgroundSprite);
				Assert.Null(Engine.Find("LicenseBatch"));
			}
		}

		[Fact]
		public void FreeOutrosMiddleOpensTheStore() {
			using (GameRun run = new GameRun(SettingsTests.ToLevel1)) {
				for (int level = 1; level <= 13; level++) {
					// 13 gate passes, each followed by a tap in the middle, lead to the OutroFree
					// scene.
					run.Do("contact Gate", "wait 3", "tap 640 360", "wait 2");
				}
				Assert.Equal("OutroFree", Application.loadedLevelName);
				string seen = SettingsTests.Seen(run);
				Assert.Contains("texture \"OutroFree\"", seen);
				Assert.DoesNotContain("freeBatch", seen);

				// The list is cleared first so that only the taps below count. Taps near the top
				// and bottom edges open nothing, and only the middle opens the store.
				Application.OpenedUrls.Clear();
				run.Do("tap 640 60", "tap 640 660");
				Assert.Empty(Application.OpenedUrls);
				run.Do("tap 640 360");
				Assert.Equal(new[] { UILicenseBatch.kStoreUrl }, Application.OpenedUrls);
			}
		}
	}
}
