// The game's own verb enum, written from its callers (GameManager, PlayerController, VerbMenu, InventoryMenu).
// Saved games store the name (Enum.Parse), so names must not change.
public enum eVerbState
{
	Walk,
	Look,
	Do,
	Say,
	TasteSmell,
	Zipper,
	InventoryItem,
	PickUp,
	Help
}
