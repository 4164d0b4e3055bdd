/*
 * Shows a slide-in panel of drink buttons and passes the chosen drink on to a dialogue. Both slide
 * transitions pause or unpause the game and switch the default pointer, and a sound plays on
 * entry. SetDialogue supplies the dialogue object. Each drink handler then stores its name in the
 * DrinkChoiceName game variable, hides the panel and starts that dialogue through GameManager.
 */
using UnityEngine;
using System;

public class LeftyMenu : MonoBehaviour
{
	private static LeftyMenu 	m_Instance;
	
	public AudioSource 		m_SFXTrigger;
	private GameObject 		m_SelectDrinkDialogue;
	
	void Awake()
	{
		if (m_Instance == null)
	        m_Instance = this;
	    else
		{
	        UnityEngine.Object.Destroy(gameObject);
			Debug.LogWarning("Tried to create another LeftyMenu.");
		}
		// This runs for every copy, including a duplicate that is being destroyed.
		FontManager.m_instance.setChildren(gameObject);
	}
	
	public static LeftyMenu GetInstance()
	{
	    return m_Instance;
	}
	
	void Start()
	{
        // The panel is parked 30 units below its shown position; the entrance slide at index 0
        // moves it up, and the exit slide at index 2 moves it back down.
        Vector3 posInit  = new Vector3(0f,0f,-46f);
        Vector3 posEnd = new Vector3(0f,-30f,-46f);
        gameObject.transform.position = posEnd;
        
        UIBistateInteractivePanel l_UIPanel = gameObject.GetComponent<UIBistateInteractivePanel>();
      
      	//Entrance
      	EZTransition l_EZTransition = l_UIPanel.Transitions.list[0];
      	AnimParams l_AnimParams = l_EZTransition.AddElement(EZAnimation.ANIM_TYPE.MOVE_ABSOLUTE);
      	l_AnimParams.easing =  EZAnimation.EASING_TYPE.Linear;
  	  	l_AnimParams.mode  =  EZAnimation.ANIM_MODE.From;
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
	}
	
	void TransitionStartDelegate(EZTransition transition)
	{
	    // Unlike the language menu, this pauses the game and switches the pointer in every scene,
	    // not only in-game.
	    if(transition.name == "Bring In Forward")
	    {
	      PlayerController.GetInstance().PauseGame(true);
	      GameManager.GetInstance().ShowDefaultPointer(true);
	      m_SFXTrigger.Play();
	    }
	    else if(transition.name == "Dismiss Forward")
	    {
	      PlayerController.GetInstance().PauseGame(false);
	      GameManager.GetInstance().ShowDefaultPointer(false);
	    }
	}
	
	public void SetDialogue(GameObject selectDrink)
	{
		m_SelectDrinkDialogue = selectDrink;
	}
	
	private void ARound()
	{
		ShowSelectDrinkDialogue("ARound");
	}
	private void Champagne()
	{
		ShowSelectDrinkDialogue("Champagne");
	}
	private void Wine()
	{
		ShowSelectDrinkDialogue("Wine");
	}
	private void LightBeer()
	{
		ShowSelectDrinkDialogue("LightBeer");
	}
	private void Vodka()
	{
		ShowSelectDrinkDialogue("Vodka");
	}
	private void Beer()
	{
		ShowSelectDrinkDialogue("Beer");
	}
	private void Whiskey()
	{
		ShowSelectDrinkDialogue("Whiskey");
	}
	
	/// <summary>
	/// Closes the panel without recording a drink or starting the dialogue.
	/// </summary>
	private void Nothing()
	{
		gameObject.GetComponent<UIBistateInteractivePanel>().Hide();
	}
	
	private void ShowSelectDrinkDialogue(string drinkName)
	{
		// The variable is written before the panel hides and the dialogue starts. The dialogue
		// passed on is whatever SetDialogue last stored, or null if it was never called.
		GameVariables.GetInstance().UpdateString(eGameVariable.DrinkChoiceName, drinkName);
		
		gameObject.GetComponent<UIBistateInteractivePanel>().Hide();
		
		GameManager.GetInstance().DoVerbOverrideBase(m_SelectDrinkDialogue);
	}
}
