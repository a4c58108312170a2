using UnityEngine;

/// <summary>
/// Loads m_levelIdx once m_timeOffset seconds have passed since Start.
/// </summary>
public class TimedLevelChange : GameComponent
{
	public float m_timeOffset = 40f;
	public int m_levelIdx = GameLevels.kFirstPlayableLevelIdx;

	private float m_startTime;
	void Start ()
	{
		m_startTime = Time.time;
	}
	
	void Update ()
	{
		if(Time.time - m_startTime > m_timeOffset)
		{
			GLevels.LoadLevel(m_levelIdx);
			// Removing the component makes the load happen only once.
			Destroy(this);
		}
	}
}
