/*
 * Draws the episode and level grid as an immediate-mode GUI scroll list and turns taps on its
 * cells into level loads or popups. OnGUI lays out each episode's header and rows of level icons.
 * On repaint passes it stores each icon's screen rectangle in m_rects, indexed by a running count
 * across all episodes. Taps are hit-tested against those stored rectangles, so a tap only hits
 * after at least one repaint. Update scrolls the list by touch drag, eases it back at the ends,
 * and drifts the main camera with the scroll position.
 */
using System;
using UnityEngine;

public class EpisodeSelect : GameComponent {
    /// <summary>
    /// Cached per-level cell: its last repainted screen rectangle, the level and episode it shows,
    /// and its state, which stays Undefined until GetTexture first queries it.
    /// </summary>
    struct RectEntry {
        public Rect m_rect;
        public int m_level;
        public int m_episode;
        public ELevelState m_state;
    }
    /// <summary>
    /// Sized in Start to the total level count; the rectId counter in OnGUI must stay below that
    /// count.
    /// </summary>
    RectEntry[] m_rects;

    public string m_headerStyle = "header";

    float m_scrollViewHeight;
    public Texture2D m_blockedTexture;
    public Texture2D m_defaultTexture;
    public Texture2D m_playedTexture;

    public GUISkin m_skin;
    GUIStyle m_hStyle;

    LString m_LSEpisodeHeader;

    /// <summary>
    /// Starts at y 50, matching the 50-pixel spacer above the first header, so the list opens at
    /// its top edge.
    /// </summary>
    Vector2 m_scrollPosition = new Vector2(0, 50);
    /// <summary>
    /// Set on every touch start and never cleared, so Update keeps reading the most recent touch
    /// after it has ended.
    /// </summary>
    TouchInformation m_scrollTouch;
    Vector2 m_lastTouchPosition;
    GUIStyle m_scrollBarStyle;

    Transform m_camera;

    void Start() {
        m_LSEpisodeHeader = "episodeHeader";
        m_hStyle = m_skin.GetStyle(m_headerStyle);

        GInput.OnTapEvent += HandleGInputOnTapEvent;
        GInput.OnTouchStart += HandleGInputOnTouchStart;
        GInput.OnTouchEnd += HandleGInputOnTouchEnd;

        m_rects = new RectEntry[GLevels.m_episodeData.totalLevelCnt];
        m_camera = Camera.mainCamera.transform;
    }

    void OnDestroy() {
        GInput.OnTapEvent -= HandleGInputOnTapEvent;
        GInput.OnTouchStart -= HandleGInputOnTouchStart;
        GInput.OnTouchEnd -= HandleGInputOnTouchEnd;
    }

    void HandleGInputOnTouchEnd(TouchInformation _ti) {
    }

    void HandleGInputOnTouchStart(TouchInformation _ti) {
        m_scrollTouch = _ti;
        // Seeding the last position here makes the first delta in Update zero instead of a jump
        // from the previous touch.
        m_lastTouchPosition = m_scrollTouch.ScreenPosition;
    }
    
    /// <summary>
    /// States other than the three below, such as Undefined, only log the entry.
    /// </summary>
    void SelectEntry(RectEntry _re) {
        if (_re.m_state == ELevelState.Blocked) {
            gameObject.AddComponent<UIBuyFullVersionPopup>();
        }
        else if (_re.m_state == ELevelState.Played) {
            // Level 0 becomes scene index 4. OnLevelChange ignores anything below 4.
            GLogic.OnLevelChange(_re.m_level + GameLevels.kFirstPlayableLevelIdx, GSaveGames.CurrentSaveGame.m_color);
        }
        else if (_re.m_state == ELevelState.Disabled) {
            gameObject.AddComponent<UILevelDisabledFX>();
        }
        
        Debug.Log(_re.m_episode + " " + _re.m_level);
    }

    void HandleGInputOnTapEvent(TouchInformation _ti) {
        // A press on an open buy popup's buttons, or with the options open, is not a tap on the cell under it.
        if (GOptions.IsOptionsDialogVisible || FindObjectOfType(typeof(UIBuyFullVersionPopup)) != null) {
            return;
        }
        Vector2 point = _ti.ScreenPosition;
        
        // The first stored rectangle containing the point wins and the search stops.
        foreach (RectEntry entry in m_rects) {
            if (entry.m_rect.Contains(point)) {
                SelectEntry(entry);
                break;
            }
        }
    }

    void Update() {
        if (GOptions.IsOptionsDialogVisible) {
            return;
        }

        
        if (m_scrollTouch != null) {
            // Last minus current, so the list moves opposite to the finger's coordinate change.
            Vector2 diffToLastTouch = m_lastTouchPosition - m_scrollTouch.ScreenPosition;
            // After release: above the top padding the list eases back to 50, past the bottom
            // margin it eases to the last full screen of content, otherwise the extrapolated touch
            // carries the fling on. Each ease covers deltaTime*2 of the gap per frame, about 3
            // percent at 60 fps.
            if (m_scrollTouch.IsDead) {
                diffToLastTouch = Vector2.zero;
                
                if (m_scrollPosition.y < 50) {
                    m_scrollPosition.y = Mathf.Lerp(m_scrollPosition.y, 50, Time.deltaTime * 2);
                }
                else if(m_scrollPosition.y + Screen.height > m_scrollViewHeight - 50) {
                    m_scrollPosition.y = Mathf.Lerp(m_scrollPosition.y, m_scrollViewHeight - Screen.height,  Time.deltaTime * 2);
                } 
                else {
                    Vector2 sv = m_lastTouchPosition - m_scrollTouch.Extrapolate(true);
                    diffToLastTouch = sv;
                }
            }
             
            m_scrollPosition += diffToLastTouch;

            
            
            m_lastTouchPosition = m_scrollTouch.ScreenPosition;
        }

        if (m_scrollViewHeight != 0) {
            // Maps the scroll fraction to a camera height from -5 to 5: y 0 gives -5, half the
            // content height gives 0, the full height gives 5. The zero check avoids dividing
            // before the first layout measurement.
            m_camera.position = Vector3.Lerp(m_camera.position, (Vector3.up * ((m_scrollPosition.y / m_scrollViewHeight) * 2 - 1)) * 5, Time.deltaTime);
        }
    }

