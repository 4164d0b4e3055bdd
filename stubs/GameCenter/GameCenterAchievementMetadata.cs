// Stand-in for the GameCenter plugin's GameCenterAchievementMetadata: an achievement's description (only logged by the game).
public class GameCenterAchievementMetadata
{
	public string identifier;
	public string title;

	public override string ToString()
	{
		return "GameCenterAchievementMetadata " + identifier + " (" + title + ")";
	}
}
