/*
 * Overrides the rigidbody's centre of mass with a local offset at start and draws a marker sphere
 * there in the editor.
 */
using UnityEngine;

public class CenterOfMassSetter : MonoBehaviour {

    public Vector3 m_position;


	private void Start () {
        rigidbody.centerOfMass = m_position;
	}
	
	private void Update () {
	
	}

    private void OnDrawGizmos(){
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position + transform.localToWorldMatrix.MultiplyVector(m_position), 1);
    }
}
