// Stand-in for the game's server: the base-player catalogue, user teams and team players, the
// draft, tactics saves, player search, transfers, legends and training.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Pathfinding.Serialization.JsonFx;
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using PlayerPosition = privivan.MatchSupport.Tactics.PlayerPosition;
using PlayerDepth = privivan.MatchSupport.Tactics.PlayerDepth;
using PlayerStatus = privivan.MatchSupport.MatchPlayer.PlayerStatus;

namespace GameServer
{
	public static class Teams
	{
		public const int SquadSize = 18, SquadMinimum = 18, RedraftCoins = 20;
		public const int CatalogueVersion = 1;
		public static readonly List<BasePlayer> Catalogue = new List<BasePlayer>();
		public static readonly Dictionary<int, UserTeam> UserTeams = new Dictionary<int, UserTeam>();
		public static readonly Dictionary<int, TeamPlayer> Players = new Dictionary<int, TeamPlayer>();
		public static readonly List<LegendPlayer> Legends = new List<LegendPlayer>();
		static readonly Dictionary<int, HashSet<int>> legendsBought = new Dictionary<int, HashSet<int>>();
		static int nextTeamID = 1, nextTeamPlayerID = 1;

		static readonly (string nation, string iso)[] Nations = { ("England", "GB"), ("Spain", "ES"), ("Italy", "IT"), ("Germany", "DE"), ("France", "FR"), ("Brazil", "BR"), ("Argentina", "AR"), ("Portugal", "PT"), ("Netherlands", "NL"), ("Poland", "PL"), ("Sweden", "SE"), ("Croatia", "HR") };
		static readonly string[] Clubs = { "Northbridge", "Eastport", "Westvale", "Southmere", "Highfield", "Lowton", "Riverside", "Hillcrest", "Oakham", "Stonebury", "Kingsford", "Marlow" };
		static readonly string[] Outfield = { "pace", "stamina", "strength", "heading", "leadership", "ballControl", "jumping", "passing", "finishing", "dribbling", "creativity", "off_the_ball", "technique", "crossing", "free_kick", "gameVision", "shotPower", "tackling", "marking", "workRate", "positioning", "aggression", "fightingSpirit", "longShot", "flair", "teamwork", "agility", "anticipation", "balance", "reflexes", "resistance", "behavior", "compliance", "composure" };
		static readonly string[] Keeping = { "gkRushing_out", "gkAgility", "gkAerial_ability", "gkKicking", "gkHandling", "gkThrowing" };
		static readonly Dictionary<PlayerDepth, string[]> Strengths = new Dictionary<PlayerDepth, string[]>
		{
			{ PlayerDepth.GK, new[] { "reflexes", "anticipation", "composure" } },
			{ PlayerDepth.DEF, new[] { "tackling", "marking", "positioning", "heading", "strength", "jumping" } },
			{ PlayerDepth.DM, new[] { "tackling", "marking", "workRate", "passing", "stamina" } },
			{ PlayerDepth.MID, new[] { "passing", "gameVision", "creativity", "teamwork", "stamina", "crossing" } },
			{ PlayerDepth.AM, new[] { "creativity", "dribbling", "technique", "flair", "passing", "longShot" } },
			{ PlayerDepth.F, new[] { "finishing", "off_the_ball", "shotPower", "dribbling", "pace", "heading" } },
		};
		/// <summary>Positions of the catalogue in proportion: keepers, back line, the middle, the front.</summary>
		static readonly PlayerPosition[] Spread = { PlayerPosition.GK, PlayerPosition.GK, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.DC, PlayerPosition.DL, PlayerPosition.DR, PlayerPosition.DMC, PlayerPosition.DML, PlayerPosition.DMR, PlayerPosition.MC, PlayerPosition.MC, PlayerPosition.ML, PlayerPosition.MR, PlayerPosition.AMC, PlayerPosition.AML, PlayerPosition.AMR, PlayerPosition.FC, PlayerPosition.FC, PlayerPosition.FL, PlayerPosition.FR };

		static void Set(BasePlayer p, string field, int value)
		{
			typeof(BasePlayer).GetField(field).SetValue(p, Math.Max(1, Math.Min(20, value)));
		}

