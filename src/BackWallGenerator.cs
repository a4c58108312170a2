/*
 * Spawns random wall prefabs in fixed-height bands ahead of a camera moving downward, keeping up
 * to 20 of them in a ring buffer and destroying the element already in a slot when that slot is
 * reused.
 */
using UnityEngine;

public class BackWallGenerator : MonoBehaviour {

	public Transform [] m_prefabs;
	
	public Transform m_camera;
	public Vector3 backWallCameraOffset;
    public Vector3 m_generatedRotation = new Vector3(270f,0f,0f);
	public float m_elementHeight;
	
	Transform [] m_generated = new Transform[20];
	
	public int m_lastGeneratedId;
	
	public Vector3 m_aheadVector = new Vector3(1,-10,0);
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The band index changes every m_elementHeight units of the target's y, so a new element
		// is generated each time the target enters a new band.
		if((int)(TargetPosition().y / m_elementHeight) != -m_lastGeneratedId)
		{
			Generate(TargetPosition());
		}
	}
	
	Vector3 TargetPosition ()
	{
		return m_camera.position + m_aheadVector;
	}
	
	void Generate (Vector3 _pos)
	{
		// Example with a height of 10: y = -25 truncates to band -2, so the id is 2, the slot is 2
		// % 20 = 2, and y snaps to -20.
		m_lastGeneratedId = -(int)(_pos.y / m_elementHeight);
		
		if(m_generated[m_lastGeneratedId % m_generated.Length] != null)
		{
			Destroy(m_generated[m_lastGeneratedId % m_generated.Length].gameObject);
		}
		
		_pos.y = ((int)(_pos.y / m_elementHeight)) * m_elementHeight;
		
		Transform pfb = Instantiate(m_prefabs[(int)(m_prefabs.Length * Random.value)]) as Transform;
		pfb.position = _pos + backWallCameraOffset;
		// Spawned elements are parented to this generator.
		pfb.parent = transform;
		pfb.rotation = Quaternion.Euler(m_generatedRotation);
		
		m_generated[m_lastGeneratedId % m_generated.Length] = pfb;
	}
	
	
}
