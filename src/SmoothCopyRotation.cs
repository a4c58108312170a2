/*
 * Each frame eases this rotation toward another transform's, by deltaTime times m_speed.
 */
using UnityEngine;

public class SmoothCopyRotation : MonoBehaviour {

    public Transform m_copyFrom;
    public float m_speed = 2.0f;

    private void Start(){
    }

    private void Update(){
        transform.rotation = Quaternion.Slerp(transform.rotation, m_copyFrom.rotation, Time.deltaTime * m_speed);
    }
}
