/*
 * Wanders m_walker around inside m_domain, a box offset by this object's position. Update eases
 * the speed toward a random target speed, moves forward, turns toward a target point, and picks a
 * new random point when the old one is reached or its time runs out. FixedUpdate casts a ray 10
 * units ahead; on a hit it replaces the target with a point 2 to 4 units off the hit surface.
 * Gizmos show the box, the target and the heading.
 */
using UnityEngine;

public class RandomDomainWalker : MonoBehaviour {
	
	public Transform m_walker;
	
	// domain
	public Bounds m_domain = new Bounds(Vector3.zero, Vector3.one * 10);
	
	// things like speed
	public float m_minSpeed = 2.0f;
	public float m_maxSpeed = 5.0f;
	
	public Vector3 m_currentTargetPosition;
	
	public float m_currentTargetSpeed;
	
	public float m_currentSpeed;
	
	private float m_nextChangeTime;
	
	public float m_agility	= 3.0f;
			
	void Start () {
		// set to initial position.
		m_walker.position = m_domain.center + transform.position;
		// set to minimal speed!
		m_currentSpeed = m_minSpeed;
	}
	
	void FixedUpdate()
	{
		Ray	ray = new Ray(m_walker.position, m_walker.forward);
		
		RaycastHit hit;
		
		if (Physics.Raycast(ray, out hit, 10.0f))
		{
			// (Random.value + 1) * 2 lies between 2 and 4, so the new target sits that far from
			// the hit point along the surface normal.
			m_currentTargetPosition = hit.point + hit.normal * (Random.value + 1.0f) * 2.0f;
		}
	}
	
	void Update () {
		// lerp current speed to new speed!
		m_currentSpeed = Mathf.Lerp(m_currentSpeed, m_currentTargetSpeed, Time.deltaTime * m_agility);
		// move walker
		m_walker.Translate(Vector3.forward * m_currentSpeed * Time.deltaTime, Space.Self);
		
		// rotate to new position
		Quaternion q = Quaternion.LookRotation(m_currentTargetPosition - m_walker.position);
		
		// The turn factor is deltaTime * m_agility, e.g. 0.05 at 60 fps with agility 3, so the
		// heading trails the target smoothly.
		m_walker.rotation = Quaternion.Lerp(m_walker.rotation, q, Time.deltaTime * m_agility);
		
		// find new target
		if (m_nextChangeTime < Time.time || Vector3.Distance(m_walker.position, m_currentTargetPosition) < 0.1f)
		{
			m_currentTargetSpeed = Random.Range(m_minSpeed, m_maxSpeed);
			
			m_currentTargetPosition = m_domain.center + transform.position;
			
			// Random.value * 2 - 1 is in [-1, 1], so each axis lands anywhere within the box's
			// extents around its center.
			m_currentTargetPosition.x += m_domain.extents.x * (Random.value * 2.0f - 1.0f);
			m_currentTargetPosition.y += m_domain.extents.y * (Random.value * 2.0f - 1.0f);
			m_currentTargetPosition.z += m_domain.extents.z * (Random.value * 2.0f - 1.0f);
			
			// The time limit is the travel time at the target speed, e.g. 12 units at 4 per second
			// gives 3 seconds; after that a new target is chosen even if this one was not reached.
			m_nextChangeTime = Vector3.Distance(m_currentTargetPosition, m_walker.position) / m_currentTargetSpeed;
			m_nextChangeTime += Time.time;
		}
	}
	
	void OnDrawGizmosSelected()
	{
		Gizmos.color = Color.green;
		Gizmos.DrawWireCube(m_domain.center + transform.position, m_domain.size);
		Gizmos.DrawSphere(m_currentTargetPosition, 1.0f);
		
		Ray ray = new Ray(m_walker.position, m_walker.forward);
		Gizmos.DrawRay(ray);
	}
}
