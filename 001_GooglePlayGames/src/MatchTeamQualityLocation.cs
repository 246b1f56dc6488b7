/*
 * Places a MatchTeamQuality prefab through PrefabLocation; the instantiation hook leaves the
 * instance as created.
 */
using UnityEngine;

public class MatchTeamQualityLocation : PrefabLocation<MatchTeamQuality>
{
	public Team.Types Team;

	protected override void OnPrefabInstantiated(MatchTeamQuality instance)
	{
	}
}
