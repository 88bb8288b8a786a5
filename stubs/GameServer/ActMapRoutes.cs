// Stand-in for the game's server: the activity maps (the main screen's map wheel "huodong": UIGuanQiaAct,
// ActStageContoller, UIActStagePanel). activitymap answers the seed's activity_maps with the times each was entered on
// the server's day (State.Clock); Enter is clientstage/entry's part for their stages: the map's open hours on that
// clock, its times a day, and the challenge ticket (item 50010) that buys one more time once they are used up.
using System;
using System.Text.Json.Nodes;

namespace GameServer
{
	static class ActMapRoutes
	{
		/// <summary>The challenge ticket, the item UIActStagePanel.Pandun offers once the day's times are used up.</summary>
		const string Ticket = "50010";

		public static void Add(Server s)
		{
			s.Route("/clientuser/activitymap", r => Routes.With(s, r, a => ActivityMap(s, r, a)));
		}

		// userid -> list [the 13 columns of a Map row, is_need_show] (every activity map: the client shows those open
		// today and those marked is_need_show), daily {map_id: the times entered today}, energy_time [the hours the energy
		// gift starts] (UIGuanQiaAct.GetActivityMapInfo)
		static string ActivityMap(Server s, Request r, Account a)
		{
			Today(s, a);
			JsonObject daily = new JsonObject();
			foreach (var t in a.ActTimes)
			{
				daily[t.Key] = t.Value.ToString();
			}
			JsonArray energyTime = new JsonArray();
			foreach (JsonNode hours in (JsonArray)s.Seed["energy_gift"]["hours"])
			{
				energyTime.Add((string)hours[0]);
			}
			JsonObject o = Routes.Ok();
			o["list"] = s.Seed["activity_maps"];
			o["daily"] = daily;
			o["energy_time"] = energyTime;
			return Routes.Text(o);
		}

		/// <summary>clientstage/entry's rules for a stage of an activity map (posted: stageid, tickets=1 to use a ticket):
		/// refused with the client's text when the map is not open at the server's time or its times today are used up
		/// with no ticket posted or owned; else counts the time (and takes the ticket). Null: entered (or not an activity
		/// stage).</summary>
		public static string Enter(Server s, Account a, JsonArray stage, Request r)
		{
			JsonArray map = Map(s, (string)stage[1]);
			if (map == null)
			{
				return null;
			}
			if (!Open(map, s.State.Clock()))
			{
				return Routes.Fail(1, "活动未开启");
			}
			Today(s, a);
			string mapId = (string)map[0];
			int limit = int.Parse((string)map[5]);
			int used;
			a.ActTimes.TryGetValue(mapId, out used);
			if (limit > 0 && used >= limit)
			{
				int tickets = a.Held(Ticket);
				if (r["tickets"] != "1" || tickets <= 0)
				{
					return Routes.Fail(1, "今日挑战次数已用完");
				}
				s.State.AddItem(a, Ticket, -1);
			}
			a.ActTimes[mapId] = used + 1;
			return null;
		}

		static JsonArray Map(Server s, string mapId)
		{
			foreach (JsonNode row in (JsonArray)s.Seed["activity_maps"])
			{
				if ((string)row[0] == mapId)
				{
					return (JsonArray)row;
				}
			}
			return null;
		}

		/// <summary>Open at that time: on its date (every day for "0000-00-00", or each week on open_daily, 1 Monday ..
		/// 7 Sunday), from open_time (hours and minutes, as the client's SystemTools.GetConfigHourMinute counts it) for
		/// time_duration seconds.</summary>
		static bool Open(JsonArray map, DateTime now)
		{
			string date = (string)map[6];
			string daily = (string)map[9];
			int weekday = now.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)now.DayOfWeek;
			if (date == "0000-00-00" ? daily != "0" && int.Parse(daily) != weekday : date != now.ToString("yyyy-MM-dd"))
			{
				return false;
			}
			string[] hm = ((string)map[7]).Split(':');
			int start = int.Parse(hm[0]) * 3600 + int.Parse(hm[1]) * 60;
			int second = (int)now.TimeOfDay.TotalSeconds;
			return start <= second && second < start + int.Parse((string)map[8]);
		}

		/// <summary>Starts the account's count of activity times afresh on a new day of the server's clock.</summary>
		static void Today(Server s, Account a)
		{
			DateTime today = s.State.Clock().Date;
			if (a.ActDay != today)
			{
				a.ActDay = today;
				a.ActTimes.Clear();
			}
		}
	}
}
