// Stand-in for the game's server: prize packs, badges, avatars, gold items and purchases.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using privivan.gameLobbyLib;

namespace GameServer
{
	public static class Shop
	{
		public const int FundsPerCoin = 25000;
		static readonly Dictionary<int, List<int>> unopened = new Dictionary<int, List<int>>();
		static readonly Dictionary<int, HashSet<int>> badges = new Dictionary<int, HashSet<int>>(), pictures = new Dictionary<int, HashSet<int>>();
		static int nextPrizeID = 1;

		static Prize P(PrizeCategory category, PrizeGrade grade, string title, int value, int chance)
		{
			return new Prize { id = nextPrizeID++, prizeCategory = category, prizeGrade = grade, title = title, value = value.ToString(), chance = chance };
		}

		/// <summary>The packs: their prizes and the chance of each.</summary>
		static readonly List<PrizePack> packs = new List<PrizePack>
		{
			new PrizePack { id = 5, shopIcon = 0, title = "Daily Pack", description = "Funds or coins", quality = PrizePackQuality.GREEN, grade = PrizePackGrade.BASIC, price = 0, fullPrice = 0,
				prizes = new List<Prize> { P(PrizeCategory.FUNDS, PrizeGrade.BASIC, "50,000 funds", 50000, 4), P(PrizeCategory.COINS, PrizeGrade.BASIC, "2 coins", 2, 1) } },
			new PrizePack { id = 1, shopIcon = 0, title = "Bronze Pack", description = "Funds, coins or a squad player", quality = PrizePackQuality.BRONZE, grade = PrizePackGrade.BASIC, price = 10, fullPrice = 10, saleDescription = null,
				prizes = new List<Prize> { P(PrizeCategory.FUNDS, PrizeGrade.BASIC, "100,000 funds", 100000, 6), P(PrizeCategory.COINS, PrizeGrade.BASIC, "5 coins", 5, 3), P(PrizeCategory.PLAYERS, PrizeGrade.BASIC, "A squad player", 55, 1) } },
			new PrizePack { id = 2, shopIcon = 1, title = "Silver Pack", description = "More funds, coins or a good player", quality = PrizePackQuality.SILVER, grade = PrizePackGrade.IMPROVED, price = 25, fullPrice = 30,
				prizes = new List<Prize> { P(PrizeCategory.FUNDS, PrizeGrade.IMPROVED, "300,000 funds", 300000, 5), P(PrizeCategory.COINS, PrizeGrade.IMPROVED, "15 coins", 15, 3), P(PrizeCategory.PLAYERS, PrizeGrade.IMPROVED, "A good player", 65, 2) } },
			new PrizePack { id = 3, shopIcon = 2, title = "Gold Pack", description = "A great player or a fortune", quality = PrizePackQuality.GOLD, grade = PrizePackGrade.RARE, price = 60, fullPrice = 60,
				prizes = new List<Prize> { P(PrizeCategory.FUNDS, PrizeGrade.RARE, "1,000,000 funds", 1000000, 4), P(PrizeCategory.PLAYERS, PrizeGrade.RARE, "A great player", 75, 4), P(PrizeCategory.TEAM_BADGE, PrizeGrade.RARE, "A premium badge", 8, 2) } },
			new PrizePack { id = 4, shopIcon = 3, title = "Legendary Pack", description = "A star player, a badge and an avatar", quality = PrizePackQuality.LEGENDARY, grade = PrizePackGrade.LEGENDARY, price = 150, fullPrice = 200,
				prizes = new List<Prize> { P(PrizeCategory.PLAYERS, PrizeGrade.LEGENDARY, "A star player", 85, 6), P(PrizeCategory.AVATAR, PrizeGrade.LEGENDARY, "A premium avatar", 9, 2), P(PrizeCategory.COINS, PrizeGrade.LEGENDARY, "60 coins", 60, 2) } },
		};

