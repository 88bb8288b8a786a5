// Stand-in for the game's server: the activity API (BasicConfig.ClientActivityApi, "/clientactivity"). signinfo answers
// the account's 7-day and monthly sign-in state and the seed's rewards (signing itself is not here yet).
using System.Text.Json.Nodes;

namespace GameServer
{
	static class ActivityRoutes
	{
		public static void Add(Server s)
		{
			s.Route("/clientactivity/signinfo", r => SignInfo(s, r));
		}

		// userid -> signed ("1": signed today in the 7-day sign-in), condition (days signed), count_signed and
		// count_condition (the same for the monthly sign-in), sign_bonus [day, item_id, amount], count_bonus
		// [day, item_id, amount] (LoginController.GetSignedInfo)
		static string SignInfo(Server s, Request r)
		{
			Account a = s.State.FindById(r["userid"]);
			if (a == null)
			{
				return Routes.NoAccount();
			}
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
