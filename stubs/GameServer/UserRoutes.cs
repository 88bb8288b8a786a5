// Stand-in for the game's server: the user API (BasicConfig.ClientUserApi, "/clientuser"), the player's own data that the
// Login scene asks for once a server is chosen: login and register (InitUserData), serversel, gender, nickname, choose
// (LoginController), basic and newbie (MusicController), the lists pet, item, petrefit, stage, tujian and mail, and the
// world news (UIWorldNotice).
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	static class UserRoutes
	{
		public static void Add(Server s)
		{
			s.Route("/clientuser/login", r => Login(s, r));
			s.Route("/clientuser/register", r => Register(s, r));
			s.Route("/clientuser/serversel", r => Routes.With(s, r, a => ServerSel(s, r, a)));
			s.Route("/clientuser/gender", r => Routes.With(s, r, a => Gender(r, a)));
			s.Route("/clientuser/nickname", r => Routes.With(s, r, a => Nickname(s, r, a)));
			s.Route("/clientuser/choose", r => Routes.With(s, r, a => Choose(s, r, a)));
			s.Route("/clientuser/basic", r => Routes.With(s, r, a => Answer("basic", Basic(s, a))));
			s.Route("/clientuser/newbie", r => Routes.With(s, r, a => Newbie(r, a)));
			s.Route("/clientuser/pet", r => Routes.With(s, r, a => PetAnswer(s, a, "list")));
			s.Route("/clientuser/item", r => Routes.With(s, r, a => Answer("list", ItemList(a))));
			s.Route("/clientuser/petrefit", r => Routes.With(s, r, a => Answer("list", RefitList(a))));
			s.Route("/clientuser/stage", r => Routes.With(s, r, a => Stage(a)));
			s.Route("/clientuser/tujian", r => Routes.With(s, r, a => Answer("list", Routes.Strings(a.Tujian))));
			s.Route("/clientuser/mail", r => Routes.With(s, r, a => Mail(s, r, a)));
			s.Route("/clientuser/worldnews", r => Routes.With(s, r, a => WorldNews(s, r, a)));
		}

		// userid, sid ("": the one server) -> list [[time, text]]: the world news of the server that this account was not given yet (UIWorldNotice)
		static string WorldNews(Server s, Request r, Account a)
		{
			if (r["sid"].Length > 0 && r["sid"] != LoginRoutes.ServerSid(s))
			{
				return Routes.Fail(1, "服务器不存在");
			}
			JsonArray list = new JsonArray();
			for (; a.WorldNewsSeen < s.State.WorldNews.Count; a.WorldNewsSeen++)
			{
				list.Add(Routes.Strings(new string[] { s.State.Clock().ToString("HH:mm"), s.State.WorldNews[a.WorldNewsSeen] }));
			}
			return Answer("list", list);
		}

		static string Answer(string key, JsonNode value)
		{
			JsonObject o = Routes.Ok();
			o[key] = value;
			return Routes.Text(o);
		}

		/// <summary>The player's basic row, as LoadData.LoadBasic reads it by position.</summary>
		public static JsonArray Basic(Server s, Account a)
		{
			int nextEnergy = s.State.RefreshEnergy(a);
			int unread = 0;
			foreach (Mail m in a.Mails)
			{
				if (m.Flag == "0")
				{
					unread++;
				}
			}
			return Routes.Strings(new string[]
			{
				a.UserId,                          // 0 user_id
				a.UserName ?? "",                  // 1 username
				"",                                // 2 (the password: never sent back)
				a.Nickname,                        // 3 nickname
				a.Mobile,                          // 4 mobile
				a.Level.ToString(),                // 5 user_level
				a.Diamond.ToString(),              // 6 user_diamond
				a.Coins.ToString(),                // 7 user_coins
				a.Exp.ToString(),                  // 8 current_exp
				a.BagSpaceAdded.ToString(),        // 9 additional_bag_space
				a.Vip.ToString(),                  // 10 vip_level
				a.Energy.ToString(),               // 11 energy
				nextEnergy.ToString(),             // 12 energy_update_time: seconds to the next point
				a.Sex,                             // 13 sex
				unread.ToString(),                 // 14 new mails (> 0: NewMsg)
				AwardRoutes.HasTaskBonus(s, a) ? "1" : "0", // 15 a task's reward to take (> 0: NewBonus)
				a.SevenSignedToday ? "1" : "0",    // 16 signed today (> 0: Sign false)
				a.UnlockTimes.ToString(),          // 17 Unlock_times
				a.DiamondDebris.ToString(),        // 18 user_diamond_debris
				"0"                                // 19 month_ticket_remain
			});
		}

		/// <summary>[auto_pet_id, pet_id, level, exp, fight, atk_added, hp_added] (LoadData.LoadPetList).</summary>
		public static JsonArray PetList(Server s, Account a)
		{
			JsonArray list = new JsonArray();
			foreach (OwnedPet p in a.Pets)
			{
				list.Add(Routes.Strings(new string[] { p.AutoId, p.PetId, p.Level.ToString(), p.Exp.ToString(), s.State.Fight(p).ToString(), p.AtkAdded.ToString(), p.HpAdded.ToString() }));
			}
			return list;
		}

		/// <summary>[team_id, auto_pet_id, atk_order, leader "1"/"0"] (LoadData.LoadTeamList) of the four teams that the
		/// client's screens show: a team not set yet starts as team 1.</summary>
		public static JsonArray TeamList(Account a)
		{
			foreach (string id in new[] { "2", "3", "4" })
			{
				if (!a.Team.Exists(t => t.TeamId == id))
				{
					a.Team.AddRange(a.Team.FindAll(t => t.TeamId == "1").ConvertAll(t => new TeamSlot { TeamId = id, AutoId = t.AutoId, Order = t.Order, Leader = t.Leader }));
				}
			}
			JsonArray list = new JsonArray();
			foreach (TeamSlot t in a.Team)
			{
				list.Add(Routes.Strings(new string[] { t.TeamId, t.AutoId, t.Order.ToString(), t.Leader ? "1" : "0" }));
			}
			return list;
		}

		/// <summary>[item_id, amount] (LoadData.LoadItemList).</summary>
		public static JsonArray ItemList(Account a)
		{
			JsonArray list = new JsonArray();
			foreach (KeyValuePair<string, int> item in a.Items)
			{
				list.Add(Routes.Strings(new string[] { item.Key, item.Value.ToString() }));
			}
			return list;
		}

		/// <summary>[auto_part_id, auto_pet_id, part_id] (LoadData.LoadRefitList).</summary>
		public static JsonArray RefitList(Account a)
		{
			JsonArray list = new JsonArray();
			foreach (string[] part in a.Refits)
			{
				list.Add(Routes.Strings(part));
			}
			return list;
		}

		static string PetAnswer(Server s, Account a, string listKey)
		{
			JsonObject o = Routes.Ok();
			o[listKey] = PetList(s, a);
			o["team"] = TeamList(a);
			return Routes.Text(o);
		}

		// uname, pwd -> error, userid, key (InitUserData.SimpleLogin)
		static string Login(Server s, Request r)
		{
			Account a = s.State.FindByName(r["uname"]);
			if (a == null || a.Password != r["pwd"])
			{
				return Routes.Fail(1, "用户名或密码错误");
			}
			JsonObject o = Routes.Ok();
			o["userid"] = a.UserId;
			o["last_sid"] = a.LastSid;
			o["key"] = s.State.NewKey(a);
			return Routes.Text(o);
		}

		// uname, mobile, pwd -> userid, key (InitUserData.UserRegister reads it with WebReturnDelegateString, which takes
		// any text holding "error" for a failure: a fine answer has no error field)
		static string Register(Server s, Request r)
		{
			string why = LoginRoutes.Check(s, r["uname"], r["pwd"], null);
			if (why != null)
			{
				return Routes.Fail(1, why);
			}
			Account a = s.State.Create(r["uname"], r["pwd"], r["mobile"], r["pt"]);
			return Routes.Text(new JsonObject { ["userid"] = a.UserId, ["key"] = s.State.NewKey(a) });
		}

		// userid, sid ("" when the client has no last server), key -> basic, buy_energy_times, buy_coin_times, newbie,
		// newer_bonus, charge_money, raids [stage_id, times rushed today], first_charge_bonus (until taken), online_time_bonus, energy_get (the hours whose
		// energy gift was taken today, when any) (LoginController.SelectServer)
		static string ServerSel(Server s, Request r, Account a)
		{
			if (r["key"] != a.Key)
			{
				return Routes.Fail(3002, "您的账号已在其他设备登录，请重新登录");
			}
			string sid = r["sid"].Length == 0 ? LoginRoutes.ServerSid(s) : r["sid"];
			if (sid != LoginRoutes.ServerSid(s))
			{
				return Routes.Fail(1, "服务器不存在");
			}
			a.LastSid = sid;
			JsonObject o = Routes.Ok();
			o["basic"] = Basic(s, a);
			o["buy_energy_times"] = a.BuyEnergyTimes.ToString();
			o["buy_coin_times"] = a.BuyCoinTimes.ToString();
			o["newbie"] = a.Newbie.ToString();
			o["newer_bonus"] = a.NewerBonusTaken ? "1" : "0";
			o["charge_money"] = a.ChargeMoney;
			JsonArray raids = new JsonArray();
			foreach (KeyValuePair<string, int> raid in a.Raids)
			{
				raids.Add(Routes.Strings(new string[] { raid.Key, raid.Value.ToString() }));
			}
			o["raids"] = raids;
			if (!a.FirstChargeTaken)
			{
				o["first_charge_bonus"] = s.Seed["first_charge_bonus"];
			}
			o["online_time_bonus"] = AwardRoutes.OnlineMinutes(s, a);
			if (a.EnergyGifts.Count > 0)
			{
				o["energy_get"] = Routes.Strings(a.EnergyGifts);
			}
			return Routes.Text(o);
		}

		static bool IsSex(string sex)
		{
			return sex == "1" || sex == "2";
		}

		// userid, gender -> error (LoginController.SubSelected)
		static string Gender(Request r, Account a)
		{
			if (!IsSex(r["gender"]))
			{
				return Routes.Fail(1, "请选择性别");
			}
			a.Sex = r["gender"];
			return Routes.Text(Routes.Ok());
		}

		// userid, act=rand, gender -> list: eight names for that sex that nobody has, drawn with the server's random
		// (LoginController.GetRandomName): a first and a second of the seed's parts for that sex, followed by 2, 3... once
		// every pair is taken;
		// userid, nname, gender -> error: sets the nickname and the sex (LoginController.CheckNickName)
		static string Nickname(Server s, Request r, Account a)
		{
			string sex = r["gender"];
			if (r["act"] == "rand")
			{
				JsonArray parts = (JsonArray)s.Seed["nicknames"][sex == "2" ? "2" : "1"];
				List<string> free = new List<string>();
				for (int n = 1; free.Count == 0; n++)
				{
					foreach (JsonNode first in (JsonArray)parts[0])
					{
						foreach (JsonNode second in (JsonArray)parts[1])
						{
							string name = (string)first + (string)second + (n > 1 ? n.ToString() : "");
							if (!s.State.NicknameTaken(name, a))
							{
								free.Add(name);
							}
						}
					}
				}
				List<string> names = new List<string>();
				while (names.Count < 8 && free.Count > 0)
				{
					int i = s.State.Random.Next(free.Count);
					names.Add(free[i]);
					free.RemoveAt(i);
				}
				return Answer("list", Routes.Strings(names));
			}
			string nickname = r["nname"].Trim();
			if (nickname.Length == 0)
			{
				return Routes.Fail(1, "请输入昵称");
			}
			if (!IsSex(sex))
			{
				return Routes.Fail(1, "请选择性别");
			}
			if (s.State.NicknameTaken(nickname, a))
			{
				return Routes.Fail(1, "昵称已被使用");
			}
			a.Nickname = nickname;
			a.Sex = sex;
			return Routes.Text(Routes.Ok());
		}

		// userid, select (index into config's init_pet) -> pet, team (LoginController.ChooseCaptain): the captain leads team
		// "1" with the pets of its init_pet row; the newbie step becomes 4 (captain chosen, newbie stage 3 next). An account
		// that has pets already keeps them.
		static string Choose(Server s, Request r, Account a)
		{
			if (a.Pets.Count == 0)
			{
				JsonArray rows = (JsonArray)s.Seed["tables"]["Configinitpet"];
				int select;
				if (!int.TryParse(r["select"], out select) || select < 0 || select >= rows.Count)
				{
					return Routes.Fail(1, "请选择队长");
				}
				JsonArray row = (JsonArray)rows[select];
				for (int i = 0; i < 8; i += 2)
				{
					string petId = (string)row[i];
					if (petId == "0")
					{
						continue;
					}
					OwnedPet p = s.State.AddPet(a, petId, int.Parse((string)row[i + 1]));
					a.Team.Add(new TeamSlot { TeamId = "1", AutoId = p.AutoId, Order = a.Team.Count + 1, Leader = i == 0 });
				}
				a.Newbie = NewbieGuide.CaptainChosen;
			}
			return PetAnswer(s, a, "pet");
		}

		// userid, step -> error (MusicController.callNewbieToServer): keeps the guide's part that the step belongs to
		// (NewbieGuide), answered as serversel's newbie
		static string Newbie(Request r, Account a)
		{
			int step;
			if (int.TryParse(r["step"], out step) && step > 0)
			{
				a.Newbie = Math.Max(a.Newbie, NewbieGuide.StateAfter(step));
			}
			return Routes.Text(Routes.Ok());
		}

		// userid -> list [stage_id, star, is_current], bonus [map star bonuses taken] (LoginController.DownPlayerStageHistory)
		static string Stage(Account a)
		{
			JsonArray list = new JsonArray();
			foreach (StageRecord st in a.Stages)
			{
				list.Add(Routes.Strings(new string[] { st.StageId, st.Star.ToString(), st.Current ? "1" : "0" }));
			}
			JsonObject o = Routes.Ok();
			o["list"] = list;
			o["bonus"] = Routes.Strings(a.MapBonus);
			return Routes.Text(o);
		}

		// userid -> list [msg_id, flag, is_done, msg_type, sender, title, content, create_time] (LoginController.DownPlayerMailList,
		// LoadData.LoadMailList); userid, act=list -> list [msg_id, flag, msg_type, sender, title, content, create_time] and
		// bonus [msg_id, item_id, amount] (UIMailPanel.LoadMail, LoadData.LoadMail); the other acts (view, bonus, del): AwardRoutes.MailAct
		static string Mail(Server s, Request r, Account a)
		{
			string act = r["act"];
			if (act == "view" || act == "bonus" || act == "del")
			{
				return AwardRoutes.MailAct(s, r, a);
			}
			if (act.Length > 0 && act != "list")
			{
				return Routes.Fail(1, "暂不支持该操作");
			}
			JsonArray list = new JsonArray();
			foreach (Mail m in a.Mails)
			{
				list.Add(act.Length == 0
					? Routes.Strings(new string[] { m.Id, m.Flag, m.Done, m.Type, m.Sender, m.Title, m.Content, m.Time })
					: Routes.Strings(new string[] { m.Id, m.Flag, m.Type, m.Sender, m.Title, m.Content, m.Time }));
			}
			JsonObject o = Routes.Ok();
			o["list"] = list;
			if (act.Length > 0)
			{
				o["bonus"] = AwardRoutes.MailBonus(a);
			}
			return Routes.Text(o);
		}
	}
}
