/// <summary>
/// Shows one match statistic of the cell's player, chosen by MatchStat and read from the
/// MatchPlayer's playerStats. The static GetText returns a dash when playerStats is null, so a
/// player with no recorded stats shows "-" rather than zero. It also returns a dash for any value
/// the switch does not handle. Player rating is multiplied by 100 and truncated toward zero, so
/// 0.756 becomes 75. Every other stat is printed as stored.
/// </summary>
public class SquadPlayerMatchStatCell : SquadPlayerTextCell
{
    public enum MatchStats
	{
		assists,
		goals,
        matchFitness,
		playerRating,
		redCards,
		saves,
		shotsOffTarget,
		shotsOnTarget,
		tackles,
		yellowCards,
	}

    public MatchStats MatchStat;

	public override string GetText()
	{
		return GetText(Player, MatchStat);
	}

	public static string GetText(Player player, MatchStats matchStat)
	{
        if(player.MatchPlayer.playerStats == null)
        {
            return "-";
        }

		switch (matchStat)
		{
			case MatchStats.assists:
				return player.MatchPlayer.playerStats.assists.ToString();
			case MatchStats.goals:
				return player.MatchPlayer.playerStats.goals.ToString();
            case MatchStats.matchFitness:
                return player.MatchPlayer.playerStats.matchFitness.ToString();
			case MatchStats.playerRating:
                return ((int)(player.MatchPlayer.playerStats.playerRating * 100)).ToString();
			case MatchStats.redCards:
				return player.MatchPlayer.playerStats.redCards.ToString();
			case MatchStats.saves:
				return player.MatchPlayer.playerStats.saves.ToString();
			case MatchStats.shotsOffTarget:
				return player.MatchPlayer.playerStats.shotsOffTarget.ToString();
			case MatchStats.shotsOnTarget:
				return player.MatchPlayer.playerStats.shotsOnTarget.ToString();
			case MatchStats.tackles:
				return player.MatchPlayer.playerStats.tackles.ToString();
			case MatchStats.yellowCards:
				return player.MatchPlayer.playerStats.yellowCards.ToString();
		}

        return "-";
	}
}
