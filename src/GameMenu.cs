using UnityEngine;


/// <summary>
/// Singleton pause menu that slides between a hidden and a shown position, pauses play while shown,
/// and runs restart and quit confirmations through the shared confirmation box.
/// </summary>
public class GameMenu : MonoBehaviour {

private enum eConfirmationState { None, ConfirmRestart, ConfirmQuit };

/// <summary>
/// Only the first GameMenu to wake is kept; later ones destroy themselves, so static callers always
/// reach the first.
/// </summary>
static GameMenu m_Instance = null;
	
public UIStateToggleBtn m_google;

[HideInInspector]
public UIBistateInteractivePanel m_Panel;

ConfirmationBox m_ConfirmationBox = null;
bool _achievmentOn = false;

eConfirmationState m_ConfirmationState = eConfirmationState.None;

public GameObject m_blockInput;
private void BlockInput(bool on){
	m_blockInput.SetActive(on);
}

void Awake()
{
    if (m_Instance == null)
    {
        m_Instance = this;
    }
    else
    {
        // Destroy is deferred to the end of the frame, so the font setup below still runs on the
        // duplicate.
        Destroy(gameObject);
        Debug.LogWarning("Tried to create another GameMenu");
    }
    FontManager.m_instance.setChildren(this.gameObject);
}


public static GameMenu GetInstance()
{
    return m_Instance;
}

// Use this for initialization
void Start()
{
    //pause menu start out hidden by moving it down...
    Vector3 inPos = new Vector3(0.0f, 0.0f, -46);
    // Hidden 30 units below the shown position at the same depth; both transitions animate between
    // these two points.
    Vector3 outPos = new Vector3(0.0f, -30.0f, -46);

    m_Panel = gameObject.GetComponent<UIBistateInteractivePanel>();
    gameObject.transform.position = outPos;

    // in transition
    EZTransition trans = m_Panel.Transitions.list[0];//"Bring In Forward"
    // Transition 0 must be "Bring In Forward" and transition 2 "Dismiss Forward", because
    // TransitionStartDelegate matches on those names.
    AnimParams animParams = trans.AddElement(EZAnimation.ANIM_TYPE.POSITION);
    animParams.easing = EZAnimation.EASING_TYPE.Linear;
    animParams.mode = EZAnimation.ANIM_MODE.FromTo;
    animParams.vec = outPos;
    animParams.vec2 = inPos;
    trans.AddTransitionStartDelegate(TransitionStartDelegate);

    // out transition
    trans = m_Panel.Transitions.list[2];//"Dismiss Forward"
    animParams = trans.AddElement(EZAnimation.ANIM_TYPE.POSITION);
    animParams.easing = EZAnimation.EASING_TYPE.Linear;
    animParams.mode = EZAnimation.ANIM_MODE.FromTo;
    animParams.vec = inPos;
    animParams.vec2 = outPos;
    trans.AddTransitionStartDelegate(TransitionStartDelegate);


    GameManager.GetInstance().SetupButtonTransitions(gameObject);
    GameManager.GetInstance().SetupButtonSFX(gameObject);

    m_ConfirmationBox = GameManager.GetInstance().GetConfirmationBox();
	// Subscribed here and removed in OnDestroy, so a destroyed menu never receives sign-in
	// results.
	GooglePlusManager.Instance.OnLogCallBack += onLogCallBackGoogle;
	if (GooglePlusManager.Instance.Authenticated) {
		// Full alpha marks the sign-in button as signed in; onLogCallBackGoogle sets half alpha on
		// failure.
		m_google.color.a = 1;
	} else {
		// A stored flag of 1 retries sign-in silently at start, without the player pressing the
		// button.
		if (GooglePlusManager.Instance.IsLoged == 1) {
			Debug.Log("Game data sign in once again");
			GooglePlusManager.Instance.SingIn();
			
		}
	}

}

/// <summary>
/// Pausing follows the transition start rather than the click, so any reveal or hide path pauses
/// and unpauses consistently.
/// </summary>
void TransitionStartDelegate(EZTransition transition)
{
    // when bringing the menu in...
    if (transition.name == "Bring In Forward")
    {
        //... freeze all player actions i.e pause the game
        PlayerController.GetInstance().PauseGame(true);
        GameManager.GetInstance().ShowDefaultPointer(true);
    }

        // and when taking the menu out...
    else if (transition.name == "Dismiss Forward")
    {
        //... un-freeze all player actions i.e un-pause the game
        PlayerController.GetInstance().PauseGame(false);
        GameManager.GetInstance().ShowDefaultPointer(false);
    }
}

/// <summary>
/// Polls the confirmation box each frame; 0 means no answer yet, 1 is the first button (confirm),
/// anything else declines.
/// </summary>
void Update()
{
    // if the user was asked for restart / load during the game ==> eConfirmationState.ConfirmRestart is set
    if (m_ConfirmationState == eConfirmationState.ConfirmRestart)
    {
        // we query the m_ConfirmationBox to check if she has finished her think box and has a response
        if (m_ConfirmationBox.GetResponse() > 0)
        {
            // a response exist

            // was the response that the user wants to give up (response = 1) on this save file and load a previous one?
            if (m_ConfirmationBox.GetResponse() == 1)
            {
                // ok go go
                Restart();
            }
            else if (TextDisplay.GetInstance() && TextDisplay.GetInstance().audio.time > 0)
            {
                // Declining resumes the chatter audio paused by ConfirmRestart; a paused clip keeps
                // a nonzero time, so a finished one is not played again.
                TextDisplay.GetInstance().audio.Play();
            }
            // done with confirmation, she can go back to sleep
            m_ConfirmationBox.ResetResponse();
            // Reset the box before clearing the state so a stale answer cannot trigger the next
            // confirmation.
            m_ConfirmationState = eConfirmationState.None;
        }
    }
    // if the user has asked to quit during the game  ==> eConfirmationState.ConfirmQuit is set
    else if (m_ConfirmationState == eConfirmationState.ConfirmQuit)
    {
        // we query the box to check if she has finished her think box...
        if (m_ConfirmationBox.GetResponse() > 0)
        {
            // ... and a response exist

            // was the response that the user wants to give up?
            if (m_ConfirmationBox.GetResponse() == 1)
            {
                // ok, get out of here
                Quit();
            }
            // she is skeptical or sees this as unfruitful thinking. Admits she's not the largest burst of light in the universe and sulks ..
            else if (TextDisplay.GetInstance() && TextDisplay.GetInstance().audio.time > 0)
            {
                TextDisplay.GetInstance().audio.Play();
            }
            // done with confirmation, she can go back to sleep
            m_ConfirmationBox.ResetResponse();
            m_ConfirmationState = eConfirmationState.None;
        }
    }
}

void OnDestroy()
{
	GooglePlusManager.Instance.OnLogCallBack -= onLogCallBackGoogle;

}



/// <summary>
/// Unsigned players get a sign-in attempt with input blocked until the callback; signed-in players
/// open the achievements screen once per app resume.
/// </summary>
void Google()
{
    if(m_Instance.m_blockInput.activeSelf){
        return;                 
    }
	if (SocialManager.instance.IsInternetConnected ()) {
		if (!GooglePlusManager.Instance.Authenticated) {
			GooglePlusManager.Instance.SingIn ();
			BlockInput(true);
		}
		else {
				// Set when the achievements screen opens and cleared when the app returns from
				// pause, which that screen causes.
				if(_achievmentOn)return;
				GooglePlusManager.Instance.ShowAchievementsUI ();
				_achievmentOn = true;
		}
	}
}


/// <summary>
/// Leaving the app blocks input; coming back unblocks it and allows the achievements screen to open
/// again.
/// </summary>
void OnApplicationPause(bool pauseStatus) {
        if(!pauseStatus){
                ///pause turned off
                _achievmentOn = false;
                BlockInput(false);
        }else{
                //pause turned on.
                BlockInput(true);
        }
        
}


/// <summary>
/// Releases the input block in both outcomes, so a failed sign-in never leaves the menu locked.
/// </summary>
void onLogCallBackGoogle(bool success){
	if (success) {
		m_google.color.a = 1;
		PlayerPrefs.SetInt("FBConnected", 1);
	} else {
		m_google.color.a = 0.5f;
	}
	BlockInput(false);
}




public static bool isInstance()
{
    if (m_Instance == null || m_Instance.m_Panel == null)
        return false;
    return true;
}

public static bool AndroidBackable()
{
    if (m_Instance == null || m_Instance.m_Panel == null)
        return false;
    return m_Instance.m_Panel.IsShowing;
}


/// <summary>
/// With the menu hidden, Back asks to quit; with it shown, Back closes it only when idle and no
/// confirmation is pending.
/// </summary>
public static void AndroidBack()
{
    // m_Instance is dereferenced before the null checks below, so callers should check
    // AndroidBackable or isInstance first.
    if (!m_Instance.m_Panel.IsShowing)
    {
        m_Instance.ConfirmQuit();
    }
    else if (m_Instance != null && m_Instance.m_Panel != null && !m_Instance.m_Panel.IsTransitioning && m_Instance.m_ConfirmationState == eConfirmationState.None)
    {
        m_Instance.Resume();
    }
}



void Save()
{
    gameObject.GetComponent<UIBistateInteractivePanel>().Hide();
    SaveLoadMenu.GetInstance().gameObject.GetComponent<UIBistateInteractivePanel>().Reveal();
    SaveLoadMenu.GetInstance().ShowForSave();
}


void Load()
{
    gameObject.GetComponent<UIBistateInteractivePanel>().Hide();
    SaveLoadMenu.GetInstance().gameObject.GetComponent<UIBistateInteractivePanel>().Reveal();
    SaveLoadMenu.GetInstance().ShowForLoad();
}


/// <summary>
/// Hide the menu first so the confirmation box is not shown over it.
/// </summary>
void ConfirmRestart()
{
    // still not sure why our transitions do not auto-chain...
    gameObject.GetComponent<UIBistateInteractivePanel>().Hide();
    // the chatter waits while the user decides
    if (TextDisplay.GetInstance())
    {
        TextDisplay.GetInstance().audio.Pause();
    }
	// Ask the user to confirm losing her progress and restarting
    m_ConfirmationBox.SetQuestionText("<stringid:1,27>");
    // Button 1 is the confirming choice; Update treats response 1 as restart.
    m_ConfirmationBox.SetButton1Text("<stringid:1,24>");
    m_ConfirmationBox.SetButton2Text("<stringid:1,25>");
	m_ConfirmationBox.Show(); 
    // indicate that we are waiting for a response from the user
    m_ConfirmationState = eConfirmationState.ConfirmRestart;
}

void Restart()
{
    GameManager.GetInstance().StartNewGame();
}

// nothing special, just a helper function to switch
// back and forth between our various tagged panels
void Options()
{
    gameObject.GetComponent<UIBistateInteractivePanel>().Hide();
    OptionsMenu.GetInstance().gameObject.GetComponent<UIBistateInteractivePanel>().Reveal();
}


public void ConfirmQuit()
{
    // still not sure why our transitions do not auto-chain...
    gameObject.GetComponent<UIBistateInteractivePanel>().Hide();
	// pause the script-chatter momentarily
    if (TextDisplay.GetInstance())
    {
        TextDisplay.GetInstance().audio.Pause();
    }
    // Ask the user to confirm losing her progress and quitting
    m_ConfirmationBox.SetQuestionText("<stringid:1,28>");
    m_ConfirmationBox.SetButton1Text("<stringid:1,24>");
    m_ConfirmationBox.SetButton2Text("<stringid:1,25>");
    m_ConfirmationBox.Show(); 
    // indicate that we are waiting for a response from the user
    m_ConfirmationState = eConfirmationState.ConfirmQuit;
}

/// <summary>
/// Ignored while input is blocked, so a pending sign-in cannot be interrupted by leaving the scene.
/// </summary>
void Quit()
{
    if(m_Instance.m_blockInput.activeSelf){
        return;                 
    }
    // Fade audio before the scene change so the menu scene starts without leftover sound.
    AudioManager.GetInstance().FadeOutAll();
    GameManager.GetInstance().LoadScene("MainMenu");
}

/// <summary>
/// Hiding triggers "Dismiss Forward", which unpauses the game.
/// </summary>
void Resume()
{
    if(m_Instance.m_blockInput.activeSelf){
        return;                 
    }
    gameObject.GetComponent<UIBistateInteractivePanel>().Hide();
}



}
