using UnityEngine;

public class GearController : GameComponent {

	Gear [] m_gears;
	
	public float m_rotationSpeed = 5;

	// Use this for initialization
	void Start ()
	{
		// Collected once, so gears added later are not updated.
		m_gears = GetComponentsInChildren<Gear>();
	}
	
	void OnPauseGame (bool _value)
	{
		IsPaused = _value;
	}
	
	void FixedUpdate () 
	{
		
		// Speeds are copied to the gears only while the game runs.
		if(IsPaused) return;
		
		foreach(var gear in m_gears)
		{
			gear.m_rotationSpeed = m_rotationSpeed;
		}
	}
}