		/// <summary>The catalogue: 420 players over all positions, from a fixed seed.</summary>
		public static void Generate()
		{
			var rng = new Random(1979);
			for (int id = 1; id <= 420; id++)
			{
				PlayerPosition pos = Spread[(id - 1) % Spread.Length];
				// Most players are ordinary; a few are very good; the last twelve are legends.
				bool legend = id > 408;
				double quality = legend ? 0.9 + rng.NextDouble() * 0.1 : Math.Pow(rng.NextDouble(), 1.6) * 0.85 + 0.1;
				string first = Users.FirstNames[rng.Next(Users.FirstNames.Length)], last = Users.LastNames[rng.Next(Users.LastNames.Length)];
				var nation = Nations[rng.Next(Nations.Length)];
				int age = 18 + rng.Next(17);
				var p = new BasePlayer
				{
					id = id, playerID = id, firstName = first, lastName = last, commonName = last,
					position = new List<PlayerPosition> { pos }, nationality = nation.nation, iso2 = nation.iso,
					age = legend ? 30 + rng.Next(6) : age, birthDate = new DateTime(2024 - age, 1 + rng.Next(12), 1 + rng.Next(28)).ToString("yyyy-MM-dd"),
					height = 168 + rng.Next(28), weight = 62 + rng.Next(30), clubName = Clubs[rng.Next(Clubs.Length)],
					personality = (MatchPlayer.PlayerPersonality)rng.Next(Enum.GetValues(typeof(MatchPlayer.PlayerPersonality)).Length),
					teamId = 1 + rng.Next(Clubs.Length), isLegend = legend ? 1 : 0,
				};
				p.clubId = p.teamId;
				PlayerDepth depth = p.calcPlayerDepth();
				double level = 6 + quality * 9.5;
				// A bias between skill and physique gives the draft its Skilled and Physical players.
				int bias = rng.Next(-2, 3);
				foreach (string f in Outfield)
				{
					double v = level + rng.NextDouble() * 4 - 2 + (Strengths[depth].Contains(f) ? 2.5 : 0);
					if (f == "dribbling" || f == "finishing" || f == "passing" || f == "balance" || f == "technique")
						v += bias;
					if (f == "strength" || f == "heading" || f == "jumping" || f == "pace" || f == "aggression")
						v -= bias;
					if (depth == PlayerDepth.GK && !Strengths[depth].Contains(f))
						v -= 4;
					Set(p, f, (int)Math.Round(v));
				}
				foreach (string f in Keeping)
					Set(p, f, (int)Math.Round(depth == PlayerDepth.GK ? level + 1.5 + rng.NextDouble() * 4 - 2 : 2 + rng.Next(4)));
				// Adjacent positions as second choices.
				if (pos == PlayerPosition.DC && rng.Next(3) == 0) p.position.Add(PlayerPosition.DMC);
				if (pos == PlayerPosition.MC && rng.Next(3) == 0) p.position.Add(PlayerPosition.AMC);
				if (pos == PlayerPosition.FC && rng.Next(3) == 0) p.position.Add(PlayerPosition.AMC);
				if ((pos == PlayerPosition.ML || pos == PlayerPosition.MR) && rng.Next(2) == 0) p.position.Add(pos == PlayerPosition.ML ? PlayerPosition.AML : PlayerPosition.AMR);
				float rating = p.calcDisplayRating(null);
				p.quality = (float)Math.Round(rating, 1);
				p.value = (int)(Math.Round(rating * rating * 160 / 1000.0) * 1000);
				p.sellValue = p.value * 6 / 10;
				p.attacking = p.calcAttackingDisplayRating(null);
				p.defensive = p.calcDefendingDisplayRating();
				Catalogue.Add(p);
				if (legend)
					Legends.Add(new LegendPlayer { id = Legends.Count + 1, basePlayerId = id, price = 150 + (int)rating, fullPrice = 200 + (int)rating, fullName = first + " " + last, locked = true });
			}
		}

