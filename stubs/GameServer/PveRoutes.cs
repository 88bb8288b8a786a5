// Stand-in for the game's server: the arena (PVE, "天地会") of BasicConfig.PveApi ("/pve": info, opponent, cdclear).
// The accounts stand in one rank list (the seed's "arena": its ranks and records; an account not in it joins at the end
// at its first visit); a player challenges three of those ranked above; after a fight the challenge cools down. The
// fights themselves (pve/fight) are the battle's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>An arena fight in an account's history.</summary>
	public class ArenaFight
	{
		public string Id;
		/// <summary>The account fought.</summary>
		public Account Opponent;
		public bool Win;
		/// <summary>The places the rank moved.</summary>
		public int Change;
		public DateTime Time;
		/// <summary>Seconds before the account's first arena visit (the seed's); Time is set then.</summary>
		public int Ago;
	}

	/// <summary>An account's arena record.</summary>
	public class ArenaState
	{
		/// <summary>The place in the rank list (0: not in it yet).</summary>
		public int Rank;
		public int Best;
		public int Times;
		public int Wins;
		/// <summary>The fights of the day Day (5 free a day, as PVEContoller counts them).</summary>
		public int Today;
		public DateTime Day;
		/// <summary>When the challenge's cooldown ends (the server's State.Clock).</summary>
		public DateTime CdEnd;
		/// <summary>The seed's cooldown: seconds from the first visit.</summary>
		public int CdSeconds;
		/// <summary>Where the next batch of opponents starts among those ranked above.</summary>
		public int Offset;
		public bool Visited;
		/// <summary>The fights, newest first.</summary>
		public readonly List<ArenaFight> History = new List<ArenaFight>();
	}

	static class PveRoutes
	{
		/// <summary>The level that opens the arena, as UIBattleFrameController checks it.</summary>
		const int OpenLevel = 10;

		public static void Add(Server s)
		{
			s.Route("/pve/info", r => With(s, r, a => Info(s, a)));
			s.Route("/pve/opponent", r => With(s, r, a => Opponent(s, a)));
			s.Route("/pve/cdclear", r => With(s, r, a => CdClear(s, a)));
		}

		/// <summary>Reads the seed's "arena" (ranks and records) into the accounts (State's constructor).</summary>
		public static void Load(State state, JsonNode seed)
		{
			JsonArray ranks = (JsonArray)seed["ranks"];
			for (int i = 0; i < ranks.Count; i++)
			{
				state.FindByName((string)ranks[i]).Arena.Rank = i + 1;
			}
			foreach (KeyValuePair<string, JsonNode> e in (JsonObject)seed["records"])
			{
				ArenaState r = state.FindByName(e.Key).Arena;
				JsonNode n = e.Value;
				r.Times = (int)n["times"];
				r.Wins = (int)n["wins"];
				r.Best = (int)n["best"];
				r.Today = n["today"] == null ? 0 : (int)n["today"];
				r.CdSeconds = n["cd"] == null ? 0 : (int)n["cd"];
				if (n["history"] == null) continue;
				foreach (JsonNode h in (JsonArray)n["history"])
				{
					r.History.Add(new ArenaFight { Id = (r.History.Count + 1).ToString(), Opponent = state.FindByName((string)h[0]),
						Win = (string)h[1] == "1", Change = (int)h[2], Ago = (int)h[3] });
				}
			}
		}

		/// <summary>Runs a route for the account of the posted userid, from the arena's level, its record set for now.</summary>
		internal static string With(Server s, Request r, Func<Account, string> route)
		{
			return Routes.With(s, r, a =>
			{
				if (a.Level < OpenLevel)
				{
					return Routes.Fail(1, string.Format("战队等级达到{0}级开启竞技场", OpenLevel));
				}
				Visit(s, a);
				return route(a);
			});
		}

		/// <summary>The first visit puts the account at the end of the rank list and starts the seed's times; a new day
		/// gives back the free fights.</summary>
		static void Visit(Server s, Account a)
		{
			ArenaState r = a.Arena;
			DateTime now = s.State.Clock();
			if (!r.Visited)
			{
				r.Visited = true;
				if (r.Rank == 0)
				{
					r.Rank = s.State.Accounts.Max(o => o.Arena.Rank) + 1;
					r.Best = r.Rank;
				}
				r.CdEnd = now.AddSeconds(r.CdSeconds);
				r.Day = now.Date;
				foreach (ArenaFight f in r.History)
				{
					f.Time = now.AddSeconds(-f.Ago);
				}
			}
			if (r.Day != now.Date)
			{
				r.Day = now.Date;
				r.Today = 0;
			}
		}

		static List<Account> Ranked(Server s)
		{
			return s.State.Accounts.Where(o => o.Arena.Rank > 0).OrderBy(o => o.Arena.Rank).ToList();
		}

		/// <summary>The account's team 1 (its defence team), leader first.</summary>
		static List<OwnedPet> Defence(Account a)
		{
			return a.Team.Where(t => t.TeamId == "1").OrderBy(t => t.Leader ? 0 : 1).ThenBy(t => t.Order)
				.Select(t => a.Pets.First(p => p.AutoId == t.AutoId)).ToList();
		}

		/// <summary>One player of the rank list: [rank, fights, wins, team id, fight value, captain pet_id, captain level,
		/// userid, nickname, level, team [[pet_id, level]...]] (PVEContoller.DownRankList's "rank" and "opponents").</summary>
		static JsonArray Row(Server s, Account o)
		{
			List<OwnedPet> team = Defence(o);
			JsonArray row = Routes.Strings(new string[] { o.Arena.Rank.ToString(), o.Arena.Times.ToString(), o.Arena.Wins.ToString(), "1",
				team.Sum(p => s.State.Fight(p)).ToString(), team.Count == 0 ? "0" : team[0].PetId, team.Count == 0 ? "1" : team[0].Level.ToString(),
				o.UserId, o.Nickname, o.Level.ToString() });
			JsonArray pets = new JsonArray();
			foreach (OwnedPet p in team)
			{
				pets.Add(Routes.Strings(new string[] { p.PetId, p.Level.ToString() }));
			}
			row.Add(pets);
			return row;
		}

		/// <summary>Three opponents from Offset on among the ten ranked nearest above the account (the top player's are
		/// those just below), best rank first.</summary>
		static JsonArray Opponents(Server s, Account a)
		{
			List<Account> ranked = Ranked(s);
			List<Account> above = ranked.Where(o => o.Arena.Rank < a.Arena.Rank).OrderByDescending(o => o.Arena.Rank).Take(10).ToList();
			if (above.Count == 0)
			{
				above = ranked.Where(o => o != a).Take(3).ToList();
			}
			List<Account> chosen = new List<Account>();
			for (int i = 0; i < Math.Min(3, above.Count); i++)
			{
				chosen.Add(above[(a.Arena.Offset + i) % above.Count]);
			}
			JsonArray list = new JsonArray();
			foreach (Account o in chosen.OrderBy(o => o.Arena.Rank))
			{
				list.Add(Row(s, o));
			}
			return list;
		}

		internal static int CdLeft(Server s, Account a)
		{
			return Math.Max(0, (int)Math.Ceiling((a.Arena.CdEnd - s.State.Clock()).TotalSeconds));
		}

		// userid -> times (fights today), self [rank, fights, wins, team id, best rank], rank (the top ten, as Row),
		// opponents (three, as Row), history [[fight id, opponent's nickname, level, captain pet_id, captain level, won,
		// places moved, seconds ago, has a video]], bonus [[rank range, item_id, amount]], bonus_range, cd_time (seconds of
		// the challenge's cooldown left) (PVEContoller.DownRankList)
		static string Info(Server s, Account a)
		{
			ArenaState r = a.Arena;
			JsonObject o = Routes.Ok();
			o["times"] = r.Today.ToString();
			o["self"] = Routes.Strings(new string[] { r.Rank.ToString(), r.Times.ToString(), r.Wins.ToString(), "1", r.Best.ToString() });
			JsonArray rank = new JsonArray();
			foreach (Account other in Ranked(s).Take(10))
			{
				rank.Add(Row(s, other));
			}
			o["rank"] = rank;
			o["opponents"] = Opponents(s, a);
			JsonArray history = new JsonArray();
			foreach (ArenaFight f in r.History)
			{
				List<OwnedPet> team = Defence(f.Opponent);
				history.Add(Routes.Strings(new string[] { f.Id, f.Opponent.Nickname, f.Opponent.Level.ToString(), team.Count == 0 ? "0" : team[0].PetId,
					team.Count == 0 ? "1" : team[0].Level.ToString(), f.Win ? "1" : "0", f.Change.ToString(),
					Math.Max(0, (int)(s.State.Clock() - f.Time).TotalSeconds).ToString(), FightModeRoutes.HasVideo(s, f.Id) ? "1" : "0" }));
			}
			o["history"] = history;
			o["bonus"] = s.Seed["arena"]["bonus"].DeepClone();
			o["bonus_range"] = s.Seed["arena"]["bonus_range"].DeepClone();
			o["cd_time"] = CdLeft(s, a).ToString();
			return Routes.Text(o);
		}

		// userid -> opponents: the next three of those ranked above (PVEContoller.ReSetEnemyMassage)
		static string Opponent(Server s, Account a)
		{
			a.Arena.Offset += 3;
			JsonObject o = Routes.Ok();
			o["opponents"] = Opponents(s, a);
			return Routes.Text(o);
		}

		// userid -> basic: the challenge's cooldown ended for Configgoodsprice[4] diamonds (nothing taken when it is over
		// already) (PVEContoller.CdClear)
		static string CdClear(Server s, Account a)
		{
			int price = int.Parse((string)s.Seed["tables"]["Configgoodsprice"][0][4]);
			if (CdLeft(s, a) > 0)
			{
				if (a.Diamond < price)
				{
					return Routes.Fail(1, "钻石不足");
				}
				a.Diamond -= price;
				a.Arena.CdEnd = s.State.Clock();
			}
			JsonObject o = Routes.Ok();
			o["basic"] = UserRoutes.Basic(s, a);
			return Routes.Text(o);
		}
	}
}
