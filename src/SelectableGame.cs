/*
 * Lets the player choose a save game slot by tapping this object's collider or by pressing Return
 * or the O button; either path hides the save-game selection screen and hands m_gameIdx to
 * GSaveGames. Input is ignored while paused.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class SelectableGame : GameComponent {

	public string m_levelName;
	
	public int m_gameIdx;
	
	public float m_touchTime;
	
	// Use this for initialization
	void Start () 
	{
		// Subscribed here and removed in OnDestroy, so a destroyed object stops receiving taps.
		GInput.OnTapEvent += HandleGInputOnTapEvent;
	}

	void HandleGInputOnTapEvent (TouchInformation _ti)
	{
		if(IsPaused) return;
		TestHit(_ti.m_endPosition);
	}
	
	void OnDestroy ()
	{
		GInput.OnTapEvent -= HandleGInputOnTapEvent;
	}

	void OnPauseGame (bool _value)
	{
		IsPaused = _value;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(IsPaused) return;
			
		// Every SelectableGame in the scene reacts to the same key or button release.
		if((GameInput.GetKeyUp(KeyCode.Return))
		   || GameInput.GetButtonUp(EOuyaButtons.O))
		{
			var screen = BaseScreen.GetScreen<UISaveGameSelectionScreen>("default");
			screen.Hide( () => { GSaveGames.OnSaveGameSelected(m_gameIdx); });
		}
	}

	void TestHit(Vector2 _pos)
	{
		RaycastHit outInfo;
		Ray outRay = Camera.main.ScreenPointToRay(_pos);
		
		// Only the nearest hit counts, so another collider in front of this one blocks the tap.
		if( Physics.Raycast(outRay,out outInfo) && outInfo.collider == collider)
		{
			var screen = BaseScreen.GetScreen<UISaveGameSelectionScreen>("default");
			screen.Hide( () => { GSaveGames.OnSaveGameSelected(m_gameIdx); });
		}
	
	}
}
