/*
 * Feeds the percentage cell base with a player's display rating, star level and legend flag. Each
 * protected override forwards Player to a public static method, so the same values can be read for
 * any player without a cell.
 */
using privivan.MatchSupport;

public class SquadPlayerQualityCell : SquadPlayerPercentageCell
{
    protected override float GetPercentage()
    {
        return GetPercentage(Player);
    }

    protected override float GetStarCount()
    {
        return GetStarCount(Player);
    }

    protected override MatchPlayer.PlayerStarLevel GetStarLevel()
    {
        return GetStarLevel(Player);
    }

    protected override bool IsLegend()
    {
        return IsLegend(Player);
    }

    public static float GetPercentage(Player player)
    {
        return player.BasePlayer.calcDisplayRating(player.UserPlayer);
    }

    public static float GetStarCount(Player player)
    {
        return 0;
    }

    public static MatchPlayer.PlayerStarLevel GetStarLevel(Player player)
    {
        return player.BasePlayer.calcPlayerStarLevel(player.UserPlayer);
    }

    public static bool IsLegend(Player player)
    {
        // Any positive isLegend counts as a legend.
        return player.BasePlayer.isLegend > 0;
    }
}
