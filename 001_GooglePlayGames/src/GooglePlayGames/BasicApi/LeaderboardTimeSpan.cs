/*
 * Leaderboard time windows numbered one to three: Daily, Weekly, AllTime.
 */
namespace GooglePlayGames.BasicApi {

    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }
}
