// Stand-in for the game's server: matchmaking (robots are real users with drafted teams),
// battles and their sync, setup changes, wagers, sponsors and outcomes with rewards.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Pathfinding.Serialization.JsonFx;
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using BATTLE_STATUS = privivan.gameLobbyLib.BattleSyncNotice.BATTLE_STATUS;
using WAGER_STATUS = privivan.gameLobbyLib.BattleSyncNotice.WAGER_STATUS;
using MATCHING_OUTCOME = privivan.gameLobbyLib.MatchMakerResponse.MATCHING_OUTCOME;
using MatchType = privivan.MatchSupport.MatchRules.MatchType;
using PlayerStatus = privivan.MatchSupport.MatchPlayer.PlayerStatus;

namespace GameServer
{
	public class Battle
	{
		public string Ref;
		public MatchType Type;
		public User[] Users = new User[2];
		public MatchEngineData Setup;
		public int Seed, Changes;
		public DateTime Created = Program.Now;
		public DateTime? BothConnected;
		public bool Started, Finished, Aborted;
		public bool[] Connected = new bool[2], Resumed = new bool[2], Paused = new bool[2];
		public int[] Progress = new int[2], Played = { -1, -1 }, ChangesTold = new int[2];
		public bool[] FinishTold = new bool[2];
		public DateTime? PenaltyPauseEnd;
		public DateTime[] LastSeen = new DateTime[2];
		public string[] Chat = new string[2], Action = new string[2];
		public ReturnData Events;
		public MatchOutcome Outcome;
		public int Wager, WagerBy = -1, Confirmed;
		public WAGER_STATUS WagerState;

		public int Side(int userID)
		{
			if (Users[0].id == userID)
				return 0;
			if (Users[1].id == userID)
				return 1;
			throw new Fail(403, "NOT_IN_BATTLE", "User " + userID + " is not in battle " + Ref);
		}
	}

	public static class Battles
	{
		public const int PenaltyPauseSeconds = 20, PreMatchSeconds = 60, RobotOfferSeconds = 8, RobotReadySeconds = 10, PollGoneSeconds = 5, QueueSeconds = 90, DisconnectSeconds = 20, AbortSeconds = 60, RankUpCoins = 10;
		public static readonly MatchType Friendly = MatchType.FriendMode;
		public static readonly Dictionary<string, Battle> All = new Dictionary<string, Battle>();
		static readonly List<User> robots = new List<User>();

		class Request
		{
			public string PollingID = Guid.NewGuid().ToString("N");
			public User User;
			public int UserTeamID;
			public MatchType Type;
			public DateTime Start = Program.Now, Polled = Program.Now;
			public Battle Battle;
			public bool Told;
		}
		static readonly Dictionary<string, Request> queue = new Dictionary<string, Request>();

		public static Battle Find(string reference)
		{
			Battle b;
			if (reference == null || !All.TryGetValue(reference, out b))
				throw new Fail(404, "BATTLE_NOT_FOUND", "No battle " + reference);
			return b;
		}

		/// <summary>A robot manager near the user: a real user with a drafted team.</summary>
		public static User Robot(User near)
		{
			while (robots.Count < 4)
			{
				User r = global::GameServer.Users.Create("Robo " + global::GameServer.Users.LastNames[robots.Count * 7 % global::GameServer.Users.LastNames.Length], true);
				r.registrationProgress = 12;
				r.userRank = 1 + robots.Count;
				Teams.Draft(Teams.FindTeam(r.activeUserTeamID), robots.Count % 2 == 0 ? "Attacking" : "Defensive", robots.Count % 2 == 0 ? "Skill" : "Physical", "MID", new Random(robots.Count + 1));
				robots.Add(r);
			}
			return robots.OrderBy(r => Math.Abs(r.userRank - near.userRank)).ThenBy(r => (r.id + near.id) % robots.Count).First();
		}

