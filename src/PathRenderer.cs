/*
 * Builds a tube mesh along a closed, Bezier-smoothed copy of a PathWalker's points. At Start it
 * adds a MeshRenderer and MeshFilter, samples the smoothed curve, wraps the samples in PathEdge
 * pieces and merges their meshes into one mesh in this object's local space. The static smoothing
 * helpers are also called by PathWalker, so the walker follows the same sampled points the tube
 * shows, with each sample taking the color of the control element its curve starts at.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathRenderer : GameComponent {

    /// <summary>
    /// Color arrays are laid out as this many entries per element plus one closing entry.
    /// </summary>
    private const int kSegmentsPerCurve = 8;

    public PathWalker m_pathWalker;
    public Material m_rendererMaterial;
    public float m_diameter = 1;
    public float m_zOffset = -2;
    public bool m_invertNormals;

    private List<PathEdge> m_edges = new List<PathEdge>();

    private MeshRenderer m_meshRenderer;
    private MeshFilter m_meshFilter;

    private int m_updateCnt;
    private Vector3[] m_pathElements;
    private BezierPath m_bezierPath;

    private void Start(){
        m_meshRenderer = gameObject.AddComponent<MeshRenderer>();
        m_meshRenderer.sharedMaterial = m_rendererMaterial;
        m_meshFilter = gameObject.AddComponent<MeshFilter>();
        UpdatePathElements();
    }

    private void UpdatePathElements(){
        // Called only from Start, so later edits to the walker's elements are not reflected until
        // this runs again.
        m_pathElements = GetSmoothedPositions(m_pathWalker.m_pathElements);

        GeneratePathEdges(m_pathElements);
        CombineMeshes();
    }

    public static List<PathElement> GenerateBezierFromPathElements(List<PathElement> _elements){
        return GenerateBezierFromPathElements(_elements, true);
    }

    /// <summary>
    /// With _forRenderer false the closing sample, which repeats the first point, is dropped so a
    /// walker looping with modulo does not visit the start twice. Under three elements there is none.
    /// </summary>
    public static List<PathElement> GenerateBezierFromPathElements(List<PathElement> _elements, bool _forRenderer){
        Vector3[] positions = GetSmoothedPositions(_elements);
        int[] colors = GetSmoothedColorsForPositions(_elements);
        List<PathElement> newPathElements = new List<PathElement>();
        PathElement pathElement;
        var maxCnt = positions.Length;
        if (!_forRenderer && _elements.Count >= 3){
            maxCnt -= 1;
        }
        for (int i = 0; i < maxCnt; i++){
            pathElement = new PathElement();
            // Colors and positions are paired by index, so both arrays must hold at least maxCnt
            // entries.
            pathElement.m_color = colors[i];
            pathElement.m_position = positions[i];
            newPathElements.Add(pathElement);
        }
        return newPathElements;
    }

    private static int[] GetSmoothedColorsForPositions(List<PathElement> _elements){
        // Under three elements there is no smoothing, so colors map one-to-one to the raw points.
        if (_elements.Count < 3){
            var colors = new int[_elements.Count];
            for (int i = 0; i < _elements.Count; i++){
                colors[i] = _elements[i].m_color;
            }
            return colors;
        } else {
            var colors = new int[_elements.Count * kSegmentsPerCurve + 1];
            for (int i = 0; i < _elements.Count; i++){
                for (int j = 0; j < kSegmentsPerCurve; j++){
                    // Each element's color fills the samples of the curve that starts at it; for
                    // example 4 elements give 33 entries, with indices 8 to 15 taking element 1's
                    // color.
                    colors[i * kSegmentsPerCurve + j] = _elements[i].m_color;
                }
            }
            // The last entry closes the loop back at element 0, so it takes element 0's color.
            colors[_elements.Count * kSegmentsPerCurve] = _elements[0].m_color;
            return colors;
        }
    }

    private static Vector3[] GetSmoothedPositions(List<PathElement> _elements){
        var bezierPath = new BezierPath();
        var controlPositions = new List<Vector3>();
        // Two or fewer points are returned as they are, without smoothing.
        if (_elements.Count < 3){
            for (int i = 0; i < _elements.Count; i++) {
                controlPositions.Add(_elements[i].m_position);
            }
            return controlPositions.ToArray();
        }
            // For each element the control list holds an incoming handle, the point and an
            // outgoing handle; element 0 is opened here with its point and outgoing handle and
            // closed at the end, so n elements give 3n+1 control points, that is n cubic curves
            // joined end to start.
            Vector3 p1 = _elements[1].m_position;
            Vector3 p0 = _elements[(_elements.Count-1) % _elements.Count].m_position;
            // The vector points from the next neighbour toward the previous one, so subtracting it
            // places the outgoing handle and adding it the incoming one; handles are a tenth of
            // the neighbours' distance, so neighbours 20 units apart give handles 2 units long.
            Vector3 orthogVec = Vector3.Normalize(p0-p1);
            controlPositions.Add(_elements[0].m_position);
            controlPositions.Add(_elements[0].m_position - orthogVec * (Vector3.Distance(p1,p0)*0.1f));
        
        for (int i = 1; i < _elements.Count; i++){
            p1 = _elements[(i+1)%_elements.Count].m_position;
            p0 = _elements[(i-1+_elements.Count) % _elements.Count].m_position;
            orthogVec = Vector3.Normalize(p0-p1);
            controlPositions.Add(_elements[i].m_position + orthogVec * (Vector3.Distance(p1,p0)*0.1f));
            controlPositions.Add(_elements[i].m_position);
            controlPositions.Add(_elements[i].m_position - orthogVec * (Vector3.Distance(p1,p0)*0.1f));
        }
        
        p1 = _elements[1].m_position;
        p0 = _elements[(_elements.Count-1) % _elements.Count].m_position;
        orthogVec = Vector3.Normalize(p0-p1);
        controlPositions.Add(_elements[0].m_position + orthogVec * (Vector3.Distance(p1,p0)*0.1f));
        // The final curve ends here rather than exactly on element 0, offset a hundredth of the
        // neighbour distance toward the previous element.
        controlPositions.Add(_elements[0].m_position + orthogVec * (Vector3.Distance(p1,p0)*0.01f));
        
        bezierPath.SEGMENTS_PER_CURVE = kSegmentsPerCurve;
        bezierPath.SetControlPoints(controlPositions);
        return bezierPath.GetDrawingPoints0().ToArray();
    }

    /// <summary>
    /// Edge points are shifted into world space by transform.position here, and CombineMeshes
    /// applies worldToLocalMatrix to bring them back into local space.
    /// </summary>
    private void GeneratePathEdges(Vector3[] _elements){
        while (m_edges.Count > 0){
            m_edges[0].Destroy();
            m_edges.RemoveAt(0);
        }

        if (_elements.Length < 2){
            return;
        }

        // A two-point path gets one open edge whose mesh is built without neighbour normals.
        if (_elements.Length == 2){
            var edge = new PathEdge(_elements[0] + transform.position, _elements[1]+ transform.position);
            edge.Diameter = m_diameter;
            edge.ZOffset = m_zOffset;
            edge.GenerateMeshData(m_invertNormals);
            m_edges.Add(edge);
        }
            
        // Three or more samples form a closed ring: the last edge joins the final sample back to
        // the first.
        if (_elements.Length > 2){
            for (int i = 0; i < _elements.Length; i++){
                var edge = new PathEdge(_elements[i] + transform.position, _elements[(i+1) % _elements.Length] + transform.position);
                edge.Diameter = m_diameter;
                edge.ZOffset = m_zOffset;
                m_edges.Add(edge);
            }

            // Every edge reads both neighbours' Normal, so all edges are constructed before any
            // mesh is generated; indices wrap, so edge 0 uses the last edge as its previous one.
            for (int i = 0; i < m_edges.Count; i++){
                var prevEdge = m_edges[(i - 1 + m_edges.Count) % m_edges.Count];
                var nextEdge = m_edges[(i + 1 + m_edges.Count) % m_edges.Count];
                m_edges[i].GenerateMeshData(prevEdge.Normal, nextEdge.Normal, m_invertNormals);
            }
        }
    }

    private void CombineMeshes(){
        CombineInstance[] combines = new CombineInstance[m_edges.Count];
        for (int i = 0; i < combines.Length; i++){
            combines[i].mesh = m_edges[i].MeshData;
            combines[i].transform = transform.worldToLocalMatrix;
        }
        if (m_meshFilter.mesh != null){
            Destroy(m_meshFilter.mesh);
        }
        m_meshFilter.mesh = new Mesh();
        // With both flags true, all edge meshes merge into a single submesh and each combine's
        // transform is applied to its vertices.
        m_meshFilter.mesh.CombineMeshes(combines, true, true);
    }

    private void Update( ){
    }

    private void OnDrawGizmos(){
        foreach(PathEdge e in m_edges){
            e.DrawGizmos();
        }
    }
}
