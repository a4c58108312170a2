/*
 * Moves a rigidbody around a closed loop of points placed relative to this object, interpolating
 * between the current and next point at m_speed world units per second and wrapping indices at
 * both ends. It walks either the raw points or the Bezier samples from PathRenderer's helpers, and
 * when a ColoredMesh is set it recolors it whenever the current point's color changes. OnEnable
 * builds the sample list and, in Bezier mode, the start index; Start sets the start index in raw
 * mode and applies the first color.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lets OnEnable and the gizmo drawing run in the editor; FixedUpdate returns early there, so the
/// walker does not move outside play mode.
/// </summary>
[ExecuteInEditMode]
public class PathWalker  : MonoBehaviour {

    public bool m_useBezierPath;
    public bool m_drawGizmos;
    public bool m_walk;
    public float m_speed;
    public List<PathElement> m_pathElements = new List<PathElement>();
    public int m_stopElement;
    public ColoredMesh m_coloredMesh;
    public Transform m_pathWalker;

    /// <summary>
    /// Rebuilt only in OnEnable, so in Bezier mode edits to m_pathElements take effect after the
    /// component is re-enabled.
    /// </summary>
    private List<PathElement> m_bezierPathElements = new List<PathElement>();

    private int m_curIdx;
    private int m_prevColorIdx;
    private float m_frag;
    private Vector3 m_startPosition;

    public float m_calculatedLength = 0;
    
    private void Start() {
        if (m_coloredMesh != null && m_coloredMesh.rigidbody == null) {
            m_walk = false;
            throw new System.Exception("m_coloredMesh needs Rigidbody Component to work!");
        }
        if (!m_useBezierPath) {
            m_curIdx = m_stopElement;
        }

        if (m_coloredMesh != null) {
            m_coloredMesh.ColorThisMesh(curElement.m_color);
        }
    }

    private void OnEnable(){
        if (m_useBezierPath){
            m_bezierPathElements = PathRenderer.GenerateBezierFromPathElements(m_pathElements, false);
            if (Application.isPlaying){
                // Maps the raw stop index proportionally onto the samples; for example stop 2 of 4
                // elements with 32 samples starts at sample 16.
                m_curIdx = (int)((float)m_stopElement / m_pathElements.Count * m_bezierPathElements.Count);
            }
        }
    }

    private int prevIdx{
        get { 
            if (m_useBezierPath){
                // Adding Count before subtracting one keeps the result non-negative, so index 0
                // wraps to the last entry.
                return (m_curIdx + m_bezierPathElements.Count - 1) % m_bezierPathElements.Count;
            }
            return (m_curIdx + m_pathElements.Count - 1) % m_pathElements.Count;
        }
    }
    
    private int nextIdx{
        get { 
            if (m_useBezierPath){
                return (m_curIdx + 1) % m_bezierPathElements.Count;
            }
            return (m_curIdx + 1) % m_pathElements.Count;
        }
    }

    private PathElement curElement {
        get{
            if (m_useBezierPath){
                return m_bezierPathElements[m_curIdx];
            }
            return m_pathElements[m_curIdx];
        }
    }
    
    private PathElement nextElement {
        get {
            if (m_useBezierPath){
                return m_bezierPathElements[nextIdx];
            }
            return m_pathElements[nextIdx];
        }
    }

    private void FixedUpdate(){
        if (!Application.isPlaying) return;
        if (m_walk){
            if (m_pathWalker != null) {
                // Positions are offsets from this object, so moving this transform moves the whole
                // path.
                m_pathWalker.rigidbody.MovePosition(transform.position + Vector3.Lerp(curElement.m_position, nextElement.m_position, m_frag));
            } else {
                m_coloredMesh.rigidbody.MovePosition(transform.position + Vector3.Lerp(curElement.m_position, nextElement.m_position, m_frag));
            }
            // Dividing by the segment length keeps speed uniform in world units: speed 4 on a
            // 2-unit segment with 0.02 s steps adds 0.04 per step. A negative speed drives m_frag
            // below zero and walks backwards.
            m_frag += Time.deltaTime * m_speed / Vector3.Distance(curElement.m_position, nextElement.m_position);

            // The overshoot is carried into the neighbouring segment instead of clamped, so motion
            // stays continuous; at most one segment is crossed in each direction per step.
            if (m_frag < 0) {
                m_prevColorIdx = curElement.m_color;
                m_frag = 1 + m_frag;
                m_curIdx = prevIdx;
                // The mesh is recolored only when the new element's color differs from the one
                // just left.
                if (m_coloredMesh != null && m_prevColorIdx != curElement.m_color) {
                    m_coloredMesh.ColorThisMesh(curElement.m_color);
                }
            }

            if (m_frag >= 1)
            {
                m_prevColorIdx = curElement.m_color;
                m_frag = m_frag - 1;
                m_curIdx = nextIdx;
                if (m_coloredMesh != null && m_prevColorIdx != curElement.m_color){
                    m_coloredMesh.ColorThisMesh(curElement.m_color);
                }
            }
        }
    }

    private void OnDrawGizmos(){
        if (m_drawGizmos){
            for (int i = 0; i < m_pathElements.Count; i++){
                Gizmos.color = MaterialProvider.instance.GetColorForIndex(m_pathElements[i].m_color);
                Gizmos.DrawCube(transform.position + m_pathElements[i].m_position, Vector3.one*0.5f);
                if (m_pathElements.Count > 1){
                    Gizmos.DrawLine(transform.position + m_pathElements[i].m_position, transform.position + m_pathElements[(i + 1) % m_pathElements.Count].m_position);
                }
            }
        }
    }
}
