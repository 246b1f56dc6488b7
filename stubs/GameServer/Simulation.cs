// Stand-in for the game's server: the plain match simulation behind a battle's event lists
// (clock, chances, goals, cards, commentary keys, stats, pressure, timeline, penalty shootout).
using System;
using System.Collections.Generic;
using System.Linq;
using privivan.MatchSupport;
using MatchStatus = global::MatchSettings.MatchStatus;
using Trigger = privivan.MatchSupport.CommentaryText.AnimationTrigger;
using Result = privivan.MatchSupport.MatchPlayer.ChallengeResult;
using PlayerAction = privivan.MatchSupport.MatchPlayer.PlayerAction;
using PlayerStatus = privivan.MatchSupport.MatchPlayer.PlayerStatus;
using PlayerDepth = privivan.MatchSupport.Tactics.PlayerDepth;

namespace GameServer
{
	public static class Simulation
	{
		/// <summary>Commentary ids 0 to LinesPerKey-1 of each key are used, so Resources/Commentary/33 must hold that many lines for each.</summary>
		public const int LinesPerKey = 3;

		public static MatchStatus HomeWin { get { return MatchStatus.homeWin; } }
		public static MatchStatus AwayWin { get { return MatchStatus.awayWin; } }
		public static MatchStatus HomeWinPens { get { return MatchStatus.homeWinPen; } }
		public static MatchStatus AwayWinPens { get { return MatchStatus.awayWinPen; } }

		class Run_
		{
			public Battle B;
			public Random Rng;
			public List<EventList> Lists;
			public MatchTeamStatTracker[] Team;
			public EventStats Players;
			public int[] Passages = new int[2];
			public List<float> Pressure;
		}

		static CommentaryText Line(Run_ r, string key, int team, PlayerAction action = PlayerAction.Dribble, Result outcome = Result.information, Trigger trigger = Trigger.None)
		{
			string[] k = key.Split('/');
			return new CommentaryText
			{
				category = k[0], subcategory = k[1], outcome = k[2], id = r.Rng.Next(LinesPerKey).ToString(), displayTime = trigger == Trigger.None ? MatchSettings.COMMENTARY_NORMAL : 0,
				displayTeamColour = team, animationTrigger = trigger, actionIcon = action, outcomeIcon = outcome, displayActionIcon = action == PlayerAction.Shot, displayOutcomeIcon = outcome == Result.goal,
			};
		}

		static ActionEvent Event(int attacking, PlayerAction action, Result result, params CommentaryText[] lines)
		{
			var e = new ActionEvent
			{
				playerInPossession = -1, playerRecieving = -1, playerOppossing = -1, playerOppossingReciever = -1, playerAssisting = -1, playerOne = -1, playerTwo = -1,
				teamInPossession = attacking, teamInOppossion = attacking < 0 ? -1 : 1 - attacking, teamOne = attacking, teamTwo = attacking < 0 ? -1 : 1 - attacking,
				attemptedAction = action, actionResult = result, receiveResult = result, commentaryText = lines.ToList(), totalActionDisplayTime = lines.Sum(l => l.displayTime),
			};
			return e;
		}

		static MatchPlayerStatTracker P(Run_ r, int side, int teamPlayerID)
		{
			var list = side == 0 ? r.Players.homePlayerStats : r.Players.awayPlayerStats;
			return list.First(p => p.teamPlayerID == teamPlayerID);
		}

		static List<MatchPlayer> OnPitch(Run_ r, int side)
		{
			return r.B.Setup.teams[side].players.Where(p => p.playerStatus == PlayerStatus.OnPitch && P(r, side, p.teamPlayerID).redCards == 0).ToList();
		}

		static readonly PlayerPositionDetails[] details = new Tactics().positionDetails;

		static PlayerDepth Depth(MatchPlayer p)
		{
			return details[(int)p.currentPosition].depth;
		}

		static MatchPlayer Pick(Run_ r, List<MatchPlayer> players, params PlayerDepth[] depths)
		{
			var pool = players.Where(p => depths.Contains(Depth(p))).ToList();
			if (pool.Count == 0)
				pool = players.Where(p => Depth(p) != PlayerDepth.GK).ToList();
			if (pool.Count == 0)
				pool = players;
			return pool[r.Rng.Next(pool.Count)];
		}

