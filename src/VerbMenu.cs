/*
 * Runs a single drop-down panel of verb buttons. Start places the panel at its hidden position and
 * adds slide animations to its bring-in and dismiss transitions. The start delegate of those
 * transitions pauses or resumes the game and plays a sound. Button handlers set the player's verb
 * state, and SetSelectedVerbIcon shows the matching icon on the custom pointer and on
 * VerbMenuToggle. Update forces the panel closed while input is blocked with time stopped, or
 * while verb overrides are active.
 */
using UnityEngine;

[AddComponentMenu("Scripts/UI/VerbMenu")]

public class VerbMenu : MonoBehaviour
{
	/// <summary>
	/// The first Awake wins; any later VerbMenu destroys its own game object.
	/// </summary>
	private static VerbMenu m_Instance;
	public Texture2D m_DoIcon;
	public Texture2D m_LookIcon;
	public Texture2D m_SayIcon;
	public Texture2D m_TasteSmellIcon;
	public Texture2D m_WalkIcon;
	public Texture2D m_ZipperIcon;
    public Texture2D m_HelpIcon;
    public Texture2D m_PickUpIcon;
    public Texture2D m_ExitIcon;
	public GameObject m_WalkButton;
	public GameObject m_ExitButton;
	public UIButton m_InventoryItemImage;
    public UIButton m_TopTrigger;
    
    public AudioSource m_SFXDrop;
    public AudioSource m_SFXRaise;
	
	/// <summary>
	/// Fetched in Start, so it is null until then; AndroidBackable checks for that.
	/// </summary>
	private UIBistateInteractivePanel m_Panel;

	void Awake()
	{
		if ( m_Instance == null )
		{
			m_Instance = this;
		}
		else
		{
			Destroy( gameObject );
			Debug.LogWarning ( "Tried to create another VerbMenu." );
		}
	}
	
	public static VerbMenu GetInstance()
	{
		return m_Instance;
	}
	
	void Start()
	{
		// The panel slides vertically between these points, at y 9.75 when shown and 13.5 when
		// hidden, and it starts hidden.
		Vector3 show = new Vector3( 0.0f, 9.75f, -45.0f );
		Vector3 hide = new Vector3( 0.0f, 13.5f, -45.0f );
		
		gameObject.transform.position = hide;
		
		m_Panel = ( UIBistateInteractivePanel )gameObject.GetComponent( "UIBistateInteractivePanel" );
		// The first and third entries of the panel's transition list receive the slide in and
		// slide out, and the delegate tells them apart by name. The slide in lasts 0.3 seconds;
		// the slide out waits 0.15 and runs 0.15, also 0.3 in total.
		EZTransition TransitionIn = m_Panel.Transitions.list[0];

		AnimParams Over;
		
		Over = TransitionIn.AddElement( EZAnimation.ANIM_TYPE.Translate );
		Over.duration = 0.3f;
		Over.easing = EZAnimation.EASING_TYPE.ElasticOut;
		Over.mode = EZAnimation.ANIM_MODE.FromTo;
		Over.vec = hide;
		Over.vec2 = show;

		TransitionIn.AddTransitionStartDelegate( TransitionStartDelegate );
		
		EZTransition TransitionOut = m_Panel.Transitions.list[2];
		
		Over = TransitionOut.AddElement( EZAnimation.ANIM_TYPE.Translate );
		Over.duration = 0.15f;
		Over.easing = EZAnimation.EASING_TYPE.BackOut;
		Over.mode = EZAnimation.ANIM_MODE.FromTo;
		Over.vec = show;
		Over.vec2 = hide;
		Over.delay = 0.15f;

		TransitionOut.AddTransitionStartDelegate( TransitionStartDelegate );

		GameManager.GetInstance().SetupButtonTransitions( gameObject );
		GameManager.GetInstance().SetupButtonSFX( gameObject );
		
		SetSelectedVerbIcon( PlayerController.GetInstance().GetVerbState() );

		// Inside a close-up scene the Exit button takes the Walk button's place, matching
		// GetVerbIcon, which gives the exit icon for Walk there.
		if ( CloseUpScene.GetInstance() == null )
		{
			m_ExitButton.SetActive( false );
			m_WalkButton.SetActive( true );
		}
		else
		{
			m_ExitButton.SetActive( true );
			m_WalkButton.SetActive( false );
		}
		
		// On touch input the top trigger fires on a tap; otherwise it fires when the pointer moves
		// over it.
		if ( GameManager.GetInstance().ForTouchInput() )
		{
			m_TopTrigger.whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
		}
		else
        {
            m_TopTrigger.whenToInvoke = POINTER_INFO.INPUT_EVENT.MOVE;
		}
	}
	
