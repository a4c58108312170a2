/*
 * Checks the main menu: Return or the start button leads to the save slots, and the exit button or
 * Escape requests quit. An open news panel holds Return back until Continue is clicked. MouseOn
 * projects an object's world position through the main camera, so a click lands on the object
 * wherever the camera is.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

namespace GameTests {
	public class MenuTests {
		/// <summary>A left click where the camera shows that object.</summary>
		static string MouseOn(string _name) {
			Vector3 p = Camera.main.WorldToScreenPoint(Engine.Find(_name).transform.position);
			// WorldToScreenPoint gives pixels with the origin at the bottom left, and invariant
			// culture keeps the decimal point a dot.
			return string.Format(CultureInfo.InvariantCulture, "mouse {0} {1}", p.x, p.y);
		}

		[Fact]
		public void ReturnGoesToTheSaveSlots() {
			using (GameRun run = new GameRun("wait 3", "press Return", "wait 2")) {
				Assert.Equal("SaveGameSelect", Application.loadedLevelName);
				Assert.Equal(EGameState.SaveGameSelect, Game.instance.m_gameState.CurrentGameState);
			}
		}

		[Fact]
		public void TheStartButtonStartsAndTheExitButtonOrEscapeQuits() {
			using (GameRun run = new GameRun("wait 3")) {
				run.Do(MouseOn("StartButton"), "wait 2");
				Assert.Equal("SaveGameSelect", Application.loadedLevelName);
				Assert.False(Engine.QuitRequested);

				run.Restart("wait 3");
				run.Do(MouseOn("ExitButton"));
				Assert.True(Engine.QuitRequested);

				run.Restart("wait 3", "press Escape");
				// Escape requests quit but leaves the MainMenu scene loaded.
				Assert.True(Engine.QuitRequested);
				Assert.Equal("MainMenu", Application.loadedLevelName);
			}
		}

		[Fact]
		public void ReturnWaitsWhileTheNewsIsOpen() {
			using (NewsReplacement server = new NewsReplacement("Five more episodes."))
			using (GameRun run = new GameRun("wait 3")) {
				// Waits until the news is shown, so that Return is pressed while it is open.
				NewsReplacement.Await(run);
				run.Do("press Return", "wait 2");
				Assert.Equal("MainMenu", Application.loadedLevelName);

				run.Do("click ContinueButton", "wait 1", "press Return", "wait 2");
				Assert.Equal("SaveGameSelect", Application.loadedLevelName);
			}
		}
	}
}
