/*
 * Runs the settings screen built from df controls. The show and back buttons push and pop a modal,
 * pause or resume the game, and tween the panel in or out. Value labels act as buttons that change
 * GOptions settings. OnAnyOptionChanged, subscribed in Initialize, rewrites every value label from
 * GOptions, so clicks only touch GOptions. Game-state changes decide whether the in-game show
 * button or mInGamePanel is visible. When the license's m_isOuya flag is set, the vertical axis
 * moves a highlight across mOuyaButtons.
 */
using System;
using UnityEngine;

/// <summary>
/// Settings screen allows to toggle sound, music, touch feedback, language and graphics quality.
/// </summary>
public class UISettingsScreen : BaseScreen
{
	/// <summary>
	/// The two show/back pairs share the same click handlers; Show and Hide tween only
	/// mShowSettingsButton and mBackButton.
	/// </summary>
	public dfPanel mInGamePanel;
	public dfButton mShowSettingsButton; 
	public dfButton mBackButton;
	public dfButton mShowSettingsButton2;
	public dfButton mBackButton2;
		
	public dfPanel mSettingsPanel;
	
	public Camera mOptionsBackgroundCamera;
	
	public GameObject mOptionsBackgroundGameObject;
		
	public dfLabel mTitleLabel;
	public dfLabel mMusicLabel;
	public dfLabel mSoundLabel;
	public dfLabel mGraphicsLabel;
	public dfLabel mTouchLabel;
	public dfLabel mLanguageLabel;

	public dfLabel mMusicValue;
	public dfLabel mSoundValue;
	public dfLabel mGraphicsValue;	
	public dfLabel mTouchValue;
	public dfLabel mLanguageValue;
	
	public dfLabel mLanguageChanged;	
	
	/// <summary>
	/// Localized On/Off texts, created in Initialize before OnAnyOptionChanged first reads them.
	/// </summary>
	LString m_onLbl;
	LString m_offLbl;
	
	private void Start()
	{
		mShowSettingsButton.Click += OnShowSettings;
		mBackButton.Click += OnBackButton;
		
		mShowSettingsButton2.Click += OnShowSettings;
		mBackButton2.Click += OnBackButton;
		
		// Hidden without tweens so the screen starts closed.
		HideControlImmediately(mSettingsPanel);
		HideControlImmediately(mBackButton);
		HideControlImmediately(mLanguageChanged);
		
		// The background object survives scene loads; Show and Hide switch it on and off rather
		// than recreating it.
		DontDestroyOnLoad(mOptionsBackgroundGameObject);
		
		HideControlImmediately(mInGamePanel);
		BaseScreen.GameStateChange += HandleGameStateChange;
		GOptions.OnOptionDialogToggled += HandleOptionDialogToggled;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Removes this screen from the static GameStateChange event so a destroyed screen is no
		// longer called.
		BaseScreen.GameStateChange -= HandleGameStateChange;
	}
	
	/// <summary>
	/// The back key clears the options flag (Game.Update); an open screen then closes as its back
	/// button closes it.
	/// </summary>
	void HandleOptionDialogToggled()
	{
		// Passes mBackButton and a null event only to reuse the back-button path; OnBackButton
		// doesn't read either argument.
		if(IsVisible && !GOptions.IsOptionsDialogVisible)
		{
			OnBackButton(mBackButton, null);
		}
	}
	
    /// <summary>
    /// InGame shows the settings button and hides mInGamePanel. Invalid hides both. Every other
    /// state shows mInGamePanel and hides the button.
    /// </summary>
    void HandleGameStateChange (EGameState pOldGameState, EGameState pCurrentGameState)
	{
		if(pCurrentGameState == EGameState.InGame)
		{
			HideControl(mInGamePanel);
			mShowSettingsButton.IsEnabled = true;
			ShowControl(mShowSettingsButton);
		}
		else if(pCurrentGameState == EGameState.Invalid )
		{
			HideControl(mShowSettingsButton);
			HideControl(mInGamePanel);
		}
		else
		{
			ShowControl(mInGamePanel);
			HideControl(mShowSettingsButton);
		}
	}
	
