/*
 * Level select screen that builds one header label per episode and one button per level inside a
 * scroll panel. It clones template controls and reuses earlier clones on later visits. It listens
 * to the shared game state event: entering LevelSelect rebuilds and shows it, and any other state
 * hides it. A button's index in mLevelButtons follows the order of levels across all episodes, and
 * HandleClick uses that index to work out which level to load. When the input flag is set, Update
 * moves focus with the horizontal axis and presses the focused button.
 */
using UnityEngine;
using System.Collections.Generic;

public class UISelectEpisodeScreen : BaseScreen
{
	public dfButton				mEpisodeButton;
	public dfLabel				mEpisodeLabel;

	public dfScrollPanel		mScrollPanel;
	public dfPanel				mScrollPanelBackground;

	public string				mBlockedSprite;
	public string				mBackgroundSprite;

	private int					mFocusedButton;
	private float				mLastFocusSwitch;

	List<dfLabel>				mEpisodeHeads = new List<dfLabel>();
	List<dfButton>				mLevelButtons = new List<dfButton>();
		
	void Start()
	{
		// Subscribed here and removed in OnDestroy, so a destroyed screen is not called on later
		// state changes.
		GameStateChange += OnGameStateChange;

		// The templates stay hidden; only the clones made by GetEpisodeHead and GetLevelButton are
		// shown.
		HideControlImmediately(mEpisodeButton);
		HideControlImmediately(mEpisodeLabel);
		HideControlImmediately(mScrollPanel);
		HideControlImmediately(mScrollPanelBackground);
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		GameStateChange -= OnGameStateChange;
	}
	
	void OnGameStateChange(EGameState pOldGameState, EGameState pCurrentGameState)
	{
		if( pCurrentGameState == EGameState.LevelSelect )
		{
			GenerateButtons();

			Show();
		}
		else
		{
			Hide();
		}
	}
	
	void SetupButton(dfButton pBtn, EpisodeEntryData pEpisode, int pLevel)
	{
		ELevelState lvlState = GLevels.GetLevelState(pEpisode, pLevel);

		pBtn.BackgroundSprite = mBackgroundSprite;
		
		// Disabled levels cannot be clicked. Blocked levels stay clickable but get the blocked
		// sprite, which HandleClick checks to open the full-version popup instead of loading the
		// level.
		if( lvlState == ELevelState.Disabled )
		{
			pBtn.IsEnabled = false;
		}
		else if( lvlState == ELevelState.Blocked )
		{
			pBtn.IsEnabled = true;
			pBtn.BackgroundSprite = mBlockedSprite;
		}
		else
		{
			pBtn.IsEnabled = true;
		}
	}

	dfLabel GetEpisodeHead(int pCnt)
	{
		// Creates at most one clone per call, so indices must be requested in increasing order
		// from 0, as GenerateButtons does.
		if( mEpisodeHeads.Count - 1 < pCnt )
		{
			GameObject g = Instantiate(mEpisodeLabel.gameObject) as GameObject;

			dfLabel btn  = g.GetComponent<dfLabel>();

			mScrollPanel.AddControl(btn);

			mEpisodeHeads.Add(btn);
		}
		
		return mEpisodeHeads[pCnt];
	}
	
	dfButton GetLevelButton(int pId)
	{
		if( mLevelButtons.Count - 1 < pId )
		{
			GameObject g = Instantiate(mEpisodeButton.gameObject) as GameObject;
			
			dfButton btn  = g.GetComponent<dfButton>();

			mScrollPanel.AddControl(btn);

			mLevelButtons.Add(btn);
			
			// The handler is attached only when the clone is created, so a reused button keeps a
			// single subscription.
			btn.Click += HandleClick;
		}

		return mLevelButtons[pId];
	}

	void HandleClick (dfControl control, dfMouseEventArgs mouseEvent)
	{
		int btnId = 0;
		// Walks episodes and levels in the same order as GenerateButtons to find the clicked
		// button's running index; with episodes of 4 and 3 levels, the second level of the second
		// episode is index 5.
		foreach(EpisodeEntryData ed in GLevels.m_episodeData.m_episodes)
		{
			foreach(int level in ed.m_levels)
			{
				if( mLevelButtons[btnId] == control )
				{
					if (mLevelButtons[btnId].BackgroundSprite == mBlockedSprite )
					{
						gameObject.AddComponent<UIBuyFullVersionPopup>();
					}
					else
					{
						// The level change waits until the fade-out finishes and uses the running
						// index offset by kFirstPlayableLevelIdx.
						Hide(delegate()
						     {
							GLogic.OnLevelChange(btnId + GameLevels.kFirstPlayableLevelIdx, GSaveGames.CurrentSaveGame.m_color);
						});
					}

					return;
				}

				btnId++;
			}
		}
	}

