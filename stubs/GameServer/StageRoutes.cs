// Stand-in for the game's server: the stage API (BasicConfig.ClientStageApi, "/clientstage"). entry answers a stage's
// areas, monsters, drops and weather from the seed and takes the stage's energy (an expedition stage, posted with a
// shipid, by WarshipRoutes' rules). Fight results and raids are not here yet; the warship's routes are WarshipRoutes.
using System.Text.Json.Nodes;

namespace GameServer
{
	static class StageRoutes
	{
		public static void Add(Server s)
		{
			s.Route("/clientstage/entry", r => Entry(s, r));
		}

		// userid, stageid (, shipid: an expedition stage) -> area_list [area_pos, is_boss_area, is_init, special_events,
		// res, pet_pos_limit, special_event_pos_limit], monster [21 columns of SystemStruct.Monster], area_monster (per
		// area: [monster_id, item_id, item_amount, monster_pos_limit]), weather [weather ids], hid (LoadData.LoadStageEntry).
		// stageid 0 (the client's UIClass.CurrentStageID before any stage is set) is the first newbie stage, 1001.
		static string Entry(Server s, Request r)
		{
			Account a = s.State.FindById(r["userid"]);
			if (a == null)
			{
				return Routes.NoAccount();
			}
			string stageId = r["stageid"] == "0" ? "1001" : r["stageid"];
			JsonArray stage = s.State.Row("Stage", stageId);
			JsonObject entry = (JsonObject)s.Seed["entries"][stageId];
			if (stage == null || entry == null)
			{
				return Routes.Fail(1, "关卡不存在");
			}
			int energy = int.Parse((string)stage[6]);
			s.State.RefreshEnergy(a);
			if (a.Energy < energy)
			{
				return Routes.Fail(1, "体力不足");
			}
			string refused = WarshipRoutes.Enter(s, a, stageId, r["shipid"]);
			if (refused != null)
			{
				return refused;
			}
			s.State.SpendEnergy(a, energy);

			JsonArray monsters = new JsonArray();
			JsonArray seedMonsters = (JsonArray)s.Seed["monsters"];
			foreach (JsonNode area in (JsonArray)entry["area_monster"])
			{
				foreach (JsonNode m in (JsonArray)area)
				{
					foreach (JsonNode row in seedMonsters)
					{
						if ((string)row[0] == (string)m[0] && !Contains(monsters, (string)m[0]))
						{
							monsters.Add(row.DeepClone());
						}
					}
				}
			}
			a.EntryStage = stageId;
			a.EntryHid = s.State.NewHid();
			JsonObject o = Routes.Ok();
			o["area_list"] = entry["areas"].DeepClone();
			o["monster"] = monsters;
			o["area_monster"] = entry["area_monster"].DeepClone();
			o["weather"] = entry["weather"].DeepClone();
			o["hid"] = a.EntryHid;
			return Routes.Text(o);
		}

		static bool Contains(JsonArray rows, string id)
		{
			foreach (JsonNode row in rows)
			{
				if ((string)row[0] == id)
				{
					return true;
				}
			}
			return false;
		}
	}
}