		public static BasePlayer Base(int basePlayerID)
		{
			if (basePlayerID < 1 || basePlayerID > Catalogue.Count)
				throw new Fail(404, "PLAYER_NOT_FOUND", "No base player " + basePlayerID);
			return Catalogue[basePlayerID - 1];
		}

		public static UserTeam FindTeam(int id)
		{
			UserTeam t;
			if (!UserTeams.TryGetValue(id, out t))
				throw new Fail(404, "TEAM_NOT_FOUND", "No user team " + id);
			return t;
		}

		public static List<TeamPlayer> Squad(int userTeamID)
		{
			return Players.Values.Where(p => p.teamID == userTeamID).OrderBy(p => p.teamPlayerID).ToList();
		}

		public static UserTeam CreateTeam(User owner, string name)
		{
			var t = new UserTeam
			{
				id = nextTeamID++, userID = owner.id, teamName = name, badgeShapeID = "0", badgeDecalID = "0", mainColour = (owner.id % 8).ToString(), secondColour = ((owner.id + 3) % 8).ToString(),
				stripID = 0, stripAwayID = 1, teamTactics = new Tactics(), teamStats = new MatchTeamStatTracker { matchTimelineIncidents = new List<MatchTimelineIncident>() },
			};
			UserTeams[t.id] = t;
			return t;
		}

		public static TeamPlayer AddPlayer(UserTeam team, BasePlayer b)
		{
			var squad = Squad(team.id);
			var tp = new TeamPlayer
			{
				teamPlayerID = nextTeamPlayerID++, basePlayerID = b.playerID, teamID = team.id, value = b.value, currentFitness = 100, positionIndex = -1,
				status = PlayerStatus.UnusedSub, startingPosition = b.position[0], currentPosition = b.position[0], playerInstructions = "",
				squadNumber = Enumerable.Range(1, 99).First(n => !squad.Any(p => p.squadNumber == n)), matchRatingTracker = new float[10],
			};
			Players[tp.teamPlayerID] = tp;
			return tp;
		}

		static float Fit(BasePlayer b, PlayerPosition slot)
		{
			float rating = b.isPlayerGoalkeeper() ? b.calcGKDisplayRating() : b.calcDisplayRating(null);
			return rating * b.getPlayerSuitabilityForPosition(slot);
		}

		/// <summary>Places the best eleven on the formation's slots; the rest go to the bench.</summary>
		public static void Place(UserTeam team)
		{
			var left = Squad(team.id).Where(p => p.status != PlayerStatus.SentOff && p.injuredStatus == 0).ToList();
			foreach (var p in Squad(team.id))
			{
				p.positionIndex = -1;
				p.status = PlayerStatus.UnusedSub;
				p.startingPosition = p.currentPosition = Base(p.basePlayerID).position[0];
			}
			int f = (int)team.teamTactics.formation;
			PlayerPosition[] slots = team.teamTactics.getFormationPositions(f);
			int[] indexes = team.teamTactics.getFormationPositionIndexes(f);
			for (int i = 0; i < slots.Length && left.Count > 0; i++)
			{
				// Keepers only in goal and nowhere else, while there are others to choose.
				var fits = left.Where(p => Base(p.basePlayerID).isPlayerGoalkeeper() == (slots[i] == PlayerPosition.GK)).ToList();
				TeamPlayer best = (fits.Count > 0 ? fits : left).OrderByDescending(p => Fit(Base(p.basePlayerID), slots[i])).First();
				best.positionIndex = indexes[i];
				best.startingPosition = best.currentPosition = slots[i];
				best.status = PlayerStatus.OnPitch;
				left.Remove(best);
			}
			Takers(team);
		}

		/// <summary>Captain and set-piece takers from the eleven on the pitch.</summary>
		public static void Takers(UserTeam team)
		{
			var xi = Squad(team.id).Where(p => p.status == PlayerStatus.OnPitch).ToList();
			Func<Func<BasePlayer, int>, List<int>> best = key => xi.OrderByDescending(p => key(Base(p.basePlayerID))).Take(5).Select(p => p.teamPlayerID).ToList();
			team.teamTactics.penaltyTakers = best(b => b.finishing + b.composure);
			team.teamTactics.freeKickTakers = best(b => b.free_kick);
			team.teamTactics.cornerTakers = best(b => b.crossing);
			team.teamTactics.captainID = best(b => b.leadership).FirstOrDefault();
			Rate(team);
		}

