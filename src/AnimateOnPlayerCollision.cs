/*
 * Plays the assigned animation clip when an object tagged Player collides with this one.
 */
using UnityEngine;

public class AnimateOnPlayerCollision : GameComponent {

    public AnimationClip m_clip;

    private void OnCollisionEnter(Collision _c) {
        if (_c.gameObject.tag == "Player") {
            animation.clip = m_clip;
            animation.Play();
        }
    }
}
