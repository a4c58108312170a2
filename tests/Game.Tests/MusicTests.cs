using UnityEngine;
using Xunit;

namespace GameTests {
	public class MusicTests {
		/// <summary>GameMusic's one channel, an AudioSource on the Game object.</summary>
		static AudioSource Channel() {
			return Game.instance.GetComponent<AudioSource>();
		}

		[Fact]
		public void MusicFollowsTheStateFadesOutWhenSwitchedOffAndComesBackOn() {
			using (GameRun run = new GameRun("wait 3")) {
				Assert.Equal("MenuMusic", Channel().clip.name);
				Assert.True(Channel().isPlaying);
				Assert.Equal(0.8f, Channel().volume, 2);

				run.Do(SettingsTests.ToLevel1);
				Assert.Equal("Level01Music", Channel().clip.name);
				run.Do("contact NPC", "wait 0.5");
				Assert.Equal("StoryMusic", Channel().clip.name);
				Assert.True(Channel().isPlaying);

				// Off: the clip fades out, then stops, and a new state plays nothing.
				run.Do("click ShowSettingsButton", "wait 1", "click MusicValue", "wait 0.2");
				Assert.True(Channel().isPlaying);
				Assert.InRange(Channel().volume, 0.05f, 0.7f);
				run.Do("wait 2");
				Assert.False(Channel().isPlaying);
				run.Do("click BackButton", "wait 1", "press Escape", "wait 2");
				Assert.Equal(EGameState.LevelSelect, Game.instance.m_gameState.CurrentGameState);
				Assert.False(Channel().isPlaying);

				// On again: the state's clip starts.
				run.Do("click ShowSettingsButton2", "wait 1", "click MusicValue", "wait 0.5");
				Assert.Equal("MenuMusic", Channel().clip.name);
				Assert.True(Channel().isPlaying);
			}
		}
	}
}
