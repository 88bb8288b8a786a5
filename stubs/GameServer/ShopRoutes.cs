// Stand-in for the game's server: buying with diamonds (BasicConfig.ClientShopApi "/clientshop": coin, energy;
// ClientBagApi "/clientbag": buy, more bag space) at the prices of the seed's config and the times the account bought
// today, and the charge check (ClientChargeApi "/clientcharge": chargeback), which answers unpaid: no payment reaches
// this stand-in, and only a test's own call changes an account's ChargeMoney.
using System;
using System.Text.Json.Nodes;

namespace GameServer
{
	static class ShopRoutes
	{
		public static void Add(Server s)
		{
			s.Route("/clientshop/coin", r => Routes.With(s, r, a => Coin(s, a)));
			s.Route("/clientshop/energy", r => Routes.With(s, r, a => Energy(s, a)));
			s.Route("/clientbag/buy", r => Routes.With(s, r, a => Bag(s, a)));
			s.Route("/clientcharge/chargeback", r => Routes.With(s, r, a => ChargeBack(s, a)));
		}

		static string Price(Server s, int column)
		{
			return (string)s.Seed["tables"]["Configgoodsprice"][0][column];
		}

		static bool UnderLimit(int times, string limit)
		{
			return limit == "-1" || times < int.Parse(limit);
		}

		// userid -> basic, buy_coin_times (MusicController.BuyBuyCoinServer): the n-th coins of the day cost
		// 50 + (n - 1) * 5 diamonds for 10000 + (n - 1) * 2000 coins, n being the times bought before, as the client's
		// AlertController.BuyEventConfirm shows them; the VIP row limits the times
		static string Coin(Server s, Account a)
		{
			if (!UnderLimit(a.BuyCoinTimes, (string)s.State.Vip(a)[1]))
			{
				return Routes.Fail(1, "今日购买金币次数已用完");
			}
			int diamonds = 50 + (a.BuyCoinTimes - 1) * 5;
			if (a.Diamond < diamonds)
			{
				return Routes.Fail(1, "钻石不足");
			}
			a.Diamond -= diamonds;
			a.Coins += 10000 + (a.BuyCoinTimes - 1) * 2000;
			a.BuyCoinTimes++;
			JsonObject o = Routes.Ok();
			o["basic"] = UserRoutes.Basic(s, a);
			o["buy_coin_times"] = a.BuyCoinTimes.ToString();
			return Routes.Text(o);
		}

		// userid -> basic, buy_energy_times (MusicController.buyEnergy): the config's energy price in diamonds for the
		// level's maximum energy; the VIP row limits the times
		static string Energy(Server s, Account a)
		{
			if (!UnderLimit(a.BuyEnergyTimes, (string)s.State.Vip(a)[2]))
			{
				return Routes.Fail(1, "今日购买体力次数已用完");
			}
			int diamonds = int.Parse(Price(s, 1));
			if (a.Diamond < diamonds)
			{
				return Routes.Fail(1, "钻石不足");
			}
			s.State.RefreshEnergy(a);
			a.Diamond -= diamonds;
			a.Energy += s.State.MaxEnergy(a);
			a.BuyEnergyTimes++;
			JsonObject o = Routes.Ok();
			o["basic"] = UserRoutes.Basic(s, a);
			o["buy_energy_times"] = a.BuyEnergyTimes.ToString();
			return Routes.Text(o);
		}

		// userid -> basic (MainSceneContoller.BuyBagServer, AlertController.BuyBagServer): the config's bag price in
		// diamonds for Configparams' bag space a time
		static string Bag(Server s, Account a)
		{
			int diamonds = int.Parse(Price(s, 0));
			if (a.Diamond < diamonds)
			{
				return Routes.Fail(1, "钻石不足");
			}
			a.Diamond -= diamonds;
			a.BagSpaceAdded += int.Parse((string)s.Seed["tables"]["Configparams"][0][3]);
			JsonObject o = Routes.Ok();
			o["basic"] = UserRoutes.Basic(s, a);
			return Routes.Text(o);
		}

		// userid, pt -> basic, total_charge (MusicController.sdkCharge): the money charged so far, unchanged by any pay
		// call here; the VIP level is at least the highest Configvip row whose rmb_cost that money reaches
		static string ChargeBack(Server s, Account a)
		{
			JsonArray vips = (JsonArray)s.Seed["tables"]["Configvip"];
			double charged = double.Parse(a.ChargeMoney, System.Globalization.CultureInfo.InvariantCulture);
			for (int v = a.Vip + 1; v < vips.Count; v++)
			{
				if (charged >= double.Parse((string)vips[v][9], System.Globalization.CultureInfo.InvariantCulture)) a.Vip = v;
			}
			JsonObject o = Routes.Ok();
			o["basic"] = UserRoutes.Basic(s, a);
			o["total_charge"] = a.ChargeMoney;
			return Routes.Text(o);
		}
	}
}
