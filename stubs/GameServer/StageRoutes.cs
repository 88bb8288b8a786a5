// Stand-in for the game's server: the stage API (BasicConfig.ClientStageApi, "/clientstage"). entry answers a stage's
// areas, monsters, drops and weather from the seed and takes the stage's energy (an expedition stage, posted with a
// shipid, by WarshipRoutes' rules; an activity stage by ActMapRoutes'); raids (rush) draws the drops of N runs of a
// three-star stage; mapaward gives the world map's star awards. Fight results are not here yet; the warship's routes
// are WarshipRoutes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	static class StageRoutes
	{
		public static void Add(Server s)
		{
			s.Route("/clientstage/entry", r => Routes.With(s, r, a => Entry(s, r, a)));
			s.Route("/clientstage/raids", r => Routes.With(s, r, a => Raids(s, r, a)));
			s.Route("/clientstage/mapaward", r => Routes.With(s, r, a => MapAward(s, r, a)));
		}

		// userid, stageid (, shipid: an expedition stage) -> area_list [area_pos, is_boss_area, is_init, special_events,
		// res, pet_pos_limit, special_event_pos_limit], monster [21 columns of SystemStruct.Monster], area_monster (per
		// area: [monster_id, item_id, item_amount, monster_pos_limit]), weather [weather ids], hid, record (the stage's
		// records: FightModeRoutes.EntryRecords) (LoadData.LoadStageEntry).
		// stageid 0 (the client's UIClass.CurrentStageID before any stage is set) is the first newbie stage, 1001. Past the
		// newbie guide (which picks its own stages) a stage of the world maps opens once its pre_stage is cleared.
		static string Entry(Server s, Request r, Account a)
		{
			string stageId = r["stageid"] == "0" ? "1001" : r["stageid"];
			JsonArray stage = s.State.Row("Stage", stageId);
			JsonObject entry = (JsonObject)s.Seed["entries"][stageId];
			if (stage == null || entry == null)
			{
				return Routes.Fail(1, "关卡不存在");
			}
			string pre = (string)stage[5];
			JsonArray map = s.State.Row("Map", (string)stage[1]);
			bool world = map != null && ((string)map[1] == "1" || (string)map[1] == "2");
			if (world && a.Newbie >= 14 && pre != "0" && s.State.Cleared(a, pre) == null)
			{
				return Routes.Fail(1, "关卡尚未开启");
			}
			int energy = int.Parse((string)stage[6]);
			s.State.RefreshEnergy(a);
			if (a.Energy < energy)
			{
				return Routes.Fail(1, "体力不足");
			}
			string refused = ActMapRoutes.Enter(s, a, stage, r) ?? WarshipRoutes.Enter(s, a, stageId, r["shipid"]);
			if (refused != null)
			{
				return refused;
			}
			s.State.SpendEnergy(a, energy);

			JsonObject o = EntryAnswer(s, entry);
			a.EntryStage = stageId;
			a.EntryHid = s.State.NewHid();
			o["hid"] = a.EntryHid;
			o["record"] = FightModeRoutes.EntryRecords(s, stageId);
			return Routes.Text(o);
		}

		// userid, stageid, times -> basic, pet (new pets), item (new amounts), get_items [item_id, amount] (what the runs
		// dropped), get_exp (UIRushsettigScript.BeginStart): a stage cleared with three stars, run N times for N times its
		// energy; the first 3 runs of a stage a day are free, the others take a rush ticket (50006) each; each run drops
		// one item of the stage's drop table, drawn with the server's random, and the coins and experience of the
		// stage's monsters
		static string Raids(Server s, Request r, Account a)
		{
			string stageId = r["stageid"];
			JsonArray stage = s.State.Row("Stage", stageId);
			JsonObject entry = (JsonObject)s.Seed["entries"][stageId];
			StageRecord record = s.State.Cleared(a, stageId);
			int times;
			if (stage == null || entry == null || !int.TryParse(r["times"], out times) || times < 1)
			{
				return Routes.Fail(1, "关卡不存在");
			}
			if (record == null || State.Stars(record.Star) < 3)
			{
				return Routes.Fail(1, "三星通关后才能扫荡");
			}
			int energy = int.Parse((string)stage[6]) * times;
			s.State.RefreshEnergy(a);
			if (a.Energy < energy)
			{
				return Routes.Fail(1, "体力不足");
			}
			int used;
			a.Raids.TryGetValue(stageId, out used);
			int free = Math.Min(times, Math.Max(0, 3 - used));
			if (times - free > a.Held("50006"))
			{
				return Routes.Fail(1, "扫荡券不足");
			}
			if (times - free > 0)
			{
				s.State.AddItem(a, "50006", free - times);
			}
			a.Raids[stageId] = used + times;
			s.State.SpendEnergy(a, energy);

			List<string> drops = new List<string>();
			foreach (JsonNode row in (JsonArray)s.Seed["tables"]["Stagedrop"])
			{
				if ((string)row[0] == stageId)
				{
					drops.Add((string)row[1]);
				}
			}
			int coins = 0, exp = 0;
			foreach (JsonNode area in (JsonArray)entry["area_monster"])
			{
				foreach (JsonNode m in (JsonArray)area)
				{
					JsonArray monster = Monster(s, (string)m[0]);
					coins += int.Parse((string)monster[15]);
					exp += int.Parse((string)monster[16]);
				}
			}
			Dictionary<string, int> got = new Dictionary<string, int>();
			for (int i = 0; i < times && drops.Count > 0; i++)
			{
				string id = drops[s.State.Random.Next(drops.Count)];
				got[id] = got.TryGetValue(id, out int n) ? n + 1 : 1;
			}
			JsonArray bonus = new JsonArray();
			foreach (KeyValuePair<string, int> g in got)
			{
				bonus.Add(Routes.Strings(new string[] { g.Key, g.Value.ToString() }));
			}
			a.Coins += coins * times;
			s.State.AddExp(a, exp * times);
			JsonObject o = s.State.Give(a, bonus);
			o["get_items"] = bonus.DeepClone();
			o["get_exp"] = exp * times;
			if (times > free)
			{
				((JsonArray)o["item"]).Add(a.ItemRow("50006"));
			}
			return Routes.Text(o);
		}

		static JsonArray Monster(Server s, string id)
		{
			foreach (JsonNode row in (JsonArray)s.Seed["monsters"])
			{
				if ((string)row[0] == id)
				{
					return (JsonArray)row;
				}
			}
			return null;
		}

		// userid, star (the stars a Mapstarbonus row needs) -> basic, item (new amounts), pet, get_items
		// [item_id, amount] (MapContoller.GetStarBounsShow): once, when the world map's stages hold that many stars
		static string MapAward(Server s, Request r, Account a)
		{
			JsonArray bonus = null;
			foreach (JsonNode row in (JsonArray)s.Seed["tables"]["Mapstarbonus"])
			{
				if ((string)row[0] == r["star"])
				{
					bonus = new JsonArray(Routes.Strings(new string[] { (string)row[1], (string)row[2] }));
				}
			}
			if (bonus == null)
			{
				return Routes.Fail(1, "奖励不存在");
			}
			if (a.MapBonus.Contains(r["star"]))
			{
				return Routes.Fail(1, "奖励已经领取过了");
			}
			int stars = 0;
			foreach (StageRecord record in a.Stages)
			{
				JsonArray stage = s.State.Row("Stage", record.StageId);
				JsonArray map = stage == null ? null : s.State.Row("Map", (string)stage[1]);
				if (map != null && ((string)map[1] == "1" || (string)map[1] == "2"))
				{
					stars += State.Stars(record.Star);
				}
			}
			if (stars < int.Parse(r["star"]))
			{
				return Routes.Fail(1, "星星不足");
			}
			a.MapBonus.Add(r["star"]);
			JsonObject o = s.State.Give(a, bonus);
			o["get_items"] = bonus.DeepClone();
			return Routes.Text(o);
		}

		/// <summary>A stage's entry answer: its areas, the rows of its monsters and of those they summon, where they stand and
		/// its weather (clientstage/entry, and the replay of a stage's fight).</summary>
		public static JsonObject EntryAnswer(Server s, JsonObject entry)
		{
			JsonArray monsters = new JsonArray();
			foreach (JsonNode area in (JsonArray)entry["area_monster"])
			{
				foreach (JsonNode m in (JsonArray)area)
				{
					JsonNode row = ((JsonArray)s.Seed["monsters"]).FirstOrDefault(x => (string)x[0] == (string)m[0]);
					if (row != null && !monsters.Any(x => (string)x[0] == (string)m[0])) monsters.Add(row.DeepClone());
				}
			}
			Summons.AddSummoned(s, monsters);
			JsonObject o = Routes.Ok();
			o["area_list"] = entry["areas"].DeepClone();
			o["monster"] = monsters;
			o["area_monster"] = entry["area_monster"].DeepClone();
			o["weather"] = entry["weather"].DeepClone();
			return o;
		}
	}
}
