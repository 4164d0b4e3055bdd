using UnityEngine;


/// <summary>
/// Singleton inventory panel that lays out carried items five per row and sends clicks to the
/// item's interaction or to selection.
/// </summary>
public class InventoryMenu : MonoBehaviour {

static InventoryMenu m_Instance = null;

public UIScrollList m_List;
public GameObject	m_ListRowPrefab;
public GameObject	m_ListButtonPrefab;

UIBistateInteractivePanel m_InventoryPanel;
public GameObject m_Interactions;
InventoryInteraction[] m_InteractionArray;

public GameObject m_MakePerfume;
public GameObject m_AnyNPC;
eInventoryItem 				m_OtherItemID;

void Awake()
{
	if (m_Instance == null)
	{
		m_Instance = this;
	}
	else
	{
		Destroy (gameObject);
        Debug.LogWarning("Tried to create another InventoryMenu.");
	}
}

public static InventoryMenu GetInstance()
{
	return m_Instance;
}

// Use this for initialization
void Start()
{
	// begin the Inventory Menu hidden by moving it below the screen
	Vector3 inPos = new Vector3(0.0f, 0.0f, -46);
    Vector3 outPos = new Vector3(0.0f, -30.0f, -46);
    
    gameObject.transform.position = outPos;
		    
	m_InventoryPanel = gameObject.GetComponent<UIBistateInteractivePanel>();

	// in transition
	EZTransition trans = m_InventoryPanel.Transitions.list[0];//"Bring In Forward"
    AnimParams animParams = trans.AddElement(EZAnimation.ANIM_TYPE.POSITION);
    animParams.easing = EZAnimation.EASING_TYPE.Linear;
    animParams.mode = EZAnimation.ANIM_MODE.FromTo;
    animParams.vec = outPos;
    animParams.vec2 = inPos;
    trans.AddTransitionStartDelegate(TransitionStartDelegate);

    // out transition
    trans = m_InventoryPanel.Transitions.list[2];//"Dismiss Forward"
    animParams = trans.AddElement(EZAnimation.ANIM_TYPE.POSITION);
    animParams.easing = EZAnimation.EASING_TYPE.Linear;
    animParams.mode = EZAnimation.ANIM_MODE.FromTo;
    animParams.vec = inPos;
    animParams.vec2 = outPos;
    trans.AddTransitionStartDelegate(TransitionStartDelegate);


    GameManager.GetInstance().SetupButtonTransitions(gameObject);
    GameManager.GetInstance().SetupButtonSFX(gameObject);

	// Built at start; later changes need RefreshInventory to rebuild the rows.
	ShowInventory();

	// Let's set up the interactions
	int numItems = InventoryManager.GetInstance().GetInventoryItemsList().Count;
	// Indexed by the item enum value, so each InventoryInteraction's m_ItemID cast to int must be
	// below the item list count.
	m_InteractionArray = new InventoryInteraction[numItems];
	for( int i = 0; i < numItems; i++)
	{
		m_InteractionArray[i] = null;
	}
	
	foreach (InventoryInteraction item in m_Interactions.GetComponentsInChildren<InventoryInteraction>())
	{
		int index = (int)item.m_ItemID;
		m_InteractionArray[index] = item;
	}
}

