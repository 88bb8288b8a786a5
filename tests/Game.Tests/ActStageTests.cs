/*
 * Drives a GameRun, a client with its game server in the same process, from the main screen into
 * the activity map list, then into a map's stages and through the battle loading. Each test checks
 * on-screen texts, the client's globals (UIClass, PlayerConfig, SystemConfig) and the server-side
 * account together. Hero must run before EnterMain, because the account values it returns are what
 * the client loads at login. The path constants build the object paths that game.Find, Click and
 * Text take.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The activity stages, from the main screen's map wheel button huodong, as the seed's
	/// returning player (hero01): the activity maps 2001 (a red hallo), 2002 (gold, 3 times a day), 2003 (the boss, once a
	/// day), 2004 (material, Mondays) open all day, and 2005 (a yellow hallo) from 20 to 21 o'clock.</summary>
	public class ActStageTests
	{
		const string Main = "UI Root/UIParent/MainScene/";
		/// <summary>
		/// Unlike Stages and Stage, List has no Main prefix; its full path, used after returning
		/// from the stages, is Main + "CreateParent/" + List.
		/// </summary>
		const string List = "UIGuanQiaPanelAct(Clone)/MapList/";
		const string Stages = Main + "ActStagePanel(Clone)/";
		const string Stage = Stages + "UIActStagePanel(Clone)/";

		/// <summary>A Monday, 10 o'clock: the server's day of the activity times.</summary>
		static readonly DateTime Monday = new DateTime(2026, 12, 7, 10, 0, 0);

		/// <summary>
		/// A map counts as clickable only if its object has a UIEventListener and that listener has
		/// an onClick handler; a map without a handler gives false.
		/// </summary>
		static bool Clickable(GameRun game, string map)
		{
			UIEventListener l = game.Find(List + map).GetComponent<UIEventListener>();
			return l != null && l.onClick != null;
		}

		/// <summary>
		/// Turns the three captured hh:mm:ss groups into seconds; for example, "23:59:58" gives
		/// 23*3600 + 59*60 + 58 = 86398.
		/// </summary>
		static int Seconds(Match m)
		{
			return int.Parse(m.Groups[1].Value) * 3600 + int.Parse(m.Groups[2].Value) * 60 + int.Parse(m.Groups[3].Value);
		}

		/// <summary>
		/// Only the server's clock is pinned to the Monday constant; the client's countdown is
		/// checked against DateTime.Now, the real local time.
		/// </summary>
		static GameServer.Account Hero(GameRun game)
		{
			GameServer.Account a = game.Account();
			game.Server.State.Clock = () => Monday;
			return a;
		}

		[Fact]
		public void ActivityPanelListsTheMapsWithTheTimesLeftTodayAndCountsDown()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = Hero(game);
				// With ActDay set to today, the server counts ActTimes as this day's uses, so one
				// gold run already used leaves "2" in 2002's lblNums.
				a.ActDay = Monday.Date;
				a.ActTimes["2002"] = 1;
				game.EnterMain();
				game.OpenActivities();
				Assert.Contains("/clientuser/activitymap", game.Server.Log);
				GameObject list = game.Find(List.TrimEnd('/'));
				// The names are sorted, so this check does not depend on the order of the list's
				// children.
				Assert.Equal(new[] { "2001", "2002", "2003", "2004", "2005" }, list.GetComponentsInChildren<UIActTimeShow>().Select(t => t.name).OrderBy(n => n));
				// The two hallo maps show a StageInfo text where the other maps show a count.
				Assert.Equal(new[] { ChineseConfig.StageInfo[0][1], "2", "1", "2", ChineseConfig.StageInfo[0][1] },
					new[] { "2001", "2002", "2003", "2004", "2005" }.Select(m => game.Text(List + m + "/lblNums")));
				Assert.Equal("5", game.Find(List + "2003").GetComponent<UIActTimeShow>().WorldType);

				// open all day: clickable, the time left until midnight counting down each second
				Match left = Regex.Match(game.Text(List + "2001/lblTime"), "^(\\d\\d):(\\d\\d):(\\d\\d)后结束$");
				Assert.True(left.Success, game.Text(List + "2001/lblTime"));
				// The expected time left is 86400 minus the seconds since local midnight; at
				// 10:00:00 that is 50400, shown as "14:00:00". The range -3..1 allows the clock to
				// tick between the label and this check.
				Assert.InRange(86400 - (int)DateTime.Now.TimeOfDay.TotalSeconds - Seconds(left), -3, 1);
				Assert.True(Clickable(game, "2001") && Clickable(game, "2002") && Clickable(game, "2003"));
				game.Wait(3);
				// After three seconds of waiting, the same label must read exactly three seconds
				// less.
				Assert.Equal(Seconds(left) - 3, Seconds(Regex.Match(game.Text(List + "2001/lblTime"), "^(\\d\\d):(\\d\\d):(\\d\\d)")));

				// Mondays only: listed all week (is_need_show), with its day when today is not its day; its hours let the
				// client touch it any day (the server refuses it on other days)
				Assert.Matches("^(每周一 00:00|\\d\\d:\\d\\d:\\d\\d后结束)$", game.Text(List + "2004/lblTime"));
				Assert.True(Clickable(game, "2004"));
				// from 20 to 21 o'clock: touched only while open
				string night = game.Text(List + "2005/lblTime");
				Assert.Matches("^(\\d\\d:\\d\\d:\\d\\d后(开启|结束)|已结束)$", night);
				// Map 2005 can be clicked exactly when its label counts down to closing; before 20
				// o'clock it counts down to opening, and after 21 it shows that it has ended.
				Assert.Equal(night.EndsWith("后结束"), Clickable(game, "2005"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void OpensAnActivityMapsStagesAndEntersOneThroughTheLoading()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = Hero(game);
				game.EnterMain();
				game.OpenActivities();
				game.Click(List + "2002");
				Assert.Equal("ActStagePanel(Clone)", MainSceneContoller.Instance.currentPanel.name);
				Assert.True(UIClass.atc_close);
				Assert.Equal(new[] { "简单", "金币迷宫", "困难", "金币迷宫" },
					new[] { "20011/lblDiff", "20011/lblName", "20012/lblDiff", "20012/lblName" }.Select(p => game.Text(Stages + "nohallo/" + p)));
				Assert.Null(game.Find(Stages + "nohallo/Item3"));

				game.Click(Stages + "nohallo/20011");
				Assert.Equal(new[] { "迷宫里满是金币怪", "6", "烈焰之心" },
					new[] { "lblStageInfo", "lblNeedTili", "lblSkillName" }.Select(p => game.Text(Stage + p)));
				Assert.Single(game.Find(Stage + "GetPanel").GetComponentsInChildren<TipItem>());
				Assert.Equal(3, game.Find(Stage + "TeamPanel").transform.childCount);

				game.Click(Stage + "btnGameStart");
				game.WaitFor(Stages + "UILoadingClose(Clone)");
				Assert.Equal(2, game.Find(Stages + "UILoadingClose(Clone)").GetComponent<UILoading>().ScenesID);
				Assert.Equal(20011, UIClass.CurrentStageID);
				Assert.Equal(SystemStruct.GameMethod.Tower, UIClass.GameMethod);
				Assert.True(SystemConfig.Monster.ContainsKey("51002"));
				Assert.Equal(2, UIClass.CurrentStageDropItem.Count);
				Assert.Equal(3, PlayerConfig.FightList.Count);
				// Starting the stage takes energy and records one gold run on the server account.
				Assert.Equal(new[] { 34, 1 }, new[] { a.Energy, a.ActTimes["2002"] });
				Assert.Equal("20011", a.EntryStage);
			}
		}

		[Fact]
		public void TheHalloShowsItsStageAtOnceReturnGoesBackToTheListAndTheBossIsABossFight()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = Hero(game);
				game.EnterMain();
				game.OpenActivities();
				game.Click(List + "2001");
				// A hallo map skips the stage list and opens its single stage directly; the
				// stage's reward item marks that it has loaded.
				game.WaitFor(Stage + "GetPanel/GetItem(Clone)");
				Assert.Equal(new[] { "困难", "红色哈罗据点", "8" },
					new[] { Stages + "hallo/lblHalloDiff", Stages + "hallo/lblHalloName", Stage + "lblNeedTili" }.Select(game.Text));
				Assert.NotNull(game.Find(Stages + "hallo/20001"));
				game.Click(Stage + "CloseBG");
				Assert.Null(game.Find(Stage.TrimEnd('/')));

				// return: from the stages back to the list (ActStageContoller.QuitActStage), then to the main screen
				game.Click(Main + "ReturnBtnPanel/btnReturn");
				Assert.Null(game.Find(Stages.TrimEnd('/')));
				Assert.Equal("UIGuanQiaPanelAct(Clone)", MainSceneContoller.Instance.currentPanel.name);
				Assert.False(UIClass.atc_close);
				// After the first return, the list is rebuilt under CreateParent, which can take
				// up to 5 of RunUntil's time.
				Assert.True(Engine.RunUntil(() => game.Find(Main + "CreateParent/" + List + "2005") != null, 5));
				game.Click(Main + "ReturnBtnPanel/btnReturn");
				// A second return closes the list and leaves no current panel.
				Assert.True(MainSceneContoller.Instance.currentPanel == null);
				Assert.NotNull(game.Find(Main + "TopButtons"));

				game.OpenActivities();
				game.Click(List + "2003");
				Assert.Equal(new[] { "暗影巨兽", "困难" }, new[] { "boss/lblBossTitle", "boss/lblBossStagename" }.Select(p => game.Text(Stages + p)));
				game.Click(Stages + "boss/20021");
				game.Click(Stage + "btnGameStart");
				game.WaitFor(Stages + "UILoadingClose(Clone)");
				Assert.Equal(SystemStruct.GameMethod.Boss, UIClass.GameMethod);
				// The boss run is recorded as map 2003's first run today.
				Assert.Equal(new[] { 28, 1 }, new[] { a.Energy, a.ActTimes["2003"] });
				Assert.Equal(new[] { "2" }, SystemConfig.StageWeatherList.Cast<string>());
			}
		}

		[Fact]
		public void TooLittleEnergyIsRefusedByTheAlertAndByTheServer()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = Hero(game);
				// 5 is below the 6 that stage 20011 needs, so the client's own alert refuses the
				// start before any entry request is sent.
				a.Energy = 5;
				game.EnterMain();
				game.OpenActivities();
				game.Click(List + "2002");
				game.Click(Stages + "nohallo/20011");
				game.Click(Stage + "btnGameStart");
				Assert.Equal(ChineseConfig.AlertInfo[0][0], game.Text("two_btn(Clone)/Info"));
				Assert.DoesNotContain("/clientstage/entry", game.Server.Log);
				// its OK offers the energy for diamonds
				game.Click("two_btn(Clone)/Btns/BtnOk");
				Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][1], 82, 50, 1, 2), game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnCancel");

				// the client counts 40, the server has 3 now: its refusal is shown and nothing is taken
				a.Energy = 40;
				game.Restart();
				game.EnterMain();
				a.Energy = 3;
				game.OpenActivities();
				game.Click(List + "2002");
				game.Click(Stages + "nohallo/20011");
				game.Click(Stage + "btnGameStart");
				game.WaitFor("one_btn(Clone)");
				Assert.Equal("体力不足", game.Text("one_btn(Clone)/Info"));
				Assert.Equal(3, a.Energy);
				Assert.False(a.ActTimes.ContainsKey("2002"));
				// After the refusal, the start button's collider is enabled again, so the player
				// can try again.
				Assert.True(game.Find(Stage + "btnGameStart").GetComponent<BoxCollider>().enabled);
			}
		}

		[Fact]
		public void TheDaysTimesUsedUpOfferAChallengeTicket()
		{
			using (GameRun game = new GameRun())
			{
				// with tickets the client asks first and posts tickets=1: one ticket buys one more time
				GameServer.Account a = Hero(game);
				// Today's one boss run is already used and two tickets are given, so 2003 shows
				// "0" and the start asks about a ticket first.
				a.ActDay = Monday.Date;
				a.ActTimes["2003"] = 1;
				game.Server.State.AddItem(a, "50010", 2);
				game.EnterMain();
				game.OpenActivities();
				Assert.Equal("0", game.Text(List + "2003/lblNums"));
				game.Click(List + "2003");
				game.Click(Stages + "boss/20021");
				game.Click(Stage + "btnGameStart");
				Assert.Equal(string.Format(ChineseConfig.ActivityTips[0][3], 2), game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				game.WaitFor(Stages + "UILoadingClose(Clone)");
				// The server and the client's item list both drop from 2 tickets to 1. ActTimes
				// then counts the earlier run plus this one.
				Assert.Equal(1, a.Held("50010"));
				Assert.Equal("1", ((PlayerStruct.Item)PlayerConfig.UserItemList["50010"]).Amount);
				Assert.Equal(new[] { 28, 2 }, new[] { a.Energy, a.ActTimes["2003"] });
			}
		}
	}
}
