// Stand-in for the GameCenter plugin's GameCenterAchievement: an achievement's identifier and its progress in percent.
public class GameCenterAchievement
{
	public GameCenterAchievement(string identifier, float percentComplete)
	{
		this.identifier = identifier;
		this.percentComplete = percentComplete;
	}

	public string identifier { get; private set; }
	public float percentComplete { get; private set; }
}
