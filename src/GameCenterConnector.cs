/*
 * Sets up native store and Game Center access with the app id for the current license. It asks for
 * a rating at certain moments and reports level achievements found in the current save game.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameCenterConnector : GameComponent {
	const string kGameRated = "GameRated";

	bool m_didRemindRateThisSession;
	IOSNative m_native;

	IOSRateUsPopUp m_ratePopUp;

	LString m_rateTitle;
	LString m_rateMessage;
	LString m_rateNow;
	LString m_later;
	LString m_no;
	
	Dictionary<int, string> m_levelAchievements = new Dictionary<int, string>();

	void Awake() {		
		m_native = gameObject.AddComponent<IOSNative>();
		if (GLicense.paidLicense) {
			m_native.appId = Game.kIOSAppStoreIdPaid;
		}
		else {
			m_native.appId = Game.kIOSAppStoreIdFree;
		}

		m_native.init();
		GameCenterManager.init();
	}

	void Start () {
		m_rateTitle = "RateTitle";
		m_rateMessage = "RateMessage";
		m_rateNow = "RateNow";
		m_later = "RateLater";
		m_no = "RateNo";

		// Keys are level indices checked against the save game's played levels; each key found is
		// reported as a completed achievement.
		m_levelAchievements.Add(0, "grp.e0");
		m_levelAchievements.Add(8, "grp.e1");
		m_levelAchievements.Add(14, "grp.e2");
		m_levelAchievements.Add(20, "grp.e3");
		m_levelAchievements.Add(26, "grp.e4");
		m_levelAchievements.Add(31, "grp.e5");
		m_levelAchievements.Add(37, "grp.e6");
	}
	#region properties

	/// <summary>
	/// A shown prompt counts as rated for the rest of the session; only a RATED answer is stored in
	/// PlayerPrefs.
	/// </summary>
	public bool didRateGame {
		get {
			if (m_didRemindRateThisSession) {
				return true;
			}
			int gameRated = PlayerPrefs.GetInt(kGameRated, 0);
			return gameRated == 1;
		}
		set {
			PlayerPrefs.SetInt(kGameRated, value ? 1 : 0);			
		}
	}
	#endregion
	#region methods
	public void OnLevelLoaded () {
		// Prompts on every third level index above 7, such as 9, 12 and 15.
		if (GLevels.CurrentLevelIdx > 7 && GLevels.CurrentLevelIdx % 3 == 0) {
			TryRate();
		}
		UnlockLevelAchievements();
	}

	public void OnGameStateChange (EGameState _old, EGameState _new) {
		if (_old == EGameState.InGame && _new == EGameState.LevelSelect) {
			TryRate();
		}
		if (_old == EGameState.SaveGameSelect && _new == EGameState.LevelSelect) {
			UnlockLevelAchievements();
    	}
	}

	void TryRate () {
		if (!didRateGame) {
			// An older popup is detached before a new one replaces it.
			if (m_ratePopUp != null) {
				DestroyRatePopUp();
			}
			m_ratePopUp = IOSRateUsPopUp.Create(
				m_rateTitle,
				m_rateMessage,
				m_rateNow,
				m_later, 
				m_no);

			m_ratePopUp.addEventListener("complete", OnRatePopUpClosed); 
		}
	}

	void OnRatePopUpClosed (CEvent _event) {
		IOSDialogResult result = (IOSDialogResult) _event.data;
		m_didRemindRateThisSession = true;
		
		if(result == IOSDialogResult.RATED) {
			didRateGame = true ;
		}

		DestroyRatePopUp();
	}

	void DestroyRatePopUp() {
		m_ratePopUp.removeEventListener("complete", OnRatePopUpClosed);
		m_ratePopUp = null;
	}

	public void ShowAchievements () {
		GameCenterManager.showAchievements ();
 	}

	void UnlockLevelAchievements () {
		foreach (string achievement in BuildAchievementsFromSaveGame(GSaveGames.CurrentSaveGame)) {
			// Reported at 100 percent on every level load and every switch from save select to
			// level select, including achievements already unlocked.
			GameCenterManager.reportAchievement(achievement, 100f);
		}
	}

	List<string> BuildAchievementsFromSaveGame (SaveGameEntry _saveGame) {
		List<string> achievements = new List<string>();
		foreach (KeyValuePair<int, string> kvp in m_levelAchievements) {
			if(_saveGame.m_playedLevels.Contains(kvp.Key)) {
				achievements.Add(kvp.Value);
			}
		}
		return achievements;
	}
	#endregion
}
