/*
 * Pulses a light's intensity on a sine wave and blends its color toward targets drawn at random
 * from a list.
 */
using UnityEngine;

public class GateLights : MonoBehaviour {

	public Color [] m_colors;
	
	private int cIdx;
	
	public float m_speed;
	
	public float m_maxIntensity;
	public float m_minIntensity;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		light.intensity = GetValue();

		m_frag += Time.deltaTime * m_speed;
		
		light.color = Color.Lerp(light.color,m_colors[cIdx],m_frag);
		
		// After 1 / m_speed seconds the blend is complete and a new target index is drawn; Range
		// with ints excludes the upper bound.
		if(m_frag >= 1f)
		{
			m_frag = 0f;
			
			cIdx = Random.Range(0, m_colors.Length);
		}
	}
	
	float m_frag = 0f;
	
	float GetValue ()
	{
		// The sine is mapped from -1..1 to 0..1, giving a full pulse every 2 / m_speed seconds,
		// for example 4 s at a speed of 0.5.
		float osc = Mathf.Sin(Time.time*m_speed * Mathf.PI);
		
		osc = (osc + 1f) / 2f;
		
		return Mathf.Lerp(m_minIntensity,m_maxIntensity,osc);
	}
}
