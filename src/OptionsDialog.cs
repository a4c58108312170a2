/*
 * Draws an immediate-mode options overlay with a corner button that opens and closes it, plus rows
 * for music, sound, quality, touch feedback and language. Each row sends a string key to one
 * handler, which changes the matching GOptions setting. Opening and closing both go through
 * GOptions.IsOptionsDialogVisible. ToggleOptionsDialog, subscribed to
 * GOptions.OnOptionDialogToggled in Start, reads that flag to pause or resume the game and to
 * switch the options camera, and rebuilds the labels when the dialog opens. Quality changes are
 * handed from OnGUI to the next Update through a flag.
 */
using System;
using UnityEngine;

[Obsolete]
public class OptionsDialog : GameComponent
{
    /// <summary>
    /// Holds a style name at first; Start replaces it with whatever UIHelpers.GetScaledStyle
    /// returns for that name, and OnGUI uses the replaced value.
    /// </summary>
    public string m_textStyle = "OptionsText";
    public string m_OptionsBtnStyle = "OptionsButton";

    public GUISkin m_skin;
    public Texture2D m_btnTexture;
    public Texture2D m_backBtnTexture;
    public Camera m_optionsCamera;
	
    /// <summary>
    /// Localized labels, created in ToggleOptionsDialog each time the dialog opens so they follow
    /// the current language; they stay null until that first runs.
    /// </summary>
    LString m_headerLbl;
    LString m_musicLbl;
    LString m_soundLbl;
    LString m_qualityLbl;
    LString m_langLbl;
    LString m_onLbl;
    LString m_offLbl;
    LString m_langChangedLbl;
    LString m_touchLbl;
    GUIStyle m_versionStyle;

    /// <summary>
    /// Language in force when the dialog last opened; OnGUI compares it with GLoca.currentLanguage
    /// to decide whether to show the restart prompt.
    /// </summary>
    ELanguages m_startupLanguage;

