// Stand-in for the game's server: users, credentials, registration, profile updates,
// leaderboards and progress.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using privivan.gameLobbyLib;

namespace GameServer
{
	public static class Users
	{
		/// <summary>Per-user counters behind progress, leaderboards and daily challenges.</summary>
		public class Record
		{
			public UserProgressTrack Progress = new UserProgressTrack();
			public int Played, Won, Drawn, Goals, Conceded, CleanSheets;
			public DateTime Day = Program.Now.Date;
			public int DayPlayed, DayWon, DayFriendly, DayChallenges;
			public DateTime LastSeen = DateTime.MinValue;
			public DateTime NextDailyPack = Program.Now;
		}

		public static readonly Dictionary<int, User> All = new Dictionary<int, User>();
		public static readonly Dictionary<int, Record> Records = new Dictionary<int, Record>();
		static readonly Dictionary<string, int> socialIndex = new Dictionary<string, int>();
		static int nextUserID = 1;

		public static readonly string[] FirstNames = { "Alan", "Ben", "Carlos", "Dan", "Erik", "Felix", "Gary", "Hugo", "Ivan", "Jack", "Karl", "Luca", "Marco", "Nico", "Oscar", "Pablo", "Rafael", "Sam", "Tom", "Umar", "Victor", "Will", "Yuri", "Zane", "Andre", "Bruno", "Diego", "Emil", "Finn", "Jonas" };
		public static readonly string[] LastNames = { "Adams", "Baker", "Costa", "Dunn", "Evans", "Fischer", "Garcia", "Hughes", "Ivanov", "Jensen", "Keller", "Lopez", "Moreau", "Novak", "Olsen", "Perez", "Quinn", "Rossi", "Silva", "Torres", "Urban", "Vidal", "Walker", "Young", "Zeller", "Brandt", "Castro", "Duarte", "Holm", "Kovac", "Lindqvist", "Mendes", "Nowak", "Pereira", "Romero", "Santos", "Weber", "Berg", "Moretti", "Ferreira" };
		static readonly string[] TeamWords = { "United", "City", "Rovers", "Athletic", "Wanderers", "Albion", "Town", "Rangers", "Villa", "Olympic" };

		public static User Find(int id)
		{
			User u;
			if (!All.TryGetValue(id, out u))
				throw new Fail(404, "USER_NOT_FOUND", "No user " + id);
			return u;
		}

		public static Record Rec(int id)
		{
			Record r = Records[id];
			if (r.Day != Program.Now.Date)
			{
				r.Day = Program.Now.Date;
				r.DayPlayed = r.DayWon = r.DayFriendly = r.DayChallenges = 0;
			}
			return r;
		}

		/// <summary>What other users may see of a user: no password.</summary>
		public static User Public(User u)
		{
			User p = Program.Copy(u);
			p.password = null;
			p.online = IsOnline(u.id);
			return p;
		}

		/// <summary>The user whose name and password the Basic authorization carries, or null.</summary>
		public static User Caller(HttpContext c)
		{
			string auth = c.Request.Headers["Authorization"].FirstOrDefault() ?? "";
			if (!auth.StartsWith("Basic "))
				return null;
			string pair = Encoding.ASCII.GetString(Convert.FromBase64String(auth.Substring(6)));
			int colon = pair.IndexOf(':');
			if (colon < 0)
				return null;
			return All.Values.FirstOrDefault(x => !x.robot && x.userName == pair.Substring(0, colon) && x.password == pair.Substring(colon + 1));
		}

		public static bool IsOnline(int id)
		{
			return All[id].robot || (Program.Now - Records[id].LastSeen).TotalSeconds < 30;
		}

		public static void Seen(int id)
		{
			if (Records.ContainsKey(id))
				Records[id].LastSeen = Program.Now;
		}

		static string Unique(string name)
		{
			string n = name;
			for (int i = 2; All.Values.Any(u => string.Equals(u.userName, n, StringComparison.OrdinalIgnoreCase)); i++)
				n = name + " " + i;
			return n;
		}

