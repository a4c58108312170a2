/*
 * Picks animation clips at random by weight and plays them on a game object, rolling a new clip
 * each time the current entry's average loop time has passed. Callers fill it with AddAnimation
 * and then call Update every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationMixer { 

	float m_probabilitySum = 0f;
	
	float m_nextSwitchTime = 0f;
	
	AnimationMixerEntry m_currentEntry;
	
	List<AnimationMixerEntry> m_mixer = new List<AnimationMixerEntry>();
	
	public AnimationMixer ()
	{
		m_nextSwitchTime = 0f;
		m_probabilitySum = 0f;
	}
	
	public void AddAnimation(AnimationClip _clip, float _avgLoopTime,float _probability)
	{
		AnimationMixerEntry outMixerValue;
		
		outMixerValue = new AnimationMixerEntry();
		outMixerValue.clip = _clip;
		outMixerValue.avgLoopTime = _avgLoopTime;
		outMixerValue.probability = _probability;
		m_mixer.Add(outMixerValue);
		
		m_probabilitySum += _probability;
	}
	
	void Dice ()
	{
		// Weighted roll over running sums: weights 5 and 2 give a sum of 7, so p up to 5 selects
		// the first entry and p above 5 the second.
		float p = m_probabilitySum * Random.value;
		float s = 0f;
		int idx;
		for(idx = 0; idx < m_mixer.Count ;idx++)
		{
			s += m_mixer[idx].probability;
			
			if(s >= p)
			{
				break;
			}
		}
		
		m_currentEntry = m_mixer[idx];
		
		m_nextSwitchTime = Time.time + m_currentEntry.avgLoopTime;
	}
	
	public void Update (GameObject _go)
	{
		// The entry is a struct, so before the first roll its clip is null and the first Update
		// always rolls.
		if(m_nextSwitchTime < Time.time || m_currentEntry.clip == null )
		{
			Dice();
		}
		
		// A rolled clip starts only once the current animation has stopped playing.
		if(!_go.animation.isPlaying)
		{
			_go.animation.Play(m_currentEntry.clip.name);
		}
	}
	
	struct AnimationMixerEntry
	{
		public AnimationClip clip;
		public float avgLoopTime;
		public float probability;
	}
}
