/*
 * Kills the player when the player touches the block with the first contact's normal within 5
 * degrees of up and the ground below the block is no farther than the player's diameter. Both
 * collision callbacks run this check through TestRay.
 */
using UnityEngine;

public class TetrisBlockPlayerKiller : GameComponent {
		
	// Use this for initialization
	void Start () {
			
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnCollisionEnter(Collision _collision)
	{
		if (_collision.gameObject.tag == "Player" && Vector3.Angle(_collision.contacts[0].normal, Vector3.up) < 5.0f)
		{
			
			TestRay();
		}
	}

	void OnCollisionStay(Collision _collision)
	{
		if (_collision.gameObject.tag == "Player" && Vector3.Angle(_collision.contacts[0].normal, Vector3.up) < 5.0f)
		{
			
			TestRay();
		}
	}
	
	void TestRay()
	{
		// The ray starts at the point on the block's bounds nearest the player and points straight
		// down.
		Ray testRay = new Ray(rigidbody.ClosestPointOnBounds(GPlayer.PlayerTransform.position), Vector3.down);
		RaycastHit hit;
		
		// The mask selects only the Default and StaticGeometry layers, so the ray hits only
		// colliders on those two layers.
		int ignoreLayerBuildConfig = 1 << LayerMask.NameToLayer("Default") | 
									1	<<	LayerMask.NameToLayer("StaticGeometry");
		
		
		if (Physics.Raycast(testRay, out hit, 500.0f, ignoreLayerBuildConfig))
		{
			// E.g. ground 0.8 below with a player diameter of 1 kills the player.
			if (hit.distance <= GPlayer.PlayerController.m_diameter)
			{
				GLogic.OnPlayerKilled();
			}
		}
	}
}
