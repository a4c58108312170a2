/*
 * Each physics step, rebuilds the attached LineRenderer as a closed, jittered circle in the XY
 * plane. It places m_subdivisionCount evenly spaced points, offsets each by random noise, and
 * repeats the first point at the end to close the loop.
 */
using UnityEngine;

public class SparkCircleLine : MonoBehaviour {
	
	private LineRenderer m_lineRenderer;
	
	public float m_diameter = 5.0f;
	
	public int m_subdivisionCount = 10;
	
	public float m_randomization = 1.0f;
	
	// Use this for initialization
	void Start () {
		m_lineRenderer = gameObject.GetComponent<LineRenderer>();
	}
	
	void FixedUpdate()
	{			
		// N segments need N + 1 vertices, the last one closing the loop.
		m_lineRenderer.SetVertexCount(m_subdivisionCount + 1);// needs to make a circle!

		Vector3 vStart = GetPosition(0);
		
		m_lineRenderer.SetPosition(0, vStart);
		
		for (int i = 1; i < m_subdivisionCount; ++i)
		{
			// calculate			
			m_lineRenderer.SetPosition(i, GetPosition(i));
		}
		
		// set last manually!
		m_lineRenderer.SetPosition(m_subdivisionCount, vStart);
	}
	
	Vector3	GetPosition(int _i)
	{
		// The angle is i / N of a full turn, e.g. i 3 of 10 gives 108 degrees; sin for x and cos
		// for y put i 0 at the top (0, 1).
		float x = Mathf.Sin((float)_i / m_subdivisionCount * 2.0f * Mathf.PI);
		float y = Mathf.Cos((float)_i / m_subdivisionCount * 2.0f * Mathf.PI);
		
		Vector3 v = new Vector3(x, y, 0.0f);
		
		// Scaling the unit vector by m_diameter makes the circle's radius equal to m_diameter.
		v = v * m_diameter;
		
		// Each axis gets a uniform offset in [-m_randomization / 2, m_randomization / 2].
		v.x += Random.value * m_randomization - m_randomization / 2.0f;
		v.y += Random.value * m_randomization - m_randomization / 2.0f;
		v.z += Random.value * m_randomization - m_randomization / 2.0f;
		
		return v;
	}
}
