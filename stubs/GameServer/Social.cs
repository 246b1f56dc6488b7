// Stand-in for the game's server: HUD messages, friends, challenges between users, news, tips,
// and the monthly, daily and practice challenges.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using privivan.gameLobbyLib;
using privivan.MatchSupport;
using MessageNotification = privivan.gameLobbyLib.HubService.MessageNotification;
using MESSAGE_TYPE = privivan.gameLobbyLib.HubService.MESSAGE_TYPE;
using MESSAGE_STATUS = privivan.gameLobbyLib.HubService.MESSAGE_STATUS;

namespace GameServer
{
	public static class Social
	{
		public static readonly Dictionary<int, MessageNotification> Messages = new Dictionary<int, MessageNotification>();
		static readonly HashSet<(int, int)> friends = new HashSet<(int, int)>(), blocked = new HashSet<(int, int)>();
		public static readonly List<NewsArticlesResponse.NewsArticle> News = new List<NewsArticlesResponse.NewsArticle>();
		static int nextMessageID = 1;
		public const float NewsCycleSeconds = 8f;

		static readonly string[] Tips =
		{
			"Players gain training points from their match stats; spend them on physical or skill training.",
			"A substitution or a tactics change during a match takes effect from the next passage of play.",
			"Selling a player returns his sell value, but a squad can't go below " + Teams.SquadMinimum + " players.",
			"Open your free prize pack every day.",
			"Ranked matches move you up the leaderboard; friendlies don't.",
			"Key players can be redrafted for " + Teams.RedraftCoins + " coins during registration.",
		};

		public static bool AreFriends(int a, int b)
		{
			return friends.Contains((a, b));
		}

		public static MessageNotification Send(MESSAGE_TYPE type, User from, User to, string text, string battleReference = null)
		{
			var m = new MessageNotification
			{
				messageID = nextMessageID++, type = type, fromUserID = from.id, fromUserName = from.userName, toUserID = to.id, toUserName = to.userName,
				message = text, userTeamID = from.activeUserTeamID, lastUpdated = Millis(), status = MESSAGE_STATUS.DEFAULT,
				battleReference = battleReference, fromAvatarId = from.avatar_id, toAvatarId = to.avatar_id, fromAvatarColor = from.avatarColor, toAvatarColor = to.avatarColor,
				fromAvatarColor2 = from.avatarColor2, toAvatarColor2 = to.avatarColor2, fromAvatarUrl = "", toAvatarUrl = "",
			};
			Messages[m.messageID] = m;
			return m;
		}

		static MessageNotification FindMessage(int id)
		{
			MessageNotification m;
			if (!Messages.TryGetValue(id, out m))
				throw new Fail(404, "MESSAGE_NOT_FOUND", "No message " + id);
			return m;
		}

		public static void Touch(MessageNotification m, MESSAGE_STATUS status)
		{
			m.status = status;
			m.version++;
			m.lastUpdated = Millis();
		}

		static long Millis()
		{
			return new DateTimeOffset(Program.Now).ToUnixTimeMilliseconds();
		}

		/// <summary>A challenge nobody answered within a minute times out, whoever polls next.</summary>
		static void TimeOut()
		{
			foreach (var m in Messages.Values.Where(m => m.type == MESSAGE_TYPE.NEW_FRIENDS_CHALLENGE && m.status == MESSAGE_STATUS.DEFAULT && Millis() - m.lastUpdated > 60000))
			{
				Touch(m, MESSAGE_STATUS.FRIENDS_CHALLENGE_TIMEDOUT);
				Battles.Abort(m.battleReference);
			}
		}

		/// <summary>Ids count up as news comes in: the client asks for the articles above its highest id.</summary>
		public static void AddNews(string heading, string content, NewsArticlesResponse.REDIRECTION_TYPE redirection = NewsArticlesResponse.REDIRECTION_TYPE.NONE)
		{
			News.Add(new NewsArticlesResponse.NewsArticle { articleID = News.Count + 1, heading = heading, content = content, redirection = redirection, dateDescription = Program.Now.ToString("d MMM yyyy"), externalURL = "", image = "" });
		}

		/// <summary>This month's challenge: tiers of games played, won and goals, with the user's progress.</summary>
		static readonly Dictionary<int, List<ChallengeProgress>> monthly = new Dictionary<int, List<ChallengeProgress>>();
		static readonly Dictionary<int, int> monthlyBase = new Dictionary<int, int>();

