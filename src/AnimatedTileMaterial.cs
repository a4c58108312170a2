/*
 * Scrolls a texture offset on a shared material at a constant speed, and each physics step wraps
 * the offset back inside one texture tile so it never grows without bound.
 */
using UnityEngine;

public class AnimatedTileMaterial : MonoBehaviour {

	public Material m_targetMaterial;
	
	public string m_property;
	
	public Vector2 m_speed;
	
	Vector2 m_pos;
	
	// Use this for initialization
	void Start () 
	{
		m_pos = Vector2.zero;
	}
	
	void FixedUpdate ()
	{
		Vector2 outScale = m_targetMaterial.GetTextureScale(m_property);
		// Wraps the offset into one tile: with a scale of 2 and x at 5.5, 5.5 / 2 % 1 * 2 gives
		// 1.5.
		m_pos.x = m_pos.x / outScale.x % 1f * outScale.x;
		m_pos.y = m_pos.y / outScale.y % 1f * outScale.y;
	}
	
	// Update is called once per frame
	void Update () 
	{
		m_pos += m_speed * Time.deltaTime;
		m_targetMaterial.SetTextureOffset(m_property,m_pos);
	}
}