	void GenerateButtons()
	{
		int increasingNumber = 0;
		int headCnt = 0;
		int btnCnt = 0;

		foreach(EpisodeEntryData ed in GLevels.m_episodeData.m_episodes)
		{
			// head
			dfLabel head = GetEpisodeHead(headCnt++);
			
			head.Text = string.Format(new LString("episodeHeader"), ed.m_id);
			// Heads and buttons share one counter for names and ZOrder, so they sort in display
			// order; the "000" format pads to three digits, turning 7 into 007.
			head.gameObject.name = increasingNumber.ToString("000");
			
			ShowControlImmediately(head);

			head.ZOrder = increasingNumber;

			increasingNumber++;
			
			// levels
			foreach(int level in ed.m_levels)
			{
				// btn
				dfButton btn = GetLevelButton(btnCnt++);
				
				SetupButton(btn, ed, level);
				
				btn.gameObject.name = increasingNumber.ToString("000");
				ShowControlImmediately(btn);
				btn.ZOrder = increasingNumber;
				btn.TabIndex = increasingNumber;

				increasingNumber++;
			}
		}

		mScrollPanel.Invalidate();
	}
				
	protected override void Initialize()
	{
	}
		
	public override void Show(System.Action OnDone = null)
	{
		OnShowBegin();
		
		ShowControl(mScrollPanelBackground);

		ShowControl(mScrollPanel, delegate() 
		            { 
			mScrollPanel.IsInteractive = true;

			// The save game's level is used directly as the index of the button to focus.
			mFocusedButton = GSaveGames.CurrentSaveGame.m_level;
			mLevelButtons[mFocusedButton].Focus();

			if( OnDone != null )
			{
				OnDone();
			}
			
			OnShowDone();
		});
	}

	public override void Hide(System.Action OnDone = null)
	{
		OnHideBegin();
		HideControl(mScrollPanelBackground);
		HideControl(mScrollPanel, delegate()
		            {
			if (OnDone != null) 
			{
				OnDone();
			}
			OnHideDone();
		});
	}

	void Update()
	{
		if( GameInput.enableOuyaInput )
		{
			if( !IsVisible )
			{
				return;
			}
			
			// Input is ignored for half a second after a focus move, so holding the axis steps
			// once every 0.5 s.
			if( mLastFocusSwitch + 0.5f > Time.time )
			{
				return;
			}
			
			if( GameInput.GetButton(EOuyaButtons.O) )
			{
				HandleClick(mLevelButtons[mFocusedButton], null);
			}
			
			if( Input.GetAxis("Horizontal") > 0.5f )
			{
				while( true )
				{
					// Steps forward with wrap-around, skipping disabled and blocked buttons; with
					// 5 buttons, the step after index 4 is index 0.
					mFocusedButton = (mFocusedButton + 1) % mLevelButtons.Count;
					if( mLevelButtons[mFocusedButton].IsEnabled && mLevelButtons[mFocusedButton].BackgroundSprite == mBackgroundSprite)
					{
						break;
					}
				}
				mLevelButtons[mFocusedButton].Focus();
				mLastFocusSwitch = Time.time;
			}
			else if( Input.GetAxis("Horizontal") < -0.5f )
			{
				while( true )
				{
					// Adding Count before subtracting keeps the modulo non-negative: from 0 with 5
					// buttons, (0 + 5 - 1) % 5 = 4.
					mFocusedButton = (mFocusedButton + mLevelButtons.Count - 1) % mLevelButtons.Count;
					if( mLevelButtons[mFocusedButton].IsEnabled && mLevelButtons[mFocusedButton].BackgroundSprite == mBackgroundSprite)
					{
						break;
					}
				}
				mLevelButtons[mFocusedButton].Focus();
				mLastFocusSwitch = Time.time;
			}
		}
	}
}