		static MatchPlayer MatchPlayerOf(TeamPlayer tp)
		{
			BasePlayer b = tp.generateTrainedBasePlayer(Program.Copy(Teams.Base(tp.basePlayerID)));
			var a = new Attributes
			{
				pace = b.pace, acceleration = b.pace, stamina = b.stamina, strength = b.strength, heading = b.heading, ballControl = b.ballControl, jumping = b.jumping, agility = b.agility,
				anticipation = b.anticipation, balance = b.balance, reflexes = b.reflexes, resistance = b.resistance, leadership = b.leadership, teamwork = b.teamwork, behaviour = b.behavior,
				compliance = b.compliance, composure = b.composure, passing = b.passing, finishing = b.finishing, dribbling = b.dribbling, creativity = b.creativity, offTheBall = b.off_the_ball,
				technique = b.technique, crossing = b.crossing, freeKicks = b.free_kick, gameVision = b.gameVision, shotPower = b.shotPower, longShots = b.longShot, flair = b.flair,
				tackling = b.tackling, marking = b.marking, workRate = b.workRate, positioning = b.positioning, aggression = b.aggression, fightingSpirit = b.fightingSpirit,
				gkTechnique = b.gkHandling, gkRushingOut = b.gkRushing_out, gkAgility = b.gkAgility, gkAerialAbilitys = b.gkAerial_ability, gkKicking = b.gkKicking, gkHandling = b.gkHandling,
				gkPenalties = b.gkAgility, gkThrowing = b.gkThrowing,
			};
			return new MatchPlayer
			{
				firstName = b.firstName, lastName = b.lastName, commonName = b.commonName, primaryPositions = new List<Tactics.PlayerPosition>(b.position), mainPosition = b.position[0],
				currentPosition = tp.currentPosition, startingPosition = tp.startingPosition, playerStatus = tp.status, playerAttributes = a, playerPersonality = b.personality,
				teamPlayerID = tp.teamPlayerID, positionIndex = tp.positionIndex, currentFitness = tp.currentFitness, playerInstructions = new TacticsInstruction { playerID = tp.teamPlayerID },
				playerStats = new MatchPlayerStatTracker { teamPlayerID = tp.teamPlayerID },
			};
		}

		static MatchTeam MatchTeamOf(User u)
		{
			UserTeam t = Teams.FindTeam(u.activeUserTeamID);
			var squad = Teams.Squad(t.id);
			if (squad.Count(p => p.status == PlayerStatus.OnPitch) < MatchSettings.STARTING_SIZE)
				Teams.Place(t);
			return new MatchTeam
			{
				teamName = t.teamName, userTeamID = t.id, teamTactics = Program.Copy(t.teamTactics),
				teamStats = new MatchTeamStatTracker { userTeamID = t.id, matchTimelineIncidents = new List<MatchTimelineIncident>() },
				players = squad.Select(MatchPlayerOf).ToList(),
			};
		}

		/// <summary>A battle between two users, the first at home; its events are simulated at once.</summary>
		public static Battle Create(MatchType type, User home, User away)
		{
			foreach (User u in new[] { home, away })
				if (Teams.Squad(u.activeUserTeamID).Count < MatchSettings.STARTING_SIZE)
					throw new Fail(409, "TEAM_NOT_READY", u.userName + " has no drafted team yet");
			var b = new Battle { Ref = Guid.NewGuid().ToString(), Type = type, Seed = Program.Rng.Next() };
			b.Users[0] = home;
			b.Users[1] = away;
			bool cup = type == MatchType.FriendMode || type == MatchType.TournamentMode;
			b.Setup = new MatchEngineData
			{
				matchRules = new MatchRules { matchType = type, drawAllowed = !cup, penalties = cup, extraTime = false, firstLegScore = new int[2] },
				refereeName = global::GameServer.Users.FirstNames[b.Seed % global::GameServer.Users.FirstNames.Length] + " " + global::GameServer.Users.LastNames[b.Seed % global::GameServer.Users.LastNames.Length],
				stadiumName = Teams.FindTeam(home.activeUserTeamID).teamName + " Park", maxTimeRun = MatchSettings.SECOND_HALF,
				tacticalChanges = new List<TacticalChange>(), homePressureBarValues = new List<float>(), homeTeamPossesionPressureBarValues = new List<float>(), homeTeamBallPositionPressureBarValues = new List<float>(),
			};
			b.Setup.teams[0] = MatchTeamOf(home);
			b.Setup.teams[1] = MatchTeamOf(away);
			for (int s = 0; s < 2; s++)
				if (b.Users[s].robot)
					b.Connected[s] = true;
			b.Events = Simulation.Run(b, 0, -1);
			All[b.Ref] = b;
			return b;
		}

