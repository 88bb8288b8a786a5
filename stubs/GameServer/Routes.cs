// Stand-in for the game's server: every group of routes, by the part of the client that posts to it, and the few
// helpers they share to write their answers.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	static class Routes
	{
		public static void AddAll(Server s)
		{
			LoginRoutes.Add(s);     // the login server: user/login, user/register, user/sdklogin, user/bind
			SystemRoutes.Add(s);    // system/*: the system data (vercheck, sysdata, the tables, serverlist, news)
			UserRoutes.Add(s);      // clientuser/*: the player's own data
			ActivityRoutes.Add(s);  // clientactivity/*: sign-in and bonuses
			StageRoutes.Add(s);     // clientstage/*: stages
			WarshipRoutes.Add(s);   // clientstage/warship*, clientbag/usetool: the expedition
			ShopRoutes.Add(s);      // clientshop/coin, energy; clientbag/buy; clientcharge/chargeback
			PvpRoutes.Add(s);       // pvp/rank, info, match, out: the ladder
			NebulaRoutes.Add(s);    // clientstage/autofetch: the expedition map run again
			ActMapRoutes.Add(s);    // clientuser/activitymap: the activity maps (and their rules for clientstage/entry)
			BagRoutes.Add(s);       // clientbag/treasure, sell; clientuser/black, blackrefresh; clientshop/black: the bag and the black market
			PetRoutes.Add(s);       // clientbag/upgrade, evolution, refit, decompose, compose, team; clientshop/unlock: the pets
			LotteryRoutes.Add(s);   // clientlottery/info, drop: the lottery
			BattleRoutes.Add(s);    // clientstage/clear: a stage fight's result
			PveRoutes.Add(s);       // pve/info, opponent, cdclear: the arena
			FightModeRoutes.Add(s); // pvp/round, move, result, escape; pve/fight, result, recordsave, recordplay; clientstage/recordplay; worldboss/info, attack: the fights of the ladder, the arena, the replays and the world boss
			AwardRoutes.Add(s);     // clientactivity/sign, onlinetime; clientuser/task, invite, leadboard; clienttask/award; clientstage/record: sign-in, tasks, online award, replays, invites, rankings
		}

		static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		/// <summary>The text of an answer (Chinese kept as it is).</summary>
		public static string Text(JsonNode node)
		{
			return node.ToJsonString(Options);
		}

		/// <summary>A fine answer: {"error":0}, to which the route adds its fields.</summary>
		public static JsonObject Ok()
		{
			return new JsonObject { ["error"] = 0 };
		}

		/// <summary>A refused request: the client's HttpClass.WebReturnDelegate shows msg (1: a user's mistake; 3001..: log in again).</summary>
		public static string Fail(int error, string msg)
		{
			return Text(new JsonObject { ["error"] = error, ["msg"] = msg });
		}

		/// <summary>The answer when the posted userid names no account: the client drops its login and goes back to it.</summary>
		public static string NoAccount()
		{
			return Fail(3001, "登录已失效，请重新登录");
		}

		/// <summary>Runs a route for the account of the posted userid, its day's counts started afresh on a new day.</summary>
		public static string With(Server s, Request r, Func<Account, string> route)
		{
			Account a = s.State.FindById(r["userid"]);
			if (a == null)
			{
				return NoAccount();
			}
			s.State.Today(a);
			return route(a);
		}

		public static JsonArray Strings(IEnumerable<string> items)
		{
			JsonArray a = new JsonArray();
			foreach (string s in items)
			{
				a.Add(s);
			}
			return a;
		}
	}
}