		static readonly List<IAPItem> goldItems = new List<IAPItem>
		{
			new IAPItem { ID = "coins_100", name = "Bag of coins", price = "0.99", buysNumberOfGoldCoins = 100, titleTag = "", iconId = 1 },
			new IAPItem { ID = "coins_550", name = "Chest of coins", price = "4.99", buysNumberOfGoldCoins = 550, titleTag = "", iconId = 2 },
			new IAPItem { ID = "coins_1200", name = "Vault of coins", price = "9.99", buysNumberOfGoldCoins = 1200, titleTag = "Best value", iconId = 3 },
		};

		public static List<int> Unopened(int userID)
		{
			if (!unopened.ContainsKey(userID))
				unopened[userID] = new List<int>();
			return unopened[userID];
		}

		static PrizePack Pack(int id)
		{
			PrizePack p = packs.FirstOrDefault(x => x.id == id);
			if (p == null)
				throw new Fail(404, "PACK_NOT_FOUND", "No prize pack " + id);
			return p;
		}

		/// <summary>One free daily (green) pack a day.</summary>
		public static void GrantDailyPack(User u)
		{
			Users.Record r = Users.Records[u.id];
			if (Program.Now < r.NextDailyPack)
				return;
			Unopened(u.id).Add(5);
			r.NextDailyPack = Program.Now.AddDays(1);
		}

		/// <summary>An unopened pack of the given quality.</summary>
		public static void AddPack(int userID, PrizePackQuality quality)
		{
			Unopened(userID).Add(packs.First(p => p.quality == quality).id);
		}

		static HashSet<int> Owned(Dictionary<int, HashSet<int>> owned, int userID)
		{
			if (!owned.ContainsKey(userID))
				owned[userID] = new HashSet<int> { 0, 1, 2, 3 };
			return owned[userID];
		}

		/// <summary>Gives the prize: funds, coins, a player of about the given rating (the prize then holds his team player id), a badge or an avatar.</summary>
		public static void Grant(User u, Prize prize)
		{
			int value = int.Parse(prize.value);
			switch (prize.prizeCategory)
			{
				case PrizeCategory.FUNDS: u.clubFunds += value; break;
				case PrizeCategory.COINS: u.userCoins += value; break;
				case PrizeCategory.TEAM_BADGE: Owned(badges, u.id).Add(value); break;
				case PrizeCategory.AVATAR: Owned(pictures, u.id).Add(value); break;
				case PrizeCategory.PLAYERS:
					UserTeam team = Teams.FindTeam(u.activeUserTeamID);
					var owned = Teams.Squad(team.id).Select(p => p.basePlayerID).ToList();
					var pool = Teams.Catalogue.Where(b => b.isLegend == 0 && !owned.Contains(b.playerID) && b.quality >= value && b.quality < value + 10).ToList();
					if (pool.Count > 0)
					{
						BasePlayer b = pool[Program.Rng.Next(pool.Count)];
						prize.value = Teams.AddPlayer(team, b).teamPlayerID.ToString();
						Teams.Rate(team);
						prize.title = b.firstName + " " + b.lastName;
					}
					break;
				case PrizeCategory.TRAINING_POINT_BOOSTS:
					foreach (var p in Teams.Squad(u.activeUserTeamID))
						p.tackleSuccess += value;
					break;
			}
		}

		static List<Prize> Open(User u, PrizePack pack)
		{
			int roll = Program.Rng.Next(pack.prizes.Sum(p => p.chance));
			Prize won = pack.prizes.First(p => (roll -= p.chance) < 0);
			Prize prize = Program.Copy(won);
			Grant(u, prize);
			return new List<Prize> { prize };
		}