		public static void Abort(string reference)
		{
			Battle b;
			if (reference != null && All.TryGetValue(reference, out b) && !b.Finished)
				b.Aborted = true;
		}

		static MatchMakerResponse Response(Request r)
		{
			var res = new MatchMakerResponse { status = MATCHING_OUTCOME.WAIT, UserID = r.User.id, matchType = r.Type, battleReference = "" };
			double waited = (Program.Now - r.Start).TotalSeconds;
			if (r.Battle != null)
			{
				int side = r.Battle.Side(r.User.id);
				User opponent = r.Battle.Users[1 - side];
				res.opponent_UserID = opponent.id;
				res.opponent_UserTeamID = opponent.activeUserTeamID;
				res.battleReference = r.Battle.Ref;
				res.rewardAmount = Reward(r.Type, 1).coins;
				res.status = opponent.robot ? MATCHING_OUTCOME.BOT_BATTLE_READY : r.Told ? MATCHING_OUTCOME.BATTLE_READY : MATCHING_OUTCOME.OPPONENT_FOUND;
				r.Told = true;
			}
			else if (waited > QueueSeconds)
			{
				res.status = MATCHING_OUTCOME.TIME_OUT;
				queue.Remove(r.PollingID);
			}
			else if (waited > RobotOfferSeconds)
				res.status = MATCHING_OUTCOME.WAIT_OFFER_ROBOT;
			return res;
		}

		static Request Queued(HttpContext c)
		{
			Request r;
			if (!queue.TryGetValue(c.S("pollingID") ?? "", out r))
				throw new Fail(404, "NOT_QUEUED", "No matchmaking request " + c.S("pollingID"));
			global::GameServer.Users.Seen(r.User.id);
			r.Polled = Program.Now;
			return r;
		}

		/// <summary>Coins, funds and rank points for a result: 1 win, 0 draw, -1 loss.</summary>
		public static (int coins, int funds, float rank) Reward(MatchType type, int result)
		{
			bool ranked = type == MatchType.BattleMode;
			return result > 0 ? (ranked ? 5 : 3, 250000, ranked ? 0.25f : 0) : result == 0 ? (2, 100000, ranked ? 0.1f : 0) : (1, 50000, 0);
		}

