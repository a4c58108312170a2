using UnityEngine;

/// <summary>
/// Trigger sphere that, when the player enters, pulls the marble into the gate, then shows the
/// level end message and moves on.
/// </summary>
public class LevelGate : GameComponent
{
	public const float m_detectDistance = 2f;

	public int 				m_targetLevel;
	public bool				m_returnToEpisodeSelect;
	public bool 			m_alwaysToNextLevel						= true;
	
	private bool 			m_animatePlayerInGate					= false;
	private float			m_animatePlayerStartTime;
	private bool			m_didShowEndMessage						= false;
	private UIFullScreenMessage m_endMessage						= null;

	void Start ()
	{
		// The trigger is created in code so its radius always matches m_detectDistance and the
		// gizmo.
		SphereCollider collider = gameObject.AddComponent<SphereCollider>();
		collider.radius = m_detectDistance;
		collider.isTrigger = true;

		// Create end message
		m_endMessage = Helpers.CreateComponentIfNotExists<UIFullScreenMessage>(this);
		m_endMessage.m_stretch = false;
		m_endMessage.m_platform = Helpers.platform;
		m_endMessage.m_onOuya = GLicense.currentLicense.m_isOuya;
		m_endMessage.m_skin = Helpers.GetResource<GUISkin>("ui/LevelEnd");
		m_endMessage.m_texture = Helpers.GetResource<Texture2D>("ui/LevelEndImage");
		
		m_endMessage.m_texts = new System.Collections.Generic.List<UIScreenText>();

		UIScreenText titleText = new UIScreenText();
		titleText.m_platformDep = false;
		titleText.m_position = new Vector2(0.5f, 0.25f);
		titleText.m_text = "GameWon";
		titleText.m_styleName = "Title";
		
		m_endMessage.m_texts.Add(titleText);
		
		UIScreenText text = new UIScreenText();
		text.m_platformDep = false;
		text.m_position = new Vector2(.12f, .43f);
		text.m_text = "GameNextDesc";
		text.m_styleName = "Desc";		
		
		m_endMessage.m_texts.Add(text);
		
		// The message is built here but kept off until the player has been in the gate for 2
		// seconds.
		m_endMessage.enabled = false;
		m_endMessage.m_fadeOutTime = 0.5f;
		m_endMessage.OnFullyInvible += OnEndMessageFullyInvible;
		m_endMessage.OnStartFadeOut += OnStartFadeOut;
	}

	private void OnTriggerEnter (Collider _other)
	{
		if(_other.gameObject.tag == "Player")
		{	
			// Overrides the inspector target with the level after the current one.
			if(m_alwaysToNextLevel)
				m_targetLevel = GLevels.CurrentLevelIdx + 1;
			StartPlayerAnimation();
		}
	}
	
	private void StartPlayerAnimation()
	{
		m_animatePlayerInGate = true;
		m_animatePlayerStartTime = Time.time;
		
		// Control and gravity are taken away during the pull-in and given back in
		// StopPlayerAnimation.
		GPlayer.SetHasControl(false);
		GPlayer.PlayerController.rigidbody.useGravity = false;
		GPlayer.PlayerController.ToggleBeamFX(true);
	}

	private void OnEndMessageFullyInvible ()
	{
		StopPlayerAnimation();
	}

	private void OnStartFadeOut ()
	{
		GCamera.SetDesiredCameraDistance(19, -Vector2.up);
		GCamera.marbelousCamera.camera.nearClipPlane = 1f;
	}

	private void StopPlayerAnimation()
	{
		m_animatePlayerInGate = false;
		
		GPlayer.SetHasControl(true);
		GPlayer.PlayerController.rigidbody.useGravity = true;
		GPlayer.PlayerController.ToggleBeamFX(false);

		// Either hands the gate to game logic or goes straight to episode select.
		if(!m_returnToEpisodeSelect)
			GLogic.OnPlayerInGate(this);
		else
			Game.instance.EnterEpisodeSelect();
	}
	
	private void Update ()
	{
		if(m_animatePlayerInGate)
		{
			GPlayer.PlayerController.rigidbody.angularVelocity = Vector3.Lerp(GPlayer.PlayerController.rigidbody.angularVelocity, Vector3.zero, 6f * Time.deltaTime);
			GPlayer.PlayerController.rigidbody.velocity = Vector3.Lerp(GPlayer.PlayerController.rigidbody.velocity, Vector3.zero, 6f * Time.deltaTime);
			// Goal point is 1 unit above and 3 units behind the gate along its forward axis.
			Vector3 targetPosition = transform.position + Vector3.up - transform.forward * 3f;
			// Moves 3 * deltaTime of the remaining distance per frame, easing in rather than
			// snapping.
			GPlayer.PlayerController.rigidbody.MovePosition(GPlayer.PlayerController.transform.position + ((targetPosition - GPlayer.PlayerController.transform.position) * Time.deltaTime * 3f));
			
			// The flag makes the message enable only once per gate.
			if(Time.time > m_animatePlayerStartTime + 2f  && !m_didShowEndMessage)
			{
				m_didShowEndMessage = true;
				m_endMessage.enabled = true;
			}
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(transform.position, m_detectDistance);
	}
}
