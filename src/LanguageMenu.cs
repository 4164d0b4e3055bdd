/*
 * Runs a slide-in panel of seven language toggle buttons where the player picks a new language and
 * confirms it in a pop-up. Start fills the button table, adds the slide animations and marks the
 * active language's button "On" and the rest "Off". A toggle handler stores the picked language in
 * currentLanguage and opens the pop-up. RestartGame then applies that language, destroys the
 * GameManager object and quits the application. While the pop-up is open, m_ConfirmationState is
 * not None, which stops the Android back key from closing the panel.
 */
using UnityEngine;
using MelraNo.Localization;
using System;

public class LanguageMenu : MonoBehaviour 
{
	private static LanguageMenu  m_Instance;
	
	//Language buttons
	public UIStateToggleBtn m_English;
	public UIStateToggleBtn m_Polish;
	public UIStateToggleBtn m_French;
	public UIStateToggleBtn m_Spanish;
	public UIStateToggleBtn m_Italian;
	public UIStateToggleBtn m_Russian;
	public UIStateToggleBtn m_German;
	
	public UIButton m_popUp;
	public SpriteText m_question;
	public UIButton m_ok;
	public UIButton m_not;
	
	/// <summary>
	/// Start fills this in the order Polish, French, Spanish, Italian, Russian, German, English.
	/// changeToggleBtn reads every one of the seven slots, so every button field must be assigned.
	/// </summary>
	private UIStateToggleBtn[] m_LangTab = new UIStateToggleBtn[7];
	/// <summary>
	/// The language that has been picked but not yet confirmed; only RestartGame applies it.
	/// </summary>
	LocalizationManager.Language currentLanguage;
	
	[HideInInspector]
	public UIBistateInteractivePanel m_Panel;
	
	private enum eConfirmationState
	{
		None,
		ConfirmLoad,
		ConfirmDelete
	};
	private eConfirmationState m_ConfirmationState = eConfirmationState.None;
	
	
	void Awake()
	{
		// The first instance becomes the shared one; any later copy destroys its own GameObject,
		// and the static field keeps pointing at the first.
		if (m_Instance == null)
	        m_Instance = this;
	    else
		{
	        UnityEngine.Object.Destroy(gameObject);
			Debug.LogWarning("Tried to create another LanguageMenu");
		}
	}
	
	public static LanguageMenu GetInstance()
	{
	    return m_Instance;
	}
	
	void Start()
	{	
		//Array of languages
		m_LangTab[0]=m_Polish;
		m_LangTab[1]=m_French;
		m_LangTab[2]=m_Spanish;
		m_LangTab[3]=m_Italian;
		m_LangTab[4]=m_Russian;
		m_LangTab[5]=m_German;
		m_LangTab[6]=m_English;
		
		m_Panel = gameObject.GetComponent<UIBistateInteractivePanel>();
        Vector3 posInit  = new Vector3(0,0,-46);
        Vector3 posEnd = new Vector3(0,-30,-46);
        gameObject.transform.position = posEnd;
  		
		// Dynamically add a transition delegate for controlling the game state
		UIBistateInteractivePanel l_UIPanel = gameObject.GetComponent<UIBistateInteractivePanel>();
  	
      	//Entrance
      	EZTransition l_EZTransition = l_UIPanel.Transitions.list[0];
      	// posEnd is 30 units below posInit. The panel starts parked there, the entrance slide at
      	// index 0 moves it up to posInit, and the exit slide at index 2 moves it back down.
      	AnimParams l_AnimParams = l_EZTransition.AddElement( EZAnimation.ANIM_TYPE.MOVE_ABSOLUTE );
      	l_AnimParams.easing =  EZAnimation.EASING_TYPE.Linear ;
  	  	l_AnimParams.mode  =  EZAnimation.ANIM_MODE.From ;
  	  	l_AnimParams.vec =  posEnd;
  	  	l_AnimParams.vec2 =  posInit;

      	l_EZTransition.AddTransitionStartDelegate(TransitionStartDelegate);
        
        //Exit
      	l_EZTransition = l_UIPanel.Transitions.list[2];
      	l_AnimParams = l_EZTransition.AddElement(EZAnimation.ANIM_TYPE.MOVE_ABSOLUTE);
      	l_AnimParams.easing =  EZAnimation.EASING_TYPE.Linear;
  	  	l_AnimParams.mode  =  EZAnimation.ANIM_MODE.From;
  	  	l_AnimParams.vec =  posInit;
  	  	l_AnimParams.vec2 =  posEnd;

      	l_EZTransition.AddTransitionStartDelegate(TransitionStartDelegate);
		
		GameManager.GetInstance().SetupButtonTransitions(gameObject);
		GameManager.GetInstance().SetupButtonSFX(gameObject);
		
		// The button table is filled at the top of Start, so changeToggleBtn can read it here.
		setLanguage(LocalizationManager.m_CurrentLanguage);
	}
	