    int GetItemSize() {
        // Half the screen width split into five, using integer division, with a floor of 48: width
        // 1280 gives 128, while width 320 gives 32 and so 48.
        return Mathf.Max(48, Screen.width / 2 / 5);
    }
    
    void OnGUI() {
        if (GOptions.IsOptionsDialogVisible) {
            return;
        }

        if (m_scrollBarStyle == null) {
            m_scrollBarStyle = new GUIStyle(GUI.skin.horizontalScrollbar);
            m_scrollBarStyle.fixedHeight = m_scrollBarStyle.fixedWidth = 0;
        }

        // Dims the middle two thirds of the screen, x from width/6 to 5·width/6, with 80 percent
        // black behind the list.
        GUI.color = new Color(0, 0, 0, 0.8f);
        GUI.DrawTexture(new Rect(Screen.width / 6, 0, Screen.width / 6 * 4, Screen.height), UIHelpers.whiteTexture);
        GUI.color = Color.white;
        
        // The list fills the middle half of the screen; UpdateRect adds this width/4 left offset
        // back when it converts cell rectangles to screen space.
        GUILayout.BeginArea(new Rect(Screen.width / 4,  0, Screen.width / 2, Screen.height));
        m_scrollPosition = GUILayout.BeginScrollView(m_scrollPosition, GUIStyle.none, GUIStyle.none);
        GUILayout.BeginVertical();
        GUILayout.Space(50);

        int rectId = 0;

        foreach (EpisodeEntryData episode in GLevels.m_episodeData.m_episodes) {
            GUILayout.Label(string.Format(m_LSEpisodeHeader, episode.m_id), m_hStyle);
            // Draws a 2-pixel rule just under the header label, and the 2-pixel space keeps the
            // next row from covering it.
            Rect lastrect = GUILayoutUtility.GetLastRect();
            lastrect.y += lastrect.height;
            lastrect.height = 2;
            GUI.DrawTexture(lastrect, UIHelpers.whiteTexture);
            GUILayout.Space(2);

            int levelSubId = 0;
            
            foreach (int level in episode.m_levels) {
                // Rows hold four icons. A row opens at sub-index 0, 4, 8 and closes after every
                // fourth icon or after the episode's last one, so six levels give rows of four and
                // two.
                if (levelSubId % 4 == 0 || levelSubId == 0) {
                    GUILayout.BeginHorizontal();
                    GUILayout.Space(10);
                }
                GUILayout.Label(GetTexture(episode, level, rectId), GUILayout.Width(GetItemSize()), GUILayout.Height(GetItemSize()));
                UpdateRect(episode.m_id, level, rectId);
                
                rectId++;
                levelSubId++;

                if (levelSubId % 4 == 0 || levelSubId == episode.m_levels.Count) {
                    GUILayout.EndHorizontal();
                }
            }
        }
        
        GUILayout.EndVertical();
        // Height of the whole vertical block, top spacer included, read back for the scroll limits
        // in Update and for the camera mapping.
        m_scrollViewHeight = GUILayoutUtility.GetLastRect().height;
        GUILayout.Space(50);
        GUILayout.EndScrollView();
        
        GUILayout.EndArea();
    }

    Texture2D GetTexture(EpisodeEntryData _episode, int _level, int _rectId) {
        // The state is queried once per cell and then cached, so later save game changes are not
        // reflected while this component lives.
        if (m_rects[_rectId].m_state == ELevelState.Undefined) {
            m_rects[_rectId].m_state = GLevels.GetLevelState(_episode, _level);
        }

        switch (m_rects[_rectId].m_state) {
            case ELevelState.Played:
                return m_playedTexture;
            case ELevelState.Blocked:
                return m_blockedTexture;
            // Disabled and any other state share the default texture.
            default:
                return m_defaultTexture;
        }
    }

    void UpdateRect(int _episode, int _level, int _rectId) {
        // Only repaint events carry final layout rectangles; in other passes GetLastRect is not
        // meaningful.
        if (Event.current.type == EventType.Repaint) {
            m_rects[_rectId].m_episode = _episode;
            m_rects[_rectId].m_level = _level;
            m_rects[_rectId].m_rect = GUILayoutUtility.GetLastRect();
            // Converts from scroll content coordinates to screen coordinates by adding the area's
            // left offset and removing the scroll offset. For example, a cell at content y 300
            // with scroll y 50 lands at y 250.
            m_rects[_rectId].m_rect.x +=  Screen.width / 4;
            m_rects[_rectId].m_rect.x -= m_scrollPosition.x;
            m_rects[_rectId].m_rect.y -= m_scrollPosition.y;
        }
    }
}
