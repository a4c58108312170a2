/*
 * Loads the license's scene list and the episode data, and starts scene loads. It raises the
 * level-loaded event once the requested scene becomes active and decides each level's state for
 * the episode screen.
 */
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine;

public class GameLevels : GameComponent {
	/// <summary>
	/// Build indices below this are menu scenes.
	/// </summary>
	public const int kFirstPlayableLevelIdx = 4;
	
	public EpisodeData m_episodeData;
	public List<string> m_levels;
	public int CurrentLevelIdx { get; set; }
	
	public bool m_loadAsync;

	bool m_listenForLevelChange;

	void Awake () {
		m_levels = ReadLevels (GLicense.currentLicense);
		m_episodeData = EpisodeData.Load();
	}

	public static List<string> ReadLevels (LicenseInformation _license) {
		List<string> levels = new List<string> ();
		
		TextAsset txt = Resources.Load("levels/" + _license.m_levelList) as TextAsset;
		MemoryStream ms = new MemoryStream(txt.bytes);
		TextReader reader = new StreamReader(ms);

		string l;
		while ((l = reader.ReadLine()) != null) {
			// One trimmed scene name per line; blank lines still add an empty entry, which keeps
			// indices aligned.
			levels.Add(l.Trim());
		}
		Debug.Log("Read " + levels.Count + " levels");

		return levels;
	}

	public int GetMaxLevelIdx() {
		// Returns the count, which is one past the last valid index.
		return m_levels.Count;
	}

	public void LoadLevel (int _idx) {
		// m_levels[_idx] throws for an index outside the list before any load starts.
		Debug.Log("Entering Level " + _idx + ": " + m_levels[_idx]);

		Game.instance.m_sceneTransition.LoadLevel(_idx);
		CurrentLevelIdx = _idx;
		m_listenForLevelChange = true;
	}

	void Update () {
		// Polled every frame; OnLevelLoaded fires once, when the active scene matches the request.
		if (m_listenForLevelChange && Application.loadedLevel == CurrentLevelIdx) {
			m_listenForLevelChange = false;
			GLogic.OnLevelLoaded();
		}
	}
	
	public ELevelState GetLevelState (EpisodeEntryData _episode, int _lvl) {
		if (GSaveGames.CurrentSaveGame.m_playedLevels.Contains(_lvl)) {
			return ELevelState.Played;
		}
		
		// If the license covers the episode, the first level of an opening episode (previous
		// episode 0) counts as played, so it can always be started.
		if (_episode.m_includedInFreeVersion || GLicense.paidLicense) {
			if (_episode.m_previousEpisode == 0 && _episode.m_levels[0] == _lvl) {
				return ELevelState.Played;
			}
		}
		
		if (!GLicense.paidLicense) {
			foreach (EpisodeEntryData episode in m_episodeData.m_episodes) {
				if (episode.m_id == _episode.m_id && !episode.m_includedInFreeVersion) {
					return ELevelState.Blocked;
				}
			}
		}

		// Levels that are neither played nor blocked are Disabled.
		return ELevelState.Disabled;
	}
}
