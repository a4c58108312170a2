using UnityEngine;

public class MainMenu : GameComponent
{
	// Variables
	public Collider m_startBtn, m_exitBtn;
	public Light 	m_exitBtnLight, m_startBtnLight;
	public float	m_startBtnLightIntensity = 3f;
	public float	m_exitBtnLightIntensity = 3f;
	
	/// <summary>
	/// Static and shared with MainMenuCamera: 0 picks the start button, anything else the exit
	/// button.
	/// </summary>
	public static int menuIdx;
	
	// Methods
	void Start ()
	{
	}
	private void OnPauseGame(bool _value)
	{
		IsPaused = _value;
	}

	void Update ()
	{
		if(IsPaused)
			return;
		
		// The chosen light fades in at rate 6, the other fades out more slowly at rate 1.
		if(menuIdx == 0)
		{
			m_startBtnLight.intensity = Mathf.Lerp(m_startBtnLight.intensity, m_startBtnLightIntensity, Time.deltaTime * 6f);
			m_exitBtnLight.intensity = Mathf.Lerp(m_exitBtnLight.intensity, 0f, Time.deltaTime * 1f);
		}
		else
		{
			m_exitBtnLight.intensity = Mathf.Lerp(m_exitBtnLight.intensity, m_exitBtnLightIntensity, Time.deltaTime * 6f);
			m_startBtnLight.intensity = Mathf.Lerp(m_startBtnLight.intensity, 0f, Time.deltaTime * 1f);
		}
		
		// On Ouya only Fire1 is handled and always means start; the raycast and keys below are
		// skipped.
		if(GLicense.currentLicense.m_isOuya)
		{
			if(Input.GetButtonUp("Fire1"))
			{
				DoStartBtnClick();
			}
			return;
		}
		
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(GameInput.mousePosition);
		
		if(Physics.Raycast(
			ray,
			out hit) && hit.collider == m_startBtn &&
			GameInput.GetMouseButtonDown(0))
		{
			DoStartBtnClick();
		}
		
		if(Physics.Raycast(
			ray,
			out hit) && hit.collider == m_exitBtn &&
			GameInput.GetMouseButtonDown(0))
		{
			DoExitBtnClick();
		}
		
		if(GameInput.GetKeyDown(KeyCode.Return))
		{
			if(menuIdx == 0)
			{
				DoStartBtnClick();
			}
			else
			{
				DoExitBtnClick();
			}
		}
		
		if(GameInput.GetKeyUp(KeyCode.Escape))
		{
			Application.Quit();
		}
	}
	
	private void DoStartBtnClick()
	{
		UINewsScreen news = BaseScreen.GetScreen<UINewsScreen>("default");
		// Ignores start while the news screen is still open.
		if(news.NewsVisible)
			return;
		
		// The save game select opens only after the news screen has finished hiding.
		news.Hide(delegate() {//continue with game
			Game.instance.ShowSaveGameSelect();
		});
	}
	
	private void DoExitBtnClick()
	{
		Game.instance.QuitGame();
	}
}
