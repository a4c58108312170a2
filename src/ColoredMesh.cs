/*
 * Gives a mesh, and by default its children, the shared material for a colour index, either at
 * Start or when ColorThisMesh is called.
 */
using UnityEngine;

public class ColoredMesh : MonoBehaviour 
{
    public int m_color;
    Material m;
    MeshRenderer[] mr;
    public bool m_recursive = true;
    public bool m_colorThisMesh = true;

	// Use this for initialization
	void Start () 
    {
        if(m_colorThisMesh)
            ColorThisMesh(m_color);
	}

    public void ColorThisMesh(int _color)
    {
        m_color = _color;
        m = MaterialProvider.instance.GetMaterialForColorIndex(m_color);
        if (m == null)
            return;
        // Renderers are found once and cached, so ones added later aren't recoloured; an unknown
        // index returns above and leaves them as they are.
        if (mr == null)
        {
            if (m_recursive)
            {
                mr = gameObject.GetComponentsInChildren<MeshRenderer>();
            }
            else
            {
                mr = gameObject.GetComponents<MeshRenderer>();
            }
        }

        ColorizeMesh(mr, m);
    }

    public static void ColorizeMesh(MeshRenderer[] _mr, Material _m)
    {
        foreach (MeshRenderer r in _mr)
        {
            r.sharedMaterial = _m;
        }
    }
}
