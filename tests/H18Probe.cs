using System;
using System.Linq;
using UnityEngine;
using Xunit;
public class H18Probe
{
	[Fact]
	public void Probe()
	{
		var user = Harness.StartInLobby();
		Harness.Do("click /Home/ShowMatchTypes");
		Harness.Do("click /MatchTypes/StartRankedMatch");
		Harness.Until(() => MatchMakingRobotDialog.Exists && MatchMakingRobotDialog.Instance.gameObject.activeInHierarchy, 60);
		Harness.Do("click /MatchMakingRobotDialog/Accept");
		Harness.Until(() => SceneNavigation.Instance is PreMatchNavigation && GameObject.Find("/PreMatch/Setup/Ready") != null, 60);
		Harness.Do("click /PreMatch/Setup/Ready");
		Harness.Until(() => SceneNavigation.Instance is MatchNavigation, 60);
		EngineHost.Run(10);
		Harness.Do("click /MatchChat/Emoji/EmojiButton(Clone)#2");
		Harness.Do("click /MatchInterest/STATS");
		GameServer.Battle b; lock (GameServer.Battles.All) b = GameServer.Battles.All.Values.Last(x => x.Users.Any(u => u.id == user.id));
		int side = b.Side(user.id);
		EngineHost.Run(5);
		Console.WriteLine("server chat " + b.Chat[side] + " action " + b.Action[side]);
		b.Chat[1 - side] = "THUMBS_UP"; b.Action[1 - side] = "PITCH";
		EngineHost.Run(5);
		Console.WriteLine("=== MATCH\n" + Harness.Screen);
		Harness.Until(() => SceneNavigation.Instance is PostMatchNavigation && ((PostMatchNavigation)SceneNavigation.Instance).OutcomeSafe, 1500);
		EngineHost.Run(1);
		Console.WriteLine("=== POST\n" + Harness.Screen);
		Console.WriteLine("local " + LocalTeamLoader.Instance.MatchTeamAvailable + " remote " + RemoteTeamLoader.Instance.MatchTeamAvailable + " MG " + MatchGlobals.Exists);
	}
}
