/*
 * Pushes a player that hits it along m_springDirection and plays its spring clip, unless the
 * player has the spring's colour, and draws editor gizmos of its box and direction.
 */
using UnityEngine;

public class ColoredSpring : GameComponent
{
    public int m_springColor;
    public Animation m_springAnimator;
    public AnimationClip m_springAnimationClip;
    public Vector3 m_springDirection = Vector3.up;
    public float m_springTension = 5f;

    BoxCollider bCollider
    {
        get
        {
            return collider as BoxCollider;
        }
    }

	// Use this for initialization
	void Start () 
    {
        gameObject.tag = "Spring";	
	}

    void OnCollisionEnter(Collision _c)
    {
        if (_c.gameObject.tag == "Player")
        {
            if (GPlayer.CurrentPlayerColor == m_springColor)
                return;
            // VelocityChange ignores mass: with the default tension of 5 and direction up, the
            // player gains 5 units per second upward at once.
            _c.gameObject.rigidbody.AddForce(m_springDirection * m_springTension, ForceMode.VelocityChange);
            m_springAnimator.animation.clip = m_springAnimationClip;
            m_springAnimator.animation.Play();
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = MaterialProvider.instance.GetColorForIndex(m_springColor);

        if (bCollider == null)
            return;

        
        Gizmos.DrawWireCube(transform.position+bCollider.center, bCollider.size);

        // Draws four spheres 0.5 apart along the direction, shrinking from radius 0.25 to 0.0625.
        for(int i=1;i<5;++i)
        {
            float scale = 0.25f / i;
            Gizmos.DrawSphere(transform.position + m_springDirection * i * 0.5f, scale);
        }
    }
}
