/*
 * Downloads an XML news item for the current license and language, decides whether the player
 * should see it, and keeps it as NewsData. OnShowMainMenu starts the chain. RequestNews resets
 * both flags and, when the network is reachable, starts the StartRequest coroutine. The coroutine
 * waits for the download, sets HasNews, works out ShouldSeeNews from the Last-Modified header and
 * the stored last-seen ticks, and parses the body. Social links open a primary URL and schedule a
 * fallback URL, which Update opens after a delay unless the application pauses first.
 */
using System.Collections;
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;


/// <summary>
/// Shape of the news XML. The four link fields come from attributes on the root element, and title
/// and content come from child elements named after the fields. Each field starts empty, so a
/// missing part reads as an empty string.
/// </summary>
public class NewsData
{
    [XmlAttribute("link")]
    public string link = string.Empty;

    [XmlAttribute("linkTitle")]
    public string linkTitle = string.Empty;

    [XmlAttribute("linkios")]
    public string linkiOS = string.Empty;

    [XmlAttribute("linkTitleios")]
    public string linkTitleiOS = string.Empty;

    public string title = string.Empty;
    public string content = string.Empty;

    public string GetLinkTitle()
    {
        return linkTitle;
    }

    public string GetLink()
    {
        return link;
    }
}

[Obsolete]
public class UINewsDisplay : GameComponent
{
    /// CONST DATA
    const string kTitleStyle = "title";
    const string kLinkStyle = "link";
    const string kContentStyle = "content";
    const string kButtonStyle = "button";
    const string kNewsURL = "http://game.example/news/";

    /// STYLES
    public GUISkin m_skin;
    string m_buttonStyle;

    /// NEWS
    bool m_newsDataLoaded = false;
    /// <summary>
    /// HasNews becomes true only after a download that finishes without error; ShouldSeeNews is set
    /// in CheckShouldSeeNews. RequestNews resets both.
    /// </summary>
    public bool HasNews { get; private set; }
    public bool ShouldSeeNews { get; private set; }
    NewsData m_newsData = null;
    /// <summary>
    /// Header read by ParseNewsTime. kOptLastNewsSeen is the PlayerPrefs key that holds, as a
    /// string, the ticks of the last news marked as seen.
    /// </summary>
    const string kLastModifiedKey = "LAST-MODIFIED";
    const string kOptLastNewsSeen = "OptLastSeen";

    /// SOCIALS
    const string kGPlusSite = "https://plus.google.com/000000000000000000000/posts";
    const string kGPlusSiteBrowser = "mgc://000000000000000000000";
    const string kFBSiteBrowser = "https://www.facebook.com/examplegame";
    const string kFBSite = "fb://profile/000000000000000";

    /// NEWS BROWSER
    LString m_skipBtnLbl;
    LString m_readBtnLbl;

    Vector2 m_scrollPosition = Vector2.zero;
    DateTime m_newsTime;

    bool m_newsSeen = false;
    GUIStyle m_invisibleButtonStyle;
    public Texture2D m_gplusIcon;
    public Texture2D m_fbIcon;

    int SocialIconSize { get { return 64; } }
    /// <summary>
    /// Delay in seconds between a social click and the opening of its fallback link.
    /// </summary>
    const float kSocialLinkTimeOut = 1.5f;
    float m_scheduleStartTime = 0;
    string m_scheduledSocialLink = string.Empty;
    public Texture2D m_heyZapCheckinTexture;
	
	public dfButton mFBButton;
    public dfButton mGPButton;	
	public dfButton mContinueButton;	
	public dfButton mMoreButton;

    public dfLabel mContentLabel;

    void Start()
    {
        m_buttonStyle = kButtonStyle;

        // Narrow screens switch to the smaller button style name.
        if (Screen.width < 600)
        {
            m_buttonStyle = "buttonSmall";
        }

        m_invisibleButtonStyle = new GUIStyle();
        m_heyZapCheckinTexture = GHeyZap.GetCheckinButton();
    }

    public void OnShowMainMenu()
    {
        RequestNews();
    }

    void RequestNews()
    {
        HasNews = false;
        ShouldSeeNews = false;

        // With no connection, no request is made, and both flags stay false.
        if (Application.internetReachability != NetworkReachability.NotReachable)
            StartCoroutine(StartRequest());
    }

    IEnumerator StartRequest()
    {
        // The address is the base URL followed by the license name, an underscore, the language
        // enum name and ".xml"; license L and language X give base + "L_X.xml".
        string newsAddress = kNewsURL + GLicense.currentLicense.m_licenseName + "_" + GLoca.currentLanguage.ToString() + ".xml";
        WWW newsRequest = new WWW(newsAddress);
        // Yields once per frame until the download completes. The coroutine disposes the WWW on
        // both the error path and the success path.
        while (!newsRequest.isDone)
            yield return true;

        // A non-empty error ends the coroutine with HasNews still false.
        if (newsRequest.error != null && newsRequest.error != string.Empty)
        {
            Debug.LogError("Error getting news. " + newsRequest.error);
            newsRequest.Dispose();
            yield break;
        }
            
        HasNews = true;

        // Decided from the response headers before the body is parsed, so ShouldSeeNews is set
        // even when parsing later fails.
        CheckShouldSeeNews(newsRequest);

        m_skipBtnLbl = new LString("Continue");
        m_readBtnLbl = new LString("ReadNews");
        // SaveNewsSeen writes this value back, so the stored ticks come from the same header that
        // CheckShouldSeeNews compares against.
        m_newsTime = ParseNewsTime(newsRequest);

        ParseNews(newsRequest.bytes);

        newsRequest.Dispose();
    }

