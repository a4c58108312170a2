/*
 * Plays one clip a single time after a delay counted from Start, at a speed applied to the clip's
 * state when the component starts.
 */
using UnityEngine;

public class AnimationPlayer : MonoBehaviour {

	public AnimationClip m_clip;
	
	public float m_timeOffset;
	
	public float m_speed = 1f;
	
	bool m_played;
	
	float m_startTime;
	
	// Use this for initialization
	void Start () 
	{
		m_startTime = Time.time;
		
		// The speed goes onto every animation state built on m_clip before playback begins.
		foreach(AnimationState state in animation)
		{
			if(state.clip == m_clip)
			{
				state.speed = m_speed;
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_played){
			return;
		}
		
		if((Time.time - m_startTime) >= m_timeOffset)
		{
			animation.clip = m_clip;
			animation.Play();
			m_played = true;
		}
	}
}