 void TransitionStartDelegate(EZTransition transition)
  {
      // when bringing the menu in...
      if (transition.name == "Bring In Forward")
      {
          //... freeze all player actions i.e pause the game
          PlayerController.GetInstance().PauseGame(true);

		  // Opening the inventory forces PickUp so a click selects an item unless another verb is
		  // chosen.
		  PlayerController.GetInstance().SetVerbState(eVerbState.PickUp, false);
      }

      // and when taking the menu out...
      else if (transition.name == "Dismiss Forward")
      {
          //... un-freeze all player actions i.e un-pause the game
          PlayerController.GetInstance().PauseGame(false);
          // Closing restores the verb in use before the inventory took over.
          PlayerController.GetInstance().SetToLastValidVerbState();
      }
  }

public static bool AndroidBackable()
{
	if (m_Instance == null || m_Instance.m_InventoryPanel == null)
		return false;
	return m_Instance.m_InventoryPanel.IsShowing;
}

public static void AndroidBack()
{
	if( m_Instance != null && m_Instance.m_InventoryPanel != null && !m_Instance.m_InventoryPanel.IsTransitioning)
		m_Instance.Hide();
}

public bool IsShowing()
{
	return m_InventoryPanel.IsShowing;
}

void SelectLook()
{
	PlayerController.GetInstance().SetVerbState(eVerbState.Look, false);
}

void SelectDo()
{
	PlayerController.GetInstance().SetVerbState(eVerbState.Do, false);
}

void SelectPickup()
{
	PlayerController.GetInstance().SetVerbState(eVerbState.PickUp, false);
}

void SelectOK()
{
	Hide ();
}

public void Show()
{
	m_InventoryPanel.Reveal();
}

public void Hide()
{
	m_InventoryPanel.Hide();
    PlayerController.GetInstance().SetToLastValidVerbState();
}

void ShowInventory()
{
	// This method is also used to update our UI whenever we
	// add an item to our inventory.
	if (InventoryManager.GetInstance() == null)
		return;

	// NOTE: For laziness sake we're going to loop through every possibility here
	// which means if we play with the game assets, we will get more
	// rows, which is not quite what we want... but it's a prototype :)
	GameObject row = null;
	// A new row is created on every fifth item; for 7 items, row one holds 5 and row two holds 2.
	int maxRowCount = 5;
	int rowCount = 0;
	foreach(InventoryManager.InventoryItem item in InventoryManager.GetInstance().GetInventoryItemsList())
	{
		if (item.itemState == eInventoryItemState.InInventory)
		{
			if (rowCount == 0)
			{
				row = Instantiate(m_ListRowPrefab) as GameObject;
			
			}
			
			GameObject button = Instantiate(m_ListButtonPrefab) as GameObject;
			UIListButton realButton = button.GetComponent<UIListButton>();
			if (item.itemImage != null)
			{
				realButton.renderer.material.mainTexture = item.itemImage;
			}

			// set up the units itemData
			realButton.Data = item;

			realButton.AddValueChangedDelegate(SelectItemInInventory);
			
			// Items sit side by side, offset by button width times their slot in the row.
			Vector3 itemPosition = new Vector3(rowCount * realButton.width, 0.0f, 0.0f);
			row.GetComponent<UIListItemContainer>().MakeChild(button);
			button.transform.localPosition = itemPosition;
			button.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			
			if (rowCount == 0)
			{
				// Add the row only when it is created, so it is not added again for later items.
				m_List.AddItem(row);
			}
			
			// this probably isn't the best solution, but it will
			// at least work and show the rows and buttons no matter
			// how many we have :)
			++rowCount;
			if (rowCount == maxRowCount)
			{
				rowCount = 0;
			}
		}
	}

    GameManager.GetInstance().SetupButtonTransitions(m_List.gameObject);
    GameManager.GetInstance().SetupButtonSFX(m_List.gameObject);
}

public void RefreshInventory()
{
	// Clear first, since ShowInventory only adds rows.
	m_List.ClearList(true);
	ShowInventory();
}

public eInventoryItem GetOtherItemID()
{
	return m_OtherItemID;
}

void SelectItemInInventory(IUIObject item)
{
	// set up the units itemData
    InventoryManager.InventoryItem inventoryItem = ((IEZDragDrop)item).Data as InventoryManager.InventoryItem;

	if (InventoryManager.GetInstance().GetSelectedItem() != null)
	{
		// Captured before the new click is handled, so combination logic can see which item was
		// already held.
		m_OtherItemID = InventoryManager.GetInstance().GetSelectedItem().itemID;
	}
	else
	{
		m_OtherItemID = eInventoryItem.None;
	}

	eVerbState currentVerb = PlayerController.GetInstance().GetVerbState();
	switch(currentVerb)
	{
	case eVerbState.Look:
	case eVerbState.Do:
    case eVerbState.InventoryItem:
		DoInventoryInteraction(inventoryItem.itemID);
		break;
	case eVerbState.PickUp:
		// we're combining items or just doing to this one thing
		InventoryManager.GetInstance().SelectItem(inventoryItem);
		break;
	default:
		// nothing to do :)
		break;
	}
}

void DoInventoryInteraction(eInventoryItem itemID)
{
	int index = (int)itemID;
	// Items without an interaction object are ignored on click.
	if (m_InteractionArray[index] != null)
	{
		m_InteractionArray[index].StartInventoryInteraction();
	}
}

public string GetItemName(eInventoryItem itemID) {
	int index = (int)itemID;
	// Unlike DoInventoryInteraction, this does not check for a missing entry, so the item must
	// have an interaction.
	return m_InteractionArray [index].m_ItemName;
}

public void MakePerfume()
{
	GameManager.GetInstance().DoVerbOverrideBase(m_MakePerfume);
}

public bool AnyNPCGeneric()
{
	InteractiveObjects interaction = m_AnyNPC.GetComponent<InteractiveObjects>();
	// Returns false without acting when the generic NPC has no override for using an item.
	if (interaction.HasValidOverride(eVerbState.InventoryItem))
	{
		interaction.StartInteraction(eVerbState.InventoryItem);
		return true;
	}
	return false;
}
}
