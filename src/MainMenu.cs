/*
 * Drives the title menu: scene buttons, a quit confirmation, and sign-in controls for Google,
 * Facebook and Twitter. Awake subscribes to the social login callbacks and OnDestroy removes them.
 * Start sets up the pointer, the transitions and the confirmation box, then starts or skips Google
 * sign-in. The New, Load, Options, Tutorial, Credits and Quit handlers set _panelStateOn, and
 * later clicks are ignored until it is cleared. The social buttons raise m_blockInput while a
 * sign-in runs, and the matching callback lowers it.
 */
using UnityEngine;
using System;

public class MainMenu : MonoBehaviour {
	
	private enum eConfirmationState
	{
		None,
		ConfirmRestart,
		ConfirmQuit
	};
	
	public UIButton m_NewButton;
	public UIButton m_TutorialButton;
	public GameObject m_QuitButton;
	
	public UIStateToggleBtn m_facebook;
	public UIStateToggleBtn m_twitter;
	public UIStateToggleBtn m_google;
	
	public GameObject m_arrow;
	public GameObject m_blockInput;
	
	/// <summary>
	/// Pulse settings: Mathf.PingPong(Time.time * 0.15, 0.05) climbs from 0 to 0.05 in a third of a
	/// second and falls back over the next third.
	/// </summary>
	private float m_Speed = 0.15f;
	private float m_Scale = 0.05f;
	/// <summary>
	/// Prevents the achievements screen from being opened again and again; it is reset only when
	/// the application resumes.
	/// </summary>
	private bool _achievmentOn = false;
	private	bool	checkB = false;
	private	bool	twitterclick = false;
	
	private ConfirmationBox m_ConfirmationBox;
	private eConfirmationState m_ConfirmationState = eConfirmationState.None;
	
	public static MainMenu 	m_Instance = null;
	
	/// <summary>
	/// The first scene-button click sets this and the other handlers check it. It is cleared
	/// through PanelOn or after the quit box is answered.
	/// </summary>
	private bool _panelStateOn = false;
	public bool PanelOn {set{_panelStateOn = value;}}
	
	public void BlockInput(bool on)
	{
		m_blockInput.SetActive(on);
	}
	
	void Awake()
	{
		if (m_Instance == null)
	        m_Instance = this;
	    else
		{
	        UnityEngine.Object.Destroy(gameObject);
			Debug.LogWarning("Tried to create another MainMenu");
		}
		SocialManager.instance.OnLogCallBack += onLogCallBack;
		GooglePlusManager.Instance.OnLogCallBack += onLogCallBackGoogle;
		
		// While a Google sign-in is still running, the blocker keeps whatever state it already
		// had.
		if (!GooglePlusManager.Instance.Authenticating)
			BlockInput(false);
		
		Debug.Log("Main Menu loading");
		PanelOn = false;
	}
	
	public static MainMenu 	GetInstance()
	{
	    return m_Instance;
	}
	
	public void OnDestroy()
	{
		SocialManager.instance.OnLogCallBack -= onLogCallBack;
		GooglePlusManager.Instance.OnLogCallBack -= onLogCallBackGoogle;
	}
	
	// Use this for initialization
	void Start () 
	{
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		GameManager.GetInstance().HidePointer(false);
		
		GameManager.GetInstance().SetupButtonTransitions(gameObject);
		
		m_ConfirmationBox = GameManager.GetInstance().GetConfirmationBox();
		
		GameManager.GetInstance().SetSceneState(eSceneState.TransitionIn);
		
		checkInternetConnection();
	
		// If the player is already signed in, the icon is brightened. On the very first launch the
		// code signs in once and sets FirstLaunch to 1. A player who was logged in before is
		// signed in again, and otherwise the icon is dimmed to half alpha. The sign-in branches
		// leave input as it is until onLogCallBackGoogle unblocks it.
		if (GooglePlusManager.Instance.Authenticated)
		{
			Debug.Log("Google Authenticated");
			m_google.color.a = 1f;
			BlockInput(false);
		}
		else if (GooglePlusManager.Instance.FirstLaunch == 0)
		{
			Debug.Log("Google First launch");
			GooglePlusManager.Instance.SingIn();
			GooglePlusManager.Instance.FirstLaunch = 1;
		}
		else if (GooglePlusManager.Instance.IsLoged == 1)
		{
			Debug.Log("Google First was logged");
			GooglePlusManager.Instance.SingIn();
		}
		else
		{
			Debug.Log("Google First was not loggged");
			m_google.color.a = 0.5f;
		}
		
        newFacebook.I.Init();
        newTwitter.I.Init();
	}
	
