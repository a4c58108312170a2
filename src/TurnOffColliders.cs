using UnityEngine;

public class TurnOffColliders : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Covers this object and its active children, once at Start.
		Collider[] cArray = GetComponentsInChildren<Collider>();
		foreach (Collider c in cArray)
		{
			c.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
