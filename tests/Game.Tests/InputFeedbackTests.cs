using UnityEngine;
using Xunit;

namespace GameTests {
	public class InputFeedbackTests {
		[Fact]
		public void TouchFeedbackShowsThePadInALevelAFingerElsewhereAndNothingWhenOff() {
			using (GameRun run = new GameRun("wait 3", "hold Mouse0 300 200")) {
				// A finger at (300, 200) is drawn as a 32 px marker centred on it (GUI y from the top).
				string marker = "texture \"TouchMarker\" at (284, 504, 32, 32)";
				Assert.Contains(marker, SettingsTests.Seen(run));
				run.Do("release Mouse0");

				// In a level: the pad where the left-hand finger went down, the touch where it is, the jump where a tap was.
				run.Do(SettingsTests.ToLevel1);
				run.Do("hold Mouse0 200 300", "wait 0.5", "hold Mouse0 260 300");
				string seen = SettingsTests.Seen(run);
				Assert.Contains("texture \"TouchPad\" at (120, 340, 160, 160) alpha 0.5", seen);
				Assert.Contains("texture \"TouchMarker\" at (244, 404, 32, 32) alpha 0.5", seen);
				run.Do("release Mouse0", "tap 1000 500");
				Assert.Contains("texture \"TouchMarker\" at (984, 204, 32, 32)", SettingsTests.Seen(run));

				// With the settings open the level shows fingers, not the pad.
				run.Do("click ShowSettingsButton", "wait 1", "hold Mouse0 300 200");
				seen = SettingsTests.Seen(run);
				Assert.Contains(marker, seen);
				Assert.DoesNotContain("TouchPad", seen);

				// Off: nothing, in the level or outside it.
				run.Do("release Mouse0", "click TouchValue", "click BackButton", "wait 1", "hold Mouse0 200 300", "wait 0.5", "tap 1000 500");
				Assert.DoesNotContain("Touch", SettingsTests.Seen(run));
				run.Do("release Mouse0", "press Escape", "wait 2", "hold Mouse0 300 200");
				Assert.Equal(EGameState.LevelSelect, Game.instance.m_gameState.CurrentGameState);
				Assert.DoesNotContain("Touch", SettingsTests.Seen(run));
			}
		}
	}
}