    /// <summary>
    /// Deserializes with XmlResolver set to null, so external references in the document are not
    /// resolved. On any exception it falls back to a NewsData whose content is an error message.
    /// m_newsDataLoaded is set in both cases.
    /// </summary>
    void ParseNews(byte[] _data)
    {
        try
        {
            XmlSerializer serializer = new XmlSerializer(typeof(NewsData));
            MemoryStream myStream = new MemoryStream(_data);
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.XmlResolver = null;
            XmlReader reader = XmlReader.Create(myStream, settings);
            m_newsData = (NewsData)serializer.Deserialize(reader);
        }
        catch
        {
            m_newsData = new NewsData();
            m_newsData.content = "Error Parsing the news! Sorry.";
        }
		
        m_newsDataLoaded = true;
    }

    void DisplayNews()
    {
        if (!ShouldSeeNews)
        {
            OnReadNews();
            return;
        }
    }

    /// <summary>
    /// For a non-paid license, news is shown whenever Random.value exceeds 0.3, about 70% of calls,
    /// whatever the seen date. Otherwise news is shown only when the stored ticks are older than
    /// the header time; the default "0" on a first run is older than any real date, so it gives
    /// true.
    /// </summary>
    void CheckShouldSeeNews(WWW _www)
    {
        DateTime newsTime = ParseNewsTime(_www);

        long lastSeenNewsTime = Convert.ToInt64(PlayerPrefs.GetString(kOptLastNewsSeen, "0"));

        // for free version only
        if (!GLicense.paidLicense && UnityEngine.Random.value > 0.3f)
        {
            Debug.Log("bad luck, please see the news.");
            ShouldSeeNews = true;
            return;
        }

        ShouldSeeNews = lastSeenNewsTime < newsTime.Ticks;
    }

    void SaveNewsSeen(WWW _www)
    {
        PlayerPrefs.SetString(kOptLastNewsSeen, m_newsTime.Ticks.ToString());
    }

    /// <summary>
    /// Opens the link only when the parsed news has a non-empty link; m_newsData must already be
    /// loaded.
    /// </summary>
    void OnMoreClicked()
    {
        if (m_newsData.link != null && m_newsData.link != string.Empty)
        {
            Application.OpenURL(m_newsData.GetLink());
        }
    }

    void OnReadNews()
    {
        m_newsSeen = true;
    }

    /// <summary>
    /// Invisible button laid over the icon. A click opens the primary link at once, and the finally
    /// block schedules the fallback even if OpenURL throws.
    /// </summary>
    void DrawSocialButton(Texture2D _texture, string _link, string _altLink, Rect _rect)
    {
        GUI.DrawTexture(_rect, _texture);
        if (GUI.Button(_rect, string.Empty, m_invisibleButtonStyle))
        {
            try
            {
                Application.OpenURL(_link);
            }
            catch (Exception _e)
            {
                Debug.LogError(_e.Message);
            }
            finally
            {
                m_scheduledSocialLink = _altLink;
                m_scheduleStartTime = Time.time;
            }
        }
    }

    void Update()
    {
        // Opens the fallback once the delay has passed, then clears it so it opens only once; a
        // click at 10.0 s opens it on the first frame after 11.5 s.
        if (m_scheduledSocialLink != string.Empty &&
            m_scheduleStartTime + kSocialLinkTimeOut < Time.time)
        {
            Application.OpenURL(m_scheduledSocialLink);
            m_scheduledSocialLink = string.Empty;
        }

        if (GameInput.GetKeyUp(KeyCode.Return) || GameInput.GetKeyUp(KeyCode.Escape))
        {
            OnReadNews();
        }

    }

    void OnApplicationPause()
    {
        // If the application pauses before the delay ends, the pending fallback is dropped; it
        // opens only if the app stays in the foreground.
        m_scheduledSocialLink = string.Empty;
    }

    void OnGUI()
    {
    }


    /// <summary>
    /// Uses the Last-Modified header, parsed with DateTime.Parse, when it is present. Without the
    /// header it returns the current UTC time, which counts as newer than any earlier stored value.
    /// </summary>
    DateTime ParseNewsTime(WWW _www)
    {
        if (_www.responseHeaders.ContainsKey(kLastModifiedKey))
        {
            return DateTime.Parse(_www.responseHeaders[kLastModifiedKey]);
        }

        return System.DateTime.UtcNow;
    }
}
