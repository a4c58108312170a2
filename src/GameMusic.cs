/*
 * Drives background music through two looping AudioSources that crossfade: the channel marked
 * active fades toward m_volume while the other fades out and stops. Game events map to a music
 * state, the state picks a clip from this component's menu clips or the level clips copied in
 * through SetMusic, and PlayClip starts it on a free channel. The music option in GOptions is read
 * every frame and on option-change events, and turning it back on restarts the current state's
 * clip.
 */
using UnityEngine;

public class GameMusic : LevelMusic {

	public AudioClip m_mainMenuMusic;
	public AudioClip m_pauseMenuMusic;
	
	public bool m_enabled = true;
	
	public EGameMusicState m_state = EGameMusicState.defaultGamePlay;
	
	public float m_fadeTime = 0.5f;
	
	
	private int currentActiveChannel = 0;
	private AudioClip m_currentActiveClip;
	private AudioSource[] m_channels;
	
	public float m_volume;
	private float m_calculatedVolume;
	private bool m_initialized = false;
	
	/// <summary>
	/// Overrides the base Start without calling it, so this component does not pass itself to
	/// GMusic.SetMusic.
	/// </summary>
	protected override void Start()
	{
		// Start can also run early from GetFreeChannelIdx, so this guard keeps the channels from
		// being added twice.
		if(m_initialized) return;
		
		m_channels = new AudioSource[2];
		
		for(int a = 0; a < m_channels.Length;a++)
		{
			AudioSource chn = gameObject.AddComponent<AudioSource>();
			chn.playOnAwake = false;
			chn.loop = true;
			chn.dopplerLevel = 0f;
			m_channels[a] = chn;
		}
		m_initialized = true;
		GOptions.OnAnyOptionChanged += OnAnyOptionChangedEvent;
	}

	void OnAnyOptionChangedEvent ()
	{
		if(m_enabled != GOptions.IsMusicOn)
		{
			m_enabled = GOptions.IsMusicOn;
			if(GOptions.IsMusicOn)
			{
				// Clearing the remembered clip stops PlayClip from returning early on an unchanged
				// clip, so playback restarts.
				m_currentActiveClip = null;
				PlayClip(GetClipForState(m_state));
			}
			else
			{
				StopAllClips(false);
			}
		}
	}
	
	public void OnMainMenuEntered ()
	{
		PlayClip(EGameMusicState.mainMenu);
	}
	
	public void OnLevelLoaded()
	{
		PlayClip(EGameMusicState.defaultGamePlay);
	}
	
	public void OnTalkToNPC()
	{
		PlayClip(EGameMusicState.storyTelling);
	}
	
	public void OnReturnNormalGameplay()
	{
		PlayClip(EGameMusicState.defaultGamePlay);
	}
	
	public void StopAllClips (bool _immediately) 
	{
		if(_immediately)
		{
			for(int a = 0; a < m_channels.Length ;a++)
			{
				if(!m_channels[a].isPlaying) continue;
				m_channels[a].Stop();
			}
		}
		else
		{
			// With no active channel, Update fades every playing channel out and stops each one
			// once it drops below 0.02 volume.
			currentActiveChannel = -1;
		}
	}
	
	void Update () 
	{
		m_enabled =  GOptions.IsMusicOn;
		
		for(int a = 0; a < m_channels.Length ;a++)
		{
			if(!m_channels[a].isPlaying) continue;
			// Each frame closes a deltaTime / m_fadeTime share of the gap to the target; with 0.02
			// s frames and a 0.5 s fade that is 4 percent per frame.
			if(a == currentActiveChannel)
			{
				// ... fade in
				m_channels[a].volume = Mathf.Lerp(m_channels[a].volume,m_volume,Time.deltaTime / m_fadeTime);
			}
			else
			{
				// .. fade out
				m_channels[a].volume = Mathf.Lerp(m_channels[a].volume,0,Time.deltaTime / m_fadeTime);
				// Lerping toward 0 never quite reaches zero, so a channel is cut off once it falls
				// to 0.02.
				if(m_channels[a].volume <= 0.02f)
				{
					m_channels[a].volume = 0f;
					m_channels[a].Stop();
				}
			}
		}
	}
	
	void PlayClip(EGameMusicState _state)
	{
		Debug.Log("GameMusic: " + _state.ToString());
		
		AudioClip outClip = GetClipForState(_state);
		PlayClip(outClip);
		// The state is recorded only when its clip became or already was the remembered one, so a
		// state whose clip is null normally leaves m_state unchanged.
		if(m_currentActiveClip == outClip)
		{
			Debug.Log("Clip playing:" + outClip);
			m_state = _state;
		}
		else
		{
			Debug.Log("Not Playing Clip");
		}
	}
	
	void PlayClip(AudioClip _clip)
	{
		if(_clip == m_currentActiveClip)
		{
			return;
		}
		
		if(_clip == null)
		{
			return;
		}
		
		// The clip is remembered even while music is off, so m_state still follows events and the
		// right clip restarts when music is turned back on.
		m_currentActiveClip = _clip;
		
		if(!m_enabled) 
		{
			return;
		}
		
		int outChannel = GetFreeChannelIdx();
		if(outChannel > m_channels.Length)
		{
			outChannel = m_channels.Length -1;
		}
		m_channels[outChannel].clip = _clip;
		
		currentActiveChannel = outChannel;
		m_channels[outChannel].Play();
	}
	
	/// <summary>
	/// Prefers the first non-active channel that is idle; otherwise returns the quietest playing
	/// non-active channel below full volume, or 0 when none is below 1. Example: with channel 0
	/// active and channel 1 still fading out at 0.3, it returns 1.
	/// </summary>
	int GetFreeChannelIdx ()
	{
		int idx = 0;
		int lowestVolumeIdx = 0;
		
		bool found = false;
		
		float volume = 1f;
		
		if(!m_initialized) Start();
		
		for(;idx < m_channels.Length;idx++)
		{
			if(idx != currentActiveChannel)
			{
				if(!m_channels[idx].isPlaying)
				{
					found = true;
					break;
				}
				if(m_channels[idx].volume < volume)
				{
					volume = m_channels[idx].volume;
					lowestVolumeIdx = idx;
				}
			}
		}
		
		if(!found)
		{
			return lowestVolumeIdx;
		}
		
		return idx;
	}
	
	AudioClip GetClipForState (EGameMusicState _state)
	{
		Debug.Log("Music requested: " + _state.ToString());
		
		switch(_state)
		{
		case EGameMusicState.storyTelling:
			return m_npcTalkMusic;
		case EGameMusicState.mainMenu:
			return m_mainMenuMusic;
		case EGameMusicState.pauseMenu:
			return m_pauseMenuMusic;
		// The default branch covers defaultGamePlay and any other state.
		default:
			return m_defaultMusic;
		}
	}

	public void SetMusic(LevelMusic _music)
	{
		// Level clips replace the current ones and the current state's clip is replayed, switching
		// tracks only if that clip changed.
		CopyFrom(_music);
		PlayClip(m_state);
	}
}