		static BattleSyncNotice Sync(Battle b, int side, int progress, string chat, string action)
		{
			int other = 1 - side;
			b.Connected[side] = true;
			b.LastSeen[side] = Program.Now;
			global::GameServer.Users.Seen(b.Users[side].id);
			if (chat != null && Enum.TryParse(chat, out BattleSyncNotice.MESSAGE_CHAT m) && m != BattleSyncNotice.MESSAGE_CHAT.NONE)
				b.Chat[side] = chat;
			if (action != null && Enum.TryParse(action, out BattleSyncNotice.VIEWABLE_ACTION va) && va != BattleSyncNotice.VIEWABLE_ACTION.NONE)
				b.Action[side] = action;
			var n = new BattleSyncNotice
			{
				battleChangesCounter = b.Changes, masterEventPos = progress,
				theChatMessage = b.Chat[other] == null ? BattleSyncNotice.MESSAGE_CHAT.NONE : Program.E<BattleSyncNotice.MESSAGE_CHAT>(b.Chat[other]),
				opponentActions = b.Action[other] == null ? BattleSyncNotice.VIEWABLE_ACTION.NONE : Program.E<BattleSyncNotice.VIEWABLE_ACTION>(b.Action[other]),
			};
			b.Chat[other] = b.Action[other] = null;
			n.wagerStatus = b.WagerState == default(WAGER_STATUS) || b.WagerBy < 0 ? b.WagerState
				: b.WagerState == WAGER_STATUS.WAGER_RESPONSE_REQUIRED && b.WagerBy == side ? WAGER_STATUS.WAGER_AWAITING_RESPONSE : b.WagerState;
			bool otherHuman = !b.Users[other].robot;
			double otherGone = (Program.Now - b.LastSeen[other]).TotalSeconds;
			if (b.Aborted)
			{
				n.battleStatus = b.Started || b.Connected[other] ? BATTLE_STATUS.TERMINATED_HOST_DISCONNECTED : BATTLE_STATUS.CHALLENGER_FAILED_TO_JOIN;
				return n;
			}
			if (!b.Started)
			{
				if (!b.Connected[other])
				{
					if ((Program.Now - b.Created).TotalSeconds > AbortSeconds * 2)
						b.Aborted = true;
					n.battleStatus = b.Aborted ? BATTLE_STATUS.CHALLENGER_FAILED_TO_JOIN : BATTLE_STATUS.WAITING_FOR_A_CHALLENGER;
					return n;
				}
				if (otherHuman && otherGone > AbortSeconds)
					b.Aborted = true;
				b.BothConnected = b.BothConnected ?? Program.Now;
				n.countDown = Math.Max(0, PreMatchSeconds - (int)(Program.Now - b.BothConnected.Value).TotalSeconds);
				// A robot readies a moment into the pre-match, once its opponent's screen can show it.
				for (int s = 0; s < 2; s++)
					b.Resumed[s] |= b.Users[s].robot && n.countDown <= PreMatchSeconds - RobotReadySeconds;
				if (b.Aborted)
					n.battleStatus = BATTLE_STATUS.TERMINATED_HOST_DISCONNECTED;
				else if (otherHuman && otherGone > DisconnectSeconds)
					n.battleStatus = BATTLE_STATUS.CHALLENGER_CONNECTION_ISSUE;
				else if (!(b.Resumed[0] && b.Resumed[1]) && n.countDown > 0)
					n.battleStatus = b.Resumed[0] ? BATTLE_STATUS.PRE_BATTLE_HOST_READY : b.Resumed[1] ? BATTLE_STATUS.PRE_BATTLE_CHALLENGER_READY : BATTLE_STATUS.PRE_BATTLE;
				else
					b.Started = true;
				if (!b.Started)
					return n;
				n.countDown = 0;
			}
			b.Progress[side] = progress;
			int count = b.Events.matchEventData.Count;
			if (!b.Finished && otherHuman && otherGone > AbortSeconds)
			{
				b.Aborted = true;
				n.battleStatus = BATTLE_STATUS.TERMINATED_HOST_DISCONNECTED;
			}
			else if (progress >= count)
			{
				Finish(b);
				// Told once; later polls (the post-match screen's) are after the game.
				n.battleStatus = b.FinishTold[side] ? BATTLE_STATUS.MATCH_POST_GAME : BATTLE_STATUS.BATTLE_FINISHED;
				b.FinishTold[side] = true;
				n.proceedToNextEvent = true;
				n.masterEventPos = count;
			}
			else if (otherHuman && otherGone > DisconnectSeconds)
			{
				n.battleStatus = BATTLE_STATUS.CHALLENGER_CONNECTION_ISSUE;
				n.countDown = Math.Max(0, AbortSeconds - (int)otherGone);
			}
			else if (b.Events.matchEventData[progress].penaltyShootout && (b.PenaltyPauseEnd = b.PenaltyPauseEnd ?? Program.Now.AddSeconds(PenaltyPauseSeconds)) > Program.Now)
			{
				// At the line-up before the shootout both sides get time to order their takers.
				n.battleStatus = BATTLE_STATUS.PENALTY_SHOOTOUT_PAUSE;
				n.countDown = (int)Math.Ceiling((b.PenaltyPauseEnd.Value - Program.Now).TotalSeconds);
			}
			else
			{
				// Both sides play the same list together: each waits for the other to reach it. A
				// setup change not yet told goes out as BATTLE_IN_PLAY with its counter; otherwise
				// the part of the match, which the client's tactics countdown reads.
				EventList at = b.Events.matchEventData[progress];
				n.battleStatus = b.Changes > b.ChangesTold[side] ? BATTLE_STATUS.BATTLE_IN_PLAY : at.penaltyShootout || at.matchStatus == MatchSettings.MatchStatus.penaltiesRequired ? BATTLE_STATUS.BATTLE_PART4
					: at.matchMinute < MatchSettings.FIRST_HALF ? BATTLE_STATUS.BATTLE_PART1 : at.matchMinute < MatchSettings.SECOND_HALF ? BATTLE_STATUS.BATTLE_PART2 : BATTLE_STATUS.BATTLE_PART3;
				b.ChangesTold[side] = b.Changes;
				n.proceedToNextEvent = !b.Paused[0] && !b.Paused[1] && (!otherHuman || b.Progress[other] >= progress);
				n.masterEventPos = otherHuman ? Math.Min(progress, b.Progress[other]) : progress;
				if (n.proceedToNextEvent)
					b.Played[side] = Math.Max(b.Played[side], progress);
			}
			return n;
		}