		/// <summary>A new user with a password and one empty team, which is its active team.</summary>
		public static User Create(string userName, bool robot)
		{
			var u = new User
			{
				id = nextUserID++,
				userName = Unique(userName),
				password = Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('=').Replace('+', 'x').Replace('/', 'y'),
				userCoins = 50,
				clubFunds = 1500000,
				userRank = 1,
				avatar_id = "0",
				avatarColor = "0",
				avatarColor2 = "1",
				displayAdverts = "On",
				robot = robot,
				registrationProgress = 1, // the client's RegistrationStages.UserCreated
				userSocial = new List<UserSocial>(),
				lastLogin = Program.Now.ToString("o"),
			};
			All[u.id] = u;
			Records[u.id] = new Record { Progress = new UserProgressTrack { id = u.id, userId = u.id } };
			UserTeam team = Teams.CreateTeam(u, u.userName + " " + TeamWords[u.id % TeamWords.Length]);
			u.activeUserTeamID = team.id;
			return u;
		}

		/// <summary>A manager name and a team name, from the given parts or else made up; neither is taken yet.</summary>
		static string[] DefaultNames(string use)
		{
			string[] parts = (use ?? "").Split(';').Select(p => p.Trim()).ToArray();
			string first = parts.Length > 0 ? parts[0] : "", second = parts.Length > 1 ? parts[1] : "", email = parts.Length > 2 ? parts[2] : "";
			if (first == "" && second == "" && email.Contains("@"))
				first = email.Substring(0, email.IndexOf('@'));
			if (first == "" && second == "")
			{
				first = FirstNames[Program.Rng.Next(FirstNames.Length)];
				second = LastNames[Program.Rng.Next(LastNames.Length)];
			}
			string manager = (first + " " + second).Trim();
			string teamBase = (second != "" ? second : first) + " " + TeamWords[Program.Rng.Next(TeamWords.Length)];
			string team = teamBase;
			for (int i = 2; Teams.UserTeams.Values.Any(t => t.teamName == team); i++)
				team = teamBase + " " + i;
			return new[] { Unique(manager), team };
		}

		public static void Map(WebApplication app)
		{
			Program.Get(app, "public/users/newname", c => Program.Json(DefaultNames(c.S("use"))));
			Program.Get(app, "public/registration/createGuestUser", c =>
			{
				string[] names = DefaultNames("");
				return Program.Json(Create(names[0], false));
			});
			Program.Get(app, "client/users/login", c =>
			{
				User u = Caller(c);
				if (u == null || u.userName != (c.S("userName") ?? u.userName))
					throw new Fail(401, "LOGIN_FAILED", "Wrong user name or password");
				u.lastLogin = Program.Now.ToString("o");
				Seen(u.id);
				return Program.Json(u);
			});
			Program.Get(app, "findUser", c =>
			{
				int id;
				if (socialIndex.TryGetValue(c.S("provider") + "/" + c.S("profileId"), out id))
					return Program.Json(All[id]);
				return Program.Json(new User { userSocial = new List<UserSocial>() });
			});
			Program.Get(app, "client/users/updateUserSocial", c =>
			{
				User u = Find(c.I("id"));
				string provider = c.S("provider"), profileId = c.S("profileId") ?? u.userName;
				var social = new UserSocial { id = u.userSocial.Count + 1, provider = provider, profileId = profileId, username = c.S("username"), email = c.S("email"), firstName = c.S("firstName"), lastName = c.S("lastName") };
				u.userSocial.RemoveAll(s => s.provider == provider);
				u.userSocial.Add(social);
				socialIndex[provider + "/" + profileId] = u.id;
				return Program.Json(u);
			});
			Program.Get(app, "client/users/getUserByID", c =>
			{
				User u = Find(c.I("userID"));
				return Program.Json(Caller(c) == u ? u : Public(u));
			});
			Program.Get(app, "client/users/updateName", c =>
			{
				User u = Find(c.I("userID"));
				string name = (c.S("newName") ?? "").Trim();
				if (name.Length < 1)
					throw new Fail(400, "INVALID_NAME", "The name is empty");
				if (All.Values.Any(x => x != u && string.Equals(x.userName, name, StringComparison.OrdinalIgnoreCase)))
					throw new Fail(409, "NAME_TAKEN", "The name " + name + " is taken");
				u.userName = name;
				return Program.Json(new Message { success = true, message = name });
			});
			Program.Get(app, "client/users/updateAvatarInfo", c =>
			{
				User u = Find(c.I("userID"));
				u.avatar_id = c.I("avatarID").ToString();
				u.avatarColor = c.I("avatarColor").ToString();
				u.avatarColor2 = c.I("avatarColor2").ToString();
				return Program.Json(new Message { success = true });
			});
			Program.Get(app, "client/users/updateRegistrationProgress", c =>
			{
				User u = Find(c.I("userID"));
				u.registrationProgress = c.I("registrationProgress");
				return Program.Json(new Message { success = true });
			});
			Program.Get(app, "client/users/buyCash", c =>
			{
				User u = Find(c.I("userID"));
				int coins = c.I("coins");
				if (coins <= 0 || coins > u.userCoins)
					throw new Fail(402, "NOT_ENOUGH_COINS", "Buying cash for " + coins + " coins needs that many coins");
				u.userCoins -= coins;
				u.clubFunds += coins * Shop.FundsPerCoin;
				return Program.Json(u);
			});
			Program.Get(app, "client/users/leaderBoard", c => Program.Json(Leaderboard(Find(c.I("userID")),
				Program.E<LeaderBoardChoices.SELECTION_CHOICE>(c.S("selectionChoice") ?? "TOP_MANAGER"), c.I("startPosition", 0), c.I("resultSize", 25))));
			Program.Get(app, "client/users/global/progress", c => Program.Json(Rec(Find(c.I("userID")).id).Progress));
		}

