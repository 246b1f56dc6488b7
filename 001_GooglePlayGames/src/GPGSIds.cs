/// <summary>
/// Holds string constants for five achievements, each keyed by an achievement name and mapped to a
/// fixed identifier string.
/// </summary>
public static class GPGSIds
{
    public const string achievement_clean_sheet = "ACHIEVEMENT_CLEAN_SHEET_ID";
    public const string achievement_invite_friend = "ACHIEVEMENT_INVITE_FRIEND_ID";
    public const string achievement_match_played = "ACHIEVEMENT_MATCH_PLAYED_ID";
    public const string achievement_win_a_match = "ACHIEVEMENT_WIN_A_MATCH_ID";
    public const string achievement_goal_scored = "ACHIEVEMENT_GOAL_SCORED_ID";
}
