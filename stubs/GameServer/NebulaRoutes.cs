// Stand-in for the game's server: the nebula's auto fetch (BasicConfig.ClientStageApi "/clientstage/autofetch"): the
// expedition's map (Map type 6, NebulaContoller's stages) run again by a warship up to the stages of its best expedition,
// on the account's WarshipState (WarshipRoutes).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	static class NebulaRoutes
	{
		public static void Add(Server s)
		{
			s.Route("/clientstage/autofetch", r => Routes.With(s, r, a => AutoFetch(s, r, a)));
		}

		// userid, wid -> basic, pet (new pets), item (new amounts), get_items [item_id, amount] (NebulaContoller.rushyzstage,
		// shown by UIFightWin): once a day for a warship, runs again the expedition's stages from today's count up to the
		// best expedition's (Fetch), for their energy; each drops one item of its drop table, drawn with the server's
		// random. Today's count becomes the best's.
		static string AutoFetch(Server s, Request r, Account a)
		{
			WarshipRoutes.Today(s, a);
			WarshipDaily today;
			if (!a.Warship.Daily.TryGetValue(r["wid"], out today))
			{
				today = new WarshipDaily();
			}
			if (today.Fetch > 0)
			{
				return Routes.Fail(1, "今天已经自动探索过了");
			}
			List<JsonArray> stages = new List<JsonArray>();
			foreach (JsonNode row in (JsonArray)s.Seed["tables"]["Stage"])
			{
				JsonArray map = s.State.Row("Map", (string)row[1]);
				if (map != null && (string)map[1] == "6")
				{
					stages.Add((JsonArray)row);
				}
			}
			int end = Math.Min(a.Warship.Fetch, stages.Count);
			if (today.Count >= end)
			{
				return Routes.Fail(1, "没有可以自动探索的关卡");
			}
			int energy = 0;
			for (int i = today.Count; i < end; i++)
			{
				energy += int.Parse((string)stages[i][6]);
			}
			s.State.RefreshEnergy(a);
			if (a.Energy < energy)
			{
				return Routes.Fail(1, "体力不足");
			}
			s.State.SpendEnergy(a, energy);

			List<string> order = new List<string>();
			Dictionary<string, int> got = new Dictionary<string, int>();
			for (int i = today.Count; i < end; i++)
			{
				List<string> table = new List<string>();
				foreach (JsonNode row in (JsonArray)s.Seed["tables"]["Stagedrop"])
				{
					if ((string)row[0] == (string)stages[i][0])
					{
						table.Add((string)row[1]);
					}
				}
				if (table.Count == 0)
				{
					continue;
				}
				string id = table[s.State.Random.Next(table.Count)];
				if (!got.ContainsKey(id))
				{
					order.Add(id);
					got[id] = 0;
				}
				got[id]++;
			}
			JsonArray bonus = new JsonArray();
			foreach (string id in order)
			{
				bonus.Add(Routes.Strings(new string[] { id, got[id].ToString() }));
			}
			today.Fetch = end - today.Count;
			today.Count = end;
			a.Warship.Daily[r["wid"]] = today;
			JsonObject o = s.State.Give(a, bonus);
			o["get_items"] = bonus.DeepClone();
			return Routes.Text(o);
		}
	}
}
