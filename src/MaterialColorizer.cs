using UnityEngine;

/// <summary>
/// Sets a material colour every frame, either directly or eased toward m_color.
/// </summary>
public class MaterialColorizer : GameComponent {
	public bool	m_usePlayer		 = false;
	public bool m_fade			 = false;

	public Material m_targetMaterial;
	public string	m_property;
	public Color	m_color;
	public float	m_fadeSpeed		= 0.2f;

	void Start()
	{
		// Replaces the inspector material with the player's renderer material.
		if(m_usePlayer)
			m_targetMaterial = GPlayer.PlayerController.meshRenderer.material;
	}

	void Update ()
	{
		if(!m_fade)
			m_targetMaterial.SetColor(m_property, m_color);
		else
		{
			Color currentColor = m_targetMaterial.GetColor(m_property);
			// Eases a fraction of the remaining gap each frame, so the colour approaches m_color
			// without a fixed end time.
			m_targetMaterial.SetColor(m_property, Color.Lerp(currentColor, m_color, Time.deltaTime * m_fadeSpeed));
		}
	}
}
