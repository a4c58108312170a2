/*
 * Emits particles by hand at a set rate per second while enabled, carrying fractional particles
 * over from frame to frame.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleController : MonoBehaviour {

	public bool m_FXEnabled = false;
	
	private float emitAmount;
	
	public int m_FXEmissionRate = 5;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(m_FXEnabled && particleSystem != null)
		{
			particleSystem.Emit(CalcParticles());
		}
	}
	
	int CalcParticles ()
	{
		// At a rate of 5 and 0.016 s frames, 0.08 is added per frame; after 13 frames the total of
		// 1.04 emits one particle and keeps 0.04.
		emitAmount += m_FXEmissionRate * Time.deltaTime;
		
		int amount = Mathf.FloorToInt(emitAmount);
		emitAmount -= amount;
	
		return amount;
	}
}
