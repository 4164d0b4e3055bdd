// Stand-in for the GameCenter plugin's GameCenterPlayer: a player the service reports (only logged by the game).
public class GameCenterPlayer
{
	public string playerId;
	public string alias;

	public override string ToString()
	{
		return "GameCenterPlayer " + playerId + " (" + alias + ")";
	}
}