		static float Score(User u, LeaderBoardChoices.SELECTION_CHOICE choice)
		{
			Record r = Records[u.id];
			switch (choice)
			{
				case LeaderBoardChoices.SELECTION_CHOICE.TOP_GOALS_SCORED: return r.Goals;
				case LeaderBoardChoices.SELECTION_CHOICE.TOP_WIN_PERC: return r.Played == 0 ? 0 : 100f * r.Won / r.Played;
				case LeaderBoardChoices.SELECTION_CHOICE.TOP_CLEAN_SHEETS: return r.CleanSheets;
				default: return u.userRank;
			}
		}

		/// <summary>Row 0 is the caller's own row with its position; then the page of the ranking.</summary>
		static List<User> Leaderboard(User me, LeaderBoardChoices.SELECTION_CHOICE choice, int start, int size)
		{
			IEnumerable<User> pool = All.Values.Where(u => !u.robot);
			if (choice == LeaderBoardChoices.SELECTION_CHOICE.FRIENDS)
				pool = pool.Where(u => u == me || Social.AreFriends(me.id, u.id));
			if (choice == LeaderBoardChoices.SELECTION_CHOICE.TOP_IN_RANK)
				pool = pool.Where(u => (int)u.userRank == (int)me.userRank);
			List<User> ranked = pool.OrderByDescending(u => Score(u, choice)).ThenBy(u => u.id).ToList();
			Func<User, int, User> row = (u, i) =>
			{
				User p = Public(u);
				p.leaderboardPosition = (i + 1).ToString();
				float s = Score(u, choice);
				p.leaderboardScore = choice == LeaderBoardChoices.SELECTION_CHOICE.TOP_WIN_PERC ? s.ToString("0") + "%" : s.ToString("0.##");
				p.leaderboardUserTeamMainColor = Teams.UserTeams.TryGetValue(u.activeUserTeamID, out UserTeam t) ? t.mainColour : "0";
				return p;
			};
			var list = new List<User> { row(me, ranked.IndexOf(me)) };
			list.AddRange(ranked.Skip(Math.Max(0, start)).Take(Math.Max(0, size)).Select(u => row(u, ranked.IndexOf(u))));
			return list;
		}
	}
}
