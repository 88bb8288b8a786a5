// Stand-in for the game's server: the ladder (BasicConfig.PvpApi "/pvp": info, match, out, rank): each account's ladder
// record (score, fights, wins, streak) and its fights (the seed's "ladder": history), the seasons and their awards by
// ladder level (the seed's "ladder"), the matching (the stand-in plays no human: a match takes the account of the
// nearest score) and the top lists. The fights themselves (round, move, result, escape) are the battle's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>A ladder fight in an account's history.</summary>
	public class LadderFight
	{
		public string Opponent;
		public bool Win;
		public int ScoreBefore;
		public int Change;
		public DateTime Time;
		/// <summary>Seconds before the account's first ladder visit (the seed's); Time is set then.</summary>
		public int Ago;
	}

	/// <summary>An account's ladder matching and fights (its score, fights, wins and streak are on the Account).</summary>
	public class LadderState
	{
		/// <summary>Waiting for an opponent (after a first pvp/match, until the match or pvp/out).</summary>
		public bool Waiting;
		/// <summary>The fight matched last (0: none), the team sent and the opponent's account.</summary>
		public int PvpId;
		public string Team = "";
		public Account Opponent;
		public bool Visited;
		/// <summary>The fights, newest first.</summary>
		public readonly List<LadderFight> History = new List<LadderFight>();
	}

	static class PvpRoutes
	{
		public static void Add(Server s)
		{
			s.Route("/pvp/rank", r => s.State.FindById(r["userid"]) == null ? Routes.NoAccount() : Rank(s));
			s.Route("/pvp/info", r => With(s, r, a => Info(s, a)));
			s.Route("/pvp/match", r => With(s, r, a => Match(s, r, a)));
			s.Route("/pvp/out", r => With(s, r, a => Out(a)));
		}

		/// <summary>Reads the seed's ladder fights into the accounts (State's constructor).</summary>
		public static void Load(State state, JsonNode seed)
		{
			foreach (KeyValuePair<string, JsonNode> e in (JsonObject)seed["history"])
			{
				foreach (JsonNode h in (JsonArray)e.Value)
				{
					state.FindByName(e.Key).Ladder.History.Add(new LadderFight { Opponent = state.FindByName((string)h[0]).Nickname,
						Win = (string)h[1] == "1", ScoreBefore = (int)h[2], Change = (int)h[3], Ago = (int)h[4] });
				}
			}
		}

		static string With(Server s, Request r, Func<Account, string> route)
		{
			return Routes.With(s, r, a =>
			{
				if (!a.Ladder.Visited)
				{
					a.Ladder.Visited = true;
					foreach (LadderFight f in a.Ladder.History)
					{
						f.Time = s.State.Clock().AddSeconds(-f.Ago);
					}
				}
				return route(a);
			});
		}

		static int Rate(Account a)
		{
			return a.PvpTimes == 0 ? 0 : a.PvpWins * 100 / a.PvpTimes;
		}

		// userid -> self_times, score, win, lost, streak, history [{nickname, result (1 won), score_before, score_change,
		// create_time (seconds ago)}] newest first, bonus [[ladder level, item_id, amount]] by level, season [season_id,
		// name, state, begin, end] of the season holding today (none: no season) (LadderMatchController.LadderBasicData)
		static string Info(Server s, Account a)
		{
			JsonObject o = Routes.Ok();
			o["self_times"] = a.PvpTimes.ToString();
			o["score"] = a.PvpScore.ToString();
			o["win"] = a.PvpWins.ToString();
			o["lost"] = (a.PvpTimes - a.PvpWins).ToString();
			o["streak"] = a.PvpStreak.ToString();
			JsonArray history = new JsonArray();
			foreach (LadderFight f in a.Ladder.History)
			{
				history.Add(new JsonObject { ["nickname"] = f.Opponent, ["result"] = f.Win ? "1" : "0", ["score_before"] = f.ScoreBefore.ToString(),
					["score_change"] = f.Change.ToString(), ["create_time"] = Math.Max(0, (int)(s.State.Clock() - f.Time).TotalSeconds).ToString() });
			}
			o["history"] = history;
			o["bonus"] = s.Seed["ladder"]["bonus"].DeepClone();
			string today = s.State.Clock().ToString("yyyy-MM-dd");
			foreach (JsonNode season in (JsonArray)s.Seed["ladder"]["seasons"])
			{
				if (string.CompareOrdinal((string)season[2], today) <= 0 && string.CompareOrdinal(today, (string)season[3]) <= 0)
				{
					o["season"] = Routes.Strings(new string[] { (string)season[0], (string)season[1], "1", (string)season[2], (string)season[3] });
				}
			}
			return Routes.Text(o);
		}

		// userid, team -> state "wait" (with first_connect the first time: LadderFitPanel opens; the client asks again
		// every 5 seconds), or, once waiting, "join": pvpid, role, ahead, opponent [userid, nickname, level], rate (the
		// opponent's win rate), rand (the fight's shared random numbers), pet_team (the opponent's team 1: [auto_pet_id,
		// pet_id, level, order, leader, fight, atk_added, hp_added]), refit_part {auto_pet_id: [[auto_part_id, part_id]]}
		// (MusicController.JoinConnect). The opponent: the other account with a team whose score is nearest.
		static string Match(Server s, Request r, Account a)
		{
			JsonObject o = Routes.Ok();
			Account opponent = s.State.Accounts.Where(x => x != a && x.Team.Any(t => t.TeamId == "1"))
				.OrderBy(x => Math.Abs(x.PvpScore - a.PvpScore)).ThenBy(x => int.Parse(x.UserId)).FirstOrDefault();
			if (!a.Ladder.Waiting || opponent == null)
			{
				if (!a.Ladder.Waiting) o["first_connect"] = "1";
				a.Ladder.Waiting = true;
				o["state"] = "wait";
				return Routes.Text(o);
			}
			a.Ladder.Waiting = false;
			a.Ladder.PvpId = s.State.Accounts.Max(x => x.Ladder.PvpId) + 1;
			a.Ladder.Team = r["team"];
			a.Ladder.Opponent = opponent;
			o["state"] = "join";
			o["pvpid"] = a.Ladder.PvpId.ToString();
			o["role"] = "1";
			o["ahead"] = (s.State.Random.Next(2) + 1).ToString();
			o["opponent"] = Routes.Strings(new string[] { opponent.UserId, opponent.Nickname, opponent.Level.ToString() });
			o["rate"] = Rate(opponent).ToString();
			JsonArray rand = new JsonArray();
			for (int i = 0; i < 50; i++)
			{
				rand.Add(s.State.Random.Next(100).ToString());
			}
			o["rand"] = rand;
			JsonObject refits;
			o["pet_team"] = FightModeRoutes.TeamRows(s, opponent, "1", out refits);
			o["refit_part"] = refits;
			return Routes.Text(o);
		}

		// userid -> error: the matching given up (MusicController.cancelWait)
		static string Out(Account a)
		{
			a.Ladder.Waiting = false;
			return Routes.Text(Routes.Ok());
		}

		// userid -> top_streak, top_score, top_times: [nickname, value, captain pet_id, captain level, win rate, score] of the
		// players who fought on the ladder, best first (UITopShow.DownRankList)
		static string Rank(Server s)
		{
			List<Account> fought = s.State.Accounts.Where(a => a.PvpTimes > 0).ToList();
			JsonObject o = Routes.Ok();
			o["top_streak"] = Top(s, fought, a => a.PvpStreak);
			o["top_score"] = Top(s, fought, a => a.PvpScore);
			o["top_times"] = Top(s, fought, a => a.PvpWins);
			return Routes.Text(o);
		}

		static JsonArray Top(Server s, List<Account> fought, System.Func<Account, int> value)
		{
			JsonArray list = new JsonArray();
			foreach (Account a in fought.OrderByDescending(value).Take(50))
			{
				TeamSlot leader = a.Team.FirstOrDefault(t => t.TeamId == "1" && t.Leader);
				OwnedPet captain = leader == null ? null : a.Pets.FirstOrDefault(p => p.AutoId == leader.AutoId);
				list.Add(Routes.Strings(new string[] { a.Nickname, value(a).ToString(), captain == null ? "0" : captain.PetId,
					captain == null ? "1" : captain.Level.ToString(), (a.PvpWins * 100 / a.PvpTimes).ToString(), a.PvpScore.ToString() }));
			}
			return list;
		}
	}
}
