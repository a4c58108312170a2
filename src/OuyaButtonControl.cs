/*
 * Lets a gamepad button click a UI control: while the button sprite is visible, each new press of
 * mButtonType calls DoClick on mTargetControl once. The sprite is shown only while the target
 * control is visible and the license is flagged as Ouya. Start subscribes to the target's
 * visibility event and OnDestroy unsubscribes.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class OuyaButtonControl : GameComponent 
{
	public EOuyaButtons mButtonType;
	
	public dfSprite		mOuyaButtonSprite;
	
	private bool		mButtonAlreadyPressed = false;
	
	public dfControl	mTargetControl;
	
	void Start ()
	{
		if (mTargetControl != null) 
			mTargetControl.IsVisibleChanged += HandleIsVisibleChanged;
		UpdateButtonSprite();
	}
	
	void OnDestroy()
	{
		if (mTargetControl != null)
			mTargetControl.IsVisibleChanged -= HandleIsVisibleChanged;
	}
	
		void HandleIsVisibleChanged(dfControl control, bool value)
		{
			// When the target becomes visible on a non-Ouya license, the component removes itself;
			// the next line still hides the sprite.
			if (value && !GLicense.currentLicense.m_isOuya)
				Destroy(this);
			// update visibility
			mOuyaButtonSprite.IsVisible = value && GLicense.currentLicense.m_isOuya ;
		}
	
	void UpdateButtonSprite()
	{
		if (mOuyaButtonSprite != null)
		{
			// The sprite name is "Button" followed by the enum member name.
			mOuyaButtonSprite.SpriteName = "Button" + System.Enum.GetName(typeof(EOuyaButtons), mButtonType); 
		}
	}
	
	void UpdateOuyaInput()
	{
		if (mOuyaButtonSprite == null || !mOuyaButtonSprite.IsVisible) return;
		
		bool buttonPressed = GameInput.GetButton(mButtonType);
		
		// mButtonAlreadyPressed stays true while the button is held, so DoClick fires only on the
		// first frame of each press; releasing the button re-arms it.
		if (buttonPressed)
		{
			if (!mButtonAlreadyPressed)
			{
				if (Debug.isDebugBuild)
					Debug.Log("Ouya: " + mButtonType);
				mButtonAlreadyPressed = true;
				mTargetControl.DoClick();
			}
		}
		else
		{
			mButtonAlreadyPressed = false;
		}
	}
	
	void Update ()
	{
		UpdateOuyaInput();
	}
}
