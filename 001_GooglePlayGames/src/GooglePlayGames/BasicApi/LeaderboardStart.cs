/*
 * Where leaderboard listings begin: TopScores is 1, PlayerCentered is 2.
 */
namespace GooglePlayGames.BasicApi {

    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2
    }
}
