// Stand-in for the game's server: the system API (BasicConfig.SystemApi, "/system"). vercheck and the per-table answers
// are read by the client's HttpClass.WebReturnDelegateString, which takes any text holding "error" for a failure: these
// answers never carry an "error" field. sysdata streams every table line by line for InitSystemData (see StreamSysdata).
using System.Collections.Generic;
using System.Text;
using System.Text.Json.Nodes;

namespace GameServer
{
	static class SystemRoutes
	{
		public static void Add(Server s)
		{
			s.Route("/system/vercheck", r => VerCheck(s));
			s.Route("/system/sysdata", r => Sysdata(s));
			s.Route("/system/compose", r => Table(s, "Compose"));
			s.Route("/system/part", r => Table(s, "Part"));
			s.Route("/system/pet", r => Pet(s));
			s.Route("/system/skill", r => Table(s, "Skill"));
			s.Route("/system/state", r => Table(s, "State"));
			s.Route("/system/map", r => Lists(s, "list", "Map", "star_bonus", "Mapstarbonus"));
			s.Route("/system/stage", r => Lists(s, "list", "Stage", "drop", "Stagedrop", "star", "Stagestar"));
			s.Route("/system/property", r => Table(s, "Property"));
			s.Route("/system/event", r => Table(s, "Event"));
			s.Route("/system/level", r => Table(s, "Level"));
			s.Route("/system/monster", r => r["act"] == "skill" ? Table(s, "Monsterskill") : Lists(s, "ai", "Monsterai", "event", "Monsterevent"));
			s.Route("/system/weather", r => Table(s, "Weather"));
			s.Route("/system/shop", r => Table(s, "Shop"));
			s.Route("/system/config", r => Config(s));
			s.Route("/system/warship", r => Lists(s, "list", "Warship"));
			s.Route("/system/treasure", r => Lists(s, "list", "Treasure"));
			s.Route("/system/serverlist", r => Routes.Text(new JsonObject { ["list"] = LoginRoutes.ServerList(s) }));
			s.Route("/system/news", r => Routes.Text(s.Seed["news"]));
			s.Route("/system/helptips", r => Routes.Text(new JsonObject { ["list"] = s.Seed["helptips"] }));
		}

		static JsonArray Rows(Server s, string table)
		{
			return (JsonArray)s.Seed["tables"][table].DeepClone();
		}

		// (GET) -> [data version, client version, [model, ui, music, scene bundle versions]] (InitSystemData.CheckSystemDataVersion)
		static string VerCheck(Server s)
		{
			JsonObject v = (JsonObject)s.Seed["vercheck"];
			return Routes.Text(new JsonArray(v["data_version"].DeepClone(), v["client_version"].DeepClone(), v["bundles"].DeepClone()));
		}

		// sys_data_act (ignored: always every table) -> one JSON array a line: ["total", N], then for each table ["cmd", Name]
		// and its rows; N is the number of lines after the first (InitSystemData.Update waits for N lines, parseData counts
		// them to 2N), with no blank line.
		public static string Sysdata(Server s)
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, JsonNode> table in (JsonObject)s.Seed["tables"])
			{
				lines.Add(Routes.Text(new JsonArray("cmd", table.Key)));
				foreach (JsonNode row in (JsonArray)table.Value)
				{
					lines.Add(Routes.Text(row));
				}
			}
			StringBuilder sb = new StringBuilder();
			sb.Append(Routes.Text(new JsonArray("total", lines.Count)));
			foreach (string line in lines)
			{
				sb.Append('\n').Append(line);
			}
			sb.Append('\n');
			return sb.ToString();
		}

		// act=list -> [rows] (startDownByStep2, 3, 5, 6, 9, 10, 11, 13 (act=skill), 14, 15)
		static string Table(Server s, string table)
		{
			return Routes.Text(Rows(s, table));
		}

		// act=... -> {key: [rows of table], ...} (startDownByStep7 map, 8 stage, 12 monster act=ai, 17 warship, 18 treasure)
		static string Lists(Server s, params string[] keysAndTables)
		{
			JsonObject o = new JsonObject();
			for (int i = 0; i < keysAndTables.Length; i += 2)
			{
				o[keysAndTables[i]] = Rows(s, keysAndTables[i + 1]);
			}
			return Routes.Text(o);
		}

		// act=list -> {list, exp, evo, meterial: [{id, items}], evo_tree, decompose: [pet ids]} (startDownByStep4)
		static string Pet(Server s)
		{
			JsonArray meterial = new JsonArray();
			foreach (JsonNode row in Rows(s, "Petmeterial"))
			{
				meterial.Add(new JsonObject { ["id"] = row[0].DeepClone(), ["items"] = row[1].DeepClone() });
			}
			JsonObject o = new JsonObject
			{
				["list"] = Rows(s, "Pet"),
				["exp"] = Rows(s, "Petexp"),
				["evo"] = Rows(s, "Petevo"),
				["meterial"] = meterial,
				["evo_tree"] = Rows(s, "Petevotree"),
				["decompose"] = Rows(s, "Petdecompose")[0].DeepClone()
			};
			return Routes.Text(o);
		}

		// act=list -> {init_pet: [{captain, captain_level, show_model}], goods_price, params, vip, pvp, unlock} (startDownByStep16)
		static string Config(Server s)
		{
			JsonArray initPet = new JsonArray();
			foreach (JsonNode row in Rows(s, "Configinitpet"))
			{
				initPet.Add(new JsonObject { ["captain"] = row[0].DeepClone(), ["captain_level"] = row[1].DeepClone(), ["show_model"] = row[8].DeepClone() });
			}
			JsonObject o = new JsonObject
			{
				["init_pet"] = initPet,
				["goods_price"] = Rows(s, "Configgoodsprice")[0].DeepClone(),
				["params"] = Rows(s, "Configparams")[0].DeepClone(),
				["vip"] = Rows(s, "Configvip"),
				["pvp"] = Rows(s, "Configpvp"),
				["unlock"] = Rows(s, "Configunlock")[0].DeepClone()
			};
			return Routes.Text(o);
		}
	}
}
