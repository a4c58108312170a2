/*
 * Draws a badge in the top-right corner for unpaid licenses, fading it in from m_timeOut seconds
 * after start, and opens the store page when it is tapped. The object survives scene loads. m_hide
 * is recomputed on pause and on level load, and it hides the badge and disables the tap on the
 * next-to-last level index or while paused.
 */
using UnityEngine;
using System;

public class UILicenseBatch : GameComponent
{
    public const string kStoreUrl = "market://details?id=com.nornevex.Marbelous";

    public Texture2D m_freeBatch;
    public float m_timeOut = 10f;

    private bool m_hide;
    private float m_startAlpha;
    private float m_alpha;
    private bool m_isPaused;

    // Use this for initialization
    void Start()
    {
        m_freeBatch = Resources.Load("license/freeBatch") as Texture2D;
        DontDestroyOnLoad(this.gameObject);
        GInput.OnTouchEnd += HandleGInputOnTouchEnd;
    }

    void OnPauseGame(bool _value)
    {
        m_isPaused = _value;
        UpdateHideFlag();

    }
    void OnApplicationPause(bool _value)
    {
        OnPauseGame(_value);
    }
    void OnLevelWasLoaded(int _idx)
    {
        UpdateHideFlag();
    }

    void HandleGInputOnTouchEnd(TouchInformation _ti)
    {
        if (m_hide)
        {
            return;
        }

        if (_ti.IsTap)
        {
            if (GetRect().Contains(_ti.ScreenPosition))
            {
                // Only taps where the horizontal offset into the rectangle is greater than the y
                // coordinate count. With the rectangle at x 500, a tap at (600, 50) opens the
                // store and one at (520, 50) does not.
                if (_ti.ScreenPosition.x - GetRect().x > _ti.ScreenPosition.y)
                {
                    Application.OpenURL(kStoreUrl);
                }
            }
        }
    }

    Rect GetRect()
    {
        if (UIHelpers.largeScreen)
        {
            return new Rect(Screen.width - m_freeBatch.width, 0, m_freeBatch.width, m_freeBatch.height);
        }
        else
        {
            // Small screens draw the badge at half size, so a 256-pixel texture takes a 128×128
            // corner.
            return new Rect(Screen.width - (m_freeBatch.width / 2), 0, m_freeBatch.width / 2, m_freeBatch.height / 2);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time > m_timeOut)
        {
            // The alpha reaches 1 three seconds after m_timeOut, and Lerp clamps it there.
            m_alpha = Mathf.Lerp(m_startAlpha, 1f, (Time.time - m_timeOut) / 3f);
        }
    }

    void UpdateHideFlag()
    {
        m_hide = false;

        if (GLevels.CurrentLevelIdx == GLevels.GetMaxLevelIdx() - 1)
        {
            m_hide = true;
        }

        if (GPause.IsPaused || m_isPaused)
        {
            m_hide = true;
        }

    }

    void OnGUI()
    {
        if (!GLicense.paidLicense && Time.time > m_timeOut && !m_hide)
        {
            GUI.color = new Color(1, 1, 1, m_alpha);
            GUI.DrawTexture(GetRect(), m_freeBatch);
        }
    }
}
