/*
 * Shows one save slot's play time, last-played time and level progress, with previous and next
 * buttons for slots 1 to 3 and an achievements button. DisplaySaveGameEntry fills the labels from
 * an entry, or shows a no-save text, and tweens the progress bar. Show and Hide fade the main
 * panel through the base class helpers.
 */
using UnityEngine;
using Holoville.HOTween;
using System;

public class UISaveGameSelectionScreen : BaseScreen 
{
	public dfControl		mRemoveSprite;
	public dfButton			mPrevious;
	public dfButton			mNext;
	public dfButton			mAchievements;
	public dfLabel			mDuration;
	public dfLabel			mLastPlayed;
	public dfProgressBar	mProgress;

	/// <summary>
	/// Assigned from string keys in Initialize, which runs on the first Show, so
	/// DisplaySaveGameEntry relies on Show having been called first.
	/// </summary>
	private LString			m_NoSaveGameLbl;
	private LString			m_PlayedTimeLbl;
	private LString			m_LastPlayedTimeLbl;
	private LString			m_achievementsLbl;

	public void DisplaySaveGameEntry(SaveGameEntry pEntry, int pId)
	{
		if( pEntry != null )
		{
			TimeSpan time = new TimeSpan(pEntry.m_playTime);

			// Minutes are total minutes and do not wrap at the hour: 3725 seconds of play show as
			// 62:05.
			string play = string.Format(m_PlayedTimeLbl, string.Format("{0:00}:{1:00}", (int)time.TotalMinutes, time.Seconds));
			mDuration.Text 	= play;

			mLastPlayed.Text = string.Format(m_LastPlayedTimeLbl, new DateTime(pEntry.m_timeStamp).ToLocalTime().ToShortTimeString());
		}
		else
		{
			mDuration.Text = m_NoSaveGameLbl;
			mLastPlayed.Text = string.Empty;
		}

		mLastPlayed.Invalidate();
		mDuration.Invalidate();

		// Slot ids run from 1 to 3: slot 1 disables previous and slot 3 disables next.
		mPrevious.IsEnabled = (pId > 1);
		mNext.IsEnabled 	= (pId < 3);

		float progress = 0;

		if( pEntry != null )
		{
			// Divides the level by the playable level count. For example, a max index of 12 with a
			// first playable index of 2 gives a divisor of 9, so level 3 shows about 0.33.
			progress = (float)pEntry.m_level / (GLevels.GetMaxLevelIdx()-GameLevels.kFirstPlayableLevelIdx-1);
		}
		AnimateProgress(progress);
	}

	private void AnimateProgress(float pValue)
	{
		HOTween.To(mProgress, kDefaultTweenDuration, new TweenParms().Prop("Value", pValue).Ease(EaseType.EaseInOutCubic));
	}

	protected override void Initialize()
	{
		mAchievements.Click 			+= OnClickAchievements;

		m_NoSaveGameLbl 				= "GSEL_NoSaveGame";
		m_PlayedTimeLbl					= "GSEL_PlayedTime";
		m_LastPlayedTimeLbl				= "GSEL_LastPlayed";
		m_achievementsLbl				= "BTN_Achievements";

		mAchievements.Text				= m_achievementsLbl;

		if( GLicense.currentLicense.m_isOuya )
		{
			mAchievements.IsVisible = false;
		}
	}

	private void OnClickAchievements (dfControl control, dfMouseEventArgs mouseEvent)
	{
		GHeyZap.ShowAchievements();
	}

	public override void Show(Action OnDone = null)
	{
		OnShowBegin();
		ShowControl(mMainPanel, delegate()
		{
			OnShowDone();
			if( OnDone != null )
			{
				OnDone();
			}
		});
	}

	public override void Hide(Action OnDone = null)
	{
		OnHideBegin();
		HideControl(mMainPanel, delegate()
		            {
			OnHideDone();
			if (OnDone != null)
			{
				OnDone();
			}
		});
	}
}