	/// <summary>
	/// Ignored while tweens run, so a show and a hide never overlap. When the screen is closed, the
	/// back button goes up one level by game state: SaveGameSelect goes to the main menu,
	/// LevelSelect hides the episode screen and then shows save selection, and InGame goes to
	/// episode select. Other states do nothing.
	/// </summary>
	private void OnBackButton(dfControl control, dfMouseEventArgs mouseEvent)
	{
		if(TweensRunning)
			return;
		
		if(!IsVisible)
		{
			if(GState.CurrentGameState == EGameState.SaveGameSelect)
			{
				Game.instance.EnterMainMenu();
			}
			else if(GState.CurrentGameState == EGameState.LevelSelect)
			{
				UISelectEpisodeScreen uiSelectEpisodeScreen = GetScreen<UISelectEpisodeScreen>();
				uiSelectEpisodeScreen.Hide( () =>
				{
					Game.instance.ShowSaveGameSelect();
				});
				
			}
			else if(GState.CurrentGameState == EGameState.InGame)
			{
				Game.instance.EnterEpisodeSelect();
			}
			return;
		}
			
		// Runs only after the hide tween completes; until then the flag stays set and the game
		// stays paused.
		Hide( () =>
		{
			GOptions.IsOptionsDialogVisible = false;
			dfGUIManager.PopModal();
			GLogic.PauseGame(false);
		});
	}
	
	private void OnShowSettings(dfControl control, dfMouseEventArgs mouseEvent)
	{
		if(TweensRunning)
			return;
		
		// Pushed only when the screen shows, so the back button's pop always matches it.
		dfGUIManager.PushModal(mMainPanel);
				
		GOptions.IsOptionsDialogVisible = true;
		Show();
		
		// The selection resets to the first entry every time the screen opens.
		mSelectedOuyaButton = 0;
		UpdateOuyaButtons();
		
		GLogic.PauseGame(true);
	}
	
	private void UpdateOuyaButtons()
	{
		if(GLicense.currentLicense.m_isOuya)
		{
			int idx = 0;
			foreach(OuyaButtonControl button in mOuyaButtons)
			{
				button.mOuyaButtonSprite.IsVisible = idx == mSelectedOuyaButton;
				idx++;
			}
		}
		else
		{
			foreach(OuyaButtonControl button in mOuyaButtons)
			{
				button.mOuyaButtonSprite.IsVisible = false;
			}
		}
	}
	
	void Update()
	{
		if(GLicense.currentLicense.m_isOuya)
		{
			// Input is ignored for 0.5 s after each move, so holding the stick steps through the
			// list instead of spinning through it.
			if(mLastOuyaSelection + 0.5f > Time.time)
			{
				return;
			}
			
			var factor = Input.GetAxis("Vertical");
			
			if(factor < -0.5f)
			{
				// Down (below -0.5) selects the next button and up (above 0.5) the previous one,
				// wrapping at both ends; with 4 buttons, up from 0 gives (0+4-1)%4 = 3.
				mSelectedOuyaButton = (mSelectedOuyaButton + 1) % mOuyaButtons.Length;
				
				UpdateOuyaButtons();
				
				mLastOuyaSelection = Time.time;
			}
			
			else if(factor > 0.5f)
			{
				mSelectedOuyaButton = (mSelectedOuyaButton + mOuyaButtons.Length - 1) % mOuyaButtons.Length;
				
				UpdateOuyaButtons();
				
				mLastOuyaSelection = Time.time;
			}
		}
	}
	

	/// <summary>
	/// Sets the static texts once and wires every value label to Click. It then calls
	/// OnAnyOptionChanged directly, so the labels show current values before any change event
	/// arrives.
	/// </summary>
	protected override void Initialize()
	{				
		m_onLbl = new LString("OPT_On");
        m_offLbl = new LString("OPT_Off");
		
		mMusicLabel.Text = new LString("OPT_Music");
		mSoundLabel.Text = new LString("OPT_Sound");
		mGraphicsLabel.Text = new LString("OPT_Quality");
		mTouchLabel.Text = new LString("OPT_TouchFeedback");
		mLanguageLabel.Text = new LString("OPT_Language");
		
		mLanguageChanged.Text = new LString("OPT_Language_Changed_Info");
		mTitleLabel.Text = new LString("OPT_Options");

		mLanguageValue.Click += Click;
		mMusicValue.Click += Click;
		mSoundValue.Click += Click;
		mGraphicsValue.Click += Click;
		mTouchValue.Click += Click;
		mLanguageChanged.Click += Click;
		
		GOptions.OnAnyOptionChanged += OnAnyOptionChanged;
		OnAnyOptionChanged();
	}
	