		static int Result(Battle b, int side)
		{
			var ms = b.Outcome.matchStatus;
			bool homeWon = ms == Simulation.HomeWin || ms == Simulation.HomeWinPens || ms == MatchSettings.MatchStatus.HOME_WON_ON_WALK_OV;
			bool awayWon = ms == Simulation.AwayWin || ms == Simulation.AwayWinPens || ms == MatchSettings.MatchStatus.AWAY_WON_ON_WALK_OV;
			return homeWon ? (side == 0 ? 1 : -1) : awayWon ? (side == 1 ? 1 : -1) : 0;
		}

		/// <summary>The outcome, once: results, rewards, player stats and training points, wagers, news.</summary>
		static void Finish(Battle b)
		{
			if (b.Finished)
				return;
			b.Finished = true;
			// Booked from the list where play stopped (the last one of a match played out).
			EventList last = b.Events.matchEventData[Math.Max(0, b.Played.Max())];
			// An abandoned battle goes to the side that stayed, on walk-over.
			var o = new MatchOutcome { matchStatus = !b.Aborted ? last.matchStatus : b.LastSeen[0] >= b.LastSeen[1] ? MatchSettings.MatchStatus.HOME_WON_ON_WALK_OV : MatchSettings.MatchStatus.AWAY_WON_ON_WALK_OV };
			o.banReports.Clear(); o.injuryReports.Clear(); o.matchAchievements.Clear(); o.userAchievements.Clear(); o.playerAchievements.Clear();
			b.Outcome = o;
			int[] goals = { last.teamStats[0].goals, last.teamStats[1].goals };
			for (int s = 0; s < 2; s++)
			{
				User u = b.Users[s];
				int result = Result(b, s);
				var reward = Reward(b.Type, result);
				var rec = global::GameServer.Users.Rec(u.id);
				bool cleanSheet = goals[1 - s] == 0;
				UserTeam team = Teams.FindTeam(b.Setup.teams[s].userTeamID);
				int level = (int)u.userRank;
				bool[] dailyDone = Social.Daily(u).progressItems.Select(i => i.completed).ToArray();
				team.teamGamesPlayed++;
				team.teamStats.goals += goals[s];
				team.teamStats.shotsOnTarget += last.teamStats[s].shotsOnTarget;
				team.teamStats.shotsOffTarget += last.teamStats[s].shotsOffTarget;
				team.teamStats.yellowCards += last.teamStats[s].yellowCards;
				team.teamStats.redCards += last.teamStats[s].redCards;
				u.userCoins += reward.coins;
				u.clubFunds += reward.funds;
				u.userRank += reward.rank;
				rec.Played++; rec.DayPlayed++;
				rec.Goals += goals[s];
				rec.Conceded += goals[1 - s];
				if (result == 0) rec.Drawn++;
				if (result > 0) { rec.Won++; rec.DayWon++; }
				if (cleanSheet) rec.CleanSheets++;
				var p = rec.Progress;
				switch (b.Type)
				{
					case MatchType.FriendMode: p.gamesPlayedFriend++; p.gamesWonFriend += result > 0 ? 1 : 0; rec.DayFriendly++; break;
					case MatchType.PracticeMode: p.gamesPlayedPractice++; p.gamesWonPractice += result > 0 ? 1 : 0; rec.DayChallenges++; break;
					case MatchType.SoloMonthlyChallengeMode: case MatchType.SoloLadderMode: p.gamesPlayedSoloChallenge++; p.gamesWonSoloChallenge += result > 0 ? 1 : 0; rec.DayChallenges++; break;
					case MatchType.BattleMode: p.gamesPlayedChallengeLadder++; p.gamesWonChallengeLadder += result > 0 ? 1 : 0; break;
					default: p.gamesPlayedCasual++; p.gamesWonCasual += result > 0 ? 1 : 0; break;
				}
				// A level reached earns its own coins; the match's reward is told once, as the match's.
				if ((int)u.userRank > level)
				{
					u.userCoins += RankUpCoins;
					o.levelAchievements.Add(new LevelAchievement { userID = u.id, rankReached = (int)u.userRank, coinsEarned = RankUpCoins });
				}
				o.matchAchievements.Add(new MatchAchievement { userTeamID = team.id, earnedAcheivement = new PRIVIVANAchievement { achievementName = result > 0 ? "Match won" : result == 0 ? "Match drawn" : "Match lost", coinsEarned = reward.coins, fundsEarned = reward.funds, repeatable = true } });
				if (cleanSheet)
				{
					u.userCoins += 2;
					o.userAchievements.Add(new UserAchievement { userID = u.id, earnedAcheivement = new PRIVIVANAchievement { achievementName = "Clean sheet", coinsEarned = 2, fundsEarned = 0, repeatable = true } });
				}
				// A daily challenge completed by this match gives its cash and its pack.
				var daily = Social.Daily(u).progressItems;
				for (int i = 0; i < daily.Length; i++)
					if (daily[i].completed && !dailyDone[i])
					{
						u.clubFunds += daily[i].reward.cash;
						Shop.AddPack(u.id, daily[i].reward.prizePack);
						o.userAchievements.Add(new UserAchievement { userID = u.id, earnedAcheivement = new PRIVIVANAchievement { achievementName = daily[i].title, coinsEarned = 0, fundsEarned = daily[i].reward.cash, repeatable = true } });
					}
				MatchPlayerStatTracker[] stats = s == 0 ? last.playerStats.homePlayerStats : last.playerStats.awayPlayerStats;
				foreach (var st in stats)
				{
					TeamPlayer tp;
					if (!Teams.Players.TryGetValue(st.teamPlayerID, out tp) || tp.teamID != team.id)
						continue;
					BasePlayer bp = Teams.Base(tp.basePlayerID);
					int before = tp.calcTrainingPoints(bp);
					float bar = tp.calcTrainingProgressBar(bp);
					MatchPlayer mp = b.Setup.teams[s].players.FirstOrDefault(x => x.teamPlayerID == tp.teamPlayerID);
					bool played = mp != null && (mp.playerStatus == PlayerStatus.OnPitch || mp.playerStatus == PlayerStatus.UsedSub);
					tp.goals += st.goals; tp.assists += st.assists; tp.shotsOnTarget += st.shotsOnTarget; tp.saves += st.saves;
					tp.tackleSuccess += (int)st.tackleCompleted; tp.passSuccess += (int)st.passCompleted; tp.yellowCards += st.yellowCards; tp.redCards += st.redCards;
					if (played && cleanSheet)
						tp.shutOuts++;
					if (played && result > 0)
						tp.gamesWon++;
					if (played)
					{
						tp.matchRatingTracker = (tp.matchRatingTracker ?? new float[10]).Skip(1).Concat(new[] { st.playerRating }).ToArray();
						tp.currentFitness = Math.Max(50, st.matchFitness);
					}
					int gained = tp.calcTrainingPoints(bp) - before;
					if (gained > 0)
						o.playerAchievements.Add(new PlayerAchievement(tp.teamPlayerID, gained, before, tp.calcTrainingProgressBar(bp) - bar));
				}
				if (b.Confirmed > 0 && result != 0)
				{
					int won = result > 0 ? b.Confirmed : -Math.Min(b.Confirmed, u.clubFunds);
					u.clubFunds += won;
					o.wagerOutcomes.Add(new WagerOutcome(u.id, won));
				}
			}
			foreach (var s in new[] { 0, 1 })
				Teams.Rate(Teams.FindTeam(b.Setup.teams[s].userTeamID));
			Social.AddNews(b.Setup.teams[0].teamName + " " + goals[0] + " - " + goals[1] + " " + b.Setup.teams[1].teamName,
				b.Users[0].userName + "'s " + b.Setup.teams[0].teamName + " played " + b.Users[1].userName + "'s " + b.Setup.teams[1].teamName + " at " + b.Setup.stadiumName + ".",
				NewsArticlesResponse.REDIRECTION_TYPE.LEADERBOARDS);
		}