		static double Avg(List<MatchPlayer> players, Func<Attributes, int> f)
		{
			return players.Count == 0 ? 1 : players.Average(p => f(p.playerAttributes));
		}

		static EventList List(Run_ r, int minute, int second)
		{
			var l = new EventList
			{
				eventID = r.Lists.Count, matchMinute = minute, matchSecond = second, matchStatus = MatchStatus.matchIncomplete,
				preCommentaryText = new List<ActionEvent>(), matchEvents = new List<ActionEvent>(), postCommentaryText = new List<ActionEvent>(),
				preCommentaryAnimationTrigger = r.Lists.Count > 0 && r.Lists.Last().matchEvents.Any(e => e.actionResult == Result.goal) ? Trigger.ScoreBannerOff : Trigger.None,
			};
			r.Lists.Add(l);
			return l;
		}

		/// <summary>Stamps the running stats onto the list: copies, since later lists keep counting.</summary>
		static void Close(Run_ r, EventList l)
		{
			int total = r.Passages[0] + r.Passages[1];
			r.Team[0].possession = total == 0 ? 50 : (int)Math.Round(100.0 * r.Passages[0] / total);
			r.Team[1].possession = 100 - r.Team[0].possession;
			foreach (var p in r.Players.homePlayerStats.Concat(r.Players.awayPlayerStats))
				p.matchFitness = Math.Max(40, 100 - l.matchMinute / 3);
			l.filterStats = Ratings(r);
			l.teamStats = Program.Copy(r.Team);
			l.playerStats = Program.Copy(r.Players);
		}

		/// <summary>Each side's ratings (0-100: attack, midfield and defence of the players on the pitch as the
		/// mentality leans, risk by the mentality, fitness) and the figures that the match filters compare,
		/// graded by this side's share of the two sides' figure.</summary>
		static MatchFilterStatTracker[] Ratings(Run_ r)
		{
			var xi = new[] { OnPitch(r, 0), OnPitch(r, 1) };
			var all = new[] { r.Players.homePlayerStats, r.Players.awayPlayerStats };
			Func<int, Func<MatchPlayerStatTracker, float>, float> sum = (s, f) => all[s].Sum(f);
			Func<double, double, MatchFilterValue> graded = (v, f) => new MatchFilterValue { filterValue = (float)v,
				filterGrade = f > .75 ? MatchFilterValue.FilterGrade.Great : f > .6 ? MatchFilterValue.FilterGrade.AboveAverage : f > .4 ? MatchFilterValue.FilterGrade.Avearge : f > .25 ? MatchFilterValue.FilterGrade.BelowAverage : MatchFilterValue.FilterGrade.Poor };
			Func<float, float, double> part = (a, b) => a + b == 0 ? .5 : a / (a + b);
			Func<int, Func<MatchTeamStatTracker, float>, MatchFilterValue> share = (s, f) => graded(f(r.Team[s]), part(f(r.Team[s]), f(r.Team[1 - s])));
			var filters = new MatchFilterStatTracker[2];
			for (int s = 0; s < 2; s++)
			{
				MatchTeamStatTracker t = r.Team[s];
				int m = (int)r.B.Setup.teams[s].teamTactics.mentality;
				Func<Func<Attributes, int>, double, int> rate = (f, lean) => Math.Min(100, (int)(Avg(xi[s], f) * xi[s].Count / 11.0 * lean));
				t.matchAttackRating = rate(a => a.finishing + a.passing + a.dribbling + a.offTheBall + a.creativity, 0.9 + 0.05 * m);
				t.matchMidfieldRating = rate(a => a.passing + a.gameVision + a.technique + a.stamina + a.teamwork, 1);
				t.matchDefenceRating = rate(a => a.tackling + a.marking + a.positioning + a.strength + a.heading, 1.1 - 0.05 * m);
				t.matchRiskRating = 20 + 15 * m;
				var playing = all[s].Where(p => xi[s].Any(x => x.teamPlayerID == p.teamPlayerID)).ToList();
				t.matchFitnessRating = playing.Count == 0 ? 0 : (int)playing.Average(p => p.matchFitness);
				t.matchFatigueRate = Math.Min(4, (100 - t.matchFitnessRating) / 15);
				double rating = playing.Count == 0 ? 6 : playing.Average(p => p.playerRating), passes = sum(s, p => p.passesAttempted), tackles = sum(s, p => p.tackleAttempted);
				double quality = (t.matchAttackRating + t.matchMidfieldRating + t.matchDefenceRating) / 300.0, placed = xi[s].Count(p => p.primaryPositions.Contains(p.currentPosition)) / 11.0;
				double pass = passes == 0 ? .5 : sum(s, p => p.passCompleted) / passes, tackle = tackles == 0 ? .5 : sum(s, p => p.tackleCompleted) / tackles;
				filters[s] = new MatchFilterStatTracker
				{
					rating = graded(rating, (rating - 4) / 4), possession = graded(t.possession / 100.0, t.possession / 100.0), teamQuality = graded(quality, quality), teamPositioning = graded(placed, placed),
					goals = share(s, x => x.goals), shotsOnTarget = share(s, x => x.shotsOnTarget), shotsOffTarget = share(s, x => x.shotsOffTarget),
					assists = graded(sum(s, p => p.assists), part(sum(s, p => p.assists), sum(1 - s, p => p.assists))), fouls = graded(t.fouls, 1 - part(t.fouls, r.Team[1 - s].fouls)),
					passCompletePercent = graded(pass, pass), tackleCompletePercent = graded(tackle, tackle),
				};
			}
			return filters;
		}

