using UnityEngine;

/// <summary>
/// Kills the player once the marble leaves m_bounds, then eases the marble diameter back to 1.
/// </summary>
public class LevelLeaveDetector : GameComponent
{
	public Bounds			m_bounds 		 					= new Bounds(Vector3.zero, new Vector3(30f, 30f, 30f));
	public Vector3			m_returnPosition 					= new Vector3(6f, 5f, 22f);
	public Transform 		m_player;
	
	private bool			m_animatePlayerDied					= false;

	void Start ()
	{		
		PlayerController2 controller = FindObjectOfType(typeof(PlayerController2)) as PlayerController2;
		GLogic.RegisterLevelLeaveDetector(this);
		
		if(controller != null)
		{
			m_player = controller.transform;
		}
	}

	void Update ()
	{
		if(m_player == null)
			return;
		
		// Runs every frame while outside, so OnPlayerKilled repeats until the player is moved back
		// inside.
		if(!m_bounds.Contains(m_player.transform.position))
		{
			m_animatePlayerDied = true;
			GLogic.OnPlayerKilled();
		}

		if(m_animatePlayerDied)
		{
			// The 0.01 snap ends the eased resize, which would otherwise never reach exactly 1.
			GPlayer.PlayerController.SetDiameter(Mathf.Lerp(GPlayer.PlayerController.GetDiameter(), 1f, Time.deltaTime * 6f));
			
			if(Mathf.Abs(GPlayer.PlayerController.GetDiameter() - 1f) < 0.01f)
			{
				GPlayer.PlayerController.SetDiameter(1f);
				m_animatePlayerDied = false;
			}
		}
	}
	
	/// <summary>
	/// Puts the marble at _returnPosition with no motion and normal size.
	/// </summary>
	public void OnPlayerDied(Vector3 _returnPosition)
	{	
		GPlayer.PlayerController.transform.position = _returnPosition;
		GPlayer.PlayerController.rigidbody.velocity = Vector3.zero;
		GPlayer.PlayerController.rigidbody.angularVelocity = Vector3.zero;
		GPlayer.PlayerController.SetDiameter(1f);
		Game.instance.NotePlayerDeath();
	}

	private void OnDrawGizmos()
	{
		Gizmos.DrawWireCube(m_bounds.center, m_bounds.size);
		Gizmos.color = Color.magenta;
		Gizmos.DrawCube(m_returnPosition, Vector3.one);
	}
}