		public static void Rate(UserTeam team)
		{
			var squad = Squad(team.id);
			if (squad.Count == 0)
				return;
			var bases = squad.Select(p => Base(p.basePlayerID)).ToList();
			team.teamAverageRating = team.calcDisplayRating(bases, squad);
			team.teamStarValue = team.calcMatchSquadDisplayRating(bases, squad);
		}

		static DraftedBasePlayer.DraftPlayerType TypeOf(BasePlayer b)
		{
			var focus = b.calcPlayerFocusType(null);
			return focus == MatchPlayer.PlayerFocusType.Skilled ? DraftedBasePlayer.DraftPlayerType.Skilled
				: focus == MatchPlayer.PlayerFocusType.Physical ? DraftedBasePlayer.DraftPlayerType.Physical : DraftedBasePlayer.DraftPlayerType.None;
		}

		/// <summary>A player as drafted for the user's option of type, which names his card; keepers are drafted for none.</summary>
		static DraftedBasePlayer Drafted(BasePlayer b, DraftedBasePlayer.DraftPlayerType option)
		{
			PlayerDepth depth = b.calcPlayerDepth();
			return new DraftedBasePlayer { basePlayerID = b.playerID, playerDepth = depth, draftPlayerType = depth == PlayerDepth.GK ? DraftedBasePlayer.DraftPlayerType.None : option };
		}

		/// <summary>The depths of the draft screen's row for a key position: the key player is shown in that row.</summary>
		static PlayerDepth[] KeyDepths(string key)
		{
			switch (key)
			{
				case "GK": return new[] { PlayerDepth.GK };
				case "DEF": return new[] { PlayerDepth.DEF };
				case "ATT": return new[] { PlayerDepth.F };
				default: return new[] { PlayerDepth.MID, PlayerDepth.DM, PlayerDepth.AM };
			}
		}

		/// <summary>
		/// A squad of 18 by position groups from the ordinary players, leaning to the chosen player
		/// type and focus, with one better key player; the eleven are placed by the formation.
		/// </summary>
		public static List<DraftedBasePlayer> Draft(UserTeam team, string focus, string playerType, string keyPosition, Random rng)
		{
			foreach (var p in Squad(team.id))
				Players.Remove(p.teamPlayerID);
			var wanted = playerType == "Physical" ? DraftedBasePlayer.DraftPlayerType.Physical : DraftedBasePlayer.DraftPlayerType.Skilled;
			var groups = new List<PlayerPosition[]>
			{
				new[] { PlayerPosition.GK }, new[] { PlayerPosition.GK }, new[] { PlayerPosition.DC }, new[] { PlayerPosition.DC }, new[] { PlayerPosition.DC },
				new[] { PlayerPosition.DL }, new[] { PlayerPosition.DR }, new[] { PlayerPosition.DMC, PlayerPosition.DML, PlayerPosition.DMR }, new[] { PlayerPosition.MC },
				new[] { PlayerPosition.MC }, new[] { PlayerPosition.ML }, new[] { PlayerPosition.MR }, new[] { PlayerPosition.AMC, PlayerPosition.AML, PlayerPosition.AMR },
				new[] { PlayerPosition.FC }, new[] { PlayerPosition.FC }, new[] { PlayerPosition.FL, PlayerPosition.FR, PlayerPosition.FC },
				focus == "Defensive" ? new[] { PlayerPosition.DC, PlayerPosition.DMC } : new[] { PlayerPosition.FC, PlayerPosition.AMC },
				new[] { PlayerPosition.MC, PlayerPosition.DMC, PlayerPosition.AMC },
			};
			var chosen = new List<BasePlayer>();
			PlayerDepth[] key = KeyDepths(keyPosition);
			bool keyDone = false;
			foreach (var g in groups)
			{
				var pool = Catalogue.Where(b => b.isLegend == 0 && g.Contains(b.position[0]) && !chosen.Contains(b)).ToList();
				bool isKey = !keyDone && key.Contains(pool[0].calcPlayerDepth());
				var band = pool.Where(b => isKey ? b.quality >= 68 && b.quality < 82 : b.quality >= 45 && b.quality < 66).ToList();
				if (band.Count == 0)
					band = pool;
				var typed = band.Where(b => b.calcPlayerDepth() == PlayerDepth.GK || TypeOf(b) == wanted).ToList();
				var from = typed.Count > 0 ? typed : band;
				chosen.Add(from[rng.Next(from.Count)]);
				keyDone |= isKey;
			}
			foreach (var b in chosen)
				AddPlayer(team, b);
			Place(team);
			return chosen.Select(b => Drafted(b, wanted)).ToList();
		}

