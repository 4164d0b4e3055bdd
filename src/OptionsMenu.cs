// The game's own options panel, written from its callers (MainMenu, GameMenu, GameManager's back-key routing). On
// GameManager's options prefab, with a UIBistateInteractivePanel: its controls set GameManager's preferences (volume
// up/down, music on/off, dialogue mode, auto-advance); the preferences are saved when the panel is dismissed. In a
// game scene the game is paused while it shows, as the other panels do.
using System;
using UnityEngine;

public class OptionsMenu : MonoBehaviour
{
	private static OptionsMenu m_Instance;

	// state 0 "On", state 1 "Off"
	public UIStateToggleBtn m_MusicToggle;
	public UIStateToggleBtn m_AutoAdvToggle;
	// one state per eDialogueToggle member, in enum order (set in Start)
	public UIStateToggleBtn m_DialogueToggle;
	public SpriteText m_VolumeText;

	private const float m_VolumeStep = 0.1f;

	[HideInInspector]
	public UIBistateInteractivePanel m_Panel;

	void Awake()
	{
		if( m_Instance == null )
		{
			m_Instance = this;
		}
		else
		{
			Destroy( gameObject );
			Debug.LogWarning( "Tried to create another OptionsMenu." );
		}

		FontManager.m_instance.setChildren( gameObject );
	}

	public static OptionsMenu GetInstance()
	{
		return m_Instance;
	}

	void Start()
	{
		m_Panel = gameObject.GetComponent<UIBistateInteractivePanel>();

		m_Panel.Transitions.list[0].AddTransitionStartDelegate( TransitionStartDelegate );	// "Bring In Forward"
		m_Panel.Transitions.list[2].AddTransitionStartDelegate( TransitionStartDelegate );	// "Dismiss Forward"

		m_DialogueToggle.stateNames = Enum.GetNames( typeof(eDialogueToggle) );

		GameManager.GetInstance().SetupButtonTransitions( gameObject );
		GameManager.GetInstance().SetupButtonSFX( gameObject );

		ShowSettings();
	}

	void TransitionStartDelegate( EZTransition transition )
	{
		if( transition.name == "Bring In Forward" )
		{
			ShowSettings();
		}

		if( GameManager.GetInstance().IsCurrentSceneInGame() )
		{
			if( transition.name == "Bring In Forward" )
			{
				PlayerController.GetInstance().PauseGame( true );
				GameManager.GetInstance().ShowDefaultPointer( true );
			}
			else if( transition.name == "Dismiss Forward" )
			{
				PlayerController.GetInstance().PauseGame( false );
				GameManager.GetInstance().ShowDefaultPointer( false );
			}
		}

		if( transition.name == "Dismiss Forward" )
		{
			GameManager.GetInstance().SavePreferences();
		}
	}

	// the controls show GameManager's current settings
	private void ShowSettings()
	{
		GameManager gm = GameManager.GetInstance();

		m_MusicToggle.SetToggleState( gm.IsMusicOn() ? 0 : 1 );
		m_AutoAdvToggle.SetToggleState( gm.IsDialogueAutoAdvOn() ? 0 : 1 );
		m_DialogueToggle.SetToggleState( (int)gm.GetDialogueToggle() );
		m_VolumeText.Text = ( (int)Math.Round( gm.GetVolume() * 100f ) ).ToString() + "%";
	}

	private void VolumeUp()
	{
		ChangeVolume( m_VolumeStep );
	}

	private void VolumeDown()
	{
		ChangeVolume( -m_VolumeStep );
	}

	private void ChangeVolume( float step )
	{
		float volume = (float)Math.Round( GameManager.GetInstance().GetVolume() + step, 1 );

		GameManager.GetInstance().SetVolume( Mathf.Clamp( volume, 0f, 1f ) );
		ShowSettings();
	}

	// the toggle buttons have already stepped their state when these run
	private void ToggleMusic()
	{
		GameManager.GetInstance().SetMusicOn( m_MusicToggle.StateNum == 0 );
	}

	private void ToggleAutoAdvance()
	{
		GameManager.GetInstance().SetDialogueAutoAdvOn( m_AutoAdvToggle.StateNum == 0 );
	}

	private void ToggleDialogue()
	{
		GameManager.GetInstance().SetDialogueToggle( (eDialogueToggle)m_DialogueToggle.StateNum );
	}

	public void Back()
	{
		if( MainMenu.m_Instance )
		{
			MainMenu.m_Instance.PanelOn = false;
		}

		m_Panel.Hide();
	}

	public static bool AndroidBackable()
	{
		if( m_Instance == null || m_Instance.m_Panel == null )
		{
			return false;
		}

		return m_Instance.m_Panel.IsShowing;
	}

	public static void AndroidBack()
	{
		if( m_Instance != null && m_Instance.m_Panel != null && !m_Instance.m_Panel.IsTransitioning )
		{
			m_Instance.Back();
		}
	}
}
