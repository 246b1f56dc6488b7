/*
 * Shows four discipline-related statistics (fouls, yellow cards, red cards and offsides) as
 * StatsItem rows comparing the local and remote teams. The rows are built on the first refresh in
 * which both stat sets exist and updated on every stats change.
 */
using UnityEngine;
using UnityEngine.UI;
using privivan.MatchSupport;

public class MatchTeamMatchStats2 : MonoBehaviour 
{
	const string FoulsName 		= "MATCHSTAT_FOULS";
	const string YellowCardsName 	= "MATCHSTAT_YELLOW_CARDS";
	const string RedCardsName 		= "MATCHSTAT_RED_CARDS";
	const string OffsideName 		= "MATCHSTAT_OFFSIDE";

	public StatsItem StatPrefab;

	StatsItem fouls;
	StatsItem yellowCards;
	StatsItem redCards;
	StatsItem offside;

	void Start()
	{
		MatchGlobals.Instance.OnStatsChanged += Refresh;
		if(MatchGlobals.Instance.TeamsAvailable)
			Refresh();
		else
			MatchGlobals.Instance.OnSetupReceived += Refresh;
	}

	bool InitStatUIs()
	{
		// fouls is created first, so it alone marks whether all four rows already exist.
		if(fouls == null)
		{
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
		// localScale is reset because SetParent keeps world scale by default.
		statsItem.transform.SetParent(transform);
		statsItem.transform.localScale = Vector3.one;
		statsItem.SetName(name);
		return statsItem;
	}

	void Refresh()
	{
		var localStats = LocalTeamLoader.Instance.Team.MatchTeam.teamStats;
		var remoteStats = RemoteTeamLoader.Instance.Team.MatchTeam.teamStats;
		
		// Without both stat sets, nothing is created or updated.
		if(localStats == null)
			return;
		if(remoteStats == null)
			return;

		if(!InitStatUIs())
			return;

		fouls.SetValues(localStats.fouls, remoteStats.fouls);
		yellowCards.SetValues(localStats.yellowCards, remoteStats.yellowCards);
		redCards.SetValues(localStats.redCards, remoteStats.redCards);
		offside.SetValues(localStats.offsides, remoteStats.offsides);
	}
}