		/// <summary>Swaps one team player for a better base player of the chosen depth.</summary>
		static DraftedBasePlayer KeyManRedraft(UserTeam team, int teamPlayerID, string keyPosition, Random rng)
		{
			TeamPlayer tp = FindPlayer(teamPlayerID, team.id);
			BasePlayer old = Base(tp.basePlayerID);
			var owned = Squad(team.id).Select(p => p.basePlayerID).ToList();
			PlayerDepth[] depths = KeyDepths(keyPosition);
			var pool = Catalogue.Where(b => b.isLegend == 0 && depths.Contains(b.calcPlayerDepth()) && !owned.Contains(b.playerID) && b.quality > Math.Max(old.quality, 68)).ToList();
			if (pool.Count == 0)
				throw new Fail(409, "NO_BETTER_PLAYER", "No better player for " + keyPosition);
			BasePlayer b = pool[rng.Next(pool.Count)];
			tp.basePlayerID = b.playerID;
			tp.value = b.value;
			if (tp.status == PlayerStatus.OnPitch)
				Place(team);
			else
				tp.startingPosition = tp.currentPosition = b.position[0];
			Rate(team);
			return Drafted(b, TypeOf(b));
		}

		public static TeamPlayer FindPlayer(int teamPlayerID, int userTeamID)
		{
			TeamPlayer tp;
			if (!Players.TryGetValue(teamPlayerID, out tp) || tp.teamID != userTeamID)
				throw new Fail(404, "TEAM_PLAYER_NOT_FOUND", "No player " + teamPlayerID + " in team " + userTeamID);
			return tp;
		}

		static void Charge(User u, int coins)
		{
			if (u.userCoins < coins)
				throw new Fail(402, "NOT_ENOUGH_COINS", "This needs " + coins + " coins");
			u.userCoins -= coins;
		}

		static object Field(BasePlayer b, string field)
		{
			switch (field)
			{
				case "FULL_NAME": return b.firstName + " " + b.lastName;
				case "PLAYERVALUE": return b.value;
				case "POSITION": return string.Join(" ", b.position);
				case "SIDE": return string.Join(" ", b.position.Select(p => p.ToString().EndsWith("L") ? "LEFT" : p.ToString().EndsWith("R") ? "RIGHT" : "CENTRAL"));
				case "SKILL": return b.calcSkillDisplayRating(null);
				case "PHYSICAL": return b.calcPhysicalDisplayRating(null);
				case "CLUB_NAME": return b.clubName;
				case "BEHAVIOR": return b.behavior;
				// as the client's squad table reads Role, Rating (on the 0-20 scale of its search criteria) and the attributes' average
				case "mostCommonRole": return (int)b.position[0];
				case "rating": return b.calcAverageAttributeRating(null) * MatchSettings.ATTRIBUTE_CAP / MatchSettings.RATING_RANGE;
				case "overall": return b.calcAverageAllAttributes(null);
			}
			string plain = field.Replace("_", "");
			FieldInfo fi = typeof(BasePlayer).GetFields().FirstOrDefault(x => x.Name.Replace("_", "").Equals(plain, StringComparison.OrdinalIgnoreCase));
			if (fi == null)
				throw new Fail(400, "UNKNOWN_FIELD", "Can't search on " + field);
			return fi.GetValue(b);
		}

