using UnityEngine;

public class UIRootProtector : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Keeps the UI root alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}
}