		public static void Map(WebApplication app)
		{
			Program.Get(app, "client/matchMaking/newRequest", c =>
			{
				User u = global::GameServer.Users.Find(c.I("userID"));
				var type = Program.E<MatchType>(c.S("matchType") ?? "");
				foreach (var old in queue.Values.Where(q => q.User == u).ToList())
					queue.Remove(old.PollingID);
				var r = new Request { User = u, UserTeamID = Teams.FindTeam(c.I("userTeamID")).id, Type = type };
				// A request no longer polled was left (the client has no cancel URL) and pairs with no one.
				Request partner = queue.Values.FirstOrDefault(q => q.Battle == null && q.Type == type && q.User != u && (Program.Now - q.Polled).TotalSeconds < PollGoneSeconds);
				if (partner != null)
					partner.Battle = r.Battle = Create(type, partner.User, u);
				queue[r.PollingID] = r;
				return Program.Text(r.PollingID);
			});
			Program.Get(app, "client/matchMaking/requestMatchPolling", c => Program.Json(Response(Queued(c))));
			Program.Get(app, "client/matchMaking/acceptBotMatch", c =>
			{
				Request r = Queued(c);
				if (r.Battle == null)
					r.Battle = Create(r.Type, r.User, Robot(r.User));
				return Program.Json(Response(r));
			});
			Program.Get(app, "client/challenges/play", c =>
			{
				User u = global::GameServer.Users.Find(c.I("userID"));
				User opponent = c.S("practiceUserID") != null ? global::GameServer.Users.Find(c.I("practiceUserID")) : Robot(u);
				if (!opponent.robot)
					throw new Fail(409, "NOT_A_PRACTICE_TEAM", "User " + opponent.id + " is not a practice team");
				var r = new Request { User = u, UserTeamID = u.activeUserTeamID, Type = c.S("practiceUserID") != null ? MatchType.PracticeMode : MatchType.SoloMonthlyChallengeMode };
				r.Battle = Create(r.Type, u, opponent);
				queue[r.PollingID] = r;
				return Program.Json(Response(r));
			});
			Program.Get(app, "client/battle/requestBattleSetupData", c => Program.Json(Find(c.S("strBattleRefID")).Setup));
			Program.Get(app, "client/battle/requestBattleEvents", c => Program.Json(Find(c.S("strBattleRefID")).Events));
			Program.Post(app, "client/battle/requestBattleSetupChange", (c, body) =>
			{
				var form = Program.Form(body, "userID", "strBattleRefID", "teamData");
				if (!form.ContainsKey("userID") || !form.ContainsKey("strBattleRefID") || !form.ContainsKey("teamData"))
					throw new Fail(400, "MISSING_PARAMETER", "Needs userID, strBattleRefID and teamData");
				Battle b = Find(form["strBattleRefID"]);
				int side = b.Side(int.Parse(form["userID"]));
				MatchTeam team = JsonReader.Deserialize<MatchTeam>(form["teamData"]);
				if (team == null || team.userTeamID != b.Setup.teams[side].userTeamID || team.players == null)
					throw new Fail(400, "WRONG_TEAM", "The team data is not this side's team");
				if (b.Finished)
					throw new Fail(409, "BATTLE_FINISHED", "Battle " + b.Ref + " is over");
				team.teamStats = team.teamStats ?? b.Setup.teams[side].teamStats;
				b.Setup.teams[side] = team;
				b.Changes++;
				// Lists a side was let play stay; the rest is simulated again.
				int keep = b.Started ? Math.Min(b.Events.matchEventData.Count, Math.Max(b.Played[0], b.Played[1]) + 1) : 0;
				b.Events = Simulation.Run(b, keep, side);
				return Program.Json(b.Events);
			});
			Program.Get(app, "client/battle/requestSyncStatus", c =>
			{
				Battle b = Find(c.S("strBattleRefID"));
				return Program.Json(Sync(b, b.Side(c.I("userID")), c.I("progressPosition", 0), c.S("chatMessage"), c.S("recentViewableAction")));
			});
			Program.Get(app, "client/battle/requestResume", c =>
			{
				Battle b = Find(c.S("strBattleRefID"));
				int side = b.Side(c.I("UserID"));
				b.Resumed[side] = true;
				b.Paused[side] = false;
				return Program.Json(new Message { success = true });
			});
			Program.Get(app, "client/battle/requestPause", c =>
			{
				Battle b = Find(c.S("strBattleRefID"));
				b.Paused[b.Side(c.I("userID"))] = true;
				return Program.Json(new Message { success = true });
			});
			Program.Get(app, "client/battle/requestBattleOutcome", c =>
			{
				Battle b = Find(c.S("strBattleRefID"));
				if (!b.Finished)
				{
					if (!b.Aborted)
						throw new Fail(409, "BATTLE_NOT_FINISHED", "Battle " + b.Ref + " is still being played");
					// An abandoned battle: whoever stayed wins on walk-over.
					Finish(b);
				}
				return Program.Json(b.Outcome);
			});
			Program.Get(app, "client/battle/getWager", c =>
			{
				Battle b = Find(c.S("strBattleRefID"));
				int side = b.Side(c.I("userID"));
				return Program.Json(new BattleWager { proposedWagerValue = b.Wager, confirmedWagerValue = b.Confirmed, userMaxBid = b.Users[1 - side].clubFunds });
			});
			Program.Get(app, "client/battle/placeWager", c =>
			{
				Battle b = Find(c.S("strBattleRefID"));
				int side = b.Side(c.I("userID")), amount = c.I("wagerAmount");
				if (b.Started)
					throw new Fail(409, "BATTLE_STARTED", "Wagers close at kick-off");
				if (amount <= 0 || amount > b.Users[side].clubFunds || amount > b.Users[1 - side].clubFunds)
					throw new Fail(402, "INVALID_WAGER", "A wager must be covered by both clubs' funds");
				b.Wager = amount;
				b.WagerBy = side;
				b.WagerState = WAGER_STATUS.WAGER_RESPONSE_REQUIRED;
				// A robot takes a wager up to a fifth of its funds.
				if (b.Users[1 - side].robot)
					b.WagerState = amount <= b.Users[1 - side].clubFunds / 5 ? WAGER_STATUS.WAGER_ACCEPTED : WAGER_STATUS.WAGER_REJECTED;
				if (b.WagerState == WAGER_STATUS.WAGER_ACCEPTED)
					b.Confirmed = amount;
				return Program.Json(new Message { success = true });
			});
			Func<HttpContext, bool, IResult> answer = (c, accept) =>
			{
				Battle b = Find(c.S("strBattleRefID"));
				int side = b.Side(c.I("userID"));
				if (b.WagerBy < 0 || b.WagerBy == side || b.WagerState != WAGER_STATUS.WAGER_RESPONSE_REQUIRED)
					throw new Fail(409, "NO_WAGER", "No wager waits for this user's answer");
				b.WagerState = accept ? WAGER_STATUS.WAGER_ACCEPTED : WAGER_STATUS.WAGER_REJECTED;
				if (accept)
					b.Confirmed = b.Wager;
				return Program.Json(new Message { success = true });
			};
			Program.Get(app, "client/battle/acceptWager", c => answer(c, true));
			Program.Get(app, "client/battle/rejectWager", c => answer(c, false));
			Program.Get(app, "client/battle/getSponsorStatus", c =>
			{
				Battle b = Find(c.S("strBattleRefID"));
				b.Side(c.I("userID"));
				return Program.Text(b.Type == MatchType.BattleMode ? "RANKED" : "DEFAULT");
			});
		}
	}
}
