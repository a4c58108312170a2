/*
 * Runs a pickup that spins in place until Collect is called, then gets a physics body and is
 * pushed away from the player, and half a second later is pulled into the player and removed.
 * Collect sets m_collected and m_collectedTime, and FixedUpdate applies one push while
 * m_hitVelocity is non-zero. Update then destroys the body and mesh collider and interpolates
 * position, rotation, scale and trail width by m_frag until it reaches 1. The trail is detached
 * before the object is destroyed so it can fade out on its own.
 */
using UnityEngine;

public class Collectable : GameComponent
{
    private float m_targetSpeed = 3f;
    private const string collectableLayer = "PlayerIgnore";
    public bool m_collected = false;
    public bool  m_dragToPlayer = false;
    public Collider m_meshCollider;
    public TrailRenderer m_trailRenderer;
    public Collider m_triggerCollider;

    /// <summary>
    /// Drag progress from 0 to 1, used as the t of every Lerp in the drag phase.
    /// </summary>
    private float m_frag=0;
    private float m_collectedTime;
    private float m_dragStartTime;
    private Vector3 m_dragStartPosition;
    private Quaternion m_dragStartRotation;
    private Vector3 m_hitVelocity;

	// Use this for initialization
	void Start ()
    {
        m_trailRenderer.enabled = false;
        m_meshCollider.enabled = false;
        m_triggerCollider.isTrigger = true;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!m_collected)
        {
            transform.RotateAround(Vector3.up, 4f * Time.deltaTime);
        }

        // The 0.5 s wait lets the push from FixedUpdate play out before the physics body is
        // removed.
        if (m_collected && !m_dragToPlayer && m_collectedTime+0.5f<Time.time)
        {
            Destroy(rigidbody);
            Destroy(m_meshCollider);
            m_dragToPlayer = true;
            m_dragStartTime = Time.time;
            m_dragStartPosition = transform.position;
            m_dragStartRotation = transform.rotation;
        }
        
        if (m_dragToPlayer)
        {
            // Speed ramps from 0 to m_targetSpeed over the first second of the drag. With the
            // default 3, m_frag grows as 1.5·t², so it reaches 1 after about 0.82 s.
            m_frag += Mathf.Lerp(0f,m_targetSpeed, Mathf.Clamp01(Time.time-m_dragStartTime)) * Time.deltaTime;
            transform.position = Vector3.Lerp(m_dragStartPosition, GPlayer.PlayerTransform.position, m_frag);
            transform.rotation = Quaternion.Lerp(m_dragStartRotation, Quaternion.Euler(0, 0, 180), m_frag);
            transform.localScale = Vector3.Lerp(Vector3.one, Vector3.one * 0.2f, m_frag);
            m_trailRenderer.startWidth = Mathf.Lerp(1f, 0.2f, m_frag);
            if (m_frag >= 1f)
            {
                m_trailRenderer.transform.parent = null;
                m_trailRenderer.autodestruct = true;
                Destroy(gameObject);
            }
        }
	}

    void FixedUpdate()
    {
        if (m_collected && m_hitVelocity != Vector3.zero)            
        {
            rigidbody.AddExplosionForce(Random.value * 2f + 50f, GPlayer.PlayerTransform.position, 50f);
            // Cleared so the push is applied in a single physics step; its force is 50 to 52,
            // centred on the player's position.
            m_hitVelocity = Vector3.zero;
        }
    }

    public void Collect()
    {
        // Repeat calls are ignored so a second Rigidbody isn't added.
        if (m_collected) return;
        m_collectedTime = Time.time;
        m_triggerCollider.enabled = false;
        Destroy(m_triggerCollider);
        gameObject.AddComponent<Rigidbody>();
        rigidbody.mass = 0.1f;
        rigidbody.angularDrag = 1f;
        rigidbody.drag = 0.5f;
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ;        
        m_meshCollider.gameObject.layer = LayerMask.NameToLayer(collectableLayer);
        m_meshCollider.enabled = true;
        m_collected = true;        
        Debug.Log("Collected");
        Debug.Log(GPlayer.PlayerTransform.rigidbody.velocity);
        m_hitVelocity = GPlayer.PlayerTransform.rigidbody.velocity * 10f;
        m_trailRenderer.enabled=true;
    }
}