		static void Rate(MatchPlayerStatTracker p, float change)
		{
			p.playerRatingChange = change;
			p.playerRating = Math.Max(1, Math.Min(10, p.playerRating + change));
		}

		/// <summary>
		/// The event lists of a battle: the first `keep` lists of its current events stay as played,
		/// the rest is simulated from there with the battle's current teams. changedSide is the side
		/// whose setup change caused this run (-1: none).
		/// </summary>
		public static ReturnData Run(Battle b, int keep, int changedSide)
		{
			List<EventList> old = b.Events == null ? new List<EventList>() : b.Events.matchEventData;
			var r = new Run_ { B = b, Rng = new Random(b.Seed + 7919 * b.Changes), Lists = old.Take(keep).ToList() };
			EventList last = r.Lists.LastOrDefault();
			r.Team = last != null ? Program.Copy(last.teamStats) : Enumerable.Range(0, 2).Select(s => new MatchTeamStatTracker { userTeamID = b.Setup.teams[s].userTeamID, matchTimelineIncidents = new List<MatchTimelineIncident>() }).ToArray();
			r.Players = last != null ? Program.Copy(last.playerStats) : new EventStats { homePlayerStats = new MatchPlayerStatTracker[0], awayPlayerStats = new MatchPlayerStatTracker[0] };
			// Every squad player has a stats row, subs included.
			r.Players.homePlayerStats = r.Players.homePlayerStats.Concat(b.Setup.teams[0].players.Where(p => !r.Players.homePlayerStats.Any(x => x.teamPlayerID == p.teamPlayerID)).Select(p => new MatchPlayerStatTracker { teamPlayerID = p.teamPlayerID, playerRating = 6 })).ToArray();
			r.Players.awayPlayerStats = r.Players.awayPlayerStats.Concat(b.Setup.teams[1].players.Where(p => !r.Players.awayPlayerStats.Any(x => x.teamPlayerID == p.teamPlayerID)).Select(p => new MatchPlayerStatTracker { teamPlayerID = p.teamPlayerID, playerRating = 6 })).ToArray();
			r.Pressure = (b.Events == null ? new List<float>() : b.Events.homePressureBarValues).Take(last == null ? 0 : last.matchMinute + 1).ToList();
			for (int s = 0; s < 2 && last != null; s++)
				r.Passages[s] = (int)Math.Round(last.teamStats[s].possession / 10.0);
			int minute = last == null ? 0 : last.matchMinute;
			bool half = r.Lists.Any(l => l.postCommentaryAnimationTrigger == Trigger.HalfTime);
			bool second = r.Lists.Any(l => l.preCommentaryAnimationTrigger == Trigger.SecondHalfBegin);
			bool full = r.Lists.Any(l => l.postCommentaryAnimationTrigger == Trigger.FullTime);
			bool shootout = r.Lists.Any(l => l.penaltyShootout);
			if (last == null)
			{
				EventList k = List(r, 0, 0);
				var e = Event(0, PlayerAction.ShortPassForward, Result.success, Line(r, "Match/KickOff/Start", 0));
				k.preCommentaryText.Add(e);
				r.Team[0].matchTimelineIncidents.Add(new MatchTimelineIncident { teamPlayerID = -1, timelineIncident = MatchTimelineIncident.TimelineIncident.KickOff });
				Close(r, k);
			}
			if (changedSide >= 0 && keep > 0 && !full)
			{
				// The change is told in the next passage of play.
				EventList t = List(r, minute, Math.Min(59, last.matchSecond + 1));
				var e = Event(changedSide, PlayerAction.ShortPassBack, Result.information, Line(r, "Tactics/Change/Made", changedSide));
				e.number = (int)b.Setup.teams[changedSide].teamTactics.formation;
				t.preCommentaryText.Add(e);
				Close(r, t);
			}
			while (!full)
			{
				int next = minute + 2 + r.Rng.Next(8);
				if (!half && next >= MatchSettings.FIRST_HALF)
				{
					EventList h = List(r, MatchSettings.FIRST_HALF, 0);
					h.postCommentaryText.Add(Event(-1, PlayerAction.ShortPassBack, Result.information, Line(r, "Match/HalfTime/Whistle", -1)));
					h.postCommentaryAnimationTrigger = Trigger.HalfTime;
					Pressure(r, MatchSettings.FIRST_HALF, -1);
					Close(r, h);
					half = true;
					minute = MatchSettings.FIRST_HALF;
					continue;
				}
				if (half && !second)
				{
					EventList s2 = List(r, MatchSettings.FIRST_HALF, 1);
					s2.preCommentaryAnimationTrigger = Trigger.SecondHalfBegin;
					s2.preCommentaryText.Add(Event(1, PlayerAction.ShortPassForward, Result.success, Line(r, "Match/SecondHalf/Start", 1)));
					Close(r, s2);
					second = true;
					continue;
				}
				if (next >= MatchSettings.SECOND_HALF)
				{
					FullTime(r);
					full = true;
					break;
				}
				minute = next;
				Chance(r, List(r, minute, r.Rng.Next(60)));
			}
			EventList end = r.Lists.Last();
			if (!shootout && end.matchStatus == MatchStatus.penaltiesRequired)
				Shootout(r);
			Pressure(r, MatchSettings.SECOND_HALF, -1);
			return new ReturnData
			{
				matchEventData = r.Lists, homePressureBarValues = r.Pressure, homeTeamPossesionPressureBarValues = r.Pressure.ToList(), homeTeamBallPositionPressureBarValues = r.Pressure.ToList(),
				teamTacticalChangeSummary = new[] { new TacticsChangeSummary(), new TacticsChangeSummary() }, finalTeamStatsData = r.Lists.Last().teamStats,
				flavorTextActionEvents = new List<FlavorTextActionEvent>(), intrestingGame = new List<ReturnData.IntrestingGameType>(), playerStats = new List<EventStats> { r.Lists.Last().playerStats },
				homeStatsTestData = new List<MatchTeamStatTracker>(), awayStatsTestData = new List<MatchTeamStatTracker>(),
			};
		}

