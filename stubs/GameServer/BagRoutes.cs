// Stand-in for the game's server: the storehouse's boxes and sales (BasicConfig.ClientBagApi "/clientbag": treasure,
// sell) and the black market (ClientUserApi "/clientuser": black, blackrefresh; ClientShopApi "/clientshop": black).
// Boxes give what the seed's "box_items" draws with the server's random, their keys come from the Treasure table, sales
// pay the Res row's price; the black market's goods are drawn from the seed's "black_market" once a day (State.Clock) and
// at each refresh, its types and refreshes a day from the account's VIP row.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>An account's black market: today's goods and refreshes.</summary>
	public class BlackMarket
	{
		/// <summary>The goods shown: [black_id, black_type, buy_type, item_id, amount, price, buy_status ("1": bought)].</summary>
		public readonly List<string[]> Goods = new List<string[]>();
		public int Refreshes;
		/// <summary>The day the goods and refreshes count for.</summary>
		public DateTime Day;
	}

	static class BagRoutes
	{
		/// <summary>The refresh card: the item BlackShopController.onRefreshHdl counts and takes one of.</summary>
		const string RefreshCard = "50007";

		public static void Add(Server s)
		{
			s.Route("/clientbag/treasure", r => Routes.With(s, r, a => Treasure(s, r, a)));
			s.Route("/clientbag/sell", r => Routes.With(s, r, a => Sell(s, r, a)));
			s.Route("/clientuser/black", r => Routes.With(s, r, a => Black(s, a)));
			s.Route("/clientuser/blackrefresh", r => Routes.With(s, r, a => Refresh(s, a)));
			s.Route("/clientshop/black", r => Routes.With(s, r, a => Buy(s, r, a)));
		}

		// userid, boxid, num -> basic, pet, item (the new amounts of the boxes, keys and items got), item_get [[item_id,
		// amount]] (StoreHousePanelControlls.OpenBox): each box one draw of the seed's box_items by weight; a box of the
		// Treasure table takes its key_amount of its key each
		static string Treasure(Server s, Request r, Account a)
		{
			string box = r["boxid"];
			int num;
			JsonArray draws = (JsonArray)s.Seed["box_items"][box];
			if (!int.TryParse(r["num"], out num) || num < 1 || draws == null || a.Held(box) < num)
			{
				return Routes.Fail(1, "宝箱数量不足");
			}
			JsonArray treasure = s.State.Row("Treasure", box);
			string key = treasure == null ? null : (string)treasure[1];
			int keys = treasure == null ? 0 : int.Parse((string)treasure[2]) * num;
			if (key != null && a.Held(key) < keys)
			{
				return Routes.Fail(1, "钥匙不足，无法开启宝箱");
			}
			s.State.AddItem(a, box, -num);
			if (key != null) s.State.AddItem(a, key, -keys);
			JsonArray got = new JsonArray();
			for (int n = 0; n < num; n++)
			{
				JsonNode d = s.State.Draw(draws);
				JsonNode same = null;
				foreach (JsonNode g in got) if ((string)g[0] == (string)d[0]) same = g;
				if (same != null) same[1] = (int.Parse((string)same[1]) + int.Parse((string)d[1])).ToString();
				else got.Add(Routes.Strings(new string[] { (string)d[0], (string)d[1] }));
			}
			JsonObject o = s.State.Give(a, got);
			((JsonArray)o["item"]).Add(a.ItemRow(box));
			if (key != null) ((JsonArray)o["item"]).Add(a.ItemRow(key));
			o.Remove("get_bonus");
			o["item_get"] = got;
			return Routes.Text(o);
		}

		// userid, type (2), items "item_id|amount[,item_id|amount...]" -> basic (UIStoreSaleDetail.SaleSameThings, which
		// counts the amount left itself): the Res row's price in coins for each one sold
		static string Sell(Server s, Request r, Account a)
		{
			List<string[]> sold = new List<string[]>();
			foreach (string part in r["items"].Split(',', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] p = part.Split('|');
				int amount;
				JsonArray res = s.State.Row("Res", p[0]);
				if (p.Length != 2 || res == null || !int.TryParse(p[1], out amount) || amount < 1 || a.Held(p[0]) < amount)
				{
					return Routes.Fail(1, "物品数量不足");
				}
				sold.Add(p);
			}
			foreach (string[] p in sold)
			{
				int amount = int.Parse(p[1]);
				s.State.AddItem(a, p[0], -amount);
				a.Coins += int.Parse((string)s.State.Row("Res", p[0])[4]) * amount;
			}
			JsonObject o = Routes.Ok();
			o["basic"] = UserRoutes.Basic(s, a);
			return Routes.Text(o);
		}

		/// <summary>Today's goods: drawn afresh on a new day, with no refresh used yet.</summary>
		static BlackMarket Today(Server s, Account a)
		{
			BlackMarket b = a.Black;
			DateTime today = s.State.Clock().Date;
			if (b.Day != today || b.Goods.Count == 0)
			{
				b.Day = today;
				b.Refreshes = 0;
				DrawGoods(s, a);
			}
			return b;
		}

		static int Level(Server s, Account a)
		{
			return int.Parse((string)s.State.Vip(a)[6]);
		}

		/// <summary>"count" goods of each type up to the VIP's black market level (the market's always), in the seed's
		/// order, none bought.</summary>
		static void DrawGoods(Server s, Account a)
		{
			JsonObject market = (JsonObject)s.Seed["black_market"];
			int count = (int)market["count"];
			a.Black.Goods.Clear();
			for (int type = 1; type <= Math.Max(1, Level(s, a)); type++)
			{
				List<JsonNode> pool = new List<JsonNode>();
				foreach (JsonNode g in (JsonArray)market["goods"]) if ((string)g[1] == type.ToString()) pool.Add(g);
				while (pool.Count > count) pool.RemoveAt(s.State.Random.Next(pool.Count));
				foreach (JsonNode g in pool)
				{
					a.Black.Goods.Add(new string[] { (string)g[0], (string)g[1], (string)g[2], (string)g[3], (string)g[4], (string)g[5], "0" });
				}
			}
		}

		static JsonArray GoodsList(Account a)
		{
			JsonArray list = new JsonArray();
			foreach (string[] g in a.Black.Goods) list.Add(Routes.Strings(g));
			return list;
		}

		// userid -> times (refreshes today), level (the VIP row's black_market_level), list [black_id, black_type, buy_type,
		// item_id, item_amount, item_price, buy_status] (BlackShopController.getBlackItemList)
		static string Black(Server s, Account a)
		{
			BlackMarket b = Today(s, a);
			JsonObject o = Routes.Ok();
			o["times"] = b.Refreshes.ToString();
			o["level"] = Level(s, a).ToString();
			o["list"] = GoodsList(a);
			return Routes.Text(o);
		}

		// userid -> basic, list (new goods) (BlackShopController._refreshBlackItemList, which takes the card from its own
		// count): one refresh card 50007 a refresh, within the VIP row's black_refresh_times a day
		static string Refresh(Server s, Account a)
		{
			BlackMarket b = Today(s, a);
			if (a.Held(RefreshCard) < 1)
			{
				return Routes.Fail(1, "刷新卡不足");
			}
			if (b.Refreshes >= int.Parse((string)s.State.Vip(a)[10]))
			{
				return Routes.Fail(1, "今日刷新次数已用完");
			}
			s.State.AddItem(a, RefreshCard, -1);
			b.Refreshes++;
			DrawGoods(s, a);
			JsonObject o = Routes.Ok();
			o["basic"] = UserRoutes.Basic(s, a);
			o["list"] = GoodsList(a);
			return Routes.Text(o);
		}

		// userid, bid -> basic, pet, item (BlackItemDetailTip._buyItem): one of today's goods, once, for its price in
		// coins, diamonds or diamond debris
		static string Buy(Server s, Request r, Account a)
		{
			Today(s, a);
			string[] g = a.Black.Goods.Find(x => x[0] == r["bid"]);
			if (g == null)
			{
				return Routes.Fail(1, "该商品已下架");
			}
			if (g[6] != "0")
			{
				return Routes.Fail(1, "该商品已购买");
			}
			int price = int.Parse(g[5]);
			if (g[2] == "1" && a.Coins < price) return Routes.Fail(1, "金币不足");
			if (g[2] == "2" && a.Diamond < price) return Routes.Fail(1, "钻石不足");
			if (g[2] == "3" && a.DiamondDebris < price) return Routes.Fail(1, "钻石碎片不足");
			if (g[2] == "1") a.Coins -= price;
			else if (g[2] == "2") a.Diamond -= price;
			else a.DiamondDebris -= price;
			g[6] = "1";
			JsonObject o = s.State.Give(a, new JsonArray(Routes.Strings(new string[] { g[3], g[4] })));
			o.Remove("get_bonus");
			return Routes.Text(o);
		}
	}
}
