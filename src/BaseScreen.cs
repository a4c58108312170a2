/*
 * Base class for UI screens. Each instance adds itself to a static list in Awake and leaves it on
 * destroy, so GetScreen can find a screen by its exact type and name. The subclasses shown call
 * OnShowBegin when showing and OnHideBegin when hiding. OnShowBegin runs Initialize once and
 * listens for the options dialog toggling; OnHideBegin stops listening. ShowControl and
 * HideControl fade a control's Opacity over kDefaultTweenDuration and track running fades in one
 * static counter shared by all screens. A static event passes game state changes on to subscribed
 * screens.
 */
using UnityEngine;
using Holoville.HOTween;
using System;
using System.Collections.Generic;

public abstract class BaseScreen : GameComponent
{
	public const float	kDefaultTweenDuration	= 0.5f;

	protected delegate void GameStateChangeDelegate(EGameState pOldGameState, EGameState pCurrentGameState);

	protected static event GameStateChangeDelegate GameStateChange;

	protected dfPanel	mMainPanel;
	
	public string Name
	{
		get 			{ return mName;		}
		protected set 	{ mName = value;	}
	}
	
	static List<BaseScreen> 	mScreens		= new List<BaseScreen>();
	private string				mName			= "default";
	
	/// <summary>
	/// Shared by every screen, so TweensRunning on any instance reports whether a fade started by
	/// any screen is still running.
	/// </summary>
	static int					mTweensRunning	= 0;
	
	public bool TweensRunning
	{
		get  { return mTweensRunning > 0; }
	}
	
	public static T GetScreen<T>(string pName = "default") where T : BaseScreen
	{
		foreach(BaseScreen s in mScreens)
		{
			// Requires an exact type match, so a subclass of T is not returned; if several screens
			// share a type and name, the first one registered wins.
			if( ( s.GetType() == typeof(T) )
			    && s.Name == pName )
			{
				return s as T;
			}
		}
		
		return null;
	}

	public bool IsVisible { get; private set; }

	protected bool IsInitialized { get; private set; }

	public static void OnGameStateChange(EGameState pOldGameState, EGameState pCurrentGameState)
	{
		if( GameStateChange != null )
		{
			GameStateChange(pOldGameState, pCurrentGameState);
		}
	}

	protected abstract void Initialize();

	public abstract void Show(Action OnDone = null);
	public abstract void Hide(Action OnDone = null);

	void Awake()
	{
		mScreens.Add(this);

		mMainPanel = GetComponent<dfPanel>();
	}
	
	protected virtual void OnDestroy()
	{
		mScreens.Remove(this);
	}
	
	
	protected void OnShowBegin()
	{
		if (!IsInitialized)
		{
			Initialize();
			IsInitialized = true;
		}

		GOptions.OnOptionDialogToggled += OnOptionDialogToggled;

		IsVisible = true;
	}

	private void OnOptionDialogToggled ()
	{
		if( GetType() != typeof(UISettingsScreen) )
		{
			// Hides the panel while the options dialog is open and brings it back only if the
			// screen is still shown; the settings screen is exempt so that it stays visible.
			mMainPanel.IsVisible = !GOptions.IsOptionsDialogVisible && IsVisible;
		}
	}

	protected void OnShowDone()
	{
	}
	
	protected void OnHideBegin()
	{
		GOptions.OnOptionDialogToggled -= OnOptionDialogToggled;

		IsVisible = false;
	}
	
	protected void OnHideDone()
	{
	}
	
	public static void ShowControlImmediately(dfControl pControl)
	{
		pControl.Opacity 		= 1.0f;
		pControl.IsVisible 		= true;
	}
	
	public static void ShowControl(dfControl pControl, Action OnDone = null)
	{
		pControl.IsVisible 		= true;

		// The control is already fully opaque, so no tween starts and OnDone runs at once.
		if( pControl.Opacity == 1.0f )
		{
			if( OnDone != null )
			{
				OnDone();
			}
			return;
		}
		
		mTweensRunning++;
		
		HOTween.To(pControl, kDefaultTweenDuration, 
		           new TweenParms()
		           	.Ease(EaseType.EaseInOutCubic)
		           	.Prop("Opacity", 1)
		           	.OnComplete( delegate() 
		{
			mTweensRunning--;
			if( OnDone != null )
			{
				OnDone();
			}
		}));
	}
	
	public static void HideControlImmediately(dfControl pControl)
	{
		pControl.Opacity 		= 0.0f;
		pControl.IsVisible 		= false;
	}
	
	public static void HideControl(dfControl pControl, Action OnDone = null)
	{
		// The control is already transparent, so the method returns at once and leaves IsVisible
		// as it is.
		if( pControl.Opacity == 0.0f )
		{
			if( OnDone != null )
			{
				OnDone();
			}
			return;
		}
		
		mTweensRunning++;
		
		HOTween.To(pControl, kDefaultTweenDuration, 
		           new TweenParms()
		           	.Ease(EaseType.EaseInOutCubic)
		           	.Prop("Opacity", 0)
		           	.OnComplete( delegate() 
		{
			mTweensRunning--;
			// IsVisible is cleared only after the fade finishes, so the control stays visible
			// while it fades out.
			pControl.IsVisible = false;
			if( OnDone != null )
			{
				OnDone();
			}
		}));
	}
}
