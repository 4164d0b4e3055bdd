// The game's own places for Fawn, kept as an int in eGameVariable.FawnLocation (GameManager.LoadScene compares it
// with CageGuy). The first member is where she starts.
public enum eFawnLocation
{
	AtTable,
	CageGuy
}