		/// <summary>Home share (0-100) for each minute up to `to`: towards the side with the ball, easing back to the run of play.</summary>
		static void Pressure(Run_ r, int to, int attacking)
		{
			float level = r.Pressure.Count == 0 ? 50 : r.Pressure.Last();
			float balance = r.Team[0].possession == 0 && r.Team[1].possession == 0 ? 50 : r.Team[0].possession;
			while (r.Pressure.Count <= to)
			{
				level += (balance - level) * 0.3f;
				r.Pressure.Add(level);
			}
			if (attacking >= 0)
				r.Pressure[to] = attacking == 0 ? 70 + r.Rng.Next(25) : 5 + r.Rng.Next(25);
		}

		/// <summary>One passage of play: who attacks comes from the two teams' strengths and mentality.</summary>
		static void Chance(Run_ r, EventList l)
		{
			var xi = new[] { OnPitch(r, 0), OnPitch(r, 1) };
			Func<int, double> attack = s => Avg(xi[s], a => a.finishing + a.passing + a.dribbling + a.offTheBall + a.creativity) * (0.9 + 0.05 * (int)r.B.Setup.teams[s].teamTactics.mentality) * xi[s].Count / 11.0;
			Func<int, double> defence = s => Avg(xi[s], a => a.tackling + a.marking + a.positioning + a.strength + a.heading) * (1.1 - 0.05 * (int)r.B.Setup.teams[s].teamTactics.mentality) * xi[s].Count / 11.0;
			double home = attack(0) / (attack(0) + attack(1)) * 1.05;
			int at = r.Rng.NextDouble() < home ? 0 : 1, df = 1 - at;
			r.Passages[at]++;
			Pressure(r, l.matchMinute, at);
			MatchPlayer maker = Pick(r, xi[at], PlayerDepth.MID, PlayerDepth.AM, PlayerDepth.DM), runner = Pick(r, xi[at].Where(p => p != maker).ToList(), PlayerDepth.F, PlayerDepth.AM);
			MatchPlayer defender = Pick(r, xi[df], PlayerDepth.DEF, PlayerDepth.DM), keeper = Pick(r, xi[df], PlayerDepth.GK);
			MatchPlayerStatTracker sMaker = P(r, at, maker.teamPlayerID), sRunner = P(r, at, runner.teamPlayerID), sDef = P(r, df, defender.teamPlayerID), sKeeper = P(r, df, keeper.teamPlayerID);
			Func<PlayerAction, Result, string, int, ActionEvent> ev = (action, result, key, team) =>
			{
				var e = Event(at, action, result, Line(r, key, team, action, result));
				e.playerInPossession = maker.teamPlayerID;
				e.playerRecieving = runner.teamPlayerID;
				e.playerOppossing = defender.teamPlayerID;
				e.playerOne = team == at ? runner.teamPlayerID : defender.teamPlayerID;
				e.teamOne = team;
				e.teamTwo = 1 - team;
				e.ballPosition = maker.currentPosition;
				e.receivingPosition = runner.currentPosition;
				return e;
			};
			// The build-up.
			int kind = r.Rng.Next(3);
			PlayerAction build = kind == 0 ? PlayerAction.ShortPassForward : kind == 1 ? PlayerAction.Dribble : PlayerAction.Cross;
			l.matchEvents.Add(ev(build, Result.success, kind == 0 ? "Attack/Pass/Success" : kind == 1 ? "Attack/Dribble/Success" : "Attack/Cross/Success", at));
			sMaker.passesAttempted++;
			sMaker.passCompleted++;
			if (kind == 1) sMaker.dribbles++;
			sMaker.chances++;
			double roll = r.Rng.NextDouble(), duel = defence(df) / (defence(df) + attack(at));
			if (roll < 0.06)
			{
				l.matchEvents.Add(ev(PlayerAction.ThroughBall, Result.offside, "Attack/Offside/Flagged", at));
				r.Team[at].offsides++;
				sRunner.offside++;
			}
			else if (roll < 0.06 + duel * 0.45)
			{
				l.matchEvents.Add(ev(PlayerAction.ShortPassForward, Result.switchPosessionReceive, "Defence/Tackle/Won", df));
				sDef.tackles++; sDef.tackleAttempted++; sDef.tackleCompleted++;
				Rate(sDef, 0.2f);
			}
			else if (roll < 0.06 + duel * 0.45 + 0.14)
			{
				r.Team[df].fouls++;
				sDef.fouls++;
				sDef.tackleAttempted++;
				l.matchEvents.Add(ev(PlayerAction.Dribble, Result.foul, "Foul/Free/Given", df));
				double card = r.Rng.NextDouble();
				if (card < 0.04 || card < 0.4 && sDef.yellowCards == 1)
				{
					sDef.redCards++;
					r.Team[df].redCards++;
					if (card >= 0.04) { sDef.yellowCards++; r.Team[df].yellowCards++; }
					l.matchEvents.Add(ev(PlayerAction.Dribble, Result.foulRed, "Foul/Red/SentOff", df));
					r.Team[df].matchTimelineIncidents.Add(new MatchTimelineIncident { teamPlayerID = defender.teamPlayerID, incidentMinute = l.matchMinute, incidentSecond = l.matchSecond, timelineIncident = MatchTimelineIncident.TimelineIncident.RedCard });
					Rate(sDef, -2);
				}
				else if (card < 0.4)
				{
					sDef.yellowCards++;
					r.Team[df].yellowCards++;
					l.matchEvents.Add(ev(PlayerAction.Dribble, Result.foulYellow, "Foul/Yellow/Booked", df));
					if (Enum.TryParse("YellowCard", out MatchTimelineIncident.TimelineIncident yellow))
						r.Team[df].matchTimelineIncidents.Add(new MatchTimelineIncident { teamPlayerID = defender.teamPlayerID, incidentMinute = l.matchMinute, incidentSecond = l.matchSecond, timelineIncident = yellow });
					Rate(sDef, -0.5f);
				}
			}
			else
			{
				// The shot: on target by finishing, past the keeper by finishing against keeping.
				var a = runner.playerAttributes; var g = keeper.playerAttributes;
				double onTarget = 0.5 + (a.finishing - 10) / 40.0, beat = (a.finishing + a.shotPower) / (double)(a.finishing + a.shotPower + 1.5 * (g.gkHandling + g.gkAgility + g.reflexes) / 1.5);
				double s = r.Rng.NextDouble();
				if (s < 0.12)
				{
					l.matchEvents.Add(ev(PlayerAction.Shot, Result.failBlocked, "Shot/Block/Corner", at));
					r.Team[at].corners++;
					r.Team[at].shotsOffTarget++;
					sRunner.shotsOffTarget++;
				}
				else if (r.Rng.NextDouble() > onTarget)
				{
					l.matchEvents.Add(ev(PlayerAction.Shot, Result.failWide, "Shot/Miss/Wide", at));
					r.Team[at].shotsOffTarget++;
					sRunner.shotsOffTarget++;
				}
				else if (r.Rng.NextDouble() < beat * 0.55)
				{
					ActionEvent goal = ev(PlayerAction.Shot, Result.goal, "Shot/Goal/Scored", at);
					goal.playerAssisting = maker.teamPlayerID;
					goal.playerTwo = maker.teamPlayerID;
					// The score banner comes on at the goal and goes off as the next passage begins (the new score shown).
					goal.commentaryText.Add(Line(r, "Shot/Goal/Scored", at, PlayerAction.Shot, Result.goal, Trigger.ScoreBannerOn));
					l.matchEvents.Add(goal);
					r.Team[at].goals++; r.Team[at].shotsOnTarget++;
					sRunner.goals++; sRunner.shotsOnTarget++; sMaker.assists++;
					Rate(sRunner, 1); Rate(sMaker, 0.5f); Rate(sKeeper, -0.3f);
					r.Team[at].matchTimelineIncidents.Add(new MatchTimelineIncident { teamPlayerID = runner.teamPlayerID, incidentMinute = l.matchMinute, incidentSecond = l.matchSecond, timelineIncident = MatchTimelineIncident.TimelineIncident.GoalScored });
				}
				else
				{
					ActionEvent save = ev(PlayerAction.Shot, Result.save, "Shot/Save/Saved", df);
					save.playerOppossing = keeper.teamPlayerID;
					save.playerOne = keeper.teamPlayerID;
					l.matchEvents.Add(save);
					r.Team[at].shotsOnTarget++;
					sRunner.shotsOnTarget++; sKeeper.saves++;
					Rate(sKeeper, 0.3f);
				}
			}
			if (r.Rng.NextDouble() < 0.02)
			{
				MatchPlayer hurt = Pick(r, xi[df], PlayerDepth.DEF, PlayerDepth.MID);
				ActionEvent inj = ev(PlayerAction.Dribble, Result.nonSeriousInjury, "Injury/Minor/Treated", df);
				inj.playerOne = hurt.teamPlayerID;
				l.matchEvents.Add(inj);
				P(r, df, hurt.teamPlayerID).matchFitness -= 10;
				r.Team[df].matchTimelineIncidents.Add(new MatchTimelineIncident { teamPlayerID = hurt.teamPlayerID, incidentMinute = l.matchMinute, incidentSecond = l.matchSecond, timelineIncident = MatchTimelineIncident.TimelineIncident.Injury });
			}
			Close(r, l);
		}

