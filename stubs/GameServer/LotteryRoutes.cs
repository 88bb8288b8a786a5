// Stand-in for the game's server: the lottery (BasicConfig.ClientLotteryApi "/clientlottery": info, drop). The seed's
// "lottery" holds, per type (1 diamonds, 2 coins, 3 refit parts), its prices, the time between its free draws, its
// tickets, what it draws (by weight, with the server's random), what ten draws hold at least one of, and the bonus each
// drop gives besides; a free draw counts from the last one taken (State.Clock).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>An account's lottery: when each type's free draw was taken last.</summary>
	public class LotteryState
	{
		public readonly Dictionary<string, DateTime> FreeTaken = new Dictionary<string, DateTime>();
	}

	static class LotteryRoutes
	{
		public static void Add(Server s)
		{
			s.Route("/clientlottery/info", r => Routes.With(s, r, a => Info(s, a)));
			s.Route("/clientlottery/drop", r => Routes.With(s, r, a => Drop(s, r, a)));
			// the returning players' free draws taken, so many seconds before the server started
			foreach (KeyValuePair<string, JsonNode> p in (JsonObject)s.Seed["lottery"]["players"])
			{
				Account a = s.State.FindByName(p.Key);
				if (a == null) continue;
				foreach (KeyValuePair<string, JsonNode> t in (JsonObject)p.Value)
				{
					a.Lottery.FreeTaken[t.Key] = s.State.Clock().AddSeconds(-(int)t.Value);
				}
			}
		}

		/// <summary>The seconds until the type's next free draw (0: it is free now; -1: the type has none).</summary>
		static int FreeIn(Server s, Account a, string type, JsonNode lottery)
		{
			int gap = (int)lottery["free"];
			DateTime taken;
			if (gap <= 0) return -1;
			if (!a.Lottery.FreeTaken.TryGetValue(type, out taken)) return 0;
			return Math.Max(0, gap - (int)(s.State.Clock() - taken).TotalSeconds);
		}

		// userid -> list {type: seconds until its next free draw} of the types whose free draw is not due; a type not
		// listed draws one free now (LotteryController.LotteryServer, which counts the times down)
		static string Info(Server s, Account a)
		{
			JsonObject list = new JsonObject();
			foreach (string type in new[] { "1", "2", "3" })
			{
				int left = FreeIn(s, a, type, s.Seed["lottery"]["types"][type]);
				if (left > 0) list[type] = left.ToString();
			}
			JsonObject o = Routes.Ok();
			o["list"] = list;
			return Routes.Text(o);
		}


		static bool Among(JsonArray rows, string id)
		{
			foreach (JsonNode row in rows) if ((string)row[0] == id) return true;
			return false;
		}

		// userid, type (1 diamonds, 2 coins, 3 refit parts), times (1 or 10), tickets=1 (a ticket instead of the price) ->
		// basic, pet (the pets drawn), item (the new amounts of the items drawn), item_get (the ids drawn, in order), and
		// the type's bonus: exp_pet (pet rows) or exp_item ([item_id, amount held]) (LotteryController.LotteryDropServer,
		// which shows the bonus first, then the draws; it takes the ticket off its own count, so "item" leaves it out).
		// A ticket when one is posted; else one draw is free when the type's free draw is due; else the price. Ten draws
		// hold one of the type's "sure" at least (the last draw is one when none came).
		static string Drop(Server s, Request r, Account a)
		{
			string type = r["type"];
			JsonNode lottery = s.Seed["lottery"]["types"][type];
			if (lottery == null || (r["times"] != "1" && r["times"] != "10"))
			{
				return Routes.Fail(1, "没有这种扭蛋");
			}
			bool one = r["times"] == "1";
			int times = one ? 1 : 10;
			if (r["tickets"] == "1")
			{
				JsonArray tickets = (JsonArray)lottery["tickets"];
				string ticket = tickets == null ? null : (string)tickets[one ? 0 : 1];
				if (ticket == null || a.Held(ticket) < 1)
				{
					return Routes.Fail(1, "扭蛋券不足");
				}
				s.State.AddItem(a, ticket, -1);
			}
			else if (one && FreeIn(s, a, type, lottery) == 0)
			{
				a.Lottery.FreeTaken[type] = s.State.Clock();
			}
			else
			{
				int price = (int)lottery["price"][one ? 0 : 1];
				bool coins = (string)lottery["pay"] == "1";
				if ((coins ? a.Coins : a.Diamond) < price)
				{
					return Routes.Fail(1, coins ? "金币不足" : "钻石不足");
				}
				if (coins) a.Coins -= price;
				else a.Diamond -= price;
			}

			List<JsonArray> drawn = new List<JsonArray>();
			for (int n = 0; n < times; n++)
			{
				drawn.Add(s.State.Draw((JsonArray)lottery["draws"]));
			}
			JsonArray sure = (JsonArray)lottery["sure"];
			if (!one && sure != null && !drawn.Exists(d => Among(sure, (string)d[0])))
			{
				drawn[times - 1] = s.State.Draw(sure);
			}
			JsonArray got = new JsonArray();
			JsonArray ids = new JsonArray();
			foreach (JsonArray d in drawn)
			{
				got.Add(Routes.Strings(new string[] { (string)d[0], (string)d[1] }));
				ids.Add((string)d[0]);
			}
			JsonObject o = s.State.Give(a, got);
			o.Remove("get_bonus");
			o["item_get"] = ids;

			JsonArray bonus = (JsonArray)lottery["bonus"];
			if (bonus != null)
			{
				string id = (string)bonus[0];
				JsonObject extra = s.State.Give(a, new JsonArray(Routes.Strings(new string[] { id, (string)bonus[one ? 1 : 2] })));
				bool pet = ((JsonArray)extra["pet"]).Count > 0;
				o[pet ? "exp_pet" : "exp_item"] = (pet ? extra["pet"] : extra["item"]).DeepClone();
				o["basic"] = extra["basic"].DeepClone();
			}
			return Routes.Text(o);
		}
	}
}
