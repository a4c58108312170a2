/*
 * Starts a new game in an empty slot and follows it into the intro scene. It then samples the GUI
 * records drawn at set times to check that the two texts and the splash keep to their timers
 * before scene 5 loads. A second test checks that only a touch held for three seconds skips ahead.
 * NewGameInIntro and Splash are helpers shared by both tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace GameTests {
	public class IntroTests {
		const string kFirstText = "Long ago, the world lost its colours.";
		const string kSecondText = "Only one marble still remembers them.";

		/// <summary>A new game in an empty slot starts the intro (scene 4).</summary>
		static GameRun NewGameInIntro() {
			return LevelTests.WaitForLevel(new GameRun("wait 3", "press Return", "wait 2", "press Return"), 4);
		}

		static GUIRecord Splash() {
			return GUI.Records.FirstOrDefault(r => r.Kind == "texture" && r.Text == "IntroSplash");
		}

		[Fact]
		public void TheIntroTextsAndSplashRunOnTheirTimersThenTheNextLevelLoads() {
			using (GameRun run = NewGameInIntro()) {
				float start = Time.time;
				run.Do("wait 1.5");
				Assert.False(LevelTests.Drawn(kFirstText));
				run.Do("wait 2");
				Assert.True(LevelTests.Drawn(kFirstText));
				Assert.False(LevelTests.Drawn(kSecondText));
				run.Do("wait 8");
				Assert.False(LevelTests.Drawn(kFirstText));
				Assert.True(LevelTests.Drawn(kSecondText));

				// The splash comes after 37 s and grows to its full size.
				run.Do("wait 25");
				// Polls in 0.05 s steps, at most 40 times (2 s), so the time check below measures
				// when the splash first appears rather than the end of a fixed wait.
				for (int i = 0; i < 40 && Splash() == null; i++) {
					run.Do("wait 0.05");
				}
				// The waits so far add up to 1.5 + 2 + 8 + 25 = 36.5 s, so the splash must appear
				// within 0.5 to 0.7 s of polling.
				Assert.InRange(Time.time - start, 37f, 37.2f);
				Assert.True(Splash().Rect.width < 512f * 0.5f);
				run.Do("wait 1");
				Assert.Equal(512f, Splash().Rect.width);
				Assert.Equal(4, Application.loadedLevel);
				LevelTests.WaitForLevel(run.Do("wait 2.5"), 5);
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void OnlyATouchHeldForThreeSecondsSkipsTheIntro() {
			using (GameRun run = NewGameInIntro()) {
				// This 1.5 s hold is released early and must not skip the intro. The second hold
				// only crosses 3 s with the 1.2 s wait that follows it.
				run.Do("hold Mouse0", "wait 1.5");
				Assert.True(LevelTests.Drawn("Skip in 2"));
				run.Do("release Mouse0", "wait 2");
				Assert.Equal(4, Application.loadedLevel);
				run.Do("hold Mouse0", "wait 2");
				Assert.Equal(4, Application.loadedLevel);
				run.Do("wait 1.2");
				LevelTests.WaitForLevel(run, 5);
				Assert.True(Time.time < 20f);
			}
		}
	}
}
