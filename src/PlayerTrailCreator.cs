using UnityEngine;

public class PlayerTrailCreator : GameComponent {
	
	public Transform m_trailObject;
	
	private float m_startTime;
	
	public float m_delay = 5.0f;
			
	// Use this for initialization
	void Start () {
		m_startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time > m_startTime + m_delay)
		{
			Transform t = Instantiate(m_trailObject) as Transform;
			t.parent = GPlayer.PlayerTransform;
			t.localPosition = Vector3.zero;
			// Removes only this script, so the trail is spawned exactly once.
			Destroy(this);
		}
	} 
}
