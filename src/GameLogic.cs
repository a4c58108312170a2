/*
 * Central dispatcher for level changes, game state changes, collisions, story NPCs, pausing and
 * restart; it forwards each event to the subsystems through the G-prefixed accessors.
 * OnLevelChange records the target and starts the load. OnLevelLoaded then sets up the player,
 * camera, saves, music and service hooks once the scene is active.
 */
using System;
using UnityEngine;

public class GameLogic : GameComponent {
    public delegate void LogicDelegate();
    public event LogicDelegate OnResetLevelEvent;
    
    LevelLeaveDetector m_levelLeaveDetector;
    int m_desiredPlayerColorIdx;

    #region level management	
    public void OnLevelChange (int _level, int _color) {
        // The color is stored even when the change is rejected below.
        m_desiredPlayerColorIdx = _color;
         
        if (GSaveGames.CurrentSaveGame == null) {
            return;
        }
            
        if(_level < GameLevels.kFirstPlayableLevelIdx) {
            return;
        }
        
        Debug.Log("Will Load Level " + _level);
	    GSaveGames.CurrentSaveGame.m_level = _level;
        GLevels.LoadLevel(_level);
    }
	
    public void OnLevelLoaded(){
        if (GLevels.CurrentLevelIdx >= GameLevels.kFirstPlayableLevelIdx) {
            // The player is created before its color is set and before camera setup, which reads
            // the player transform.
            GPlayer.OnCreatePlayerInstance();
            GPlayer.SetColor(m_desiredPlayerColorIdx);
            
            GCamera.OnLevelLoaded();
            GSaveGames.OnLevelLoaded();
            GMusic.OnLevelLoaded();

            // A HeyZap failure is logged and swallowed, so Game Center handling still runs.
            try {
                GHeyZap.OnLevelLoaded();
            }
            catch {
                Debug.LogError("HeyZap Error");
            }
            Game.instance.m_gameCenter.OnLevelLoaded();
        }
        
    }
	
    public void RegisterLevelLeaveDetector (LevelLeaveDetector _detector) {
        m_levelLeaveDetector = _detector;
    }
    
    public void OnPlayerKilled () {
        // Needs a registered LevelLeaveDetector. The player is sent back to its stored return
        // position before listeners reset the level.
        m_levelLeaveDetector.OnPlayerDied(m_levelLeaveDetector.m_returnPosition);
        if (OnResetLevelEvent != null) {
            OnResetLevelEvent();
        }
    }
	
    public void OnGameStateChange (EGameState oldState, EGameState currentGameState) {
        Debug.Log(oldState + " -> " + currentGameState);
        if (currentGameState == EGameState.MainMenu) {
            Game.instance.m_newsDisplay.Show(null);
        }

        // GSaveGames.OnGameLeave runs when a level is left for save selection, before the
        // subsystems are told of the change.
        if (oldState == EGameState.InGame && currentGameState == EGameState.SaveGameSelect) {
            GSaveGames.OnGameLeave();
        }
     
        GLicense.OnGameStateChange(oldState, currentGameState);
        GSaveGames.OnGameStateChange(oldState, currentGameState);
        GHeyZap.OnGameStateChange(oldState, currentGameState);
        Game.instance.m_gameCenter.OnGameStateChange(oldState, currentGameState);
        BaseScreen.OnGameStateChange(oldState, currentGameState);

        // All three menu states share the menu music.
        if (currentGameState == EGameState.MainMenu || currentGameState == EGameState.SaveGameSelect || currentGameState == EGameState.LevelSelect) {
            GMusic.OnMainMenuEntered();
        }
    }

    public void OnPlayerInGate (LevelGate _g) {
        GLevels.LoadLevel(_g.m_targetLevel);
    }

    string GetLevelNameForIdx (int _idx) {
        // Indices past the list give "invalid" instead of throwing.
        if (GLevels.m_levels.Count > _idx) {
            return GLevels.m_levels[_idx];
        }
        
        return "invalid";
    }
    #endregion
    
    #region collision detection
    public void OnPlayerCollision (Collision _c) {
        // Only walls and moving objects with a ColoredMesh recolor the player, and only while the
        // player allows color changes.
        if (_c.gameObject.tag == "Wall" || _c.gameObject.tag == "Moving") {
            ColoredMesh cm = _c.gameObject.GetComponent<ColoredMesh>();
            if (cm != null) {
                if (GPlayer.CanChangeColor) {
                    GPlayer.SetColor(cm.m_color);
                }
            }
        }
    }
    #endregion
	
    
    #region Story Mode
    public void OnPlayerDeactivateNPC (StoryNPC _npc) {
        _npc.m_npcState = ENPCState.Idle;
        GPlayer.SetHasControl(true);
        GPlayer.Brake(false);
        GMusic.OnReturnNormalGameplay();
    }
	
    public void OnPlayerActivateNPC (StoryNPC _npc) {
        // NPCs without a story ignore activation. With a story, the player loses control and
        // brakes until OnPlayerDeactivateNPC gives both back.
        if (_npc.m_hasStory) {
            _npc.m_npcState = ENPCState.Talk;
            GPlayer.SetHasControl(false);
            GPlayer.Brake(true);
            _npc.TellStory();
            GMusic.OnTalkToNPC();
        }
    }
    #endregion
    
    #region pause restart
    public void PauseGame (bool _value) {
        UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
        foreach (GameObject o in objects) {
            // Sent to every GameObject; objects without an OnPauseGame receiver are skipped
            // without error.
            o.SendMessage("OnPauseGame", _value, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    public void Restart () {
        UnityEngine.Object[] objects = UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
        
        foreach (GameObject o in objects) {
            // Every GameObject found is destroyed, the persistent Game object included, before
            // scene 0 loads.
            GameObject.Destroy(o);
        }
        
        Application.LoadLevel(0);
    }
    #endregion
}
