/*
 * Opens or closes a gate by playing one animation clip forward or backward whenever the player's
 * colour changes, and can recolour its meshes from an index. The gate counts as open when the
 * player colour is 0 or equals m_colorIdx, and only a change in that state touches the animation.
 */
using UnityEngine;

public class ColoredGate : GameComponent
{
    public int m_colorIdx;
    public string m_openClip;
    public bool m_colorizeOnLoad;
    private bool m_isOpen;
    Material m;
    MeshRenderer[] mr;
    bool oldState;


	// Use this for initialization
	void Start () 
    {
        GPlayer.OnPlayerColorChange += OnPlayerColorChange;
        OnPlayerColorChange(GPlayer.CurrentPlayerColor);

        if (m_colorizeOnLoad)
            Colorize(m_colorIdx);

        // ClampForever keeps the clip holding its last frame, so the gate stays open after the
        // clip ends.
        animation[m_openClip].wrapMode = WrapMode.ClampForever;
	}

    public void Colorize(int _colorIdx)
    {
        m_colorIdx = _colorIdx;
        m = MaterialProvider.instance.GetMaterialForColorIndex(_colorIdx);
        mr = gameObject.GetComponentsInChildren<MeshRenderer>();

        foreach (MeshRenderer r in mr)
        {
            r.sharedMaterial = m;
        }
    }

    void OnDestroy()
    {
        GPlayer.OnPlayerColorChange -= OnPlayerColorChange;
    }

    void OnPlayerColorChange(int _idx)
    {
        oldState = m_isOpen;
        m_isOpen = _idx == 0 || _idx == m_colorIdx;

        if(oldState == m_isOpen)
            return;

        if (!animation.IsPlaying(m_openClip))
            animation.Play(m_openClip);

        if (m_isOpen)
        {
            animation[m_openClip].time = Mathf.Max(0, animation[m_openClip].time);
            animation[m_openClip].speed = 1f;
        }
        else
        {
            // Once clamped, the time may lie past the clip length; capping it lets the reverse
            // play start from the end.
            animation[m_openClip].time = Mathf.Min(animation[m_openClip].length, animation[m_openClip].time);
            animation[m_openClip].speed = -1f;
        }
    }

	// Update is called once per frame
	void Update () 
    {
	
	}
}
