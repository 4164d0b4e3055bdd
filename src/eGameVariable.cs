// The game's own list of game variables, written from its callers; one GameVariables.VariableStatus each.
// Saved games store the names, so the spellings the callers use are kept exactly.
public enum eGameVariable
{
	AchievmentsEarned,
	GameIsBougth,
	CurrentSceneName,
	LastSceneName,
	BouncerSawPass,
	FawnLocation,
	CageGuyPresent,
	InGamePointsEarned,
	InGamePoints,
	TriggerVDDeath,
	DrinkChoiceName
}