    void Start()
    {
        m_textStyle = UIHelpers.GetScaledStyle(m_textStyle);
        GOptions.OnOptionDialogToggled += ToggleOptionsDialog; 
        // Keeps this object across scene loads, so the event subscription above stays attached to
        // a live component.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Single dispatch point, keyed by the strings the Draw methods pass. Each key has its own if,
    /// so an unknown key does nothing. The toggles flip a boolean, so the On and Off buttons of a
    /// row send the same key, and a tap on either one inverts the setting from whatever state it is
    /// in.
    /// </summary>
    void HandleGInputOnTapEvent(string _cnt)
    {
        if (_cnt == "sound")
        {
            GOptions.IsSoundOn = !GOptions.IsSoundOn;
        }
        if (_cnt == "music")
        {
            GOptions.IsMusicOn = !GOptions.IsMusicOn;
        }
        if (_cnt == "lang")
        {
            // After this, the language differs from m_startupLanguage, so OnGUI adds the restart
            // prompt.
            GOptions.Language = GOptions.NextLanguage;
        }
        if (_cnt == "restart")
        {
            GLogic.Restart();
        }
        if (_cnt == "quality")
        {
            GOptions.SetQuality(GOptions.NextQuality);
        }
		if(_cnt == "touch")
		{
			GOptions.ShowTouchFeedBack = !GOptions.ShowTouchFeedBack;
		}
    }

    /// <summary>
    /// Half-transparent white that dims the inactive side of an On/Off pair.
    /// </summary>
    Color InactiveColor { get { return new Color(1.0f, 1.0f, 1.0f, 0.5f); }}

    /// <summary>
    /// Set by the quality button inside OnGUI and consumed by the next Update, so SetQuality runs
    /// outside the GUI pass.
    /// </summary>
    bool changeQuality = false;

    void Update()
    {
        // can't call this during OnGui, weird bugs..
        if (changeQuality)
        {
            // Cleared before the call, so each click advances quality by exactly one step, to
            // GOptions.NextQuality.
            changeQuality = false;
            HandleGInputOnTapEvent("quality");
        }
    }

    /// <summary>
    /// On open, records the current language and rebuilds every label so it reads in that language.
    /// On both open and close, it pauses the game and enables the options camera to match the flag.
    /// </summary>
    void ToggleOptionsDialog()
    {
        if (GOptions.IsOptionsDialogVisible)
        {
            m_startupLanguage = GLoca.currentLanguage;

            m_headerLbl = new LString("OPT_Options");
            m_musicLbl = new LString("OPT_Music");
            m_soundLbl = new LString("OPT_Sound");
            m_qualityLbl = new LString("OPT_Quality");
            m_langLbl = new LString("OPT_Language");
            m_onLbl = new LString("OPT_On");
            m_offLbl = new LString("OPT_Off");
            m_touchLbl = new LString("OPT_TouchFeedback");
        }
        GLogic.PauseGame(GOptions.IsOptionsDialogVisible);
        m_optionsCamera.enabled = GOptions.IsOptionsDialogVisible;
    }

    void OnGUI()
    {
        // Created on the first OnGUI pass from the label style of the skin in effect before m_skin
        // is assigned below, so the version text keeps that skin's label look.
        if (m_versionStyle == null)
        {
            m_versionStyle = new GUIStyle(GUI.skin.label);
            m_versionStyle.alignment = TextAnchor.LowerRight;
        }

        GUI.skin = m_skin;

        int margin = 0;
        if (GOptions.IsOptionsDialogVisible)
        {
            Rect optionsBtnRect = new Rect(0, 0, m_btnTexture.width, m_btnTexture.height);

            margin += (int)optionsBtnRect.width;

            if (Screen.width < 600) optionsBtnRect = UIHelpers.ScaleRect(optionsBtnRect, 0.5f);

            GUI.DrawTexture(optionsBtnRect, m_backBtnTexture, ScaleMode.ScaleAndCrop); 
            if (GUI.Button(optionsBtnRect,  string.Empty, m_OptionsBtnStyle))
            {
                GOptions.IsOptionsDialogVisible = false;
            }
        }

        // Checked again rather than with else: if the back button was clicked above, the flag is
        // now false, and the closed-state button is drawn in the same frame.
        if (!GOptions.IsOptionsDialogVisible)
        {
            Rect optionsBtnRect = new Rect(0, 0, m_btnTexture.width, m_btnTexture.height);
            GUI.DrawTexture(optionsBtnRect, m_btnTexture, ScaleMode.ScaleAndCrop);
            if (GUI.Button(optionsBtnRect, string.Empty, m_OptionsBtnStyle))
            {
                GOptions.IsOptionsDialogVisible = true;
            }
        }

        // Re-read after any click above, so the frame in which the dialog was opened already draws
        // its body.
        if (GOptions.IsOptionsDialogVisible)
        {
            // Version text sits in a 100×20 rect at the bottom-right corner; at 1280×720 it spans
            // x 1180–1280 and y 700–720.
            GUI.Label(new Rect(Screen.width - 100, Screen.height - 20, 100, 20),
                      "v" + GLicense.currentLicense.m_vName + "-" + GLicense.currentLicense.m_vCode,
                      m_versionStyle);

            // Header spans the middle half horizontally and the top eighth vertically; at 1280×720
            // that is x 320, width 640, height 90.
            Rect headerRect = new Rect(Screen.width / 4, 0, Screen.width / 2, Screen.height / 8);
            GUI.Label(headerRect, m_headerLbl, m_textStyle);

            // Rows start 55 px down, inset by an eighth of the width on each side; at 1280 wide
            // that is x 160 and width 960.
            GUILayout.BeginArea(new Rect(Screen.width / 8, 55, Screen.width / 4 * 3, Screen.height - 55));
            GUILayout.BeginVertical();
            {
                DrawMusicOptions();
                GUILayout.Space(20);

                DrawSoundOptions();
                GUILayout.Space(20);

                DrawQualityOptions();
                GUILayout.Space(20);

                DrawTouchFeedbackOptions();
                GUILayout.Space(20);

                DrawLanguageOptions();

                // The prompt appears only when the language changed since the dialog opened. The
                // color is set to white first so the prompt isn't drawn with a leftover tint.
                if (m_startupLanguage != GLoca.currentLanguage)
                {
                    GUI.color = Color.white;
                    DrawLanguageChangedInfo();
                }

                GUI.color = Color.white;
            }
            GUILayout.EndVertical();
            GUILayout.EndArea();
        }
    }
	
	/// <summary>
	/// On/Off row: the button that matches the current state is drawn in white and the other in
	/// InactiveColor. The color is reset at the end so later rows aren't dimmed.
	/// </summary>
	private void DrawTouchFeedbackOptions()
	{
        GUILayout.BeginHorizontal();
        GUILayout.Label(m_touchLbl, m_textStyle);
        GUILayout.FlexibleSpace();
        GUI.color = GOptions.ShowTouchFeedBack ? Color.white : InactiveColor;
        if (GUILayout.Button(m_onLbl, m_textStyle))
        {
            HandleGInputOnTapEvent("touch");
        }

        GUI.color = !GOptions.ShowTouchFeedBack ? Color.white : InactiveColor;
        if (GUILayout.Button(m_offLbl, m_textStyle))
        {
            HandleGInputOnTapEvent("touch");
        }
        GUILayout.EndHorizontal();
        GUI.color = Color.white;		
	}

    void DrawQualityOptions()
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(m_qualityLbl, m_textStyle);
        GUILayout.FlexibleSpace();

        // The button text is a localization key built from the current quality; if GetQuality
        // returns 2, it looks up "OPT_Quality_2". A click only sets changeQuality, and Update
        // applies the step.
        if (GUILayout.Button((LString)("OPT_Quality_" + GOptions.GetQuality()), m_textStyle))
        {
            changeQuality = true;
        }
        GUILayout.EndHorizontal();
    }

