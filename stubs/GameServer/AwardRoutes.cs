// Stand-in for the game's server: the sign-in, the tasks and their awards, the online award, the mail's acts (view,
// bonus, del), the replays saved for a stage, the invites and the rankings, each from the seed and the account's state,
// so that a thing given once is given once. The seed's sign_days, mails and invite.invited start the returning players'
// sign-in days, mails and invites.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>An account's online awards, tasks and invites.</summary>
	public class AwardState
	{
		/// <summary>The day that OnlineTaken, OnlineFrom and DailyTasks count for.</summary>
		public DateTime Day;
		/// <summary>The online awards taken today: the next is the seed's online_bonus row of that index.</summary>
		public int OnlineTaken;
		/// <summary>When the wait for the next online award began: the day's first login, then each award taken.</summary>
		public DateTime OnlineFrom;
		/// <summary>The tasks whose reward was taken (the daily ones in DailyTasks, for today).</summary>
		public readonly List<string> Tasks = new List<string>();
		public readonly List<string> DailyTasks = new List<string>();
		/// <summary>The account whose invite code this one used ("": none).</summary>
		public string InvitedBy = "";
		/// <summary>The invite awards taken, by the friends they need.</summary>
		public readonly List<int> InviteTaken = new List<int>();
	}

	static class AwardRoutes
	{
		/// <summary>The task type of the daily tasks (AwardCtrl's richang_btn), taken again each day.</summary>
		const string Daily = "3";

		public static void Add(Server s)
		{
			Load(s);
			s.Route("/clientactivity/sign", r => Routes.With(s, r, a => Sign(s, r, a)));
			s.Route("/clientactivity/onlinetime", r => Routes.With(s, r, a => OnlineTime(s)));
			s.Route("/clientuser/task", r => Routes.With(s, r, a => Tasks(s, a)));
			s.Route("/clienttask/award", r => Routes.With(s, r, a => TaskAward(s, r, a)));
			s.Route("/clientstage/record", r => Routes.With(s, r, a => Records(s, r)));
			s.Route("/clientuser/invite", r => Routes.With(s, r, a => Invite(s, r, a)));
			s.Route("/clientuser/leadboard", r => Routes.With(s, r, a => Leaderboard(s, a)));
		}

		/// <summary>The returning players' sign-in days (signed up to yesterday), mails and invites from the seed.</summary>
		static void Load(Server s)
		{
			foreach (JsonNode d in (JsonArray)s.Seed["sign_days"])
			{
				Account a = s.State.FindByName((string)d[0]);
				a.MonthDays = int.Parse((string)d[1]);
				a.SevenDays = int.Parse((string)d[2]);
			}
			foreach (JsonNode m in (JsonArray)s.Seed["mails"])
			{
				s.State.FindByName((string)m["to"]).Mails.Add(new Mail
				{
					Id = s.State.NewMailId(), Flag = (string)m["flag"], Type = (string)m["type"], Sender = (string)m["sender"],
					Title = (string)m["title"], Content = (string)m["content"], Time = (string)m["time"], Bonus = (JsonArray)m["bonus"]?.DeepClone()
				});
			}
			foreach (JsonNode i in (JsonArray)s.Seed["invite"]["invited"])
			{
				s.State.FindByName((string)i[0]).Awards.InvitedBy = s.State.FindByName((string)i[1]).UserId;
			}
		}

		// userid (, type=30: the monthly sign-in) -> State.Give's answer (basic, pet, item, get_bonus): the reward of the next
		// day, once a day (SevenDaysQianDaoControlls.SignUpdateServer; EveryMonthQianDaoControlls.SignUpdateServer). From
		// the 8th day on, the seven-day sign-in gives its 7th day's reward; the monthly one ends with the seed's days.
		static string Sign(Server s, Request r, Account a)
		{
			bool month = r["type"] == "30";
			if (month ? a.MonthSignedToday : a.SevenSignedToday)
			{
				return Routes.Fail(1, "今天已经签到过了");
			}
			int day = month ? a.MonthDays + 1 : Math.Min(a.SevenDays + 1, 7);
			JsonArray bonus = new JsonArray();
			foreach (JsonNode row in (JsonArray)s.Seed["sign"][month ? "count_bonus" : "sign_bonus"])
			{
				if ((string)row[0] == day.ToString())
				{
					bonus.Add(Routes.Strings(new string[] { (string)row[1], (string)row[2] }));
				}
			}
			if (bonus.Count == 0)
			{
				return Routes.Fail(1, "本月的签到奖励已经领完了");
			}
			if (month)
			{
				a.MonthDays++;
				a.MonthSignedToday = true;
			}
			else
			{
				a.SevenDays++;
				a.SevenSignedToday = true;
			}
			return Routes.Text(s.State.Give(a, bonus));
		}

		/// <summary>Starts the account's online awards and daily tasks afresh on a new day (State.Clock).</summary>
		static void Today(Server s, Account a)
		{
			DateTime now = s.State.Clock();
			if (a.Awards.Day != now.Date)
			{
				a.Awards.Day = now.Date;
				a.Awards.OnlineTaken = 0;
				a.Awards.OnlineFrom = now;
				a.Awards.DailyTasks.Clear();
			}
		}

		/// <summary>The minutes of the account's next online award today ("0": all taken): serversel's online_time_bonus.</summary>
		public static string OnlineMinutes(Server s, Account a)
		{
			Today(s, a);
			JsonArray rows = (JsonArray)s.Seed["online_bonus"];
			return a.Awards.OnlineTaken < rows.Count ? (string)rows[a.Awards.OnlineTaken][0] : "0";
		}

		// userid -> bonus [minutes, item_id, amount]: the online awards of a day, each after that many minutes online since
		// the one before (OnlineAwardControlls.GetOnlineAwardDate)
		static string OnlineTime(Server s)
		{
			JsonObject o = Routes.Ok();
			o["bonus"] = s.Seed["online_bonus"];
			return Routes.Text(o);
		}

		// clientactivity/bonus with aid 13: userid, condition (the minutes) -> State.Give's answer and online_time_bonus (the
		// next award's minutes, "0" when none is left today) (MainSceneContoller.GetOnlineItems): the next online award, once
		// its minutes have passed (State.Clock) since the day's first login or the award before
		public static string OnlineAward(Server s, Account a)
		{
			string minutes = OnlineMinutes(s, a);
			if (minutes == "0")
			{
				return Routes.Fail(1, "今天的在线奖励已经领完了");
			}
			if ((s.State.Clock() - a.Awards.OnlineFrom).TotalSeconds < int.Parse(minutes) * 60)
			{
				return Routes.Fail(1, "在线时间还不够，请稍后再来领取");
			}
			JsonNode row = s.Seed["online_bonus"][a.Awards.OnlineTaken];
			a.Awards.OnlineTaken++;
			a.Awards.OnlineFrom = s.State.Clock();
			JsonObject o = s.State.Give(a, new JsonArray(Routes.Strings(new string[] { (string)row[1], (string)row[2] })));
			o["online_time_bonus"] = OnlineMinutes(s, a);
			return Routes.Text(o);
		}

		/// <summary>The world-map stages the account cleared (Map type 1).</summary>
		static IEnumerable<StageRecord> WorldStages(Server s, Account a)
		{
			return a.Stages.Where(st =>
			{
				JsonArray stage = s.State.Row("Stage", st.StageId);
				JsonArray map = stage == null ? null : s.State.Row("Map", (string)stage[1]);
				return st.Star > 0 && map != null && (string)map[1] == "1";
			});
		}

		/// <summary>The account's own count that a task of the seed's kind reads.</summary>
		static int Progress(Server s, Account a, string kind)
		{
			switch (kind)
			{
				case "stage": return WorldStages(s, a).Count();
				case "star": return WorldStages(s, a).Sum(st => State.Stars(st.Star));
				case "level": return a.Level;
				case "tujian": return a.Tujian.Count;
				case "sign": return a.MonthDays;
				case "raid": return a.Raids.Values.Sum();
				case "login": return 1;
				case "newbie": return a.Newbie < 14 ? 1 : 0;
			}
			return 0;
		}

		static bool Taken(Account a, JsonNode task)
		{
			return ((string)task[1] == Daily ? a.Awards.DailyTasks : a.Awards.Tasks).Contains((string)task[0]);
		}

		static bool Done(Server s, Account a, JsonNode task)
		{
			return Progress(s, a, (string)task[4]) >= int.Parse((string)task[5]);
		}

		/// <summary>Whether a task is done and its reward not taken (basic's new bonus: the award button's red dot).</summary>
		public static bool HasTaskBonus(Server s, Account a)
		{
			Today(s, a);
			return ((JsonArray)s.Seed["tasks"]).Any(t => Done(s, a, t) && !Taken(a, t));
		}

		// userid -> list [auto_task_id, task_id, progress, is_done, task_type (1 tasks, 2 events, 3 daily, 4 achievements),
		// name, icon, target, description, reward taken], bonus [task_id, item_id, amount] (AwardCtrl.AwardRefresh): the
		// seed's tasks, done by the account's own counts (the stages cleared, their stars, the level, the pets collected,
		// the monthly sign-in days, today's rushes)
		static string Tasks(Server s, Account a)
		{
			Today(s, a);
			JsonArray list = new JsonArray();
			foreach (JsonNode t in ((JsonArray)s.Seed["tasks"]).Where(t => (string)t[4] != "newbie" || a.Newbie < 14))
			{
				int target = int.Parse((string)t[5]);
				int progress = Math.Min(Progress(s, a, (string)t[4]), target);
				list.Add(Routes.Strings(new string[] { (string)t[0], (string)t[0], progress.ToString(), Done(s, a, t) ? "1" : "0", (string)t[1],
					(string)t[2], (string)t[3], (string)t[5], (string)t[6], Taken(a, t) ? "1" : "0" }));
			}
			JsonObject o = Routes.Ok();
			o["list"] = list;
			o["bonus"] = s.Seed["task_bonus"];
			return Routes.Text(o);
		}

		// userid, tid -> State.Give's answer (AwardShow.EntryTask): a done task's reward, once (a daily task's once a day)
		static string TaskAward(Server s, Request r, Account a)
		{
			Today(s, a);
			JsonNode task = ((JsonArray)s.Seed["tasks"]).FirstOrDefault(t => (string)t[0] == r["tid"]);
			if (task == null)
			{
				return Routes.Fail(1, "任务不存在");
			}
			if (Taken(a, task))
			{
				return Routes.Fail(1, "奖励已经领取过了");
			}
			if (!Done(s, a, task))
			{
				return Routes.Fail(1, "任务还没有完成");
			}
			((string)task[1] == Daily ? a.Awards.DailyTasks : a.Awards.Tasks).Add((string)task[0]);
			JsonArray bonus = new JsonArray();
			foreach (JsonNode b in (JsonArray)s.Seed["task_bonus"])
			{
				if ((string)b[0] == (string)task[0])
				{
					bonus.Add(Routes.Strings(new string[] { (string)b[1], (string)b[2] }));
				}
			}
			return Routes.Text(s.State.Give(a, bonus));
		}

		/// <summary>The attachments of the account's mails: [msg_id, item_id, amount] (clientuser/mail act=list's bonus).</summary>
		public static JsonArray MailBonus(Account a)
		{
			JsonArray list = new JsonArray();
			foreach (Mail m in a.Mails.Where(m => m.Bonus != null))
			{
				foreach (JsonNode b in m.Bonus)
				{
					list.Add(Routes.Strings(new string[] { m.Id, (string)b[0], (string)b[1] }));
				}
			}
			return list;
		}

		// clientuser/mail: userid, act=view, msgid -> error: the mail is read (flag "1") (Mailetail.SendRead); act=bonus ->
		// State.Give's answer: its attachment, once (flag "2") (Mailetail.GetMailBonus); act=del -> error: the mail is gone,
		// once its attachment is taken (MailItem.DeleteMailByID)
		public static string MailAct(Server s, Request r, Account a)
		{
			Mail m = a.Mails.Find(x => x.Id == r["msgid"]);
			if (m == null)
			{
				return Routes.Fail(1, "邮件不存在");
			}
			switch (r["act"])
			{
				case "view":
					if (m.Flag == "0")
					{
						m.Flag = "1";
					}
					return Routes.Text(Routes.Ok());
				case "bonus":
					if (m.Bonus == null)
					{
						return Routes.Fail(1, "这封邮件没有附件");
					}
					if (m.Flag == "2")
					{
						return Routes.Fail(1, "附件已经领取过了");
					}
					m.Flag = "2";
					m.Done = "1";
					return Routes.Text(s.State.Give(a, m.Bonus));
				default:
					if (m.Bonus != null && m.Flag != "2")
					{
						return Routes.Fail(1, "请先领取邮件的附件");
					}
					a.Mails.Remove(m);
					return Routes.Text(Routes.Ok());
			}
		}

		// userid, stageid -> list [record_id, type (1 first clear, 2 lowest team fight, 3 fewest rounds), value (the fight or
		// the rounds), nickname, level, sex, time] (LUXiangControlls.VideoListcon): the stage's records (the seed's
		// stage_records, or those uploaded since: FightModeRoutes.StageRecords), with their players as they are now
		static string Records(Server s, Request r)
		{
			JsonArray list = new JsonArray();
			foreach (object[] rec in FightModeRoutes.StageRecords(s, r["stageid"]))
			{
				Account p = (Account)rec[3];
				list.Add(Routes.Strings(new string[] { (string)rec[0], (string)rec[1], (string)rec[2], p.Nickname, p.Level.ToString(), p.Sex, (string)rec[4] }));
			}
			JsonObject o = Routes.Ok();
			o["list"] = list;
			return Routes.Text(o);
		}

		static int Invited(Server s, Account a)
		{
			return s.State.Accounts.Count(x => x.Awards.InvitedBy == a.UserId);
		}

		// userid, act=list -> list [the account's invite code (its userid), friends who used it, the invite awards taken ("0":
		// none, else their friends "1,5"), the code this account used (null: none)], bonus [friends, item_id, amount]
		// (UIInvitePanel.GetInviteCode); act=use, id -> msg: the friend's code is used once, and its reward (the seed's
		// invite.use_bonus) comes by mail (UIInvitePanel.Invite)
		static string Invite(Server s, Request r, Account a)
		{
			JsonObject invite = (JsonObject)s.Seed["invite"];
			if (r["act"] == "use")
			{
				Account friend = s.State.FindById(r["id"].Trim());
				if (friend == null)
				{
					return Routes.Fail(1, "邀请码不存在");
				}
				if (friend == a)
				{
					return Routes.Fail(1, "不能使用自己的邀请码");
				}
				if (a.Awards.InvitedBy.Length > 0)
				{
					return Routes.Fail(1, "你已经使用过邀请码了");
				}
				a.Awards.InvitedBy = friend.UserId;
				a.Mails.Add(new Mail
				{
					Id = s.State.NewMailId(), Type = "2", Sender = "系统", Title = "邀请奖励", Content = "你接受了" + friend.Nickname + "的邀请，这是给你的奖励。",
					Time = s.State.Clock().ToString("yyyy-MM-dd HH:mm:ss"), Bonus = (JsonArray)invite["use_bonus"]
				});
				JsonObject ok = Routes.Ok();
				ok["msg"] = "邀请成功，奖励已发到你的邮箱";
				return Routes.Text(ok);
			}
			List<int> taken = a.Awards.InviteTaken.OrderBy(c => c).ToList();
			Account by = s.State.FindById(a.Awards.InvitedBy);
			JsonArray list = Routes.Strings(new string[] { a.UserId, Invited(s, a).ToString(), taken.Count == 0 ? "0" : string.Join(",", taken) });
			list.Add(by == null ? null : by.UserId);
			JsonObject o = Routes.Ok();
			o["list"] = list;
			o["bonus"] = invite["bonus"].DeepClone();
			return Routes.Text(o);
		}

		// clientactivity/bonus with aid 3: userid, condition (the friends) -> State.Give's answer (UIInvitePanel.GetInviteJL):
		// the invite award of that many friends, once, when that many used the account's code
		public static string InviteAward(Server s, Request r, Account a)
		{
			int friends;
			JsonArray bonus = new JsonArray();
			foreach (JsonNode b in (JsonArray)s.Seed["invite"]["bonus"])
			{
				if ((string)b[0] == r["condition"])
				{
					bonus.Add(Routes.Strings(new string[] { (string)b[1], (string)b[2] }));
				}
			}
			if (bonus.Count == 0 || !int.TryParse(r["condition"], out friends))
			{
				return Routes.Fail(1, "邀请奖励不存在");
			}
			if (a.Awards.InviteTaken.Contains(friends))
			{
				return Routes.Fail(1, "邀请奖励已经领取过了");
			}
			if (Invited(s, a) < friends)
			{
				return Routes.Fail(1, "邀请的好友还不够");
			}
			a.Awards.InviteTaken.Add(friends);
			return Routes.Text(s.State.Give(a, bonus));
		}

		/// <summary>One account's figures in the rankings, by the keys of leadboard's self_data (in rank_list's order).</summary>
		static readonly string[] Keys = { "nickname", "vip_level", "leader_pet_id", "leader_pet_level", "fetch_stage_num", "stage_star_num",
			"warship_stage_num", "pet_atk", "team_atk", "pet_star", "pvp_win_streak", "pvp_win_times", "pvp_top_score", "pvp_suc_times",
			"pvp_suc_rate", "arena_rank", "arena_suc_times", "arena_suc_rate" };

		static string[] Figures(Server s, Account a, OwnedPet captain)
		{
			string[] arena = { a.Arena.Rank.ToString(), a.Arena.Wins.ToString(), (a.Arena.Times == 0 ? 0 : a.Arena.Wins * 100 / a.Arena.Times).ToString() };
			List<string> team = a.Team.Where(t => t.TeamId == "1").Select(t => t.AutoId).ToList();
			return new string[]
			{
				a.Nickname, a.Vip.ToString(), captain.PetId, captain.Level.ToString(),
				WorldStages(s, a).Count().ToString(), WorldStages(s, a).Sum(st => State.Stars(st.Star)).ToString(), a.Warship.Fetch.ToString(),
				a.Pets.Sum(p => s.State.Fight(p)).ToString(), a.Pets.Where(p => team.Contains(p.AutoId)).Sum(p => s.State.Fight(p)).ToString(),
				a.Pets.Sum(p => int.Parse((string)s.State.Row("Res", p.PetId)[3])).ToString(),
				a.PvpStreak.ToString(), a.PvpWins.ToString(), a.PvpScore.ToString(), a.PvpTimes.ToString(),
				(a.PvpTimes == 0 ? 0 : a.PvpWins * 100 / a.PvpTimes).ToString(), arena[0], arena[1], arena[2]
			};
		}

		/// <summary>The place of the figures at the index among all, as AllPaiHangBangControlls sorts them: the higher first,
		/// then the higher VIP level (the players before it, plus one).</summary>
		static int Place(List<string[]> all, string[] mine, int at)
		{
			return 1 + all.Count(f => int.Parse(f[at]) > int.Parse(mine[at]) || (f[at] == mine[at] && int.Parse(f[1]) > int.Parse(mine[1])));
		}

		// userid -> rank_list [the 18 figures of Keys] of every player with a team, self_data {Keys: the account's figures},
		// self_rank {arena_rank: the arena's rank ("0": not in the arena), the others: the account's place by that figure}
		// (AllPaiHangBangControlls.DownListMessage): the stages cleared and their stars on the world maps, the best
		// expedition, the fight of all pets and of team 1, the pets' stars, the ladder record and the arena's record (PveRoutes)
		static string Leaderboard(Server s, Account a)
		{
			List<string[]> all = new List<string[]>();
			string[] mine = null;
			foreach (Account p in s.State.Accounts)
			{
				TeamSlot leader = p.Team.FirstOrDefault(t => t.TeamId == "1" && t.Leader);
				OwnedPet captain = leader == null ? null : p.Pets.FirstOrDefault(x => x.AutoId == leader.AutoId);
				if (captain != null && p.Nickname.Length > 0)
				{
					string[] f = Figures(s, p, captain);
					all.Add(f);
					if (p == a)
					{
						mine = f;
					}
				}
			}
			JsonObject o = Routes.Ok();
			JsonArray list = new JsonArray();
			foreach (string[] f in all)
			{
				list.Add(Routes.Strings(f));
			}
			o["rank_list"] = list;
			if (mine != null)
			{
				JsonObject data = new JsonObject();
				JsonObject rank = new JsonObject();
				for (int i = 0; i < Keys.Length; i++)
				{
					data[Keys[i]] = mine[i];
					if (i >= 4 && i <= 15 && i != 13 && i != 14)
					{
						rank[Keys[i]] = (i == 15 ? int.Parse(mine[i]) : Place(all, mine, i)).ToString();
					}
				}
				o["self_data"] = data;
				o["self_rank"] = rank;
			}
			return Routes.Text(o);
		}
	}
}
