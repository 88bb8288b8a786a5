// Stand-in for the game's server: the activity API (BasicConfig.ClientActivityApi, "/clientactivity"). signinfo answers
// the account's 7-day and monthly sign-in state and the seed's rewards (signing itself: AwardRoutes); bonus gives the
// new player's gift, the first-charge gift, the energy gift, the redeem codes, the online award and the invite awards, each once.
using System;
using System.Text.Json.Nodes;

namespace GameServer
{
	static class ActivityRoutes
	{
		public static void Add(Server s)
		{
			s.Route("/clientactivity/signinfo", r => Routes.With(s, r, a => SignInfo(s, r, a)));
			s.Route("/clientactivity/bonus", r => Routes.With(s, r, a => Bonus(s, r, a)));
		}

		// userid, aid, condition (, bonus_code) -> State.Give's answer (basic, pet, item, get_bonus); the energy gift also
		// energy_get (the hour) and get_items (MainSceneContoller.getServerNewbieGift, GetTili; UIShouChongPanel;
		// SettingController.GetItem). A gift taken already, or not open, is refused with the text the client shows.
		static string Bonus(Server s, Request r, Account a)
		{
			switch (r["aid"])
			{
				case "6":
					if (a.NewerBonusTaken)
					{
						return Routes.Fail(1, "新手礼包已经领取过了");
					}
					a.NewerBonusTaken = true;
					return Routes.Text(s.State.Give(a, (JsonArray)s.Seed["newer_bonus"]));
				case "14":
					if (a.ChargeMoney == "0")
					{
						return Routes.Fail(1, "充值后才能领取首充礼包");
					}
					if (a.FirstChargeTaken)
					{
						return Routes.Fail(1, "首充礼包已经领取过了");
					}
					a.FirstChargeTaken = true;
					return Routes.Text(s.State.Give(a, (JsonArray)s.Seed["first_charge_bonus"]));
				case "21":
					return EnergyGift(s, a);
				case "13":
					return AwardRoutes.OnlineAward(s, a);
				case "3":
					return AwardRoutes.InviteAward(s, r, a);
				case "17":
					JsonArray code = (JsonArray)s.Seed["bonus_codes"][r["bonus_code"].Trim()];
					if (code == null)
					{
						return Routes.Fail(1, "兑换码无效");
					}
					if (a.CodesUsed.Contains(r["bonus_code"].Trim()))
					{
						return Routes.Fail(1, "兑换码已经使用过了");
					}
					a.CodesUsed.Add(r["bonus_code"].Trim());
					return Routes.Text(s.State.Give(a, code));
			}
			return Routes.Fail(1, "活动不存在");
		}

		// the energy gift of the hours the seed names (12 to 14, 18 to 20 o'clock), once in each
		static string EnergyGift(Server s, Account a)
		{
			JsonObject gift = (JsonObject)s.Seed["energy_gift"];
			int hour = s.State.Clock().Hour;
			foreach (JsonNode h in (JsonArray)gift["hours"])
			{
				string start = (string)h[0];
				if (hour < int.Parse(start) || hour >= int.Parse((string)h[1]))
				{
					continue;
				}
				if (a.EnergyGifts.Contains(start))
				{
					return Routes.Fail(1, "本时段的体力已经领取过了");
				}
				a.EnergyGifts.Add(start);
				JsonArray items = new JsonArray(Routes.Strings(new string[] { "3", (string)gift["amount"] }));
				JsonObject o = s.State.Give(a, items);
				o["energy_get"] = start;
				o["get_items"] = items.DeepClone();
				return Routes.Text(o);
			}
			return Routes.Fail(1, "每天12点至14点、18点至20点可以领取体力");
		}

		// userid -> signed ("1": signed today in the 7-day sign-in), condition (days signed), count_signed and
		// count_condition (the same for the monthly sign-in), sign_bonus [day, item_id, amount], count_bonus
		// [day, item_id, amount] (LoginController.GetSignedInfo)
		static string SignInfo(Server s, Request r, Account a)
		{
			JsonObject sign = (JsonObject)s.Seed["sign"];
			JsonObject o = Routes.Ok();
			o["signed"] = a.SevenSignedToday ? "1" : "0";
			o["condition"] = a.SevenDays.ToString();
			o["count_signed"] = a.MonthSignedToday ? "1" : "0";
			o["count_condition"] = a.MonthDays.ToString();
			o["sign_bonus"] = sign["sign_bonus"].DeepClone();
			o["count_bonus"] = sign["count_bonus"].DeepClone();
			return Routes.Text(o);
		}
	}
}