	void OnApplicationPause(bool pauseStatus) {
        // Resuming unblocks both the menu's input and GameManager's input, and lets the
        // achievements screen open again.
        if (!pauseStatus) {
			GameManager.GetInstance().BlockInput(false);
			BlockInput(false);
			_achievmentOn = false;
        } else {
			BlockInput(true);
			GameManager.GetInstance().BlockInput(true);
        }
    }
	
	// Update is called once per frame
	void Update () 
	{
		// GetResponse 0 means no answer yet; 1 is the first button, and any other answer just
		// closes the box and lets the menu buttons take clicks again.
		if (m_ConfirmationState == eConfirmationState.ConfirmQuit && m_ConfirmationBox.GetResponse() > 0)
		{
			if (m_ConfirmationBox.GetResponse() == 1)
				Exit();
			
			m_ConfirmationBox.ResetResponse();
			m_ConfirmationState = eConfirmationState.None;
			_panelStateOn = false;
		}
		
		if (m_arrow.activeSelf)
		{
			// The arrow pulses until the newFacebook preference reads 1, and then it is
			// deactivated. Its scale runs from 1 to 1.15 (0.05 × 3).
			if (PlayerPrefs.GetInt("newFacebook") == 0)
			{
				float scale = Mathf.PingPong(Time.time * m_Speed, m_Scale);
				m_arrow.transform.localScale = new Vector3(1f + (scale*3f), 1f + (scale*3f), 1f);
			}
			else
			{
				m_arrow.SetActive(false);
			}
		}
		
		// The tutorial highlight takes priority over the new-game one. A button pulses between
		// scale 1 and 1.05 only while it is in its normal state.
		if (GameManager.GetInstance().HighlightTutorial())
		{
			if (m_TutorialButton.controlState == UIButton.CONTROL_STATE.NORMAL) 
			{
                float l_scale = Mathf.PingPong(Time.time * m_Speed, m_Scale);
                m_TutorialButton.transform.localScale = new Vector3(1f + l_scale, 1f + l_scale, 1f);
            }
		}
		else if (GameManager.GetInstance().HighlightNewGame())
		{
			if (m_NewButton.controlState == UIButton.CONTROL_STATE.NORMAL) 
			{
                float l_scale = Mathf.PingPong(Time.time * m_Speed, m_Scale);
                m_NewButton.transform.localScale = new Vector3(1f + l_scale, 1f + l_scale, 1f);
            }
		}
	}
	
	
	
	public void ConfirmQuit()
	{
		m_ConfirmationBox.SetQuestionText("<stringid:1,39>");
		m_ConfirmationBox.SetButton1Text("<stringid:1,24>");
		m_ConfirmationBox.SetButton2Text("<stringid:1,25>");
		
		// Button 1 confirms the quit; Update polls for the answer while the state is ConfirmQuit.
		m_ConfirmationBox.Show();
		
		m_ConfirmationState = eConfirmationState.ConfirmQuit;
	}
	
	public static bool AndroidBackable()
	{
		if (m_Instance == null)	return false;
		return m_Instance.gameObject.activeInHierarchy;
	}
	
	public static void AndroidBack()
	{
		// Unlike Quit, the back key does not check _panelStateOn; it checks only the input
		// blocker.
		if (m_Instance != null && !m_Instance.m_blockInput.activeSelf)
			m_Instance.ConfirmQuit();
	}
	
	private void New()
	{
		if (_panelStateOn)	return;
		_panelStateOn = true;
		
		Debug.Log("Click New Game");
		GameManager.GetInstance().BlockInput(true);
		
		GameManager.GetInstance().DisableHighlightNewGame();
		GameManager.GetInstance().LoadScene("AgeVerification");
	}
	
	private void Load()
	{
		if (_panelStateOn)	return;
		_panelStateOn = true;
		
		Debug.Log("Click Load");
		// Load and Options reveal their panels without blocking GameManager input.
		SaveLoadMenu.GetInstance().gameObject.GetComponent<UIBistateInteractivePanel>().Reveal();
		SaveLoadMenu.GetInstance().ShowForLoad();
	}
	
	private void Options()
	{
		if (_panelStateOn)	return;
		_panelStateOn = true;
		
		Debug.Log("Click Options");
		OptionsMenu.GetInstance().gameObject.GetComponent<UIBistateInteractivePanel>().Reveal();
	}
	
	private void Tutorial()
	{
		if (_panelStateOn)	return;
		_panelStateOn = true;
		
		Debug.Log("Click Tutorial");
		GameManager.GetInstance().LoadScene("Tutorial");
		GameManager.GetInstance().BlockInput(true);
	}
	
	private void Credits()
	{
		if (_panelStateOn)	return;
		_panelStateOn = true;
		
		Debug.Log("Click Credits");
		GameManager.GetInstance().LoadScene("Credits");
		GameManager.GetInstance().BlockInput(true);
	}
	
