/*
 * Shows the outro image centred on screen and opens a store page when the player taps in the
 * middle band of the screen; both are skipped while paused. The image is drawn at its own size
 * when it fits, and otherwise scaled down uniformly to fit.
 */
using UnityEngine;

public class UIGameOutroFree : GameComponent
{
    public Texture2D m_outroForeground;

    // Use this for initialization
    void Start()
    {
        GInput.OnTouchEnd += HandleGInputOnTouchEnd;
    }

    void OnDestroy()
    {
        GInput.OnTouchEnd -= HandleGInputOnTouchEnd;

    }

    void HandleGInputOnTouchEnd(TouchInformation _ti)
    {
        if (IsPaused)
        {
            return;
        }

        float y = _ti.m_endPosition.y / Screen.height;
        // Taps in the top or bottom 20% of the screen height are ignored; on a 1000-pixel-high
        // screen, only y from 200 to 800 counts.
        if(y < 0.2f || y > 0.8f)
            return;

        if (_ti.IsTap)
        {
            Application.OpenURL("market://details?id=com.nornevex.Marbelous");
        }
    }

    void OnPauseGame(bool _value)
    {
        IsPaused = _value;
    }

    void OnGUI()
    {
        if(IsPaused)
        {
            return;
        }

        if (Screen.width < m_outroForeground.width || Screen.height < m_outroForeground.height)
        {
            float sy = Screen.width / (float)m_outroForeground.width;
            float sx = Screen.height / (float)m_outroForeground.height;

            // sy holds the width ratio and sx the height ratio; taking the smaller keeps the whole
            // image visible. For example, a 1024×512 image on an 800×600 screen gets 0.78 and is
            // drawn at 800×400, starting at y 100.
            float scale = Mathf.Min(sx, sy);

            float width = m_outroForeground.width * scale;
            float height = m_outroForeground.height * scale;

            GUI.DrawTexture(
                new Rect(
                    (Screen.width - width) / 2,
                    (Screen.height - height) / 2,
                    width,
                    height
                ),
                m_outroForeground
            );
        }
        else
        {
            GUI.DrawTexture(
                new Rect(
                    (Screen.width - m_outroForeground.width) / 2,
                    (Screen.height - m_outroForeground.height) / 2,
                    m_outroForeground.width,
                    m_outroForeground.height
                ),
                m_outroForeground
            );
        }
    }
}