	/// <summary>
	/// Pausing at the start of bring-in and resuming at the start of dismiss keeps the game still
	/// while the menu is open.
	/// </summary>
	void TransitionStartDelegate( EZTransition transition )
	{
		if ( transition.name == "Bring In Forward" )
		{
			PlayerController.GetInstance().PauseGame( true );
            m_SFXDrop.Play();
		}
		else if ( transition.name == "Dismiss Forward" )
		{
			PlayerController.GetInstance().PauseGame( false );	
            m_SFXRaise.Play();
		}
	}
	
	void Update()
    {
        // Hide returns without change unless the panel is showing, so these per-frame calls only
        // act on an open panel.
        if (GameManager.GetInstance().IsBlockInputActive() && Time.timeScale == 0.0f)
        {
            Hide();
        }
        else if ( PlayerController.GetInstance().VerbOverridesActiveCount() > 0 )
		{
			Hide ();
		}
    }
	
	/// <summary>
	/// True only while the panel is showing. False before an instance exists or before Start has
	/// fetched the panel.
	/// </summary>
	public static bool AndroidBackable()
	{
		if ( m_Instance == null ||
			 m_Instance.m_Panel == null )
		{
			return false;
		}
		
		return m_Instance.m_Panel.IsShowing;
	}
		
	public static void AndroidBack()
	{
		// Ignored while the panel is mid-transition; otherwise the verb menu closes and the game
		// menu is revealed.
		if ( m_Instance != null && 
			 !m_Instance.m_Panel.IsTransitioning )
		{
			m_Instance.Hide();
			m_Instance.SelectGameMenu();
		}
	}
	
	public void Hide()
	{
		if ( m_Panel.IsShowing )
		{
			// Unpauses the game directly here, as well as closing the panel.
			m_Panel.DismissImmediate();
			PlayerController.GetInstance().PauseGame( false );
		}
	}
	
	public void TogglePanel()
	{
		if ( m_Panel.IsShowing )
		{
			m_Panel.Dismiss();
		}
		else
		{
			// Bringing the panel in is refused while verb overrides are active, the same case in
			// which Update would close it again.
			if ( PlayerController.GetInstance().VerbOverridesActiveCount() == 0 )
			{
				m_Panel.BringIn();
			}
		}
	}
	
	private void SelectWalk()
	{
		PlayerController.GetInstance().SetVerbState( eVerbState.Walk, true );
	}
	
	/// <summary>
	/// The Exit button selects the Walk verb state, which GetVerbIcon shows with the exit icon in
	/// close-up scenes.
	/// </summary>
	private void SelectExit()
	{
		PlayerController.GetInstance().SetVerbState( eVerbState.Walk, true );
	}
	
	private void SelectLook()
	{
		PlayerController.GetInstance().SetVerbState( eVerbState.Look, true );
	}
	
	private void SelectDo()
	{
		PlayerController.GetInstance().SetVerbState( eVerbState.Do, true );
	}
	
	private void SelectSay()
	{
		PlayerController.GetInstance().SetVerbState( eVerbState.Say, true );
	}
	
	private void SelectTasteSmell()
	{
		PlayerController.GetInstance().SetVerbState( eVerbState.TasteSmell, true );
	}
	
