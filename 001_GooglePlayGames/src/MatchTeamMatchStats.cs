/*
 * Builds a list of StatsItem rows, each comparing one local and remote team statistic. The rows
 * are created lazily on the first refresh in which both teams' stats exist, and then updated on
 * every OnStatsChanged.
 */
using UnityEngine;
using UnityEngine.UI;
using privivan.MatchSupport;

public class MatchTeamMatchStats : MonoBehaviour 
{
	const string FoulsName 		= "MATCHSTAT_FOULS";
	const string GoalsName 		= "MATCHSTAT_GOALS";
	const string PossessionName = "MATCHSTAT_POSSESSION";
	const string ShotsOffTargetName = "MATCHSTAT_SHOTS_OFF_TARGET";
	const string ShotsOnTargetName 	= "MATCHSTAT_SHOTS_ON_TARGET";
	const string YellowCardsName 	= "MATCHSTAT_YELLOW_CARDS";
	const string RedCardsName 		= "MATCHSTAT_RED_CARDS";
	const string OffsideName 		= "MATCHSTAT_OFFSIDE";

	public StatsItem StatPrefab;

	StatsItem fouls;
	StatsItem possession;
	StatsItem shotsOnTarget;
	StatsItem shotsOffTarget;
	StatsItem goals;
	StatsItem yellowCards;
	StatsItem redCards;
	StatsItem offside;

	void Start()
	{
		// If teams are not ready yet, the first refresh waits for OnSetupReceived.
		MatchGlobals.Instance.OnStatsChanged += Refresh;
		if(MatchGlobals.Instance.TeamsAvailable)
			Refresh();
		else
			MatchGlobals.Instance.OnSetupReceived += Refresh;
	}

	bool InitStatUIs()
	{
		// possession is the first row created, so its null state marks whether the rows exist. The
		// creation order also sets their child order and therefore the display order. The method
		// always returns true.
		if(possession == null)
		{
			possession = CreateStat(PossessionName);
			shotsOnTarget = CreateStat(ShotsOnTargetName);
			shotsOffTarget = CreateStat(ShotsOffTargetName);
			goals = CreateStat(GoalsName);
			fouls = CreateStat(FoulsName);
			yellowCards = CreateStat(YellowCardsName);
			redCards = CreateStat(RedCardsName);
			offside = CreateStat(OffsideName);
		}

		return true;
	}

	StatsItem CreateStat(string name)
	{
		StatsItem statsItem = GameObject.Instantiate(StatPrefab);
		// Reparenting keeps world scale by default, so localScale is reset to one afterwards.
		statsItem.transform.SetParent(transform);
		statsItem.transform.localScale = Vector3.one;
		statsItem.SetName(name);
		return statsItem;
	}

	void Refresh()
	{
		var localStats = LocalTeamLoader.Instance.Team.MatchTeam.teamStats;
		var remoteStats = RemoteTeamLoader.Instance.Team.MatchTeam.teamStats;
		
		// Returning before InitStatUIs means no rows appear until both stat sets exist.
		if(localStats == null)
			return;
		if(remoteStats == null)
			return;

		if(!InitStatUIs())
			return;
		
		// Each row takes the local value first, then the remote one.
		possession.SetValues(localStats.possession, remoteStats.possession);
		shotsOnTarget.SetValues(localStats.shotsOnTarget, remoteStats.shotsOnTarget);
		shotsOffTarget.SetValues(localStats.shotsOffTarget, remoteStats.shotsOffTarget);
		goals.SetValues(localStats.goals, remoteStats.goals);
		fouls.SetValues(localStats.fouls, remoteStats.fouls);
		yellowCards.SetValues(localStats.yellowCards, remoteStats.yellowCards);
		redCards.SetValues(localStats.redCards, remoteStats.redCards);
		offside.SetValues(localStats.offsides, remoteStats.offsides);
	}
}
