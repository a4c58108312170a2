using UnityEngine;

public class TextBubbleControl : GameComponent {

	public AnimationClip m_removeAnimationClip;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void Remove()
	{
		Debug.Log("remove called");
		// Plays the removal animation. The object is destroyed separately in OnBubbleDoneEnd.
		animation.Play(m_removeAnimationClip.name);
	}
	
	public void OnBubbleDoneEnd()
	{
		Debug.Log("Destroy");
		// Destroys the whole bubble object, not just this component.
		Destroy(gameObject);
	}
}
