using UnityEngine;

/// <summary>
/// One point of a path: its position relative to the path's object and its colour index.
/// </summary>
[System.Serializable]
public class PathElement {
	public Vector3 m_position;
	public int m_color;
}
