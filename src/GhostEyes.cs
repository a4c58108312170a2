/*
 * Each frame, while a player transform exists, shifts two eye transforms inside their sockets so
 * they appear to look toward the player, either instantly or with smoothing.
 */
using UnityEngine;

public class GhostEyes : GameComponent {

    public Transform m_leftEyeTransform;
    public Transform m_rightEyeTransform;
    public bool m_smooth;
    public float m_damping = 6;
    public Vector3 m_eyeSize;
    public Vector3 m_eyePositionOffset;

    private void Start () {
	}
	
	private void Update () {
	    if (GPlayer.PlayerTransform != null){
            EyeRotate(GPlayer.PlayerTransform, m_leftEyeTransform);
            EyeRotate(GPlayer.PlayerTransform, m_rightEyeTransform);
	    }
	}


    void EyeRotate(Transform _target, Transform _eye){
        Vector3 targetPosition = _target.position;
        // Puts the target at the eye parent's depth so any depth difference is ignored and the
        // look direction lies in the XY plane.
        targetPosition.z = _eye.parent.position.z;
        Vector3 target = Vector3.Normalize(targetPosition - _eye.parent.position);
        
        // Matrix times Vector3 uses a w of zero, so the unit direction is rotated and scaled into
        // eye-local space without translation; m_eyeSize then sets how far the eye may shift on
        // each axis.
        target = _eye.worldToLocalMatrix * target;
        target.x *= m_eyeSize.x;
        target.y *= m_eyeSize.y;
        target.z *= m_eyeSize.z;
        if (m_smooth){
            // The lerp factor moves a fraction of the remaining distance each frame; with damping
            // 6 at 60 fps that is a tenth.
            _eye.localPosition = Vector3.Lerp(_eye.localPosition, target + m_eyePositionOffset, Time.deltaTime * m_damping);
        } else {
            _eye.localPosition = target + m_eyePositionOffset;
        }
    }
}