		/// <summary>The client's value bands (PlayerSearchValueCriteria): under 10K up to 750K and over.</summary>
		static readonly Dictionary<string, (int from, int to)> ValueBands = new Dictionary<string, (int, int)>
		{
			{ "V10K", (0, 10000) }, { "V10K100K", (10000, 100000) }, { "V100K300K", (100000, 300000) }, { "V300K750K", (300000, 750000) }, { "V750K", (750000, int.MaxValue) },
		};

		/// <summary>Filters by criteriaN/valueN/fieldN, orders by orderByAscN/orderByDescN, then pages.</summary>
		static List<BasePlayer> Search(HttpContext c)
		{
			IEnumerable<BasePlayer> found = Catalogue.Where(b => b.isLegend == 0);
			for (int n = 0; c.S("field" + n) != null; n++)
			{
				string field = c.S("field" + n), value = c.S("value" + n) ?? "";
				string criteria = Program.E<PlayerSearch.SEARCH_CRITERIA>(c.S("criteria" + n) ?? "STRING_CONTAINS").ToString();
				found = found.Where(b =>
				{
					object v = Field(b, field);
					// The value and quality pickers send a band's name: a value range, or a star level's label.
					if (field == "PLAYERVALUE" && ValueBands.TryGetValue(value, out var band))
						return b.value >= band.from && b.value < band.to;
					if (field == "QUALITY" && Enum.TryParse(value, true, out MatchPlayer.PlayerStarLevel level))
						return b.calcPlayerStarLevel(null) == level;
					if (criteria == "STRING_CONTAINS")
						return Convert.ToString(v).IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
					// Text is equal to the value as a whole or to one of its words (one of the positions).
					if (v is string && criteria == "EQUAL")
						return ((string)v).Split(' ').Append((string)v).Contains(value, StringComparer.OrdinalIgnoreCase);
					double x = Convert.ToDouble(v), y = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
					switch (criteria)
					{
						case "GREATER_THAN": return x > y;
						case "LESS_THAN": return x < y;
						case "GREATER_THAN_OR_EQUAL": return x >= y;
						case "LESS_THAN_OR_EQUAL": return x <= y;
						default: return x == y;
					}
				});
			}
			IOrderedEnumerable<BasePlayer> ordered = found.OrderBy(b => 0);
			foreach (var q in c.Request.Query.Where(q => q.Key.StartsWith("orderBy")).OrderBy(q => q.Key.Substring(q.Key.Length - 1)))
			{
				string field = q.Value.ToString();
				Func<BasePlayer, object> key = b => Field(b, field);
				ordered = q.Key.StartsWith("orderByDesc") ? ordered.ThenByDescending(key) : ordered.ThenBy(key);
			}
			int size = Math.Max(1, c.I("resultsPerPage", 20));
			return ordered.ThenBy(b => b.id).Skip(c.I("pageNumber", 0) * size).Take(size).ToList();
		}

		static TransferManager.BuyError Buy(UserTeam team, BasePlayer b, bool pay)
		{
			User u = Users.Find(team.userID);
			if (Squad(team.id).Any(p => p.basePlayerID == b.playerID))
				return TransferManager.BuyError.playerAlreadyOwned;
			if (pay && u.clubFunds < b.value)
				return TransferManager.BuyError.noFunds;
			if (pay)
				u.clubFunds -= b.value;
			AddPlayer(team, b);
			Rate(team);
			return TransferManager.BuyError.none;
		}

		/// <summary>Training costs in club funds: a row per star level, a column per training level.</summary>
		static int[][] TrainingCosts = { new[] { 50000, 75000, 100000, 150000, 200000 }, new[] { 75000, 100000, 150000, 200000, 300000 }, new[] { 100000, 150000, 200000, 300000, 400000 }, new[] { 150000, 200000, 300000, 400000, 600000 }, new[] { 200000, 300000, 400000, 600000, 800000 } };

