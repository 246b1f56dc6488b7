/*
 * Checks the library's rules and JSON form with no engine or server running. It covers JsonFx
 * serialization of a user, of position enums and of an untyped array. It also covers the star
 * level, depth, training and line-up arrangement computed from players whose int fields are all
 * set to one value by reflection.
 */
using System.Collections.Generic;
using System.Linq;
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using Pathfinding.Serialization.JsonFx;
using Xunit;
using static privivan.MatchSupport.Tactics;

/// <summary>The rules of 002/003 that the jobs rest on, and their wire form.</summary>
public class LibraryTests
{
	/// <summary>
	/// Gives the player one position and sets every public int field of BasePlayer except id to the
	/// same number, so a single value stands for the whole attribute line.
	/// </summary>
	static BasePlayer Player(Tactics.PlayerPosition position, int attribute)
	{
		var p = new BasePlayer { position = new List<Tactics.PlayerPosition> { position } };
		foreach (var f in typeof(BasePlayer).GetFields())
			if (f.FieldType == typeof(int) && f.Name != "id") f.SetValue(p, attribute);
		return p;
	}

	[Fact]
	public void EnumsTravelAsNamesAndAreReadFromNamesOrNumbers()
	{
		string json = JsonWriter.Serialize(new User { userName = "a", registrationProgress = 12 });
		Assert.Contains("\"userName\":\"a\"", json);
		Assert.Equal(12, JsonReader.Deserialize<User>(json).registrationProgress);
		Assert.Contains("\"FC\"", JsonWriter.Serialize(new List<Tactics.PlayerPosition> { Tactics.PlayerPosition.FC }));
		Assert.Equal(Tactics.PlayerPosition.DC, JsonReader.Deserialize<Tactics.PlayerPosition[]>("[\"DC\"]")[0]);
		// Reading accepts a number as the enum's underlying value: 2 gives DC, just as the name
		// "DC" does.
		Assert.Equal(Tactics.PlayerPosition.DC, JsonReader.Deserialize<Tactics.PlayerPosition[]>("[2]")[0]);
		Assert.Equal(3, ((object[])JsonReader.Deserialize("[1,\"b\",{}]")).Length);
	}

	[Fact]
	public void StarLevelFollowsTheDisplayRating()
	{
		Assert.Equal(MatchPlayer.PlayerStarLevel.Starter, Player(Tactics.PlayerPosition.FC, 5).calcPlayerStarLevel(new TeamPlayer()));
		Assert.Equal(MatchPlayer.PlayerStarLevel.Platinum, Player(Tactics.PlayerPosition.FC, 20).calcPlayerStarLevel(new TeamPlayer()));
	}

	[Fact]
	public void TrainingPointsAndLevelsDependOnDepth()
	{
		var forward = Player(Tactics.PlayerPosition.FC, 5);
		var scorer = new TeamPlayer { goals = 2, shotsOnTarget = 3, saves = 9 };
		// Traced with attributes of 5: the forward's depth is F, and 2 goals, 3 shots on target
		// and 9 saves give him 13 points, level 1 and a bar at 0.3, while the same stats give a
		// midfielder 0.
		Assert.Equal(PlayerDepth.F, forward.calcPlayerDepth());
		Assert.Equal(13, scorer.calcTrainingPoints(forward));
		Assert.Equal(1, scorer.calcTrainingLevel(forward));
		Assert.Equal(0.3f, scorer.calcTrainingProgressBar(forward), 3);
		Assert.Equal(0, scorer.calcTrainingPoints(Player(Tactics.PlayerPosition.MC, 5)));
		scorer.physicalTrainingLevel = 1;
		Assert.Equal(0, scorer.calcTrainingUpgradePointAvailable(forward));
	}

	[Fact]
	public void TheElevenAreArrangedEachOnTheSlotOfHisPosition()
	{
		// 4-4-2 with the keeper already in goal, 4-2-3-1 and 3-4-3 with nobody placed yet
		foreach (var (formation, keeperPlaced) in new[] { (Formation.f442, true), (Formation.f4231, false), (Formation.f343, false) })
		{
			var team = new MatchTeam();
			team.teamTactics.formation = formation;
			Tactics.PlayerPosition[] positions = team.teamTactics.getPlayerPositionsForFormation(formation);
			// Starter i is given the formation's i-th position and the rest become unused subs
			// cycling through it. Only the 4-4-2 keeper starts at index 0; every other player has
			// -1 until the arrangement places him.
			for (int i = 0; i < team.players.Count; i++)
			{
				MatchPlayer p = team.players[i];
				foreach (var f in typeof(Attributes).GetFields())
					if (f.FieldType == typeof(int) && !f.IsStatic) f.SetValue(p.playerAttributes, 10);
				p.playerStatus = i < positions.Length ? MatchPlayer.PlayerStatus.OnPitch : MatchPlayer.PlayerStatus.UnusedSub;
				p.primaryPositions.Add(positions[i % positions.Length]);
				p.positionIndex = i == 0 && keeperPlaced ? 0 : -1;
			}
			team.arrangeStartingElevenForFormation();
			Assert.All(team.players.Take(positions.Length), p => Assert.Equal(p.primaryPositions[0], p.startingPosition));
			Assert.Equal(positions.Length, team.players.Take(positions.Length).Select(p => p.positionIndex).Distinct().Count());
		}
	}
}