		static void FullTime(Run_ r)
		{
			EventList f = List(r, MatchSettings.SECOND_HALF, 0);
			f.postCommentaryText.Add(Event(-1, PlayerAction.ShortPassBack, Result.information, Line(r, "Match/FullTime/Whistle", -1)));
			f.postCommentaryAnimationTrigger = Trigger.FullTime;
			int h = r.Team[0].goals, a = r.Team[1].goals;
			f.matchStatus = h > a ? HomeWin : a > h ? AwayWin : r.B.Setup.matchRules.drawAllowed ? MatchStatus.draw : MatchStatus.penaltiesRequired;
			Close(r, f);
		}

		/// <summary>Five penalties each, then sudden death; takers from the teams' tactics.</summary>
		static void Shootout(Run_ r)
		{
			// The call for penalties (the client reads the takers from the list after it), kept when
			// the shootout is simulated again after a change of takers.
			if (!r.Lists.Any(x => x.postCommentaryAnimationTrigger == Trigger.Penalties))
			{
				EventList pre = List(r, MatchSettings.EXTRA_TIME, 0);
				pre.matchStatus = MatchStatus.penaltiesRequired;
				pre.postCommentaryText.Add(Event(-1, PlayerAction.Penalty, Result.information, Line(r, "Penalty/Shootout/Start", -1)));
				pre.postCommentaryAnimationTrigger = Trigger.Penalties;
				Close(r, pre);
			}
			EventList l = List(r, MatchSettings.EXTRA_TIME, 0);
			l.penaltyShootout = true;
			var so = new ActionEventShootout();
			var takers = new List<int>[2];
			var keepers = new MatchPlayer[2];
			for (int s = 0; s < 2; s++)
			{
				var xi = OnPitch(r, s);
				var listed = (r.B.Setup.teams[s].teamTactics.penaltyTakers ?? new List<int>()).Where(id => xi.Any(p => p.teamPlayerID == id)).ToList();
				takers[s] = listed.Concat(xi.OrderByDescending(p => p.playerAttributes.finishing).Select(p => p.teamPlayerID).Where(id => !listed.Contains(id))).ToList();
				keepers[s] = Pick(r, xi, PlayerDepth.GK);
			}
			so.homeTakers = takers[0].Take(5).ToList();
			so.awayTakers = takers[1].Take(5).ToList();
			int[] scored = new int[2];
			for (int kick = 0; ; kick++)
			{
				for (int s = 0; s < 2; s++)
				{
					int taker = takers[s][kick % takers[s].Count];
					var a = r.B.Setup.teams[s].players.First(p => p.teamPlayerID == taker).playerAttributes;
					double roll = r.Rng.NextDouble(), score = 0.62 + (a.finishing + a.composure - keepers[1 - s].playerAttributes.gkPenalties * 2) / 100.0;
					Result outcome = roll < score ? Result.goal : roll < score + 0.6 * (1 - score) ? Result.save : Result.failWide;
					bool goal = roll < score;
					var act = new PenaltyShootoutAction { teamTaking = s, gkTeam = 1 - s, playerTaking = taker, gkID = keepers[1 - s].teamPlayerID, outcome = outcome };
					act.commentaryText.Add(Line(r, goal ? "Penalty/Shootout/Scored" : outcome == Result.failWide ? "Penalty/Shootout/Missed" : "Penalty/Shootout/Saved", s, PlayerAction.PenaltyShootout, outcome));
					so.penaltyActions.Add(act);
					(s == 0 ? so.homeRecord : so.awayRecord).Add(goal);
					if (goal) scored[s]++;
					int left0 = Math.Max(0, 5 - so.homeRecord.Count), left1 = Math.Max(0, 5 - so.awayRecord.Count);
					bool decided = kick < 5 ? scored[0] + left0 < scored[1] || scored[1] + left1 < scored[0] : s == 1 && scored[0] != scored[1];
					if (decided)
					{
						l.actionEventShootout = so;
						l.matchStatus = scored[0] > scored[1] ? HomeWinPens : AwayWinPens;
						r.Team[0].penalties = scored[0];
						r.Team[1].penalties = scored[1];
						Close(r, l);
						return;
					}
				}
			}
		}
	}
}
