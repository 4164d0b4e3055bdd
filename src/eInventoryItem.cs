// The game's own inventory item ids and item states, written from their callers (InventoryManager, InventoryMenu,
// GameManager's save and load).

// InventoryManager holds one item per member except None, in this order, so (int)itemID indexes its list.
// None stays last.
public enum eInventoryItem
{
	Money,
	DiscoPass,
	Condom,
	Wine,
	Whiskey,
	Perfume,
	Hammer,
	RemoteControl,
	None
}

public enum eInventoryItemState
{
	NotHeld,
	InInventory,
	Used
}
