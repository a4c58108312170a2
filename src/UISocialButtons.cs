/*
 * Shows two social buttons outside gameplay and opens their links. A click opens the primary URL
 * and schedules a fallback URL, which Update opens 1.5 seconds later. When the license's m_isOuya
 * flag is set, Start hides the screen and subscribes to nothing.
 */
using System;
using UnityEngine;

public class UISocialButtons : BaseScreen
{
    /// SOCIALS
    private const string kGPlusSite = "https://plus.google.com/000000000000000000000/posts";
    private const string kGPlusSiteBrowser = "mgc://000000000000000000000";
    private const string kFBSiteBrowser = "https://www.facebook.com/examplegame";
    private const string kFBSite = "fb://profile/000000000000000";
		
	private const float kSocialLinkTimeOut = 1.5f;
    float m_scheduleStartTime = 0;
    string m_scheduledSocialLink = string.Empty;

    public dfButton mFBButton;
    public dfButton mGPButton;
    private void Start()
    {
		if(GLicense.currentLicense.m_isOuya)
		{
			Hide();
			return;
		}
		
		mFBButton.Click += OnClick;
		mGPButton.Click += OnClick;
		
        BaseScreen.GameStateChange += HandleGameStateChange;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        BaseScreen.GameStateChange -= HandleGameStateChange;
    }
	
    void HandleGameStateChange (EGameState pOldGameState, EGameState pCurrentGameState)
	{
	    // Hidden in game and in the Invalid state, shown in every other state.
	    if (pCurrentGameState == EGameState.Invalid || pCurrentGameState == EGameState.InGame)
			Hide();
		else
			Show();
	}
	
    private void OnClick(dfControl control, dfMouseEventArgs mouseEvent)
    {
        // Any control other than mFBButton is treated as the other button.
        if (control == mFBButton)
        {
            OpenLink(kFBSite, kFBSiteBrowser);
        }
        else
        {
            OpenLink(kGPlusSite, kGPlusSiteBrowser);
        }
    }

    /// <summary>
    /// The finally block schedules the fallback whether or not OpenURL throws. A second click
    /// before the fallback fires replaces the pending link and restarts the delay.
    /// </summary>
    private void OpenLink(string pUrl, string pFallback)
    {
        try
        {
            Application.OpenURL(pUrl);
        }
        catch (Exception _e)
        {
            Debug.LogError(_e.Message);
        }
        finally
        {
            m_scheduledSocialLink = pFallback;
            m_scheduleStartTime = Time.time;
        }
    }

    void Update()
    {
        // A click at 20.0 s opens the fallback on the first frame after 21.5 s; clearing it
        // afterwards makes it fire only once.
        if (m_scheduledSocialLink != string.Empty &&
            m_scheduleStartTime + kSocialLinkTimeOut < Time.time)
        {
            Application.OpenURL(m_scheduledSocialLink);
            m_scheduledSocialLink = string.Empty;
        }
    }

    protected override void Initialize()
    {
        HideControlImmediately(mFBButton);
        HideControlImmediately(mGPButton);
    }

    /// <summary>
    /// OnDone runs at once, before OnShowDone, without waiting for a ShowControl callback.
    /// </summary>
    public override void Show(Action OnDone = null)
    {
        OnShowBegin();

        ShowControl(mFBButton);
        ShowControl(mGPButton);

        if (OnDone != null)
            OnDone();
			
		OnShowDone();
    }

    /// <summary>
    /// Here OnHideDone runs before OnDone, the reverse of the order in Show.
    /// </summary>
    public override void Hide(Action OnDone = null)
    {
        OnHideBegin();
        
		HideControl(mFBButton);
        HideControl(mGPButton);
		
		OnHideDone();
		
        if (OnDone != null)
            OnDone();
    }
}
