using System.Reflection;
using UnityEngine;
using Xunit;

namespace GameTests {
	public class MusicTests {
		/// <summary>GameMusic's channels, AudioSources on the Game object.</summary>
		static AudioSource[] Channels() {
			return (AudioSource[])typeof(GameMusic).GetField("m_channels", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.instance.m_gameMusic);
		}

		/// <summary>The channel GameMusic fades in; null while it fades every channel out.</summary>
		internal static AudioSource Channel() {
			int active = (int)typeof(GameMusic).GetField("currentActiveChannel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.instance.m_gameMusic);
			return active >= 0 ? Channels()[active] : null;
		}

		internal static bool Silent() {
			return !System.Array.Exists(Channels(), c => c.isPlaying);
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
				AudioSource story = Channel();
				Assert.Equal("StoryMusic", story.clip.name);
				Assert.True(story.isPlaying);

				// Off: the clip fades out, then stops, and a new state plays nothing.
				run.Do("click ShowSettingsButton", "wait 1", "click MusicValue", "wait 0.2");
				Assert.True(story.isPlaying);
				Assert.InRange(story.volume, 0.05f, 0.7f);
				run.Do("wait 2");
				Assert.True(Silent());
				run.Do("click BackButton", "wait 1", "press Escape", "wait 2");
				Assert.Equal(EGameState.LevelSelect, Game.instance.m_gameState.CurrentGameState);
				Assert.True(Silent());

				// On again: the state's clip starts.
				run.Do("click ShowSettingsButton2", "wait 1", "click MusicValue", "wait 0.5");
				Assert.Equal("MenuMusic", Channel().clip.name);
				Assert.True(Channel().isPlaying);
			}
		}
	}
}
