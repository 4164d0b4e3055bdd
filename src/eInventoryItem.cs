// The game's own inventory item ids and item states, written from their callers (InventoryManager, InventoryMenu,
// GameManager's save and load). The items are things the scripts name: money, a condom, perfume and the bar's drinks.

// InventoryManager holds one item per member except None, in this order, so (int)itemID indexes its list.
// None stays last.
public enum eInventoryItem
{
	Money,
	Champagne,
	Condom,
	Wine,
	Whiskey,
	Perfume,
	Vodka,
	Beer,
	None
}

public enum eInventoryItemState
{
	NotHeld,
	InInventory
}
