/*
 * Builds a hanging physics rope of elementCount jointed segments below this object at Start and
 * copies their positions into an optional LineRenderer every frame. A kinematic, gravity-free
 * anchor rigidbody is created as a child; the start segment's HingeJoint connects to it and each
 * element's CharacterJoint connects to the segment above, so the chain hangs from the anchor.
 */
using UnityEngine;

public class RopeGenerator : MonoBehaviour {
    public Transform m_ropeElementPrefab;
    public Transform m_ropeStartPrefab;
    private Transform m_startElement;
    private Transform m_endElement;
    public Transform endElement{
        get { return m_endElement;}
    }
    public LineRenderer m_lineRenderer;
    private Transform[] m_lineElements;
    public int elementCount;
    public Transform m_anchorObject;
    public Vector3 endPoint;

    private void Start(){
        m_anchorObject = GetRopeAnchor();
        m_anchorObject.position = transform.position;
        GenerateRope();
        if (m_lineRenderer){
            // One vertex for the start segment plus one per element, matching the indices Update
            // writes.
            m_lineRenderer.SetVertexCount(elementCount+1);
        }
    }

    private void GenerateRope(){
        Transform startElement = Instantiate(m_ropeStartPrefab, transform.position, Quaternion.identity) as Transform;
        Transform lastElement = startElement;
        lastElement.transform.parent = transform;
        
        m_startElement = startElement;
        m_startElement.hingeJoint.connectedBody = m_anchorObject.rigidbody;

        m_lineElements = new Transform[elementCount];
        for (int i = 0; i < elementCount; i++){
            Transform element = Instantiate(m_ropeElementPrefab, transform.position, Quaternion.identity) as Transform;
            var collider = element.GetComponent<CapsuleCollider>();
            // Elements are stacked straight down one capsule height apart; with height 0.5, the
            // element at i = 2 sits 1.5 units below.
            element.transform.position = transform.position + collider.height * (i + 1) * Vector3.down;
            var characterJoint = element.GetComponent<CharacterJoint>();
            // Each joint links to the previously created segment, so the first element hangs from
            // the start segment.
            characterJoint.connectedBody = lastElement.rigidbody;
            element.parent = transform;
            lastElement = element;
            m_lineElements[i] = lastElement;
        }
        m_endElement = lastElement;
        Debug.Break();
    }

    private void Update(){
        if (m_lineRenderer){
            m_lineRenderer.SetPosition(0, m_startElement.position);
            for (int i = 0; i < elementCount; i++){
                m_lineRenderer.SetPosition(i + 1, m_lineElements[i].position);
            }
        }
    }

    private Transform GetRopeAnchor(){
        var go = new GameObject("RopeAnchor");
        go.AddComponent<Rigidbody>();
        // Kinematic and without gravity, so the anchor stays where it is placed while still
        // serving as a joint body.
        go.rigidbody.useGravity = false;
        go.rigidbody.isKinematic = true;
        go.transform.parent = transform;
        return go.transform;
    }

    private void LateUpdate(){
        Vector3 mousePosition = GameInput.mousePosition;
        Ray ray = Camera.main.ScreenPointToRay(mousePosition);
        float distance;
        // Intersects the mouse ray with the z = 0 plane to get a world point.
        new Plane(new Vector3(0, 0, -1), Vector3.zero).Raycast(ray, out distance);
        mousePosition = ray.GetPoint(distance);
    }
}
