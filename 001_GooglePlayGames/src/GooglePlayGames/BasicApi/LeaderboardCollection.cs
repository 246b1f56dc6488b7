/*
 * Leaderboard collection choice; values start at one, with Public 1 and Social 2.
 */
namespace GooglePlayGames.BasicApi {

    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2
    }
}
