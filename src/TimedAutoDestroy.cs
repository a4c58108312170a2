using UnityEngine;

public class TimedAutoDestroy : MonoBehaviour {
	
	public float m_timeToLive;
	
	private float m_startTime;

	/// <summary>
	/// Start this instance.
	/// </summary>
		
	void Start()
	{
		// Restarts the clock at Start, so a TTL set right after AddComponent counts from then.
		SetTimeToLive(m_timeToLive);
	}
	
	public void SetTimeToLive(float _ttl)
	{
		m_timeToLive = _ttl;
		m_startTime = Time.time;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		if (Time.time > m_startTime + m_timeToLive)
		{
			Destroy(gameObject);
		}
	}
}
