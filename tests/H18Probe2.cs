using System;
using System.Linq;
using GameServer;
using privivan.MatchSupport;
using UnityEngine;
using Xunit;
public class H18Probe2
{
	[Fact]
	public void Pens()
	{
		var user = Harness.StartInLobby();
		var robot = Battles.Robot(user);
		Battle b;
		do
		{
			b = Battles.Create(MatchRules.MatchType.FriendMode, user, robot);
			lock (Battles.All)
				if (!b.Events.matchEventData.Any(l => l.penaltyShootout))
					Battles.All.Remove(b.Ref);
		}
		while (!b.Events.matchEventData.Any(l => l.penaltyShootout));
		RemoteTeamLoader.Instance.SelectTeam(Team.RequestTeamByUserID(robot.id));
		MatchMaking.Instance.ConnectTo(b.Ref, MatchRules.MatchType.FriendMode);
		Harness.Until(() => SceneNavigation.Instance is PreMatchNavigation && GameObject.Find("/PreMatch/Setup/Ready") != null, 60);
		Harness.Do("click /PreMatch/Setup/Ready");
		Harness.Until(() => MatchEvents.Instance.State == MatchEvents.States.Penalities, 900);
		Harness.Until(() => MatchServerConnection.Instance.BattleStatus == privivan.gameLobbyLib.BattleSyncNotice.BATTLE_STATUS.PENALTY_SHOOTOUT_PAUSE, 60);
		EngineHost.Run(1);
		Console.WriteLine("=== PAUSE\n" + Harness.Screen);
		Console.WriteLine("takers " + string.Join(",", LocalTeamLoader.Instance.Team.MatchTeam.teamTactics.penaltyTakers));
		Harness.Do("drag /MatchPenaltyTakers/SelectionTable/RowPrefab(Clone)#1/Draggable /MatchPenaltyTakers/SelectionTable/RowPrefab(Clone)#3/Draggable");
		Console.WriteLine("takers " + string.Join(",", LocalTeamLoader.Instance.Team.MatchTeam.teamTactics.penaltyTakers));
		Harness.Until(() => GameObject.Find("/MatchPenaltyShootout") != null, 60);
		EngineHost.Run(3);
		Console.WriteLine("=== SHOOTOUT\n" + Harness.Screen);
		Console.WriteLine("server takers " + string.Join(",", b.Setup.teams[b.Side(user.id)].teamTactics.penaltyTakers) + " / " + string.Join(",", b.Events.matchEventData.Last().actionEventShootout.homeTakers));
		Harness.Until(() => SceneNavigation.Instance is PostMatchNavigation && ((PostMatchNavigation)SceneNavigation.Instance).OutcomeSafe, 600);
		EngineHost.Run(1);
		Console.WriteLine("=== POST\n" + Harness.Screen);
	}
}
