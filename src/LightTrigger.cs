/*
 * When something enters the box trigger, this waits m_delay seconds and then eases three things
 * toward their targets each frame: the light intensity, the lens flare brightness and the alpha of
 * a renderer's material color. All three snap to their targets once the light is within 0.1 of its
 * target. Start sets the initial values and puts the collider into trigger mode. The flare and
 * renderer may be left empty, but m_triggerLight must be set.
 */
using UnityEngine;

[RequireComponent(typeof (BoxCollider))]
public class LightTrigger : MonoBehaviour {

	public float m_fadeSpeed		= 6.0f;
	public float m_intensity		= 2.0f;
	public float m_outIntensity		= 2.0f;
	public float m_initialIntesity	= 2.0f;
	// flare brightness
	public float m_flareBrightness		= 0.5f;
	public float m_outFlareBrightness	= 0.5f;

	public LensFlare m_triggerLenseFlare;
	// material overrides
	public MeshRenderer	m_triggerRenderer;
	public string m_materialColorProperty = "_Tint";
	public float m_materialAlpha			= 0.25f;
	public float m_outMaterialAlpha		= 0.25f;
	public float m_initialMaterialAlpha	= 0.0f;
	//light overrides
	public Light m_triggerLight;
	public float m_initialFlareBrightness = 0.0f;
	//trigger settings
	public float m_delay	= 2.0f;
	private bool m_entered		= false;
	private float m_enteredTime = 0.0f;
	
	private float frag;
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// Trigger mode makes entering objects raise OnTriggerEnter instead of colliding with the
		// box.
		collider.isTrigger		= true;
		m_triggerLight.intensity= m_initialIntesity;
		SetRendererAlpha(m_initialMaterialAlpha);
		SetLenseFlareBrightness(m_initialFlareBrightness);
	}
	 
	void SetRendererAlpha(float _a)
	{
		if (m_triggerRenderer == null) return;
		// Only the alpha is replaced, so the tint's RGB is kept when the color is written back.
		Color c = m_triggerRenderer.material.GetColor(m_materialColorProperty);
		c.a = _a;
		m_triggerRenderer.material.SetColor(m_materialColorProperty, c);
	}
	
	void SetLenseFlareBrightness(float _brightness)
	{
		if (m_triggerLenseFlare != null)
			m_triggerLenseFlare.brightness = _brightness;
	}
	
	float GetLenseFlareBrightness()
	{
		// Without a flare this returns 1 so the Lerp in Update still gets a number;
		// SetLenseFlareBrightness then ignores the result.
		if (m_triggerLenseFlare == null)
			return 1.0f;
		return m_triggerLenseFlare.brightness;
	}
	
	float GetRendererAlpha()
	{
		if (m_triggerRenderer == null) return 1.0f;
	
		return m_triggerRenderer.material.GetColor(m_materialColorProperty).a;
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		if (m_entered && Time.time > m_enteredTime + m_delay)
		{
			// With m_fadeSpeed 6 at 60 fps, frag is 0.1, so each frame closes 10% of the remaining
			// gap. This never lands exactly on the target, which is why the 0.1 snap below is
			// needed.
			frag = Time.deltaTime * m_fadeSpeed;
			m_triggerLight.intensity = Mathf.Lerp(m_triggerLight.intensity, m_intensity, frag);
			SetLenseFlareBrightness(Mathf.Lerp(GetLenseFlareBrightness(), m_flareBrightness, frag));
			SetRendererAlpha(Mathf.Lerp(GetRendererAlpha(), m_materialAlpha, frag));
			
			// Only the light's distance to its target ends the fade; the flare and alpha are
			// snapped along with it, and clearing m_entered stops Update until the next entry.
			if (Mathf.Abs(m_triggerLight.intensity - m_intensity) < 0.1f)
			{
				m_entered = false;
				m_triggerLight.intensity = m_intensity;
				SetLenseFlareBrightness(m_flareBrightness);
				SetRendererAlpha(m_materialAlpha);
			}
		}
	}

	void OnTriggerEnter(Collider _other)
	{
		m_entered 		= true;
		// Any collider counts, with no tag check. Entering again restarts the clock, which pauses
		// an ongoing fade for another m_delay seconds.
		m_enteredTime 	= Time.time;
	}

}
