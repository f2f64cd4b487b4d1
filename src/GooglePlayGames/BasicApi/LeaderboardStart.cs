/*
 * Lists two leaderboard start points: TopScores is 1 and PlayerCentered is 2.
 */
namespace GooglePlayGames.BasicApi
{
	public enum LeaderboardStart
	{
		TopScores = 1,
		PlayerCentered
	}
}