		public static void Map(WebApplication app)
		{
			Program.Get(app, "client/purchase/unopenedPrizePacks", c =>
			{
				User u = Users.Find(c.I("userID"));
				GrantDailyPack(u);
				return Program.Json(new UnopenendPrizePacks { frequency = 1, secondsToNextReward = Math.Max(0, (int)(Users.Records[u.id].NextDailyPack - Program.Now).TotalSeconds), unopenedPacks = Unopened(u.id).Select(Pack).ToArray() });
			});
			Program.Get(app, "client/purchase/openPrizePack", c =>
			{
				User u = Users.Find(c.I("userID"));
				int id = c.I("prizePackID");
				if (!Unopened(u.id).Remove(id))
					throw new Fail(404, "PACK_NOT_OWNED", "No unopened pack " + id);
				return Program.Json(Open(u, Pack(id)));
			});
			Program.Get(app, "client/purchase/buyPrizePack", c =>
			{
				User u = Users.Find(Teams.FindTeam(c.I("userTeamID")).userID);
				PrizePack pack = Pack(c.I("prizePackID"));
				if (u.userCoins < pack.price)
					throw new Fail(402, "NOT_ENOUGH_COINS", pack.title + " costs " + pack.price + " coins");
				u.userCoins -= pack.price;
				return Program.Json(Open(u, pack));
			});
			Program.Get(app, "client/purchase/addPrizePack", c =>
			{
				User u = Users.Find(c.I("userID"));
				Unopened(u.id).Add(Pack(c.I("prizePackID")).id);
				return Program.Json(new Message { success = true, message = "Unopened packs: " + Unopened(u.id).Count });
			});
			Program.Get(app, "client/purchase/prizePacks", c => Program.Json(packs.Where(p => p.price > 0).ToList()));
			Program.Get(app, "client/purchase/getGoldItems", c => Program.Json(goldItems));
			Program.Get(app, "client/users/purchase", c =>
			{
				User u = Users.Find(c.I("userID"));
				IAPItem item = goldItems.FirstOrDefault(i => i.ID == c.S("itemID"));
				if (item == null)
					throw new Fail(404, "ITEM_NOT_FOUND", "No item " + c.S("itemID"));
				u.userCoins += item.buysNumberOfGoldCoins;
				return Program.Json(u);
			});
			Program.Get(app, "client/badges", c =>
			{
				var owned = Owned(badges, Users.Find(c.I("userID")).id);
				return Program.Json(Enumerable.Range(0, 12).Select(i => new Badge { id = i + 1, badgeId = i, locked = !owned.Contains(i), premium = i >= 4, price = i < 4 ? 0 : 10 + i * 5, fullPrice = i < 4 ? 0 : 15 + i * 5, description = "" }).ToList());
			});
			Program.Get(app, "client/pictures", c =>
			{
				var owned = Owned(pictures, Users.Find(c.I("userID")).id);
				return Program.Json(Enumerable.Range(0, 12).Select(i => new PremiumPicture { id = i + 1, pictureId = i, locked = !owned.Contains(i), premium = i >= 4, price = i < 4 ? 0 : 10 + i * 5, fullPrice = i < 4 ? 0 : 15 + i * 5, description = "" }).ToList());
			});
			Func<HttpContext, Dictionary<int, HashSet<int>>, string, IResult> buy = (c, owned, key) =>
			{
				User u = Users.Find(c.I("userID"));
				int id = c.I(key);
				if (id < 0 || id >= 12)
					throw new Fail(404, "ITEM_NOT_FOUND", "No item " + id);
				if (Owned(owned, u.id).Contains(id))
					throw new Fail(409, "ALREADY_OWNED", "Item " + id + " is owned");
				int price = 10 + id * 5;
				if (u.userCoins < price)
					throw new Fail(402, "NOT_ENOUGH_COINS", "Item " + id + " costs " + price + " coins");
				u.userCoins -= price;
				Owned(owned, u.id).Add(id);
				return Program.Json(u);
			};
			Program.Get(app, "client/badges/buy", c => buy(c, badges, "badgeID"));
			Program.Get(app, "client/pictures/buy", c => buy(c, pictures, "pictureID"));
		}
	}
}
