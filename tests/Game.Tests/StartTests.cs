/*
 * Checks the boot sequence: a quarter second in, the version and level list are read while scene 0
 * still draws a fading black overlay; three seconds later the main menu is loaded and plays its
 * music.
 */
using UnityEngine;
using Xunit;

namespace GameTests {
	public class StartTests {
		[Fact]
		public void BootFadesIntoTheMainMenuWithItsMusic() {
			using (GameRun run = new GameRun("wait 0.25")) {
				Game game = Game.instance;
				// The version and the free level list are read, and the screen fades out of the boot scene.
				Assert.Equal(1, game.m_version);
				Assert.Equal(19, game.m_gameLevels.m_levels.Count);
				Assert.Equal("MainMenu", game.m_gameLevels.m_levels[1]);
				Assert.Equal(0, Application.loadedLevel);
				Assert.Contains(GUI.Records, r => r.Text == "FadeBlack" && r.Color.a > 0f);

				run.Do("wait 3");
				Assert.Equal("MainMenu", Application.loadedLevelName);
				Assert.Equal(EGameState.MainMenu, game.m_gameState.CurrentGameState);
				// Any FadeBlack record at all, even a fully transparent one, would fail here, so
				// the fade must be over.
				Assert.DoesNotContain(GUI.Records, r => r.Text == "FadeBlack");
				AudioSource music = MusicTests.Channel();
				Assert.True(music.isPlaying);
				Assert.Equal("MenuMusic", music.clip.name);
				Assert.Empty(Engine.Exceptions);
			}
		}
	}
}