	private void Quit()
	{
		if (_panelStateOn)	return;
		// A click while input is blocked is ignored and leaves the menu buttons working.
		if (m_Instance.m_blockInput.activeSelf)	return;
		_panelStateOn = true;
		
		Debug.Log("Click Quit");
		
		ConfirmQuit();
	}
	
	private void Exit()
	{
		Application.Quit();
	}
	
	 private void Languages()
	{
		LanguageMenu.GetInstance().gameObject.GetComponent<UIBistateInteractivePanel>().Reveal();
	}
	
	private void Google()
	{
		Debug.Log("Click Google");
		// The social buttons do nothing while the blocker is up or when there is no internet
		// connection.
		if (m_Instance.m_blockInput.activeSelf)	return;
		
		// If the player is not signed in, this starts sign-in and blocks input until
		// onLogCallBackGoogle runs. If signed in, it opens achievements once per resume.
		if (SocialManager.instance.IsInternetConnected())
		{
			if (!GooglePlusManager.Instance.Authenticated)
			{
				GooglePlusManager.Instance.SingIn();
				BlockInput(true);
			}
			else
			{
				if (_achievmentOn)	return;
				GooglePlusManager.Instance.ShowAchievementsUI();
				_achievmentOn = true;
			}
		}
	}
	
	private void Facebook()
	{
		Debug.Log("Click Facebook");
		if (m_Instance.m_blockInput.activeSelf)	return;
		
		if (SocialManager.instance.IsInternetConnected())
		{
			// Signing in blocks input until onLogCallBack answers; signing out hides the checkbox
			// at once.
			if (!newFacebook.I.isAuthenticated)
			{
				BlockInput(true);
				newFacebook.I.Authenticate();
			}
			else
			{
				newFacebook.I.Logout();
				m_facebook.checkbox.gameObject.SetActive(false);
			}
		}
	}
	
	private void Twitter()
	{
		Debug.Log("Click Twitter");
		if (m_Instance.m_blockInput.activeSelf)	return;
		
		if (SocialManager.instance.IsInternetConnected())
		{
			if (!newTwitter.I.isAuthenticated)
			{
				BlockInput(true);
				newTwitter.I.Authenticate();
			}
			else
			{
				m_twitter.checkbox.gameObject.SetActive(false);
				newTwitter.I.LogOut();
			}
		}
	}
	
	/// <summary>
	/// Either result unblocks input; only a success records the google preference and brightens the
	/// icon.
	/// </summary>
	private void onLogCallBackGoogle(bool success)
	{
		if (success)
		{
			m_google.color.a = 1f;
			Debug.Log("google log callback sucess");
			PlayerPrefs.SetInt("google", 1);
			BlockInput(false);
		}
		else
		{
			Debug.Log("google log callback failed");
			m_google.color.a = 0.5f;
			BlockInput(false);
		}
	}
	
	//p - 0 - facebook, 1 - twitter
	public void onLogCallBack(int p, bool t)
	{
		switch(p)
		{
		case 0:
		{
			if (t == true)
			{
				m_facebook.checkbox.gameObject.SetActive(true);
				PlayerPrefs.SetInt("newFacebook", 1);
				Debug.Log("WWW "+ p.ToString());
			}
			else
			{
				m_facebook.checkbox.gameObject.SetActive(false);
				PlayerPrefs.SetInt("newFacebook", 0);
				Debug.Log("false WWW "+ p.ToString());
			}
			break;
		}
		case 1:
		{
			if (t == true)
			{
				m_twitter.checkbox.gameObject.SetActive(true);
				PlayerPrefs.SetInt("newTwitter", 1);
				Debug.Log("WWW "+ p.ToString());
			}
			else
			{
				m_twitter.checkbox.gameObject.SetActive(false);
				Debug.Log("false WWW "+ p.ToString());
			}
			break;
		}
		}
		BlockInput(false);
	}
	
	private void checkInternetConnection()
	{
		// Both checkboxes start hidden and are shown only for services already authenticated while
		// online. Google's icon is dimmed when offline and otherwise left for Start to set.
		if (!SocialManager.instance.IsInternetConnected())
		{
			m_facebook.checkbox.gameObject.SetActive(false);
			m_twitter.checkbox.gameObject.SetActive(false);
			m_google.color.a = 0.5f;
		}
		else
		{
			m_facebook.checkbox.gameObject.SetActive(false);
			m_twitter.checkbox.gameObject.SetActive(false);
			if (newTwitter.I.isAuthenticated)
				m_twitter.checkbox.gameObject.SetActive(true);
			if (newFacebook.I.isAuthenticated)
				m_facebook.checkbox.gameObject.SetActive(true);
		}
	}
	
	private void GameSceneList()
	{
		GameManager.GetInstance().LoadScene("GameSceneList");
	}
}
