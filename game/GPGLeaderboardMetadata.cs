/// <summary>
/// Plain data holder for one leaderboard: id, title, icon URL and an order value.
/// </summary>
public class GPGLeaderboardMetadata
{
	public string title;

	public double order;

	public string leaderboardId;

	public string iconUrl;
}
