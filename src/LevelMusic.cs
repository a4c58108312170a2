/*
 * Holds a level's default and NPC-talk clips and hands them to GMusic.SetMusic when it starts.
 */
using UnityEngine;

public class LevelMusic : GameComponent {

	public AudioClip m_npcTalkMusic;
	public AudioClip m_defaultMusic;
	
	protected void CopyFrom (LevelMusic _other)
	{
		m_defaultMusic = _other.m_defaultMusic;
		m_npcTalkMusic = _other.m_npcTalkMusic;
	}
	
	protected virtual void Start ()
	{
		GMusic.SetMusic(this);
	}
}
