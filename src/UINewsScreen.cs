/*
 * Shows a news panel fetched over HTTP. Show runs the one-time setup, and RequestNews then starts
 * a coroutine that downloads an XML file chosen by license name and language. The coroutine
 * decides from the Last-Modified header whether the player should see the news, stores that time
 * in PlayerPrefs, deserializes the XML into NewsData and fades the panel in. The continue and
 * toggle buttons switch between the content panel and a small toggle button, and the more button
 * opens the news link. In the main menu, OnGUI also draws a check-in button in the bottom-right
 * corner when a texture for it was obtained.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.Collections;

public class UINewsScreen : BaseScreen 
{
	private const string	kLastModifiedKey	= "LAST-MODIFIED";
	private const string	kOptLastNewsSeen	= "OptLastSeen";
	private const string 	kTitleStyle			= "title";
	private const string	kLinkStyle			= "link";
	private const string 	kContentStyle		= "content";
	private const string 	kButtonStyle		= "button";

	private const string 	kNewsURL			= "http://news.example/news/";

	// news
	bool					m_newsDataLoaded;
	NewsData				m_newsData;

	DateTime				m_newsTime;

	Texture2D				m_heyZapCheckinTexture;

	public dfPanel			mContentPanel;
	public dfButton			mContinueButton;
	public dfButton			mMoreButton;
	public dfLabel			mContentLabel;

	public dfButton			mToggleNewsDisplayButton;

	/// <summary>
	/// True only after a successful download and only while the content panel itself, not just the
	/// toggle button, is shown.
	/// </summary>
	public bool NewsVisible { get { return HasNews && mContentPanel.IsVisible;	} }

	public bool HasNews { get; private set; }
	public bool ShouldSeeNews { get; private set; }

	private void Start()
	{
		// Both start hidden at zero opacity, so ShowControl later fades them in from transparent.
		HideControlImmediately(mMainPanel);
		HideControlImmediately(mToggleNewsDisplayButton);
	}
	
	protected override void Initialize()
	{
		Debug.Log("init");
		mContinueButton.Click 				+= OnContinueClicked;
		// Both buttons toggle the display; which one is on screen depends on whether the content
		// panel is open.
		mToggleNewsDisplayButton.Click 		+= OnContinueClicked;

		mMoreButton.Click					+= OnMoreButtonClicked;

		UIHelpers.Translate(mContinueButton);
		UIHelpers.Translate(mToggleNewsDisplayButton);
		UIHelpers.Translate(mMoreButton);

		// Fills the controls from news parsed by an earlier request; when there is no data yet,
		// nothing changes.
		UpdateDisplay();

		if( !GLicense.currentLicense.m_isOuya )
		{
			m_heyZapCheckinTexture = GHeyZap.GetCheckinButton();
		}
	}

	public override void Hide(System.Action OnDone = null)
	{
		OnHideBegin();

		HideControl(mMainPanel, delegate()
		            {
			OnHideDone();
			
			if(OnDone != null)
			{
				OnDone();
			}
		});
	}

	public override void Show(System.Action OnDone = null)
	{
		OnShowBegin();
		
		if( OnDone != null )
		{
			// The panel only appears once the download finishes, so no completion callback is
			// supported; passing one throws after OnShowBegin has already run.
			throw new Exception("OnDone is not handled in this class!");
		}
		
		RequestNews();
	}

	private void RequestNews()
	{
		// Reset before each request, so a failed or skipped download leaves both flags false; with
		// no network the panel stays hidden.
		HasNews = false;
		ShouldSeeNews = false;

		if( Application.internetReachability != NetworkReachability.NotReachable )
		{
			StartCoroutine(StartRequest());	
		}
	}

	private IEnumerator StartRequest()
	{
		WWW newsRequest = new WWW(kNewsURL + GLicense.currentLicense.m_licenseName + "_" + GLoca.currentLanguage + ".xml");
		// Yields once per frame until the download completes.
		while( !newsRequest.isDone )
		{
			yield return true;
		}

		if( newsRequest.error != null 
	 		&& newsRequest.error != string.Empty )
		{
			Debug.LogError ("Error getting news. " + newsRequest.error);
			newsRequest.Dispose();
			OnShowDone();
			yield break;
		}
		else
		{
			HasNews = true;
		}

		// Has to run before SaveNewsSeen stores m_newsTime, because it compares against the stored
		// value.
		CheckShouldSeeNews(newsRequest);

		// Without a Last-Modified header this falls back to the current UTC time, which counts as
		// newer than any time stored earlier.
		m_newsTime = ParseNewsTime(newsRequest);
		SaveNewsSeen(newsRequest);

		ParseNews(newsRequest.bytes);
		
		newsRequest.Dispose();
		
		
		UpdateDisplay();
		
		BaseScreen.ShowControl(mMainPanel, 
		                       delegate() { 
			                   Debug.Log("UI News Screen.");
			                   OnShowDone(); 
		                   });
	}

	void OnMoreButtonClicked (dfControl control, dfMouseEventArgs mouseEvent)
	{
		if( m_newsData != null
			&& m_newsData.link != null
			&& m_newsData.link != string.Empty )
		{
			Application.OpenURL(m_newsData.GetLink());
		}
	}

	void OnContinueClicked (dfControl control, dfMouseEventArgs mouseEvent)
	{
		ToggleNewsDisplay();
	}

	void UpdateDisplay()
	{
		if( m_newsData != null )
		{
			mMoreButton.Text = m_newsData.GetLinkTitle();
			
			// The more button is hidden when the news has no link title.
			if( mMoreButton.Text.Length == 0 )
			{
				mMoreButton.IsVisible = false;
			}
			else
			{
				mMoreButton.IsVisible = true;
			}

			mContentLabel.Text = m_newsData.content;
		}
	}

	private void ToggleNewsDisplay()
	{
		if( !m_newsDataLoaded )
		{
			Debug.LogError("No News to display");
			return;
		}

		// Clicks are ignored while any screen's fade is running, so a second click cannot start
		// overlapping fades.
		if( TweensRunning )
		{
			return;
		}

		if( mContentPanel.IsVisible )
		{
			// One control fades out fully before the other fades in, so the content panel and the
			// toggle button swap in turn.
			HideControl(mContentPanel, 
						delegate() { 
							ShowControl(mToggleNewsDisplayButton);
						});
		}
		else
		{
			HideControl(mToggleNewsDisplayButton, 
						delegate() { 
							ShowControl(mContentPanel);
						});
		}
	}

	private void Update()
	{
	}

	private void OnGUI()
	{
		if( GState.CurrentGameState != EGameState.MainMenu )
		{
			return;
		}
		
		if( m_heyZapCheckinTexture == null )
		{
			return;
		}

		{
			// Places the button 5 px from the right and bottom edges at the texture's native size.
			if( GUI.Button(new Rect(Screen.width - m_heyZapCheckinTexture.width - 5, Screen.height - m_heyZapCheckinTexture.height - 5, m_heyZapCheckinTexture.width, m_heyZapCheckinTexture.height),
			               m_heyZapCheckinTexture, GUIStyle.none))
			{
				GHeyZap.Checkin();
			}
		}
	}

	private void SaveNewsSeen(WWW _www)
	{
		// Stored as a Ticks string because PlayerPrefs has no long type.
		PlayerPrefs.SetString(kOptLastNewsSeen, m_newsTime.Ticks.ToString());
	}

	private void CheckShouldSeeNews(WWW _www)
	{
		DateTime newsTime = ParseNewsTime(_www);
		// Defaults to 0 ticks when nothing is stored, so on the first run any news counts as
		// unseen.
		long lastTime = Convert.ToInt64(PlayerPrefs.GetString(kOptLastNewsSeen, "0"));

		// Without a paid license, a random value above 0.3 (about 70 percent of checks) forces the
		// news regardless of the stored time.
		if( !GLicense.paidLicense && UnityEngine.Random.value > 0.3f )
		{
			Debug.Log("bad luck, please see the news.");
			ShouldSeeNews = true;
			return;
		}

		// Otherwise only news strictly newer than the stored time counts; equal ticks mean it was
		// already seen.
		ShouldSeeNews = lastTime < newsTime.Ticks;
	}

	private void ParseNews(byte[] _data)
	{
		try
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(NewsData));
			MemoryStream stream = new MemoryStream( _data );

			XmlReaderSettings settings = new XmlReaderSettings();
			// With no resolver, external entities and DTDs referenced by the XML are not fetched.
			settings.XmlResolver = null;
			XmlReader reader = XmlReader.Create(stream, settings);
			
			m_newsData = (NewsData)xmlSerializer.Deserialize(reader);
		}
		catch
		{
			// Any parse failure becomes a placeholder with an error message, and m_newsDataLoaded
			// is set in both cases so the toggle still works.
			m_newsData = new NewsData();
			m_newsData.content = "Error Parsing the news! Sorry.";
		}

		m_newsDataLoaded = true;
	}

	private DateTime ParseNewsTime(WWW _www)
	{
		if( _www.responseHeaders.ContainsKey(kLastModifiedKey) )
		{
			// "Fri, 28 Oct 2011 14:31:54 GMT" -> unfortunately, we lack the relation to the time zone.
			return DateTime.Parse( _www.responseHeaders[kLastModifiedKey] );
		}
		else
		{
			return DateTime.UtcNow;
		}
	}
}
