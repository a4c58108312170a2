/*
 * Keeps save-game entries loaded from SaveGameData and tracks play time for the current entry.
 * Selecting a slot fetches its entry, or creates and stores a new one, and then loads it. Each
 * level load and each game leave adds the StopWatch's measured ticks to the entry's play time and
 * writes it back. Every write saves the whole data set and loads it again. LoadSaveGame sets
 * m_isLoading, which blocks further loads until the state changes to LevelSelect.
 */
using UnityEngine;
using System;

public class GameSaveGames : GameComponent {
	StopWatch PlayTimer;
	public bool m_isLoading = false;

	private SaveGameData m_data;

	public SaveGameEntry CurrentSaveGame { get; private set; }

	private void Start() {
		m_data = SaveGameData.Load();
	}
	
	public void RemoveSaveGameEntry( int _idx ) {
		if( _idx<0 )
			return;

		foreach( SaveGameEntry _e in m_data.m_saveGames) {
			if( _e.m_id == _idx ) {
				// Breaking right after Remove stops the loop from iterating the changed
				// collection.
				m_data.m_saveGames.Remove( _e );
				break;
			}
		}
		m_data.Save();
		m_data = SaveGameData.Load();
	}

	public SaveGameEntry GetSaveGameEntry(int _idx) {
		if (_idx < 0)
			return null;

		foreach (SaveGameEntry _e in m_data.m_saveGames) {
			if (_e.m_id == _idx) {
                // Each lookup upgrades the entry to the game's current version before returning
                // it.
                _e.Upgrade(Game.instance.m_version);
				return _e;
			}
		}
		return null;
	}

	public void OnGameStateChange(EGameState _old, EGameState _new) {
		if( _new == EGameState.LevelSelect )
			m_isLoading = false;
	}

	public void OnLevelLoaded() {
		
		
		// PlayTimer is created here on the first level load, so OnGameLeave depends on a level
		// having loaded first.
		if( PlayTimer == null )
			PlayTimer = new StopWatch();

		if( CurrentSaveGame == null ) {
			Debug.LogError( "Save Game not set!" );
			return;
		}

		// Stores the level relative to the first playable one; for example, if
		// kFirstPlayableLevelIdx were 4, scene index 6 would be saved as level 2.
		CurrentSaveGame.m_level = GLevels.CurrentLevelIdx-GameLevels.kFirstPlayableLevelIdx;
		if( CurrentSaveGame.m_playedLevels.IndexOf( CurrentSaveGame.m_level )==-1 ) {
			CurrentSaveGame.m_playedLevels.Add( CurrentSaveGame.m_level );
		}
		// Measures the time since the watch last started, then starts a fresh watch so the next
		// save counts only new time; the value is in ticks, read through TimeSpan.FromTicks.
		long _timePlayed = PlayTimer.Measure();
		PlayTimer = new StopWatch();
		PlayTimer.Start();

		Debug.Log( "Played Time: " + TimeSpan.FromTicks( _timePlayed ) );

		SaveGame( GSaveGames.CurrentSaveGame, GSaveGames.CurrentSaveGame.m_playTime + _timePlayed);
		Debug.Log( "Start Counting playtime" );
	}

	public void OnGameLeave() {
		long _timePlayed = PlayTimer.Measure();
		// Clearing the timer makes OnApplicationPause skip pausing until the next level load.
		PlayTimer = null;
		Debug.Log( "Played Time: " + TimeSpan.FromTicks( _timePlayed ) );

		SaveGame( GSaveGames.CurrentSaveGame, GSaveGames.CurrentSaveGame.m_playTime + _timePlayed);
	}

	public void OnApplicationPause(bool _pause){
		if (PlayTimer != null) {
			if(_pause){
				PlayTimer.Pause();
			}else{
				PlayTimer.Start();
			}
			
		}
	}
	
	public void SaveGame(SaveGameEntry _e, long _playedTime) {

		// The timestamp is in UTC ticks.
		_e.m_timeStamp = DateTime.UtcNow.Ticks;
		_e.m_playTime = _playedTime;

		SaveGameEntry existingEntry = GetSaveGameEntry(_e.m_id );
		// A different object that has the same id is removed, so _e replaces it.
		if (existingEntry != null && existingEntry!= _e) {
			m_data.m_saveGames.Remove(existingEntry);
		}

		if( !m_data.m_saveGames.Contains( _e ) ) {
			m_data.m_saveGames.Add(_e);
		}

		m_data.Save();

		//reload the data
		m_data = SaveGameData.Load();
	}

	private SaveGameEntry CreateNewSaveGame( int _idx ) {
		if( _idx<0 ) {
			throw new Exception("SaveGame Idx must be higher than 0");
		}

		SaveGameEntry newEntry = new SaveGameEntry();
		newEntry.m_id = _idx;
		newEntry.m_level = 0;

		return newEntry;
	}

	public void LoadSaveGame(SaveGameEntry _entry) {
		if (m_isLoading) {
			Debug.Log("Already loading game");
			return;
		}
		m_isLoading = true;
		CurrentSaveGame = _entry;
		// A fresh entry, at level 0 with no played levels, goes straight into the first playable
		// level; any other entry opens episode select.
		if (CurrentSaveGame.m_level == 0 && CurrentSaveGame.m_playedLevels.Count==0)
		{
			GLogic.OnLevelChange( CurrentSaveGame.m_level+GameLevels.kFirstPlayableLevelIdx, CurrentSaveGame.m_color );
		}
		else
		{
			Game.instance.EnterEpisodeSelect();
		}
	}

	public void OnSaveGameSelected( int _idx ) {
		SaveGameEntry _e = GetSaveGameEntry( _idx );
		if( _e == null ) {
			_e = CreateNewSaveGame( _idx );
			// A new slot is written straight away, with zero play time.
			SaveGame( _e, 0 );
		}

		LoadSaveGame( _e );
	}
}