		static MonthlyChallenge Monthly(User u)
		{
			DateTime start = new DateTime(Program.Now.Year, Program.Now.Month, 1, 0, 0, 0, DateTimeKind.Utc);
			var infos = new List<ChallengeInfo>
			{
				new ChallengeInfo { Id = 1, requiredValue = 3, title = "Bronze", type = ChallengeInfoType.GAMES_PLAYED, reward = new Prize { id = 1, prizeCategory = PrizeCategory.COINS, title = "10 coins", value = "10" } },
				new ChallengeInfo { Id = 2, requiredValue = 3, title = "Silver", type = ChallengeInfoType.GAMES_WON, reward = new Prize { id = 2, prizeCategory = PrizeCategory.COINS, title = "25 coins", value = "25" } },
				new ChallengeInfo { Id = 3, requiredValue = 10, title = "Gold", type = ChallengeInfoType.GOALS_SCORED, reward = new Prize { id = 3, prizeCategory = PrizeCategory.FUNDS, title = "500,000 funds", value = "500000" } },
			};
			if (!monthly.ContainsKey(u.id))
				monthly[u.id] = infos.Select(i => new ChallengeProgress { id = u.id * 10 + i.Id, userId = u.id, challengeInfo = i, prize = i.reward, awardStatus = AchievementAwardStatus.UNAWARDED }).ToList();
			Users.Record r = Users.Records[u.id];
			foreach (var p in monthly[u.id])
			{
				p.numberAchieved = p.challengeInfo.type == ChallengeInfoType.GAMES_PLAYED ? r.Played : p.challengeInfo.type == ChallengeInfoType.GAMES_WON ? r.Won : r.Goals;
				p.numberAchieved -= monthlyBase.TryGetValue(p.id, out int b) ? b : 0;
				if (p.awardStatus == AchievementAwardStatus.UNAWARDED && p.numberAchieved >= p.challengeInfo.requiredValue)
					p.awardStatus = AchievementAwardStatus.PENDING;
			}
			return new MonthlyChallenge
			{
				challengeId = 1, title = start.ToString("MMMM") + " challenge", description = "Play, win and score this month", imageLink = "", challengeInfo = infos, userProgress = monthly[u.id],
				challengeTeamId = u.activeUserTeamID, challengeUserId = Battles.Robot(u).id, startTime = start.ToString("o"), endTime = start.AddMonths(1).ToString("o"), nextMatchAvilableDate = Program.Now.ToString("o"),
			};
		}

		static ChallengeProgress MonthlyItem(User u, HttpContext c)
		{
			Monthly(u);
			ChallengeProgress p = monthly[u.id].FirstOrDefault(x => x.id == c.I("challengeProgressID"));
			if (p == null || c.I("challengeID") != 1)
				throw new Fail(404, "CHALLENGE_NOT_FOUND", "No challenge progress " + c.S("challengeProgressID"));
			return p;
		}

		public static DailyUserChallengeProgress Daily(User u)
		{
			Users.Record r = Users.Rec(u.id);
			Func<string, string, bool, int, PrizePackQuality, DailyUserChallengeProgressItem> item = (title, sub, done, cash, pack) => new DailyUserChallengeProgressItem
			{ title = title, subTitle = sub, description = title, completed = done, reward = new DailyUserChallengeReward { cash = cash, prizePack = pack, icon = DailyChallengeProgressItemIcon.VS } };
			var items = new[]
			{
				item("Play 3 matches", Math.Min(3, r.DayPlayed) + "/3", r.DayPlayed >= 3, 100000, PrizePackQuality.BRONZE),
				item("Win a match", Math.Min(1, r.DayWon) + "/1", r.DayWon >= 1, 150000, PrizePackQuality.SILVER),
				item("Play a friendly", Math.Min(1, r.DayFriendly) + "/1", r.DayFriendly >= 1, 50000, PrizePackQuality.BRONZE),
			};
			return new DailyUserChallengeProgress
			{
				id = u.id, userId = u.id, gamesPlayed = r.DayPlayed, gamesWon = r.DayWon, friendlyMatches = r.DayFriendly, challengesPlayed = r.DayChallenges,
				completedChallenges = items.Count(i => i.completed), secondsTillReset = (int)(Program.Now.Date.AddDays(1) - Program.Now).TotalSeconds, progressItems = items,
			};
		}

		public const int LeagueSize = 20;

		/// <summary>Leagues of LeagueSize teams: the managers' active teams in order of registration, so league n holds the nth twenty.</summary>
		static List<UserTeam> LeagueOrder()
		{
			return Users.All.Values.Where(u => !u.robot).OrderBy(u => u.id).Select(u => Teams.FindTeam(u.activeUserTeamID)).ToList();
		}

