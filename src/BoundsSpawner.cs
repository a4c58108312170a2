using UnityEngine;

public class BoundsSpawner : MonoBehaviour {
    public Transform m_spawn;
    public Bounds m_bounds;
    public float m_delay;
    private float m_nextSpawn;
    public float m_randomize = 1;

    private void Start(){
    }
    
    private void Update(){
        if (Time.time > m_nextSpawn){
            // Next spawn time. With delay 2 and randomize 1 the added term is 2 + [0,2) - 1, so
            // spawns repeat every 1 to 3 seconds.
            m_nextSpawn = Time.time + m_delay + Random.value*(m_randomize*m_delay) - m_randomize*m_delay/2;
            var go = Instantiate(m_spawn) as Transform;
            go.parent = transform;
            go.position = transform.position + GetRandomPointInBounds();
        }
    }
    
    Vector3 GetRandomPointInBounds(){
        // Picks each axis in [-extent, +extent) around the centre, inside the gizmo drawn below.
        return m_bounds.center + new Vector3(m_bounds.size.x * Random.value, m_bounds.size.y * Random.value, m_bounds.size.z * Random.value) - m_bounds.extents;
    }

    private void OnDrawGizmos(){
        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(transform.position + m_bounds.center, m_bounds.size);
    }
}
