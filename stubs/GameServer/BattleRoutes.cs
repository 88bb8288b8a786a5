// Stand-in for the game's server: a stage fight's result (BasicConfig.ClientStageApi "/clientstage/clear"), posted by the
// client's DataUpdate when the fight of the stage last entered (clientstage/entry, its hid) ends. A win records the
// stage's stars and makes it the current stage, adds the monsters' coins and experience and the drops the entry gave;
// the first clear of a stage adds the seed's first_clear_diamond. recordsave keeps the fight records the client uploads.
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	static class BattleRoutes
	{
		public static void Add(Server s)
		{
			s.Route("/clientstage/clear", r => Routes.With(s, r, a => Clear(s, r, a)));
			s.Route("/clientstage/recordsave", r => Routes.With(s, r, a => RecordSave(s, r, a)));
		}

		// userid, stageid, types (the stage's records the fight broke), power, round, combo, skill, dbclick, team, refit,
		// video -> error (Recorder.save, after a won stage fight that broke a record): the record is kept with the account
		static string RecordSave(Server s, Request r, Account a)
		{
			a.FightRecords.Add(new Dictionary<string, string>(r.Form));
			FightModeRoutes.KeepStageRecord(s, a, r);
			return Routes.Text(Routes.Ok());
		}

		// userid, stageid, hid (the entry's), rlt (1 won, 0 lost or left), round (the rounds played), dead (the team's pets
		// beaten) -> basic, pet (new pets), item (new amounts); a win also star (the stage's stage_star after this fight:
		// a bit for each Stagestar condition ever met), next_stage (the world map's stage after it, "0" for none) and
		// diamond (the first clear's diamonds, "0" after) (DataUpdate.ClearStage, then UIFightWin). Refused: a hid that is
		// not the account's last entry (a result is taken once).
		static string Clear(Server s, Request r, Account a)
		{
			string stageId = r["stageid"];
			JsonObject entry = (JsonObject)s.Seed["entries"][stageId];
			if (entry == null || a.EntryHid == "" || r["hid"] != a.EntryHid || stageId != a.EntryStage)
			{
				return Routes.Fail(1, "战斗已结束");
			}
			a.EntryHid = "";
			if (r["rlt"] != "1")
			{
				JsonObject lost = Routes.Ok();
				lost["basic"] = UserRoutes.Basic(s, a);
				return Routes.Text(lost);
			}

			int coins = 0, exp = 0;
			JsonArray drops = new JsonArray();
			foreach (JsonNode area in (JsonArray)entry["area_monster"])
			{
				foreach (JsonNode m in (JsonArray)area)
				{
					foreach (JsonNode row in (JsonArray)s.Seed["monsters"])
					{
						if ((string)row[0] == (string)m[0])
						{
							coins += int.Parse((string)row[15]);
							exp += int.Parse((string)row[16]);
						}
					}
					if ((string)m[1] != "0")
					{
						drops.Add(Routes.Strings(new string[] { (string)m[1], (string)m[2] }));
					}
				}
			}
			a.Coins += coins;
			s.State.AddExp(a, exp);

			StageRecord record = s.State.Cleared(a, stageId);
			int diamond = 0;
			if (record == null)
			{
				record = new StageRecord { StageId = stageId };
				a.Stages.Add(record);
				diamond = (int)s.Seed["first_clear_diamond"];
				a.Diamond += diamond;
			}
			record.Star |= Stars(s, stageId, r["round"], r["dead"]);
			foreach (StageRecord st in a.Stages)
			{
				st.Current = st == record;
			}

			JsonObject o = s.State.Give(a, drops);
			o["star"] = record.Star.ToString();
			o["next_stage"] = NextStage(s, stageId);
			o["diamond"] = diamond.ToString();
			return Routes.Text(o);
		}

		/// <summary>The stars of a won fight: a bit for each of the stage's Stagestar conditions met (1, 2, 4 for the first,
		/// second and third), a condition being [desc, type, param]: type 1 the stage cleared, 2 at most param of the
		/// team's pets beaten, 3 cleared within param rounds. A stage with no Stagestar row gets the first star.</summary>
		static int Stars(Server s, string stageId, string round, string dead)
		{
			JsonArray row = s.State.Row("Stagestar", stageId);
			if (row == null)
			{
				return 1;
			}
			int rounds, beaten, star = 0;
			int.TryParse(round, out rounds);
			int.TryParse(dead, out beaten);
			for (int i = 0; i < 3; i++)
			{
				string type = (string)row[2 + 3 * i];
				int param = int.Parse((string)row[3 + 3 * i]);
				bool met = type == "1" || (type == "2" && beaten <= param) || (type == "3" && rounds > 0 && rounds <= param);
				if (met)
				{
					star |= 1 << i;
				}
			}
			return star;
		}

		/// <summary>The stage whose pre_stage is this one, "0" when none (UIFightWin hides its next button then).</summary>
		static string NextStage(Server s, string stageId)
		{
			foreach (JsonNode row in (JsonArray)s.Seed["tables"]["Stage"])
			{
				if ((string)row[5] == stageId)
				{
					return (string)row[0];
				}
			}
			return "0";
		}
	}
}