		static TeamPlayer Upgrade(User u, int teamPlayerID, bool physical)
		{
			TeamPlayer tp;
			if (!Players.TryGetValue(teamPlayerID, out tp) || FindTeam(tp.teamID).userID != u.id)
				throw new Fail(404, "TEAM_PLAYER_NOT_FOUND", "No player " + teamPlayerID + " of user " + u.id);
			BasePlayer b = Base(tp.basePlayerID);
			int level = physical ? tp.physicalTrainingLevel : tp.skillTrainingLevel;
			if (level >= 5)
				throw new Fail(409, "MAX_LEVEL", "Training is at its top level");
			if (tp.calcTrainingUpgradePointAvailable(b) <= 0)
				throw new Fail(409, "NO_TRAINING_POINTS", "The player has no training level to spend");
			int cost = TrainingCosts[Math.Min(4, (int)b.calcPlayerStarLevel(tp))][level];
			if (u.clubFunds < cost)
				throw new Fail(402, "NOT_ENOUGH_FUNDS", "The upgrade costs " + cost);
			u.clubFunds -= cost;
			if (physical)
				tp.physicalTrainingLevel++;
			else
				tp.skillTrainingLevel++;
			Rate(FindTeam(tp.teamID));
			return tp;
		}

		public static void Map(WebApplication app)
		{
			Program.Get(app, "client/userTeam/getUserTeamsByUserID", c => Program.Json(UserTeams.Values.Where(t => t.userID == Users.Find(c.I("userID")).id).ToList()));
			Program.Get(app, "client/teamPlayer/getPlayersByUserTeam", c => Program.Json(Squad(FindTeam(c.I("userTeamID")).id)));
			Program.Get(app, "client/basePlayer/getSinglePlayer", c => Program.Json(Base(c.I("basePlayerID"))));
			Program.Get(app, "client/basePlayer/getPlayers", c => Program.Json(c.Request.Query["basePlayerIDs"].Select(s => Base(int.Parse(s))).ToList()));
			Program.Get(app, "client/basePlayer/search", c => Program.Json(Search(c)));
			Program.Get(app, "client/userTeam/teamDraft", c =>
			{
				UserTeam team = FindTeam(c.I("userTeamID"));
				User u = Users.Find(team.userID);
				bool redraft = c.S("isRedraft") == "true";
				if (redraft)
					Charge(u, RedraftCoins);
				return Program.Json(Draft(team, c.S("configFocus"), c.S("configPlayerType"), c.S("configKeyPosition"), Program.Rng));
			});
			Program.Get(app, "client/userTeam/keyManRedraft", c =>
			{
				UserTeam team = FindTeam(c.I("userTeamID"));
				User u = Users.Find(team.userID);
				Charge(u, RedraftCoins);
				return Program.Json(KeyManRedraft(team, c.I("teamPlayerID"), c.S("configKeyPosition"), Program.Rng));
			});
			Program.Get(app, "client/userTeam/updateName", c =>
			{
				UserTeam team = FindTeam(c.I("userTeamID"));
				string name = (c.S("newName") ?? "").Trim();
				if (name.Length == 0)
					throw new Fail(400, "INVALID_NAME", "The team name is empty");
				if (UserTeams.Values.Any(t => t != team && string.Equals(t.teamName, name, StringComparison.OrdinalIgnoreCase)))
					throw new Fail(409, "NAME_TAKEN", "The team name " + name + " is taken");
				team.teamName = name;
				return Program.Json(new Message { success = true, message = name });
			});
			Program.Get(app, "client/userTeam/updateTeamStyle", c =>
			{
				UserTeam team = FindTeam(c.I("userTeamID"));
				team.badgeShapeID = c.S("badgeShapeID") ?? team.badgeShapeID;
				team.badgeDecalID = c.S("badgeDecalID") ?? team.badgeDecalID;
				team.mainColour = c.S("mainColour") ?? team.mainColour;
				team.secondColour = c.S("secondColour") ?? team.secondColour;
				team.stripID = c.I("stripID", team.stripID);
				team.stripAwayID = c.I("stripAwayID", team.stripAwayID);
				return Program.Json(team);
			});
			Program.Post(app, "client/userTeam/teamChangeRequest", (c, body) =>
			{
				string json;
				if (!Program.Form(body, "teamChangeRequest").TryGetValue("teamChangeRequest", out json))
					throw new Fail(400, "MISSING_PARAMETER", "Missing teamChangeRequest");
				var req = JsonReader.Deserialize<TeamChangeRequest>(json);
				UserTeam team = FindTeam(req.userTeamID);
				if (req.teamTactics != null)
					team.teamTactics = req.teamTactics;
				foreach (var pc in req.theTeamPlayers ?? new List<TeamChangeRequest.PlayerChanges>())
				{
					TeamPlayer tp = FindPlayer(pc.teamPlayerID, team.id);
					tp.startingPosition = pc.startingPosition;
					tp.currentPosition = pc.currentPosition;
					tp.playerInstructions = pc.playerInstructions;
					tp.positionIndex = pc.positionIndex;
					tp.status = pc.status;
				}
				Rate(team);
				return Program.Json(new Message { success = true });
			});
			Program.Get(app, "client/transfers/buyPlayer", c => Program.Json(Buy(FindTeam(c.I("userTeamID")), Base(c.I("basePlayerID")), true)));
			Program.Get(app, "client/transfers/sellPlayer", c =>
			{
				UserTeam team = FindTeam(c.I("userTeamID"));
				TeamPlayer tp;
				if (!Players.TryGetValue(c.I("teamPlayerID"), out tp) || tp.teamID != team.id)
					return Program.Json(TransferManager.BuyError.invalidPlayer);
				// A squad can't go below its minimum.
				if (Squad(team.id).Count <= SquadMinimum)
					return Program.Json(TransferManager.BuyError.invalidTeam);
				Players.Remove(tp.teamPlayerID);
				Users.Find(team.userID).clubFunds += Base(tp.basePlayerID).sellValue;
				if (tp.status == PlayerStatus.OnPitch)
					Place(team);
				Rate(team);
				return Program.Json(TransferManager.BuyError.none);
			});
			Program.Get(app, "client/legends", c =>
			{
				User u = Users.Find(c.I("userID"));
				HashSet<int> bought = legendsBought.TryGetValue(u.id, out var s) ? s : new HashSet<int>();
				return Program.Json(Legends.Select(l => new LegendPlayer { id = l.id, basePlayerId = l.basePlayerId, price = l.price, fullPrice = l.fullPrice, fullName = l.fullName, locked = !bought.Contains(l.id) }).ToList());
			});
			Program.Get(app, "client/legends/buy", c =>
			{
				User u = Users.Find(c.I("userID"));
				LegendPlayer l = Legends.FirstOrDefault(x => x.id == c.I("legendID"));
				if (l == null)
					throw new Fail(404, "LEGEND_NOT_FOUND", "No legend " + c.I("legendID"));
				UserTeam team = FindTeam(u.activeUserTeamID);
				if (Squad(team.id).Any(p => p.basePlayerID == l.basePlayerId))
					return Program.Json(TransferManager.BuyError.playerAlreadyOwned);
				Charge(u, l.price);
				if (!legendsBought.ContainsKey(u.id))
					legendsBought[u.id] = new HashSet<int>();
				legendsBought[u.id].Add(l.id);
				return Program.Json(Buy(team, Base(l.basePlayerId), false));
			});
			Program.Get(app, "game/config/trainingUpgradeCosts", c => Program.Json(new TrainingUpgradeCosts { Rows = TrainingCosts.Select(r => new TrainingUpgradeCostsRow { Data = r }).ToList() }));
			Program.Get(app, "game/config/trainingUpgradeNamesPhysical", c => Program.Json(new[] { "pace", "jumping", "heading", "strength", "stamina" }));
			Program.Get(app, "game/config/trainingUpgradeNamesSkill", c => Program.Json(new[] { "ballControl", "technique", "passing", "free_kick", "longShot" }));
			Program.Get(app, "client/teamPlayer/upgrade/physicalTrainingLevel", c => Program.Json(Upgrade(Users.Find(c.I("userID")), c.I("teamPlayerID"), true)));
			Program.Get(app, "client/teamPlayer/upgrade/skillTrainingLevel", c => Program.Json(Upgrade(Users.Find(c.I("userID")), c.I("teamPlayerID"), false)));
		}
	}
}
