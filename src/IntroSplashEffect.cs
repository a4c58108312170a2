/*
 * Draws a splash texture that, after a delay counted from Start, grows from 10 percent to full
 * size around the screen center while fading in. Update builds the GUI matrix and scale, and OnGUI
 * applies them only once scaling has begun.
 */
using UnityEngine;

public class IntroSplashEffect : MonoBehaviour {

	public Texture2D  m_splashImage;

	Matrix4x4 m_guiMatrix;
	float scaleFrag = 0f;
	Vector3 m_guiOffset = Vector3.zero;
	Quaternion m_guiRotation = Quaternion.identity;
	Vector3 m_guiScale = Vector3.one;
	
	float m_startTime = 0;
	
	public float m_timeOffset = 37;
	
	public float m_scaleSpeed = 2;
	
	// Use this for initialization
	void Start () 
	{
		m_startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Time.time > m_timeOffset + m_startTime)
		{
			// Lerp clamps its input, so the scale reaches 1 after 1 / m_scaleSpeed seconds; at a
			// speed of 2, a quarter second in gives 0.55.
			scaleFrag = Mathf.Lerp(0.1f,1f,(Time.time - m_startTime - m_timeOffset) * m_scaleSpeed);
			
			m_guiScale = Vector3.one * scaleFrag;
			
			// Translating by the screen center times (1 - scale) keeps the scaled image centered
			// on the screen.
			m_guiMatrix =
				Matrix4x4.TRS(m_guiOffset + new Vector3(Screen.width/2f,Screen.height/2f,0) * (1-scaleFrag),
				              m_guiRotation,m_guiScale);
			
		}
	}
	
	void OnGUI()
	{
		if(scaleFrag != 0)
		{
			Matrix4x4 original =  GUI.matrix;
			
			GUI.matrix = m_guiMatrix;
			
			GUI.color = new Color(1,1,1,scaleFrag);
			GUI.DrawTexture(GetTextureRect(),m_splashImage);
			
			// Restoring the matrix keeps later GUI drawing unscaled.
			GUI.matrix = original;
		}		
	}
	
	
	Rect GetTextureRect ()
	{
		// Images taller than the screen are shrunk to the screen height minus 50 and centered; an
		// 800-pixel image on a 600-pixel screen uses 550 / 800 = 0.6875.
		if(Screen.height < m_splashImage.height)
		{
			float rt = (float)(Screen.height - 50) / m_splashImage.height;
			return new Rect()
			{
				x = (Screen.width - m_splashImage.width * rt) / 2,
				y = (Screen.height - m_splashImage.height * rt) / 2,
				width = m_splashImage.width * rt,
				height = m_splashImage.height * rt
			};
		}
		
		return new Rect((Screen.width - m_splashImage.width) / 2,
			(Screen.height - m_splashImage.height) / 2,m_splashImage.width,m_splashImage.height);
	}
}
