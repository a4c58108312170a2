/*
 * Applies MaterialProvider's global rim color to one material whenever that color differs from the
 * last one this component saw, so the material is touched only once per change.
 */
using UnityEngine;

public class RimSetter : MonoBehaviour {

	public Material m_targetMaterial;
	public Color m_rimColor = Color.grey;
	
	void FixedUpdate () 
	{
		if(MaterialProvider.RimColor != m_rimColor)
		{
			if(m_targetMaterial != null)
			{
				MaterialProvider.SetRimColor(MaterialProvider.RimColor,m_targetMaterial);
			}
			m_rimColor = MaterialProvider.RimColor;
		}
	}
}