	/// <summary>
	/// Pause and pointer changes happen only in an in-game scene, but every "Dismiss Forward" saves
	/// preferences, in any scene.
	/// </summary>
	void TransitionStartDelegate(EZTransition transition)
	{	
		if (GameManager.GetInstance().IsCurrentSceneInGame())
		{
		    if(transition.name == "Bring In Forward")
		    {
		      PlayerController.GetInstance().PauseGame(true);
		      GameManager.GetInstance().ShowDefaultPointer(true);
		    }
		    else if(transition.name == "Dismiss Forward")
		    {
		      PlayerController.GetInstance().PauseGame(false);
		      GameManager.GetInstance().ShowDefaultPointer(false);
		    }
		}
	    if(transition.name == "Dismiss Forward")
	    {
	    	GameManager.GetInstance().SavePreferences();
	    }
	}
	
	/// <summary>
	/// Every toggle handler follows the same pattern. A button reading "On" records its language as
	/// pending, is set back to "Off" and opens the pop-up, so nothing changes until RestartGame
	/// runs. A button in any other state is forced to "On".
	/// </summary>
	void toggleLanguageEnglish()
	{
		if (m_English.StateName == "On")
		{
			currentLanguage = LocalizationManager.Language.English;
			m_English.SetToggleState("Off");
			showPopUp();
		}
		else
		{
			m_English.SetToggleState("On");
		}
	}
	
	void toggleLanguagePolish()
	{
		if (m_Polish.StateName == "On")
		{
			currentLanguage = LocalizationManager.Language.Polish;
			m_Polish.SetToggleState("Off");
			showPopUp();
		}
		else
		{
			m_Polish.SetToggleState("On");
		}
	}
	
	void toggleLanguageFrench()
	{
		if (m_French.StateName == "On")
		{
			currentLanguage = LocalizationManager.Language.French;
			m_French.SetToggleState("Off");
			showPopUp();
		}
		else
		{
			m_French.SetToggleState("On");
		}
	}
	
	void toggleLanguageSpanish()
	{
		if (m_Spanish.StateName == "On")
		{
			currentLanguage = LocalizationManager.Language.Spanish;
			m_Spanish.SetToggleState("Off");
			showPopUp();
		}
		else
		{
			m_Spanish.SetToggleState("On");
		}
	}
	
	void toggleLanguageRussian()
	{
		if (m_Russian.StateName == "On")
		{
			currentLanguage = LocalizationManager.Language.Russian;
			m_Russian.SetToggleState("Off");
			showPopUp();
		}
		else
		{
			m_Russian.SetToggleState("On");
		}
	}
	
	void toggleLanguageItalian()
	{
		if (m_Italian.StateName == "On")
		{
			currentLanguage = LocalizationManager.Language.Italian;
			m_Italian.SetToggleState("Off");
			showPopUp();
		}
		else
		{
			m_Italian.SetToggleState("On");
		}
	}
	
