// Stand-in for the game's server: the ladder's top lists (BasicConfig.PvpApi "/pvp": rank), from every account's ladder
// record.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	static class PvpRoutes
	{
		public static void Add(Server s)
		{
			s.Route("/pvp/rank", r => s.State.FindById(r["userid"]) == null ? Routes.NoAccount() : Rank(s));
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
