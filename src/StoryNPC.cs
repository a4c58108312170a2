/*
 * Animates an NPC through random idle or talk mixers, asks GLogic to activate it when the player
 * first walks into its trigger, and runs its story through a StoryTelling component. TellStory
 * starts the conversation and marks it seen, and StoryTelling calls OnEndStory when the messages
 * run out, which deactivates the NPC through GLogic.
 */
using UnityEngine;

public class StoryNPC : GameComponent {

	public AnimationClip m_idleAnimation;
	public AnimationClip m_idleEventAnimation;
	public AnimationClip m_talkAnimation;

	public ENPCState m_npcState = ENPCState.Idle;
	
	public BoxCollider m_npcTrigger;
	
	public AnimationMixer m_idleMixer;
	public AnimationMixer m_talkMixer;
	
	public int m_storyIdx = 0;
	
	public bool m_hasStory = false;
	
	StoryTelling m_storyTelling;
	
	public TextBubbleControl m_textBubble;
	
	public bool m_storySeenByPlayer = false;

	// Use this for initialization
	void Start () 
	{
		// The collider and StoryTelling are added only if missing, so components already set up in
		// the scene are reused.
		m_npcTrigger = Helpers.CreateComponentIfNotExists<BoxCollider>(this);
		m_storyTelling = Helpers.CreateComponentIfNotExists<StoryTelling>(this);
		
		m_idleMixer = new AnimationMixer();
		// Weights 5 and 2 pick the plain idle in about 5 of every 7 rolls, each held for about 4
		// s.
		m_idleMixer.AddAnimation(m_idleAnimation,4f,5f);
		m_idleMixer.AddAnimation(m_idleEventAnimation,2f,2f);
		
		m_talkMixer = new AnimationMixer();
		// Here talk wins 3.5 of 4.5, about 78 percent of the rolls.
		m_talkMixer.AddAnimation(m_idleEventAnimation,2f,1f);
		m_talkMixer.AddAnimation(m_talkAnimation,2f,3.5f);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
		// Any other state drives no animation.
		if(m_npcState == ENPCState.Idle)
		{
			m_idleMixer.Update(gameObject);
		}
		
		if(m_npcState == ENPCState.Talk)
		{
			m_talkMixer.Update(gameObject);
		}
	}
	
	void OnTriggerEnter (Collider _other)
	{
		if(_other.gameObject.tag == "Player" && !m_storySeenByPlayer)
		{
			GLogic.OnPlayerActivateNPC (this);
		}
	}
	
	void OnDrawGizmos ()
	{
		Gizmos.DrawWireSphere(transform.position,3);
	}
	
	public void TellStory() 
	{
		// Marking the story seen stops the trigger from activating this NPC again.
		m_storySeenByPlayer = true;
		m_textBubble.Remove();
		m_storyTelling.SetNPC(this);
	}
	
	public void OnEndStory()
	{
		GLogic.OnPlayerDeactivateNPC (this);
	}
}
