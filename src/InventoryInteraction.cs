// The game's own inventory-item interaction, written from its caller (InventoryMenu). One per item, under
// InventoryMenu's m_Interactions object: the item's id and name, and its verb overrides (VerbOverrideBase components
// on the same object), of which the first valid one runs when the item is used in the inventory.
using UnityEngine;

public class InventoryInteraction : MonoBehaviour
{
	public eInventoryItem m_ItemID;
	public string m_ItemName = string.Empty;

	public void StartInventoryInteraction()
	{
		GameManager.GetInstance().DoVerbOverrideBase( gameObject );
	}
}
