/*
 * Connects the game to the Heyzap SDK: shows leaderboards and achievements, checks in, and unlocks
 * achievements for levels recorded as played in the current save game. Unlocking runs when a
 * playable level loads and when the game enters level select, and only while
 * Game.instance.m_heyZapEnabled is set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HeyZapConnector : GameComponent {

	public string m_iosUrlScheme;
	
	public bool m_showHeyZapInstallSplash = true;
	
	Dictionary<int,string> m_levelAchievements = new Dictionary<int, string>();
	
	/// <summary>
	/// Keys are level indices, and Add throws on a repeated key, so this table must be filled only
	/// once per component.
	/// </summary>
	void Start ()
	{
		m_levelAchievements.Add(0,"hqM");
		m_levelAchievements.Add(8,"hqu");
		m_levelAchievements.Add(14,"hqr");
		m_levelAchievements.Add(20,"hq7");
		m_levelAchievements.Add(26,"hqc");
		m_levelAchievements.Add(31,"hqK");
		m_levelAchievements.Add(37,"hq2");
	}
	
	public void ShowLeaderBoards ()
	{
		Heyzap.showLeaderboards("ftD");
	}
	
	public void ShowAchievements ()
	{
		if(!Game.instance.m_heyZapEnabled) return;
		Heyzap.showAchievements();
	}
	
	public void Checkin () 
	{
		Heyzap.checkin();
	}
	
	public void OnLevelLoaded () 
	{
		if(!Game.instance.m_heyZapEnabled) return;
		
		if(GLevels.CurrentLevelIdx >= GameLevels.kFirstPlayableLevelIdx)
		{
			UnlockLevelAchievements();
		}
	}
	
	public void OnGameStateChange (EGameState oldState, EGameState currentGameState) 
	{
		if(!Game.instance.m_heyZapEnabled) return;
		
		// Reads the state from GState instead of from the event's parameters.
		if(GState.CurrentGameState == EGameState.LevelSelect)
		{
			UnlockLevelAchievements();
		}
	}
	
	void UnlockLevelAchievements ()
	{
		// Every listed level already played is sent each time, not only the newly played ones.
		List<string> outAch = BuildAchievementsFromSaveGame(GSaveGames.CurrentSaveGame);
		try 
		{
			
			Heyzap.unlockAchievements(outAch.ToArray());
		} 
		catch(Exception e) 
		{
			Debug.LogError ("Could not unlock achievements: " + e.Message);
		}
	}
	
	List<string> BuildAchievementsFromSaveGame (SaveGameEntry _saveGame)
	{
		List<string> outAchievementList = new List<string>();
		
		foreach(var level in m_levelAchievements)
		{
			if(_saveGame.m_playedLevels.Contains(level.Key))
			{
				outAchievementList.Add(level.Value);
			}
		}
		
		return outAchievementList;
	}
	
	
	public Texture2D GetCheckinButton ()
	{
		// Large screens get the xhdpi texture; all others get the hdpi one.
		if(UIHelpers.largeScreen)
		{
			return Helpers.GetResource<Texture2D>("heyzap/android/heyzap_checkin_button_xhdpi");
		}
		
		return Helpers.GetResource<Texture2D>("heyzap/android/heyzap_checkin_button_hdpi");
	}
}
