// Stand-in for the game's server: the expedition (the warship, "yuanzheng") of the stage API (BasicConfig.ClientStageApi,
// "/clientstage": warship, warshipunlock, warshiprefit), the bag's tool (ClientBagApi "/clientbag/usetool": the
// expedition's reset ticket) and the rules of entering an expedition stage (clientstage/entry with a shipid, through
// StageRoutes). Costs and the warships' skills and refit positions come from the seed's Warship table; what each
// account unlocked, fitted and reached today is its WarshipState.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>Today's expedition with one warship, as WarshipContoller reads it (its "daily" answer).</summary>
	public class WarshipDaily
	{
		/// <summary>The expedition's stages cleared, in order.</summary>
		public int Count;
		/// <summary>The team sent ("0": none chosen yet).</summary>
		public string Team = "0";
		/// <summary>The stages fetched (swept) today.</summary>
		public int Fetch;
		/// <summary>The times failed: 2 ends the expedition until a reset ticket is used.</summary>
		public int Fail;
	}

	/// <summary>An account's warships: the skills and refit positions unlocked, the parts fitted, today's expeditions.</summary>
	public class WarshipState
	{
		/// <summary>Warship id to the skills unlocked (1, 2) past those its Warship row gives free.</summary>
		public readonly Dictionary<string, List<int>> States = new Dictionary<string, List<int>>();
		/// <summary>Warship id to the refit positions unlocked (1 to 5) past those its Warship row gives free.</summary>
		public readonly Dictionary<string, List<int>> Positions = new Dictionary<string, List<int>>();
		/// <summary>The parts fitted: [warship id, position, part id].</summary>
		public readonly List<string[]> Refits = new List<string[]>();
		/// <summary>Warship id to today's expedition with it.</summary>
		public readonly Dictionary<string, WarshipDaily> Daily = new Dictionary<string, WarshipDaily>();
		/// <summary>The day the expeditions in Daily count for.</summary>
		public DateTime Day;
		/// <summary>The most expedition stages ever cleared.</summary>
		public int Fetch;
		/// <summary>The team sent last (0: none yet).</summary>
		public int LastTeam;
	}

	static class WarshipRoutes
	{
		/// <summary>The reset ticket: the item WarshipContoller.ResetYuanZheng posts to usetool.</summary>
		const string ResetTicket = "50013";

		public static void Add(Server s)
		{
			s.Route("/clientstage/warship", r => With(s, r, false, a => Warship(s, a)));
			s.Route("/clientstage/warshipunlock", r => With(s, r, true, a => Unlock(s, r, a)));
			s.Route("/clientstage/warshiprefit", r => With(s, r, true, a => Refit(s, r, a)));
			s.Route("/clientbag/usetool", r => With(s, r, false, a => UseTool(s, r, a)));
		}

		/// <summary>Reads a returning player's "warship" of the seed into its state (State's constructor).</summary>
		public static void Load(WarshipState w, JsonNode seed)
		{
			foreach (KeyValuePair<string, JsonNode> e in (JsonObject)seed["states"])
			{
				w.States[e.Key] = Ints((JsonArray)e.Value);
			}
			foreach (KeyValuePair<string, JsonNode> e in (JsonObject)seed["positions"])
			{
				w.Positions[e.Key] = Ints((JsonArray)e.Value);
			}
			foreach (JsonNode f in (JsonArray)seed["refits"])
			{
				w.Refits.Add(new string[] { (string)f[0], (string)f[1], (string)f[2] });
			}
			w.Fetch = (int)seed["fetch"];
			w.LastTeam = (int)seed["last_team"];
			foreach (KeyValuePair<string, JsonNode> e in (JsonObject)seed["daily"])
			{
				w.Daily[e.Key] = new WarshipDaily { Count = (int)e.Value["count"], Team = (string)e.Value["team"], Fetch = (int)e.Value["fetch"], Fail = (int)e.Value["fail"] };
			}
		}

		static List<int> Ints(JsonArray a)
		{
			List<int> list = new List<int>();
			foreach (JsonNode n in a)
			{
				list.Add((int)n);
			}
			return list;
		}

		/// <summary>Runs a route for the account of the posted userid, its expeditions counted for today; with leveled,
		/// only when its level opens the warship (Configparams[10], SystemConfig.ConfigInfo.OpenWarshipLevel).</summary>
		static string With(Server s, Request r, bool leveled, Func<Account, string> route)
		{
			return Routes.With(s, r, a =>
			{
				Today(s, a);
				return (leveled ? Closed(s, a) : null) ?? route(a);
			});
		}

		/// <summary>Today's expeditions start afresh on a new day (the server's State.Clock).</summary>
		internal static void Today(Server s, Account a)
		{
			DateTime today = s.State.Clock().Date;
			if (a.Warship.Day != today)
			{
				if (a.Warship.Day != default(DateTime))
				{
					a.Warship.Daily.Clear();
				}
				a.Warship.Day = today;
			}
		}

		/// <summary>The refusal when the account's level doesn't open the warship yet; null when it does.</summary>
		static string Closed(Server s, Account a)
		{
			int open = int.Parse((string)s.Seed["tables"]["Configparams"][0][10]);
			return a.Level < open ? Routes.Fail(1, string.Format("战队等级达到{0}级开启远征", open)) : null;
		}

		/// <summary>The warship's row, or the refusal (no such warship; its VIP level not reached) in refused.</summary>
		static JsonArray Ship(Server s, Account a, string wid, out string refused)
		{
			JsonArray row = s.State.Row("Warship", wid);
			refused = null;
			if (row == null)
			{
				refused = Routes.Fail(1, "战舰不存在");
			}
			else if (a.Vip < int.Parse((string)row[4]))
			{
				refused = Routes.Fail(1, "VIP等级不足，战舰尚未开放");
			}
			return row;
		}

		// userid -> state_unlocks {warship_id: [skills unlocked]}, position_unlocks {warship_id: [positions unlocked]},
		// refit_part [[warship_id, position, part_id]], fetch, last_team, daily {warship_id: {count, team, fetch, fail}}
		// (WarshipContoller.DownWarShipMassage; the unlocked ones are numbers: it reads them with int.Parse of their text)
		static string Warship(Server s, Account a)
		{
			JsonObject o = Unlocks(s, a);
			o["refit_part"] = RefitParts(a);
			o["fetch"] = a.Warship.Fetch.ToString();
			o["last_team"] = a.Warship.LastTeam.ToString();
			JsonObject daily = new JsonObject();
			foreach (KeyValuePair<string, WarshipDaily> e in a.Warship.Daily)
			{
				daily[e.Key] = new JsonObject
				{
					["count"] = e.Value.Count.ToString(), ["team"] = e.Value.Team, ["fetch"] = e.Value.Fetch.ToString(), ["fail"] = e.Value.Fail.ToString()
				};
			}
			o["daily"] = daily;
			return Routes.Text(o);
		}

		/// <summary>An answer holding state_unlocks and position_unlocks: every warship of the seed with what is unlocked.</summary>
		static JsonObject Unlocks(Server s, Account a)
		{
			JsonObject states = new JsonObject();
			JsonObject positions = new JsonObject();
			foreach (JsonNode row in (JsonArray)s.Seed["tables"]["Warship"])
			{
				string wid = (string)row[0];
				states[wid] = Numbers(a.Warship.States, wid);
				positions[wid] = Numbers(a.Warship.Positions, wid);
			}
			JsonObject o = Routes.Ok();
			o["state_unlocks"] = states;
			o["position_unlocks"] = positions;
			return o;
		}

		static JsonArray Numbers(Dictionary<string, List<int>> lists, string wid)
		{
			JsonArray a = new JsonArray();
			if (lists.ContainsKey(wid))
			{
				foreach (int i in lists[wid])
				{
					a.Add(i);
				}
			}
			return a;
		}

		static JsonArray RefitParts(Account a)
		{
			JsonArray list = new JsonArray();
			foreach (string[] f in a.Warship.Refits)
			{
				list.Add(Routes.Strings(f));
			}
			return list;
		}

		/// <summary>The Warship row's columns of a skill (type 1, position 1 or 2) or a refit position (type 2, 1 to 5):
		/// its unlock item and amount; -1 for another position.</summary>
		static int UnlockColumn(string type, int pos)
		{
			if (type == "1" && pos >= 1 && pos <= 2)
			{
				return 6 + (pos - 1) * 3;
			}
			if (type == "2" && pos >= 1 && pos <= 5)
			{
				return 12 + (pos - 1) * 3;
			}
			return -1;
		}

		static bool Unlocked(JsonArray row, Dictionary<string, List<int>> lists, string type, int pos)
		{
			string wid = (string)row[0];
			return (string)row[UnlockColumn(type, pos)] == "0" || (lists.ContainsKey(wid) && lists[wid].Contains(pos));
		}

		static int Amount(Account a, string itemId)
		{
			if (itemId == "1") return a.Coins;
			if (itemId == "2") return a.Diamond;
			return a.Held(itemId);
		}

		/// <summary>Adds (or takes, amount below 0) an item: coins and diamonds to the basic row, others to the bag.</summary>
		static void Change(Server s, Account a, string itemId, int amount)
		{
			if (itemId == "1") a.Coins += amount;
			else if (itemId == "2") a.Diamond += amount;
			else s.State.AddItem(a, itemId, amount);
		}

		// userid, wid, pos, type (1 a skill, 2 a refit position) -> item [[item_id, amount]] (the new amount of the item
		// spent), basic, state_unlocks, position_unlocks (WarshipContoller.DownShipIDMassage): the Warship row's unlock
		// item and amount are spent
		static string Unlock(Server s, Request r, Account a)
		{
			string refused;
			JsonArray row = Ship(s, a, r["wid"], out refused);
			if (refused != null)
			{
				return refused;
			}
			string type = r["type"];
			int pos;
			int column = int.TryParse(r["pos"], out pos) ? UnlockColumn(type, pos) : -1;
			if (column < 0)
			{
				return Routes.Fail(1, "解锁位置不存在");
			}
			Dictionary<string, List<int>> lists = type == "1" ? a.Warship.States : a.Warship.Positions;
			if (Unlocked(row, lists, type, pos))
			{
				return Routes.Fail(1, "已经解锁");
			}
			string item = (string)row[column];
			int amount = int.Parse((string)row[column + 1]);
			if (Amount(a, item) < amount)
			{
				JsonArray res = s.State.Row("Res", item);
				return Routes.Fail(1, (res == null ? item : (string)res[1]) + "不足");
			}
			Change(s, a, item, -amount);
			string wid = (string)row[0];
			if (!lists.ContainsKey(wid))
			{
				lists[wid] = new List<int>();
			}
			lists[wid].Add(pos);
			JsonObject o = Unlocks(s, a);
			o["item"] = new JsonArray(Routes.Strings(new string[] { item, Amount(a, item).ToString() }));
			o["basic"] = UserRoutes.Basic(s, a);
			return Routes.Text(o);
		}

		// userid, wid, pos, refitid -> item [[part_id, amount]] (the part fitted and the part it replaced, back in the
		// bag), refit_part [[warship_id, position, part_id]] (WarshipContoller.DownWarShipGaiZhuangMassage): a part of the
		// position's type (the Part row's part_type, the Warship row's part_N_type) moves from the bag to an unlocked position
		static string Refit(Server s, Request r, Account a)
		{
			string refused;
			JsonArray row = Ship(s, a, r["wid"], out refused);
			if (refused != null)
			{
				return refused;
			}
			int pos;
			if (!int.TryParse(r["pos"], out pos) || UnlockColumn("2", pos) < 0)
			{
				return Routes.Fail(1, "改装位置不存在");
			}
			if (!Unlocked(row, a.Warship.Positions, "2", pos))
			{
				return Routes.Fail(1, "请先解锁该改装位置");
			}
			string partId = r["refitid"];
			JsonArray part = s.State.Row("Part", partId);
			if (part == null || (string)part[1] != (string)row[11 + (pos - 1) * 3])
			{
				return Routes.Fail(1, "改装部件与该位置不符");
			}
			if (Amount(a, partId) < 1)
			{
				return Routes.Fail(1, "没有该改装部件");
			}
			string wid = (string)row[0];
			JsonArray items = new JsonArray();
			string[] fitted = a.Warship.Refits.Find(f => f[0] == wid && f[1] == pos.ToString());
			Change(s, a, partId, -1);
			items.Add(Routes.Strings(new string[] { partId, Amount(a, partId).ToString() }));
			if (fitted != null)
			{
				Change(s, a, fitted[2], 1);
				items.Add(Routes.Strings(new string[] { fitted[2], Amount(a, fitted[2]).ToString() }));
				a.Warship.Refits.Remove(fitted);
			}
			a.Warship.Refits.Add(new string[] { wid, pos.ToString(), partId });
			JsonObject o = Routes.Ok();
			o["item"] = items;
			o["refit_part"] = RefitParts(a);
			return Routes.Text(o);
		}

		// userid, item -> item [[item_id, amount]] (WarshipContoller.ResetYuanZheng, which then counts one ticket less
		// itself): the reset ticket (50013) ends today's failed expeditions, so that they start again
		static string UseTool(Server s, Request r, Account a)
		{
			string item = r["item"];
			if (Amount(a, item) < 1)
			{
				return Routes.Fail(1, "道具不足");
			}
			if (item != ResetTicket)
			{
				return Routes.Fail(1, "该道具不能使用");
			}
			List<string> failed = new List<string>();
			foreach (KeyValuePair<string, WarshipDaily> e in a.Warship.Daily)
			{
				if (e.Value.Fail >= 2)
				{
					failed.Add(e.Key);
				}
			}
			if (failed.Count == 0)
			{
				return Routes.Fail(1, "没有需要重置的远征");
			}
			foreach (string wid in failed)
			{
				a.Warship.Daily.Remove(wid);
			}
			Change(s, a, item, -1);
			JsonObject o = Routes.Ok();
			o["item"] = new JsonArray(Routes.Strings(new string[] { item, Amount(a, item).ToString() }));
			return Routes.Text(o);
		}

		/// <summary>clientstage/entry of a stage with a shipid (NebulaContoller.EntryStage), before the energy is taken:
		/// the refusal the client shows, or null when the warship may go on to that stage. The stage must be the next of
		/// the expedition map (Map type 6) for that warship today; no other warship's expedition may be running (one
		/// that hasn't failed twice, as WarshipContoller.BeginWar counts it), nor this one have failed twice. Today's
		/// expedition with the warship starts at its first stage. Without a shipid the entry is a plain stage's.</summary>
		public static string Enter(Server s, Account a, string stageId, string shipId)
		{
			if (shipId.Length == 0)
			{
				return null;
			}
			Today(s, a);
			string refused = Closed(s, a);
			if (refused == null)
			{
				Ship(s, a, shipId, out refused);
			}
			if (refused != null)
			{
				return refused;
			}
			string mapId = (string)s.State.Row("Stage", stageId)[1];
			JsonArray map = s.State.Row("Map", mapId);
			if (map == null || (string)map[1] != "6")
			{
				return Routes.Fail(1, "不是远征关卡");
			}
			foreach (KeyValuePair<string, WarshipDaily> e in a.Warship.Daily)
			{
				if (e.Key != shipId && e.Value.Fail != 2)
				{
					return Routes.Fail(1, string.Format("{0}的远征还没有完成，请先完成该远征", (string)s.State.Row("Warship", e.Key)[1]));
				}
			}
			WarshipDaily today;
			if (!a.Warship.Daily.TryGetValue(shipId, out today))
			{
				today = new WarshipDaily();
			}
			if (today.Fail >= 2)
			{
				return Routes.Fail(1, "远征已失败，请使用远征重置券");
			}
			List<string> stages = new List<string>();
			foreach (JsonNode row in (JsonArray)s.Seed["tables"]["Stage"])
			{
				if ((string)row[1] == mapId)
				{
					stages.Add((string)row[0]);
				}
			}
			if (today.Count >= stages.Count)
			{
				return Routes.Fail(1, "今天的远征已经完成");
			}
			if (stages.IndexOf(stageId) != today.Count)
			{
				return Routes.Fail(1, "请先完成前置关卡");
			}
			a.Warship.Daily[shipId] = today;
			return null;
		}
	}
}
