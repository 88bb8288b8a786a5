using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>Sign-in, tasks and awards, the online award, mail, a stage's replays, invites and the rankings, as the seed's
	/// returning player (hero01: 3 days of the monthly sign-in and 2 of the seven-day one signed before today, three mails,
	/// one friend who used its invite code) plays them from the main screen.</summary>
	public class AwardTests
	{
		const string Main = "UI Root/UIParent/MainScene/";
		const string Month = Main + "CreateParent/EveryMonthPanel(Clone)/";
		const string Seven = Main + "SevenDaysQianDaoPanel(Clone)/";
		const string Award = Main + "AwardPrefab(Clone)/";
		const string Online = Main + "OnlineAwardPanel(Clone)/";
		const string Mail = Main + "MailPanel(Clone)/";
		const string Map = Main + "CreateParent/WorldMapPanelTest(Clone)/";
		const string Invite = Main + "PlayerInfo(Clone)/InvitePanel/";
		const string Rank = Main + "PaiHangBangPanel(Clone)/";

		static int Posted(GameRun game, string path)
		{
			// Counts every post to exactly this path. It is 0 when none was made.
			return game.Server.Log.Count(p => p == path);
		}

		/// <summary>The monthly sign-in's day (from 0) on its panel.</summary>
		static EveryMonthItem MonthDay(GameRun game, int i)
		{
			// This relies on the panel's children being in day order; a missing day throws.
			return game.Find(Month + "Gird").transform.GetChild(i).GetComponent<EveryMonthItem>();
		}

		[Fact]
		public void MonthlySignInShowsTheDaysAndTakesTodaysRewardOnce()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				GameServer.Account a = game.Account();
				game.Click(Main + "TopButtons/btnQianDao");
				game.WaitFor(Month + "Gird/EveryMonthItems(Clone)");
				Assert.Equal("本月已签到0天", game.Text(Month + "AlearyQiandaoTimes"));
				Assert.Equal(7, game.Find(Month + "Gird").transform.childCount);
				Assert.Equal(new[] { true, false, false, false, false, false, false }, Enumerable.Range(0, 7).Select(i => MonthDay(game, i).IsToday.activeSelf));
				Assert.Equal("第4天", MonthDay(game, 3).Days.text);
				// a day of several rewards shows the gift; the others their one reward
				Assert.Equal(new[] { "icon_coin", "item_20001", "002_xinshoulibao", "key_26001" }, Enumerable.Range(0, 4).Select(i => MonthDay(game, i).Icon.spIcon.spriteName));
				Assert.Equal("x500", MonthDay(game, 0).Icon.lblcount.text);

				// the first day is today's: the Host's path of the month's days touches it
				game.Click(Month + "Gird/EveryMonthItems(Clone)/Award/ItemIcon");
				// RunUntil gives up after 10 seconds and returns false, failing the test.
				Assert.True(Engine.RunUntil(() => game.Text(Month + "AlearyQiandaoTimes") == "本月已签到1天", 10));
				// The first day gives x500, so the seed's 52000 coins become 52500.
				Assert.Equal(new[] { 1, 52500 }, new[] { a.MonthDays, a.Coins });
				Assert.True(MonthDay(game, 0).IsQian.activeSelf);
				Assert.False(MonthDay(game, 0).IsToday.activeSelf);
				Assert.Equal(1, PlayerConfig.MonthDays);
				// The monthly red dot is removed once today's reward is taken.
				Assert.Null(game.Find(Main + "TopButtons/btnQianDao/MonthqiandaoRed"));

				// a second time the same day: the day no longer takes a click, nor does any when the panel opens again
				game.Click(Month + "Gird/EveryMonthItems(Clone)/Award/ItemIcon");
				// The pause gives a stray sign request time to go out before the posts are
				// counted.
				game.Wait(0.5f);
				game.Click(Month + "Btn_quit");
				game.Click(Main + "TopButtons/btnQianDao");
				game.WaitFor(Month + "Gird/EveryMonthItems(Clone)");
				Assert.True(Enumerable.Range(0, 7).All(i => !MonthDay(game, i).IsToday.activeSelf));
				// A touch on another day's tip must not sign that day. The one post counted below
				// is the first click's.
				game.Touch(MonthDay(game, 1).Icon.btnShowTip.gameObject);
				game.Wait(0.5f);
				// Posts are counted by exact path. A repeated sign on the same day would show up
				// here as 2.
				Assert.Equal(1, Posted(game, "/clientactivity/sign"));
				Assert.Equal(1, a.MonthDays);

				// another day: the panel shows the days that the server answers
				a.MonthDays = 4;
				// This is emptied along with the account's days, because the reopened panel is
				// expected to show the server's 4 and not the 1 it showed before.
				UIClass.EveryMontQianDaoTime = "";
				game.Click(Month + "Btn_quit");
				game.Click(Main + "TopButtons/btnQianDao");
				Assert.True(Engine.RunUntil(() => game.Text(Month + "AlearyQiandaoTimes") == "本月已签到4天", 10));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void SevenDaySignInShowsTheDaysAndTakesTodaysReward()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				GameServer.Account a = game.Account();
				Assert.True(game.Find(Main + "TopButtons/btnSevenSign/SevenqiandaoRed").activeSelf);
				game.Click(Main + "TopButtons/btnSevenSign");
				game.WaitFor(Seven + "Day3/Btn");
				// the days' rewards (each icon named after its day), the two days signed, today's button
				Assert.Equal(new[] { "icon_coin", "item_20001", "icon_coin", "key_26001", "icon_diamond", "item_20001", "icon_diamond" },
					Enumerable.Range(1, 7).Select(i => game.Find(Seven + "Day" + i + "/" + i).GetComponent<UISprite>().spriteName));
				Assert.Equal(new[] { "x1000", "x2", "x2000", "x1", "x20", "x5", "x50" }, Enumerable.Range(1, 7).Select(i => game.Text(Seven + "Day" + i + "/Amount")));
				Assert.Equal("第7天", game.Text(Seven + "Day7/DayLbl"));
				Assert.Equal(new[] { true, true, false }, Enumerable.Range(1, 3).Select(i => game.Find(Seven + "Day" + i + "/IsQian") != null));
				Assert.False(game.Find(Seven + "Day1/Btn").GetComponent<BoxCollider>().enabled);
				Assert.Equal("004_anniu10", game.Find(Seven + "Day3/Btn").GetComponent<UISprite>().spriteName);
				// Days after today have no button at all, not a disabled one.
				Assert.Null(game.Find(Seven + "Day4/Btn"));

				game.Click(Seven + "Day3/Btn");
				Assert.True(Engine.RunUntil(() => PlayerConfig.SevenDays == 3, 10));
				// The third day gives x2000: 52000 becomes 54000. The client's own copy, a string,
				// must match it.
				Assert.Equal(new[] { 3, 54000 }, new[] { a.SevenDays, a.Coins });
				Assert.Equal("54000", PlayerConfig.UserBasic.user_coins);
				Assert.NotNull(game.Find(Seven + "Day3/IsQian"));
				Assert.Equal("004_anniu26", game.Find(Seven + "Day3/Btn").GetComponent<UISprite>().spriteName);
				Assert.False(game.Find(Seven + "Day3/Btn").GetComponent<BoxCollider>().enabled);
				Assert.Null(game.Find(Main + "TopButtons/btnSevenSign/SevenqiandaoRed"));
				game.Click(Seven + "Btn_quit");
				Assert.Null(game.Find(Seven));

				// past its seventh day: six days shown signed, the seventh's button open
				a.SevenDays = 7;
				a.SevenSignedToday = false;
				game.Restart();
				game.EnterMain();
				game.Click(Main + "TopButtons/btnSevenSign");
				game.WaitFor(Seven + "Day7/Btn");
				Assert.Equal(6, Enumerable.Range(1, 7).Count(i => game.Find(Seven + "Day" + i + "/IsQian") != null));
				Assert.Empty(Engine.Exceptions);
			}
		}

		/// <summary>The tasks listed on the award panel's tab, in order.</summary>
		static string[] Tasks(GameRun game)
		{
			return game.Find(Award + "List/Grid").GetComponentsInChildren<AwardShow>().Select(t => t.name).ToArray();
		}

		[Fact]
		public void TasksDoneByTheAccountsCountsGiveTheirRewardsOnce()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				GameServer.Account a = game.Account();
				Assert.True(PlayerConfig.UserBasic.NewBonus);
				game.Click(Main + "RightMenu/RightMenuList/btnAward");
				game.WaitFor(Award + "List/Grid/3001");
				// the tasks' tab: three stages cleared of three (done), and of six
				Assert.Equal(new[] { "3001", "3002" }, Tasks(game));
				Assert.Equal(new[] { "初出茅庐", "通关3个关卡" }, new[] { game.Text(Award + "List/Grid/3001/lblName"), game.Text(Award + "List/Grid/3001/lblDesc") });
				Assert.Equal("50%", game.Text(Award + "List/Grid/3002/lblSchedule"));
				Assert.Null(game.Find(Award + "List/Grid/3002/GetBtn"));
				// The bonus labels are written as "x " with a space, unlike the sign-in panels.
				Assert.Equal(new[] { "x 5000", "x 2" }, game.Find(Award + "List/Grid/3001").GetComponentsInChildren<UISprite>().Where(b => b.name == "Bonus(Clone)")
					.Select(b => b.transform.GetChild(0).GetComponent<UILabel>().text));
				// the red dots of the tabs with a reward to take: tasks, daily (the login), achievements
				Assert.Equal(new[] { true, true, true, false }, new[] { "renwu_btn", "richang_btn", "chengjiu_btn", "huodong_btn" }.Select(t => game.Find(Award + "Tabs/" + t + "/Red") != null));

				game.Click(Award + "List/Grid/3001/GetBtn");
				game.WaitFor(Award + "AwardInfo(Clone)/Items/GetItem(Clone)");
				// The task gives 5000 coins and 2 of item 20001: 52000 becomes 57000, and 12
				// becomes 14.
				Assert.Equal(new[] { 57000, 14 }, new[] { a.Coins, a.Held("20001") });
				Assert.Equal(new[] { "3002" }, Tasks(game));
				Assert.Null(game.Find(Award + "Tabs/renwu_btn/Red"));
				game.Click(Award + "AwardInfo(Clone)/BtnOK");
				Assert.Null(game.Find(Award + "AwardInfo(Clone)"));

				// the achievements stay listed once taken; a pet's reward shows the pet
				game.Click(Award + "Tabs/chengjiu_btn");
				Assert.Equal(new[] { "3008", "3005", "3006" }, Tasks(game));
				Assert.NotNull(game.Find(Award + "List/Grid/3008/PetIcon"));
				Assert.Equal("80%", game.Text(Award + "List/Grid/3006/lblSchedule"));
				int pets = a.Pets.Count;
				game.Click(Award + "List/Grid/3008/GetBtn");
				game.WaitFor(Award + "AwardInfo(Clone)/Items/GetItem(Clone)");
				Assert.Equal("10005", a.Pets.Last().PetId);
				Assert.Equal(pets + 1, a.Pets.Count);
				// A taken achievement stays listed but moves after the ones still open: 3008 goes
				// from first to last.
				Assert.Equal(new[] { "3005", "3006", "3008" }, Tasks(game));
				Assert.Null(game.Find(Award + "List/Grid/3008/GetBtn"));
				Assert.Equal(2, Posted(game, "/clienttask/award"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		/// <summary>The online award's rows on its panel.</summary>
		static OnlineAwardItem[] OnlineRows(GameRun game)
		{
			return game.Find(Online + "Gird").GetComponentsInChildren<OnlineAwardItem>();
		}

		/// <summary>Sets the time the game counts as played today (the game keeps it in PlayerPrefs when it pauses).</summary>
		static void PlayedToday(GameServer.Account a, int seconds)
		{
			// The key holds the local date, so a value written just before midnight is not read
			// after it. The test has to stay within one day for the restart to see these seconds.
			PlayerPrefs.SetInt(a.UserId + DateTime.Now.ToString("yyyyMMdd") + "OTA", seconds);
		}

		[Fact]
		public void OnlineAwardCountsDownThenGivesItsReward()
		{
			using (GameRun game = new GameRun())
			{
				// The clock is fixed at one in the morning, so adding the ten minutes below cannot
				// carry the server into the next day.
				DateTime start = DateTime.Today.AddHours(1); // the server's day, which the test's minutes don't leave
				GameServer.Account a = game.Account();
				// This is set before entering, so the login and every later server call see the
				// same fixed time.
				game.Server.State.Clock = () => start;
				game.EnterMain();
				// A range is matched rather than an exact time, because the countdown may already
				// have ticked some seconds by the time it is read.
				Assert.Matches("^(10:00|09:5[0-9])$", game.Text(Main + "TopButtons/btnOnlineBouns/lblOnlineDJS"));
				Assert.Null(game.Find(Main + "TopButtons/btnOnlineBouns/onlineRed"));
				game.Click(Main + "TopButtons/btnOnlineBouns");
				game.WaitFor(Online + "Gird/OnlineAwardItems(Clone)");
				game.Wait(1);
				OnlineAwardItem[] rows = OnlineRows(game);
				Assert.Equal(new[] { "icon_diamond", "icon_coin", "item_20001" }, rows.Select(r => r.Icon.spriteName));
				Assert.Equal(new[] { "20", "5000", "3" }, rows.Select(r => r.IconAmount.text));
				Assert.Matches("^00:(10:00|09:5[0-9])$", rows[0].Lbl_DaoJiShi.text);
				Assert.Equal(new[] { "00:20:00", "00:30:00" }, rows.Skip(1).Select(r => r.Lbl_DaoJiShi.text));
				Assert.True(rows.All(r => !r.Btn_Get.gameObject.activeSelf));

				// ten minutes played today: the first award is there to take
				game.Click(Online + "Btn_quit");
				PlayedToday(a, 600);
				game.Restart();
				game.EnterMain();
				Assert.NotNull(game.Find(Main + "TopButtons/btnOnlineBouns/onlineRed"));
				Assert.Null(game.Find(Main + "TopButtons/btnOnlineBouns/lblOnlineDJS"));
				game.Click(Main + "TopButtons/btnOnlineBouns");
				game.WaitFor(Online + "Gird/OnlineAwardItems(Clone)/Btn_Get");
				// The server's clock moves on only now, just before the take. The countdown the
				// client showed came from the played seconds stored in PlayerPrefs, not from this
				// clock.
				game.Server.State.Clock = () => start.AddMinutes(10);
				game.Click(Online + "Gird/OnlineAwardItems(Clone)/Btn_Get");
				game.WaitFor("GiftPlane(Clone)/GetItem(Clone)");
				// The first award gives 20 diamonds, so the seed's 380 becomes 400.
				Assert.Equal(new[] { 400, 1 }, new[] { a.Diamond, a.Awards.OnlineTaken });
				Assert.Equal("20", PlayerConfig.UserBasic.Online);
				game.Click("GiftPlane(Clone)/BtnOK");
				// the next award counts down its 20 minutes
				game.Wait(1);
				rows = OnlineRows(game);
				Assert.False(rows[0].Btn_Get.GetComponent<BoxCollider>().enabled);
				Assert.Matches("^00:(20:00|19:5[0-9])$", rows[1].Lbl_DaoJiShi.text);
				Assert.Matches("^(20:00|19:5[0-9])$", game.Text(Main + "TopButtons/btnOnlineBouns/lblOnlineDJS"));
				Assert.Equal(1, Posted(game, "/clientactivity/bonus"));

				// the day's awards all taken: the button goes
				a.Awards.OnlineTaken = 3;
				game.Restart();
				game.EnterMain();
				Assert.Null(game.Find(Main + "TopButtons/btnOnlineBouns"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		/// <summary>The mails listed, in order.</summary>
		static MailItem[] Mails(GameRun game)
		{
			return game.Find(Mail + "List/Grid").GetComponentsInChildren<MailItem>();
		}

		/// <summary>The path of the listed mail of that title.</summary>
		static string MailPath(GameRun game, string title)
		{
			return Mail + "List/Grid/" + Mails(game).First(m => m.lblMailTitle.text == title).name + "/";
		}

		static GameServer.Mail ServerMail(GameServer.Account a, string title)
		{
			return a.Mails.Find(m => m.Title == title);
		}

		[Fact]
		public void MailListsReadsGivesAnAttachmentOnceAndDeletes()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				GameServer.Account a = game.Account();
				Assert.NotNull(game.Find(Main + "RightMenu/RightMenuList/btnMail/mailRed"));
				game.Click(Main + "RightMenu/RightMenuList/btnMail");
				game.WaitFor(Mail + "List/Grid/1");
				// the unread first, the newer first
				Assert.Equal(new[] { "欢迎来到宠物对战", "版本更新公告", "登录奖励", "一起组队吧" }, Mails(game).Select(m => m.lblMailTitle.text));
				Assert.Equal(new[] { "006_di1", "006_di1", "006_di1", "006_di2" }, Mails(game).Select(m => m.spbg.spriteName));
				Assert.Equal(new[] { "林小夏", "2026-02-20" }, new[] { game.Text(MailPath(game, "一起组队吧") + "lblSender"), game.Text(MailPath(game, "一起组队吧") + "lblDate") });

				// read: its flag changes on the server and in the list, where it can now be deleted
				game.Click(MailPath(game, "版本更新公告") + "BG");
				game.WaitFor("UI Root/UIParent/MailetailPanel(Clone)");
				Assert.Equal("新的活动地图已经开放，快去看看吧！", game.Text("MailetailPanel(Clone)/Body/lblBody"));
				Assert.Null(game.Find("MailetailPanel(Clone)/btnGet"));
				Assert.True(Engine.RunUntil(() => game.Find(MailPath(game, "版本更新公告") + "btnDelete") != null, 10));
				Assert.Equal("1", ServerMail(a, "版本更新公告").Flag);
				Assert.Equal("006_di2", game.Find(MailPath(game, "版本更新公告") + "BG").GetComponent<UISprite>().spriteName);
				game.Click("MailetailPanel(Clone)/BG");
				Assert.Null(game.Find("MailetailPanel(Clone)"));

				// the attachment, once
				Assert.Null(game.Find(MailPath(game, "登录奖励") + "btnDelete"));
				game.Click(MailPath(game, "登录奖励") + "BG");
				game.WaitFor("MailetailPanel(Clone)/Body/GetItem(Clone)");
				Assert.Equal("附件", game.Text("MailetailPanel(Clone)/Body/lblFJ"));
				Assert.Equal(new[] { "x50", "x3" }, game.Find("MailetailPanel(Clone)/Body").GetComponentsInChildren<TipItem>().Select(t => t.lblcount.text));
				game.Click("MailetailPanel(Clone)/btnGet");
				Assert.True(Engine.RunUntil(() => game.Find("MailetailPanel(Clone)") == null, 10));
				// The attachment gives 50 diamonds and 3 of item 20001: 380 becomes 430, and 12
				// becomes 15.
				Assert.Equal(new[] { 430, 15 }, new[] { a.Diamond, a.Held("20001") });
				Assert.Equal("2", ServerMail(a, "登录奖励").Flag);
				Assert.NotNull(game.Find(MailPath(game, "登录奖励") + "btnDelete"));
				game.Click(MailPath(game, "登录奖励") + "BG");
				// A mail whose attachment was taken still shows the attachment when reopened, but
				// offers no button to take it again.
				Assert.NotNull(game.Find("MailetailPanel(Clone)/Body/GetItem(Clone)"));
				Assert.Null(game.Find("MailetailPanel(Clone)/btnGet"));
				game.Click("MailetailPanel(Clone)/BG");

				// delete, after the alert
				game.Click(MailPath(game, "一起组队吧") + "btnDelete");
				Assert.Equal(ChineseConfig.MailLbl[0][2], game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				// Deleting waits for the server's answer, so the list is polled until one mail is
				// gone.
				Assert.True(Engine.RunUntil(() => Mails(game).Length == 3, 10));
				Assert.Null(ServerMail(a, "一起组队吧"));
				Assert.Equal(new[] { "欢迎来到宠物对战", "版本更新公告", "登录奖励" }, Mails(game).Select(m => m.lblMailTitle.text));
				Assert.Empty(Engine.Exceptions);
			}
		}

		/// <summary>The replays listed on the stage's replay panel.</summary>
		static LuXiangItem[] Replays(GameRun game)
		{
			return game.Find(Map + "LuXiangPanel(Clone)/VideoList").GetComponentsInChildren<LuXiangItem>();
		}

		[Fact]
		public void StageReplaysListTheFightsSavedForTheStage()
		{
			using (GameRun game = new GameRun())
			{
				game.OpenMap();
				game.Click(Map + "GameObject/Scale/Grid/1004");
				game.Click(Map + "GuanQiaPanel(Clone)/btnWatchVideo");
				game.WaitFor(Map + "LuXiangPanel(Clone)/VideoList/LuxiangItem(Clone)");
				LuXiangItem[] list = Replays(game);
				Assert.Equal(new[] { "首次通关", "最低战力通关", "最少回合通关" }, list.Select(r => r.TiTleShow.text));
				Assert.Equal(new[] { "林小夏", "18", "通关时间：2026-02-18 20:15:00", "002_touxiangkuang4" },
					new[] { list[0].PlayerName.text, list[0].PlayerLevel.text, list[0].FirstWinTime.text, list[0].PlayerSex.spriteName });
				Assert.False(list[0].MiaoSu.gameObject.activeSelf);
				Assert.Equal(new[] { "队伍战力：", "1860", "通关回合：", "5" }, new[] { list[1].MiaoSu.text, list[1].TeamZhanLi.text, list[2].MiaoSu.text, list[2].TeamZhanLi.text });
				Assert.Equal(new[] { "1", "2", "3" }, list.Select(r => r.recordId));
				game.Click(Map + "LuXiangPanel(Clone)/BtnQuit");
				Assert.Null(game.Find(Map + "LuXiangPanel(Clone)"));

				// another stage, its own: 1001 the player's own first clear, 1002 none
				game.Click(Map + "GuanQiaPanel(Clone)/CloseBG");
				game.Click(Map + "GameObject/Scale/Grid/1001");
				game.Click(Map + "GuanQiaPanel(Clone)/btnWatchVideo");
				game.WaitFor(Map + "LuXiangPanel(Clone)/VideoList/LuxiangItem(Clone)");
				Assert.Equal(new[] { "阿杰" }, Replays(game).Select(r => r.PlayerName.text));
				game.Click(Map + "LuXiangPanel(Clone)/BtnQuit");
				game.Click(Map + "GuanQiaPanel(Clone)/CloseBG");
				game.Click(Map + "GameObject/Scale/Grid/1002");
				game.Click(Map + "GuanQiaPanel(Clone)/btnWatchVideo");
				game.Wait(1);
				Assert.Empty(Replays(game));
				// There is one post per panel opened, including the stage that has no replays.
				Assert.Equal(3, Posted(game, "/clientstage/record"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		static void OpenInvites(GameRun game)
		{
			game.Click(Main + "PlayerInfoPanel/btnPlayerInfo");
			game.WaitFor(Invite + "Grid/0");
		}

		[Fact]
		public void InviteShowsTheCodeGivesTheFriendsAwardAndUsesAFriendsCode()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				GameServer.Account a = game.Account();
				GameServer.Account kai = game.Account("kai03");
				OpenInvites(game);
				// The invite code shown is the account's own user id.
				Assert.Equal(new[] { "我的邀请码", a.UserId, "1" }, new[] { "lblyaoqingma", "lblCode", "lblInvitedCount" }.Select(l => game.Text(Invite + l)));
				// the awards by friends invited: one friend's is there to take
				Assert.Equal(new[] { "成功邀请1位好友可领取", "成功邀请5位好友可领取", "成功邀请10位好友可领取", "成功邀请20位好友可领取" },
					Enumerable.Range(0, 4).Select(i => game.Text(Invite + "Grid/" + i + "/lblTitle")));
				Assert.Equal(2, game.Find(Invite + "Grid/0").GetComponentsInChildren<TipItem>().Length);
				game.Click(Invite + "Btn_getAward");
				Assert.True(Engine.RunUntil(() => game.Find(Invite + "Grid/0/spalreadyGet") != null, 10));
				// The one-friend award gives 10000 coins and 2 items: 52000 becomes 62000, and 12
				// becomes 14.
				Assert.Equal(new[] { 62000, 14 }, new[] { a.Coins, a.Held("20001") });
				Assert.Null(game.Find(Invite + "Btn_getAward"));

				// a friend's code: taken, and its reward comes by mail
				game.Type(Invite + "InputCode", kai.UserId);
				game.Click(Invite + "btnInvite");
				game.WaitFor("one_btn(Clone)");
				Assert.Equal("邀请成功，奖励已发到你的邮箱", game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");
				Assert.Equal(kai.UserId, game.Text(Invite + "AlreadyInvite/Label"));
				Assert.Null(game.Find(Invite + "InputCode"));
				Assert.Equal(kai.UserId, a.Awards.InvitedBy);
				Assert.Equal("2", ServerMail(a, "邀请奖励").Type);
				game.Click(Invite + "btnClose");
				Assert.Null(game.Find(Invite));

				// opened again: the code used and the award taken
				game.Click(Main + "ReturnBtnPanel/btnReturn");
				OpenInvites(game);
				Assert.Equal(kai.UserId, game.Text(Invite + "AlreadyInvite/Label"));
				Assert.NotNull(game.Find(Invite + "Grid/0/spalreadyGet"));
				Assert.Null(game.Find(Invite + "Btn_getAward"));

				// all four awards taken: nothing left to take
				a.Awards.InviteTaken.AddRange(new[] { 5, 10, 20 });
				game.Click(Invite + "btnClose");
				game.Click(Main + "ReturnBtnPanel/btnReturn");
				OpenInvites(game);
				Assert.Null(game.Find(Invite + "Btn_getAward"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		/// <summary>The names on the ranking's list, in order.</summary>
		static string[] Ranked(GameRun game)
		{
			return game.Find(Rank + "ListGird").GetComponentsInChildren<AllPaiHangBangItems>().Select(i => i.Pet_Name.text).ToArray();
		}

		/// <summary>The place the item's sprites show (1 to 99).</summary>
		static string[] Among(string[] ranked, params string[] names)
		{
			// Keeps only the given names, in the ranked list's order, so the players the seed does
			// not fix cannot shift the assertion.
			return ranked.Where(names.Contains).ToArray();
		}

		static int Place(AllPaiHangBangItems item)
		{
			// A shown QianShan sprite stands for the place by itself: the number after "009_wenzi"
			// is taken from 19, so "009_wenzi16" reads as place 3. Otherwise the place is built
			// from the digit sprites below.
			if (item.QianShan.gameObject.activeSelf) return 19 - int.Parse(item.QianShan.spriteName.Substring("009_wenzi".Length));
			// The ones digit is the number after "009_shuzi_1", so "009_shuzi_14" is 4.
			// "009_shuzi_20" is the one name that stands for 0, and parsing it the same way would
			// give 0 only by accident.
			int ones = item.GeWei.spriteName == "009_shuzi_20" ? 0 : int.Parse(item.GeWei.spriteName.Substring("009_shuzi_1".Length));
			// The tens digit is read the same way and counts only while its sprite is shown.
			// "009_shuzi_12" over "009_shuzi_14" gives 24; with the tens hidden, the same ones
			// sprite gives 4.
			return item.ShiWei.gameObject.activeSelf ? int.Parse(item.ShiWei.spriteName.Substring("009_shuzi_1".Length)) * 10 + ones : ones;
		}

		[Fact]
		public void RankingsListThePlayersByKindWithThePlayersOwnPlace()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				game.Click(Main + "TopButtons/btnTopShow");
				game.WaitFor(Rank + "ListGird/AllBangListItem(Clone)");
				GameServer.Account a = game.Account();
				AllPaiHangBangItems me = game.Find(Rank + "YourSelf").GetComponent<AllPaiHangBangItems>();
				// the arena's places first (the arena's ranks), 0 (not in the arena) last
				Assert.Equal(new[] { "风之子", "雪莉", "夜行者", "铁拳", "小鱼", "阿杰" }, Ranked(game).Take(6));
				Assert.Equal(new[] { "阿杰", "10004" }, new[] { me.Pet_Name.text, me.PetIcon.Pet.PetID });
				// This player has no arena place, so it sorts after every ranked one, to sixth.
				Assert.Equal(6, Place(me));
				Assert.True(me.List_Pve.activeSelf);

				// the ladder's score: only who fought on it, with the rank's badge; the place shown is the score's
				game.Click(Rank + "Left/Left_pvp/Btn_PVP");
				Assert.Equal(new[] { "风之子", "林小夏", "雪莉", "阿杰", "铁拳", "小鱼" }, Ranked(game));
				// The place shown on the ladder follows the score's order. The badge is whatever
				// ladder level 320 maps to.
				Assert.Equal(new[] { "4", "320", "009_duanwei" + UIClass.GetCurrentLadderLevel(320).level }, new[] { Place(me).ToString(), me.Pvp_Rank.text, me.Pvp_duanwei.spriteName });

				// the fight of all pets, of team 1
				game.Click(Rank + "Left/Left_Zhandouli/Btn_ZhanDouLi");
				// (of the seed's other players, those that the test knows; the player's own place is its place in the list)
				Assert.Equal(new[] { "阿杰", "林小夏", "风之子", "雪莉", "凯文" }, Among(Ranked(game), "阿杰", "林小夏", "风之子", "雪莉", "凯文"));
				// The player's own place must equal its position in the list. The fight shown must
				// be the sum of the server's fight over all of the account's pets.
				Assert.Equal(new[] { Array.IndexOf(Ranked(game), "阿杰") + 1, a.Pets.Sum(p => game.Server.State.Fight(p)) }, new[] { Place(me), int.Parse(me.Stars_changeThings.text) });
				game.Click(Rank + "Left/Left_Zhandouli/GameObject/Btn_team");
				Assert.Equal(new[] { "林小夏", "风之子", "阿杰", "雪莉", "凯文" }, Among(Ranked(game), "阿杰", "林小夏", "风之子", "雪莉", "凯文"));
				Assert.Equal(Array.IndexOf(Ranked(game), "阿杰") + 1, Place(me));

				// the world maps' stars and stages, the best expedition
				game.Click(Rank + "Left/Left_FuBen/Btn_FuBen");
				Assert.Equal(new[] { "林小夏", "阿杰", "凯文" }, Among(Ranked(game), "阿杰", "林小夏", "凯文"));
				Assert.Equal(new[] { (Array.IndexOf(Ranked(game), "阿杰") + 1).ToString(), "8", "3" }, new[] { Place(me).ToString(), me.FuBen_Stars.text, me.FuBen_GuanQiaNums.text });
				game.Click(Rank + "Left/Left_Yuanzheng/Btn_Yuanzheng");
				Assert.Equal(new[] { "林小夏", "阿杰" }, Ranked(game));
				Assert.Equal(new[] { "2", "4" }, new[] { Place(me).ToString(), me.YuanZ_GuanQiaNum.text });
				// The rankings are fetched once. Switching between the tabs must re-sort what was
				// fetched without posting again.
				Assert.Single(game.Server.Log, p => p == "/clientuser/leadboard");
				Assert.Empty(Engine.Exceptions);
			}
		}
	}
}
