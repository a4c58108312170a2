using UnityEngine;

/// <summary>
/// Runs in edit mode so fog and light settings show in the editor as well.
/// </summary>
[ExecuteInEditMode()]
public class LevelRenderSettings : MonoBehaviour
{
    public Color m_backgroundColor  = Color.white;
	public Material m_skyBox;
    public Color m_fogColor         = Color.white;
    public bool m_fogOn             = true;
    public FogMode m_fogMode        = FogMode.Exponential;
    public float m_fogDensity       = 0.005f;
    public float m_linearStart      = 50f;
    public float m_linearEnd        = 60f;
    public Color m_ambientLight     = new Color(0.43f, 0.43f, 0.43f, 1f);
	public Color m_rimColor			= new Color(0.89f, 0.89f, 0.89f, 1f);
	
	void Start () 
    {
		UpdateSettings();
		MaterialProvider.instance.SetRimColor(m_rimColor);
	}
	
    /// <summary>
    /// Linear start and end and density are all set; which one counts depends on m_fogMode.
    /// </summary>
    void UpdateSettings ()
    {
        RenderSettings.ambientLight = m_ambientLight;
        RenderSettings.fogEndDistance = m_linearEnd;
        RenderSettings.fogStartDistance = m_linearStart;
        RenderSettings.fogMode = m_fogMode;
        RenderSettings.fogDensity = m_fogDensity;
        RenderSettings.fogColor = m_fogColor;
        RenderSettings.fog = m_fogOn;
        RenderSettings.skybox = m_skyBox;
        // Needs a camera tagged MainCamera, or Camera.main is null here.
        Camera.main.backgroundColor = m_backgroundColor;
    }
}