    void DrawLanguageChangedInfo()
    {
        // The width is capped at half the screen; a click restarts through the shared handler.
        if (GUILayout.Button((LString)"OPT_Language_Changed_Info", m_textStyle, GUILayout.MaxWidth(Screen.width/2)))
        {
            HandleGInputOnTapEvent("restart");
        }
    }

    void DrawLanguageOptions()
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(m_langLbl, m_textStyle);
        GUILayout.FlexibleSpace();
        // Shows the current language through the LString cast; each click moves on to the next
        // language.
        if (GUILayout.Button((LString)GOptions.Language, m_textStyle))
        {
            HandleGInputOnTapEvent("lang");
        }
        GUILayout.EndHorizontal();
        GUI.color = Color.white;
    }

    /// <summary>
    /// Same On/Off pattern as the touch-feedback row, for music.
    /// </summary>
    void DrawMusicOptions()
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(m_musicLbl, m_textStyle);
        GUILayout.FlexibleSpace();
        GUI.color = GOptions.IsMusicOn ? Color.white : InactiveColor;
        if (GUILayout.Button(m_onLbl, m_textStyle))
        {
            HandleGInputOnTapEvent("music");
        }

        GUI.color = !GOptions.IsMusicOn ? Color.white : InactiveColor;
        if (GUILayout.Button(m_offLbl, m_textStyle))
        {
            HandleGInputOnTapEvent("music");
        }
        GUILayout.EndHorizontal();
        GUI.color = Color.white;
    }

    /// <summary>
    /// Same On/Off pattern, for sound effects.
    /// </summary>
    void DrawSoundOptions()
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label(m_soundLbl, m_textStyle);
        GUILayout.FlexibleSpace();
        GUI.color = GOptions.IsSoundOn ? Color.white : InactiveColor;
        if (GUILayout.Button(m_onLbl, m_textStyle))
        {
            HandleGInputOnTapEvent("sound");
        }
        GUI.color = !GOptions.IsSoundOn ? Color.white : InactiveColor;
        if (GUILayout.Button(m_offLbl, m_textStyle))
        {
            HandleGInputOnTapEvent("sound");
        }
        GUILayout.EndHorizontal();
        GUI.color = Color.white;
    }
}