	void toggleLanguageGerman()
	{
		if (m_German.StateName == "On")
		{
			currentLanguage = LocalizationManager.Language.German;
			m_German.SetToggleState("Off");
			showPopUp();
		}
		else
		{
			m_German.SetToggleState("On");
		}
	}
	
	/// <summary>
	/// Marks the button for lang "On" and every other button "Off". A language that has no case in
	/// the switch leaves all the buttons as they are.
	/// </summary>
	void setLanguage(LocalizationManager.Language lang)
	{
		switch(lang)
		{
			case LocalizationManager.Language.English:
				m_English.SetToggleState("On");
				changeToggleBtn(m_English,"Off");
				break;
			case LocalizationManager.Language.French:
				m_French.SetToggleState("On");
				changeToggleBtn(m_French,"Off");
				break;
			case LocalizationManager.Language.Italian:
				m_Italian.SetToggleState("On");
				changeToggleBtn(m_Italian,"Off");
				break;
			case LocalizationManager.Language.German:
				m_German.SetToggleState("On");
				changeToggleBtn(m_German,"Off");
				break;
			case LocalizationManager.Language.Spanish:
				m_Spanish.SetToggleState("On");
				changeToggleBtn(m_Spanish,"Off");
				break;
			case LocalizationManager.Language.Polish:
				m_Polish.SetToggleState("On");
				changeToggleBtn(m_Polish,"Off");
				break;
			case LocalizationManager.Language.Russian:
				// Patch for Russian problem with other languages
				changeToggleBtn(m_Russian,"Off");
				m_Russian.SetToggleState("On");
				break;
		}
	}
	
	/// <summary>
	/// Buttons are matched by GameObject name rather than by reference, so each button needs a
	/// distinct name. Any button that shares btn's name is skipped as well.
	/// </summary>
	void changeToggleBtn(UIStateToggleBtn btn,string state)
	{
		for (int i=0; i<7; i++)
		{
			if (m_LangTab[i].name != btn.name)
				m_LangTab[i].SetToggleState(state);
		}
	}
	
	private void Resume()
	{
		gameObject.GetComponent<UIBistateInteractivePanel>().Hide();
	}
	
	private void showPopUp()
	{
		// Any state other than None makes AndroidBack ignore the back key until hidePopUp resets
		// it.
		m_ConfirmationState = eConfirmationState.ConfirmLoad;
		
		m_popUp.Hide(false);
		m_ok.Hide(false);
		m_not.Hide(false);
		m_question.Hide(false);
	}
	
	private void hidePopUp()
	{
		m_popUp.Hide(true);
		m_ok.Hide(true);
		m_not.Hide(true);
		m_question.Hide(true);
		m_ConfirmationState = eConfirmationState.None;
	}
	
	private void RestartGame()
	{
		// A pending language other than English also switches on the voiced-subtitles dialogue
		// setting.
		if (currentLanguage != LocalizationManager.Language.English)
		{
			GameManager.GetInstance().SetDialogueToggle(eDialogueToggle.VoicedSubtitles, true);
		}
		// The language is changed before the GameManager object is destroyed and the application
		// quits.
		LocalizationManager.changeLanguage(currentLanguage);
		gameObject.GetComponent<UIBistateInteractivePanel>().Hide();
		hidePopUp();
		Destroy(GameManager.GetInstance().gameObject);
		Application.Quit();
	}
	
	public void Cancel()
	{
		m_Panel.Hide ();
	}
	
	public static bool AndroidBackable()
	{
		if (m_Instance == null || m_Instance.m_Panel == null)	return false;
		Debug.Log("press escape language " + m_Instance.m_Panel.IsShowing);
		return m_Instance.m_Panel.IsShowing;
	}
	
	public static void AndroidBack()
	{
		// The back key closes the panel only when no pop-up is open and the panel is not in the
		// middle of a transition.
		if (m_Instance != null && m_Instance.m_Panel != null && m_Instance.m_ConfirmationState == eConfirmationState.None && !m_Instance.m_Panel.IsTransitioning)
			m_Instance.Cancel ();
	}
}
