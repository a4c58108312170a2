/*
 * Lazily creates a singleton that loads every material from two Resources folders into
 * dictionaries keyed by colour index and serves them to the colour components. The index is read
 * from the first three characters of each material name, so a material named "003Blue" is stored
 * under 3. It also keeps a shared rim colour and writes it into the regular colour materials.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialProvider
{
    // IF YOU CHANGE THIS, BE SURE TO ADD THE NEW MATERIAL TO THE CORRESPONDING RESOURCE FOLDER ! 
    public const int kMaterialCount = 8;
    const string playerFolder = "_ColorsPlayer";
    const string folder = "_Colors";
    public enum ERimStyle
    {
        styleInvalid,
        styleLight,
        styleColored,
        styleDark
    }

    private static MaterialProvider m_instance;
    public static UnityEngine.Color RimColor
    {
        get; private set;
    }
    private Dictionary<int, Material> m_playerMaterials;
    private Dictionary<int, Material> m_materials;
    public static MaterialProvider instance
    {
        get
        {
            if (m_instance == null)
                m_instance = new MaterialProvider();

            return m_instance;
        }
    }

    public Dictionary<int, Material> Materials
    {
        get
        {
            return m_materials;
        }
    }
    public MaterialProvider()
    {
        m_materials = new Dictionary<int, Material>();
        Object[] objects = Resources.LoadAll(folder);

        foreach (Object o in objects)
        {
            if (o is Material)
            {
                string name = o.name;
                // A name shorter than three characters, or one not starting with digits, makes
                // this throw. Duplicate indices keep the first material loaded.
                int idx = System.Convert.ToInt32(name.Substring(0, 3));
                if (!m_materials.ContainsKey(idx))
                    m_materials.Add(idx, o as Material);
            }
        }

        Debug.Log("Loaded Color Materials: " + m_materials.Count);


        m_playerMaterials = new Dictionary<int, Material>();
        objects = Resources.LoadAll(playerFolder);
        foreach (Object o in objects)
        {
            if (o is Material)
            {
                string name = o.name;
                int idx = System.Convert.ToInt32(name.Substring(0, 3));
                // Unlike the regular set, a duplicate index here throws from Dictionary.Add.
                m_playerMaterials.Add(idx, o as Material);
            }
        }

        Debug.Log("Loaded PlayerColor Materials: " + m_playerMaterials.Count);
    }

    public Material GetMaterialForColorIndex(int _idx)
    {
        if (m_materials.ContainsKey(_idx))
        {
            return m_materials[_idx];
        }

        return null;
    }

    public Material GetPlayerMaterialForColorIndex(int _idx)
    {
        // An unknown index throws KeyNotFoundException, whereas GetMaterialForColorIndex returns
        // null.
        return m_playerMaterials[_idx];
    }

    public UnityEngine.Color GetColorForIndex(int _idx)
    {
        Material m = GetMaterialForColorIndex(_idx);
        if (m == null)
        {
            // Magenta marks an index with no material.
            return new Color(1, 0, 1, 1);
        }
        return m.color;
    }

    public void SetRimColor(UnityEngine.Color _color)
    {
        RimColor = _color;
        // Only the regular colour materials get the rim colour; the player materials are left
        // unchanged.
        foreach (KeyValuePair<int, Material> kvp in m_materials)
        {
            SetRimColor(_color, kvp.Value);
        }
    }

    public static void SetRimColor(UnityEngine.Color _c, Material _material)
    {
        _material.SetColor("_RimColor", _c);
    }
}