	private void OnAnyOptionChanged()
	{
        mSoundValue.Text = GOptions.IsSoundOn	? m_onLbl : m_offLbl;
        mMusicValue.Text = GOptions.IsMusicOn	? m_onLbl : m_offLbl;
        mTouchValue.Text  = GOptions.ShowTouchFeedBack ? m_onLbl : m_offLbl; 
        mLanguageValue.Text = (LString)GOptions.Language;
		// The language and quality texts are localization keys cast to LString; a quality of 1
		// looks up "OPT_Quality_1".
		mGraphicsValue.Text = (LString)("OPT_Quality_" + GOptions.GetQuality());
	}
		
    
	/// <summary>
	/// Matches the clicked control by identity, and each branch returns, so one click changes one
	/// setting. Changing the language reveals the mLanguageChanged prompt, and clicking that prompt
	/// restarts.
	/// </summary>
	private void Click(dfControl control, dfMouseEventArgs mouseEvent)
    {
		if(control == mLanguageChanged)
		{
			GLogic.Restart();
			return;
		}
		
        if (control == mLanguageValue)
        {
            GOptions.Language = GOptions.NextLanguage;
			ShowControl(mLanguageChanged);
            return;
        }

        if (control == mTouchValue)
        {
            GOptions.ShowTouchFeedBack = !GOptions.ShowTouchFeedBack;
            return;
        }

        if (control == mGraphicsValue)
        {
			// With m_isOuya set, quality is always set to 1 instead of cycling.
			if(GLicense.currentLicense.m_isOuya)
			{
				GOptions.SetQuality(1);
				return;
			}
			
            GOptions.SetQuality(GOptions.NextQuality);
            return;
        }

        if (control == mSoundValue)
        {
            GOptions.IsSoundOn = !GOptions.IsSoundOn;
            return;
        }

        if (control == mMusicValue)
        {
            GOptions.IsMusicOn = !GOptions.IsMusicOn;
            return;
        }
    }
	
    #region Implementation of BaseScreen

    /// <summary>
    /// Hides the show button and in-game panel, turns on the background, then tweens in the back
    /// button and the panel. The back button becomes clickable when its own tween ends. OnShowDone
    /// and the caller's OnDone run after the panel tween.
    /// </summary>
    public override void Show(Action OnDone = null)
    {
		OnShowBegin();
		
		mOptionsBackgroundGameObject.SetActive(true);
		mOptionsBackgroundCamera.enabled = true;
		
		mShowSettingsButton.IsEnabled = false;
		HideControl(mShowSettingsButton);
		HideControl(mInGamePanel);
		
		ShowControl(mBackButton, () =>
		{
			mBackButton.IsEnabled = true;
		});
		
	
        ShowControl(mSettingsPanel, () =>
        {
			OnShowDone();
            if (OnDone != null)
                OnDone();
        });
    }

    public override void Hide(Action OnDone = null)
    {
		OnHideBegin();
		
		mBackButton.IsEnabled = false;
		HideControl(mBackButton);
		
		// Outside InGame the screen returns to mInGamePanel; in game it brings back the show
		// button, which becomes clickable only after its tween.
		if(GState.CurrentGameState != EGameState.InGame)
			ShowControl(mInGamePanel);
		else
            ShowControl(mShowSettingsButton, () =>
		    {
                mShowSettingsButton.IsEnabled = true;
            });
		
        // The background object and camera switch off only after the panel finishes hiding, so
        // they stay behind the panel during the tween.
        HideControl(mSettingsPanel, () =>
        {
			mOptionsBackgroundGameObject.SetActive(false);
			mOptionsBackgroundCamera.enabled = false;
			
			OnHideDone();
            if (OnDone != null)
                OnDone();
        });
    }
    #endregion

	public OuyaButtonControl[] mOuyaButtons;
	
	int mSelectedOuyaButton;
	float mLastOuyaSelection;
}