	private void SelectZipper()
	{
		PlayerController.GetInstance().SetVerbState( eVerbState.Zipper, true );
	}
	
	/// <summary>
	/// With no item selected this opens the inventory so one can be chosen; otherwise it switches
	/// to the inventory item verb.
	/// </summary>
	private void SelectInventoryQuickSlot()
	{
		if ( InventoryManager.GetInstance().GetSelectedItem() == null )
		{
			InventoryMenu.GetInstance().Show();
		}
		else
		{
			PlayerController.GetInstance().SetVerbState( eVerbState.InventoryItem, true );
		}
	}
	
	private void SelectInventory()
	{
		InventoryMenu.GetInstance().Show();
	}
	
	public void SelectGameMenu()
	{
		GameObject gameMenu = GameMenu.GetInstance().gameObject;
		
		UIBistateInteractivePanel panel = ( UIBistateInteractivePanel )gameMenu.GetComponent( "UIBistateInteractivePanel" );
		panel.Reveal();
	}
	
	/// <summary>
	/// Returns null for verb states with no case here, and for InventoryItem when no item is
	/// selected. SetSelectedVerbIcon then leaves the current icons as they are.
	/// </summary>
	public Texture2D GetVerbIcon( eVerbState verbState )
	{
		Texture2D verbIcon = null;
		
		switch ( verbState )
		{
			case eVerbState.Walk:
			{
				if ( CloseUpScene.GetInstance() == null )
				{
					verbIcon = m_WalkIcon;
				}
				else
				{
					verbIcon = m_ExitIcon;
				}

				break;
			}
			case eVerbState.Look:
			{
				verbIcon = m_LookIcon;
				break;
			}
			case eVerbState.Do:
			{
				verbIcon = m_DoIcon;
				break;
			}
			case eVerbState.Say:
			{
				verbIcon = m_SayIcon;
				break;
			}
			case eVerbState.Zipper:
			{
				verbIcon = m_ZipperIcon;
				break;
			}
			case eVerbState.TasteSmell:
			{
				verbIcon = m_TasteSmellIcon;
				break;
			}
			case eVerbState.InventoryItem:
			{
				if ( InventoryManager.GetInstance().GetSelectedItem() != null )
				{
					verbIcon = InventoryManager.GetInstance().GetSelectedItem().itemImage;
				}
				
				break;
			}
            case eVerbState.PickUp:
                {
                    verbIcon = m_PickUpIcon;
                    break;
                }
            case eVerbState.Help:
                {
                    verbIcon = m_HelpIcon;
                    break;
                }
		}
		
		return verbIcon;
	}
	
	public void SetSelectedVerbIcon( eVerbState verbState )
	{
		Texture2D verbIcon = GetVerbIcon( verbState );
		
		// If the selected item's image can't be set, the verb state falls back to Look.
		if ( verbState == eVerbState.InventoryItem )
		{
			UIButton invItem = InventoryManager.GetInstance().SetSelectedItemImage();
			if ( invItem == null )
			{
				PlayerController.GetInstance().SetVerbState( eVerbState.Look, true );
			}
		}
		
		if ( verbIcon != null )
		{
			if ( CustomPointer.GetInstance() != null )
			{
				CustomPointer.GetInstance().SetPointerIcon( verbIcon );
			}
			if (VerbMenuToggle.GetInstance() != null)
			{
				VerbMenuToggle.GetInstance().SetButtonIcon(verbIcon);
			}
		}
		
		// Both inventory item images, this one and the radial menu's, are hidden when no item is
		// selected.
		if ( InventoryManager.GetInstance().GetSelectedItem() == null )
		{
			m_InventoryItemImage.gameObject.SetActive( false );
			RadialMenu.GetInstance().m_InventoryItemImage.gameObject.SetActive( false );
		}
	}
	
	/// <summary>
	/// Reapplies the icon for the player's current verb state.
	/// </summary>
	public void ResetSelectedVerbIcon()
	{
		SetSelectedVerbIcon( PlayerController.GetInstance().GetVerbState() );
	}
}