		public static void Map(WebApplication app)
		{
			Program.Get(app, "client/league/getLeague", c =>
			{
				int at = LeagueOrder().FindIndex(t => t.id == c.I("userTeamID"));
				if (at < 0)
					throw new Fail(404, "TEAM_NOT_FOUND", "No manager's team " + c.S("userTeamID"));
				return Program.Text((at / LeagueSize + 1).ToString());
			});
			Program.Get(app, "client/league/getLeagueTeams", c =>
			{
				int league = c.I("leagueID");
				return Program.Json(LeagueOrder().Skip((league - 1) * LeagueSize).Take(LeagueSize).Select(t =>
				{
					Users.Record r = Users.Records[t.userID];
					return new LeagueTeamList { id = t.id, teamID = t.id, leagueID = league, points = 3 * r.Won + r.Drawn, gamesPlayed = r.Played, goalDifference = r.Goals - r.Conceded };
				}).ToArray());
			});
			Program.Get(app, "client/hudService/poll", c =>
			{
				User u = Users.Find(c.I("userID"));
				Users.Seen(u.id);
				int last = c.I("lastMessageID", 0);
				Shop.GrantDailyPack(u);
				TimeOut();
				return Program.Json(new HubService.HUDResponse
				{
					messages = Messages.Values.Where(m => (m.toUserID == u.id || m.fromUserID == u.id && m.status != MESSAGE_STATUS.DEFAULT) && m.messageID > last).OrderBy(m => m.messageID).ToList(),
					onlineFriends = Users.All.Values.Where(f => AreFriends(u.id, f.id)).Select(Users.Public).ToList(),
					unopenedPrizePackCount = Shop.Unopened(u.id).Count, coins = u.userCoins, funds = u.clubFunds,
				});
			});
			Program.Get(app, "client/hudService/pollSingleMessage", c =>
			{
				MessageNotification m = FindMessage(c.I("messageID"));
				Users.Seen(c.I("userID"));
				TimeOut();
				return Program.Json(m);
			});
			Program.Get(app, "client/hudService/removeMessage", c =>
			{
				MessageNotification m = FindMessage(c.I("messageID"));
				int u = c.I("userID");
				if (m.toUserID != u && m.fromUserID != u)
					throw new Fail(403, "NOT_YOUR_MESSAGE", "Message " + m.messageID + " is not the user's");
				Messages.Remove(m.messageID);
				// the other side of an invite drops it on a deletion notice that carries its id
				if (m.type == MESSAGE_TYPE.NEW_FRIENDS_INVITE)
					Send(MESSAGE_TYPE.MESSAGE_DELETED, Users.Find(u), Users.Find(m.toUserID == u ? m.fromUserID : m.toUserID), m.messageID.ToString());
				return Program.Json(new Message { success = true });
			});
			Program.Get(app, "client/hudService/sendNewChallenge", c =>
			{
				User from = Users.Find(c.I("fromUserID")), to = Users.Find(c.I("toUserID"));
				if (from == to || blocked.Contains((to.id, from.id)))
					throw new Fail(409, "CANNOT_CHALLENGE", "Can't challenge " + to.userName);
				var battle = Battles.Create(Battles.Friendly, from, to);
				return Program.Json(Send(MESSAGE_TYPE.NEW_FRIENDS_CHALLENGE, from, to, from.userName + " challenges you to a match", battle.Ref).messageID);
			});
			Program.Get(app, "client/hudService/challengeResponse", c =>
			{
				MessageNotification m = FindMessage(c.I("respondingToMessageID"));
				int u = c.I("userID");
				if (m.toUserID != u && m.fromUserID != u)
					throw new Fail(403, "NOT_YOUR_MESSAGE", "Message " + m.messageID + " is not the user's");
				var answer = Program.E<HubService.CHALLENGE_RESPONSE>(c.S("challengeResponse") ?? "");
				switch (answer)
				{
					case HubService.CHALLENGE_RESPONSE.ACCEPTED: Touch(m, MESSAGE_STATUS.FRIENDS_CHALLENGE_ACCEPTED); break;
					case HubService.CHALLENGE_RESPONSE.REJECTED: Touch(m, MESSAGE_STATUS.FRIENDS_CHALLENGE_REJECTED); break;
					case HubService.CHALLENGE_RESPONSE.BUSY: Touch(m, MESSAGE_STATUS.FRIENDS_CHALLENGE_BUSY); break;
					default: Touch(m, MESSAGE_STATUS.FRIENDS_CHALLENGE_CANCELED); break;
				}
				if (answer != HubService.CHALLENGE_RESPONSE.ACCEPTED)
					Battles.Abort(m.battleReference);
				return Program.Json(m);
			});
			Program.Get(app, "client/friends/sendFriendsInvite", c =>
			{
				User from = Users.Find(c.I("userID")), to = Users.Find(c.I("friendUserID"));
				if (from == to || AreFriends(from.id, to.id) || blocked.Contains((to.id, from.id)))
					throw new Fail(409, "CANNOT_INVITE", "Can't invite " + to.userName);
				MessageNotification old = Messages.Values.FirstOrDefault(m => m.fromUserID == from.id && m.toUserID == to.id && m.type == MESSAGE_TYPE.NEW_FRIENDS_INVITE);
				return Program.Json((old ?? Send(MESSAGE_TYPE.NEW_FRIENDS_INVITE, from, to, from.userName + " wants to be your friend")).messageID);
			});
			Func<HttpContext, MessageNotification> invite = c =>
			{
				MessageNotification m = FindMessage(c.I("messageID"));
				if (m.type != MESSAGE_TYPE.NEW_FRIENDS_INVITE)
					throw new Fail(409, "NOT_AN_INVITE", "Message " + m.messageID + " is not a friend invite");
				return m;
			};
			Program.Get(app, "client/friends/acceptFriendsInvite", c =>
			{
				MessageNotification m = invite(c);
				friends.Add((m.fromUserID, m.toUserID));
				friends.Add((m.toUserID, m.fromUserID));
				Send(MESSAGE_TYPE.FRIENDS_INVITE_ACCEPTED, Users.Find(m.toUserID), Users.Find(m.fromUserID), m.toUserName + " accepted your invite");
				return Program.Json(new Message { success = true });
			});
			Program.Get(app, "client/friends/rejectFriendsInvite", c =>
			{
				MessageNotification m = invite(c);
				Send(MESSAGE_TYPE.FRIENDS_INVITE_REJECTED, Users.Find(m.toUserID), Users.Find(m.fromUserID), m.toUserName + " declined your invite");
				return Program.Json(new Message { success = true });
			});
			Program.Get(app, "client/friends/blockFriendsInvite", c =>
			{
				MessageNotification m = invite(c);
				blocked.Add((m.toUserID, m.fromUserID));
				return Program.Json(new Message { success = true });
			});
			Program.Get(app, "client/friends/friendsSearch", c =>
			{
				User me = Users.Find(c.I("userID"));
				string name = c.S("nameSearch") ?? "";
				return Program.Json(Users.All.Values.Where(u => u != me && !u.robot && u.userName.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0 && !blocked.Contains((u.id, me.id)))
					.OrderBy(u => u.userName).Skip(c.I("resultPosition", 0)).Take(20).Select(Users.Public).ToList());
			});
			Program.Get(app, "client/news/cycletime", c => Program.Text(NewsCycleSeconds.ToString(System.Globalization.CultureInfo.InvariantCulture)));
			Program.Get(app, "client/news/feed", c =>
			{
				Users.Find(c.I("userID"));
				if (News.Count == 0)
					AddNews("Welcome", "Managers registered: " + Users.All.Values.Count(u => !u.robot) + ". Build your squad and play your first match!", NewsArticlesResponse.REDIRECTION_TYPE.RANKED_MATCH_QUEUE);
				int last = c.I("lastArticleID", 0);
				return Program.Json(new NewsArticlesResponse { theNewsArticles = News.Where(a => a.articleID > last).OrderBy(a => a.articleID).ToList() });
			});
			Program.Get(app, "client/tipoftheday", c => Program.Json(Tips));
			Program.Get(app, "client/challenges", c => Program.Json(new List<MonthlyChallenge> { Monthly(Users.Find(c.I("userID"))) }));
			Program.Get(app, "client/challenges/update", c =>
			{
				User u = Users.Find(c.I("userID"));
				ChallengeProgress p = MonthlyItem(u, c);
				if (p.awardStatus != AchievementAwardStatus.PENDING)
					throw new Fail(409, "NOT_PENDING", "Challenge item " + p.id + " is not pending");
				Shop.Grant(u, p.prize);
				p.awardStatus = AchievementAwardStatus.AWARDED;
				return Program.Json(p);
			});
			Program.Get(app, "client/challenges/setAchievementPending", c =>
			{
				ChallengeProgress p = MonthlyItem(Users.Find(c.I("userID")), c);
				p.awardStatus = AchievementAwardStatus.PENDING;
				return Program.Json(p);
			});
			Program.Get(app, "client/challenges/setAchievementUnawarded", c =>
			{
				ChallengeProgress p = MonthlyItem(Users.Find(c.I("userID")), c);
				p.awardStatus = AchievementAwardStatus.UNAWARDED;
				return Program.Json(p);
			});
			Program.Get(app, "client/challenges/reset", c =>
			{
				User u = Users.Find(c.I("userID"));
				foreach (var p in Monthly(u).userProgress)
				{
					p.awardStatus = AchievementAwardStatus.UNAWARDED;
					monthlyBase[p.id] = p.numberAchieved + (monthlyBase.TryGetValue(p.id, out int b) ? b : 0);
				}
				return Program.Json(Monthly(u));
			});
			Program.Get(app, "client/challenges/daily/progress", c => Program.Json(Daily(Users.Find(c.I("userID")))));
		}
	}
}
