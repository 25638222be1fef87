/*
 * Forces landscape in Awake and switches to auto-rotation on the first Update. After TimeToLife
 * seconds it loads the "Test" scene.
 */
using UnityEngine;

public class CSplashScreen : MonoBehaviour
{
	private float m_fStartTime = 0.0f;
	private bool m_Changed = false;
	private bool bAuto = false;
	
	public float TimeToLife = 2.0f;

	void Awake ()
	{
		Screen.orientation = ScreenOrientation.LandscapeRight;
	}

	// Use this for initialization
	void Start ()
	{
		m_fStartTime = Time.time;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!bAuto) 
		{
			bAuto = true;
			Screen.orientation = ScreenOrientation.AutoRotation;
		}
		if (!m_Changed)
		{
			if (Time.time - m_fStartTime > TimeToLife)
			{
				UnityEngine.SceneManagement.SceneManager.LoadScene("Test");
				// The flag stops LoadScene from being called again on later frames.
				m_Changed = true;
			}
		}
	}

}
