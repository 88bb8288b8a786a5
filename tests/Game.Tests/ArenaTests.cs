/*
 * Checks the arena and the ladder by driving a GameRun harness, which clicks and presses hierarchy
 * paths under the main scene, against an in-process GameServer. Assertions read label text, sprite
 * names and pet icons, the static lists the UI fills from server replies, PlayerPrefs, the
 * server's account state and its request log. Each test owns one GameRun inside a using block, and
 * Start pins the server clock so that cooldowns, relative fight times and the season text come out
 * the same on every run. Most tests end by asserting that Engine.Exceptions is empty, so an
 * exception thrown anywhere in the UI during the run fails the test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The arena (PVE) and the ladder (PVP), as hero01 plays them from the main screen's arena frame (the seed's
	/// arena: 风之子, 雪莉, 夜行者, 铁拳, 小鱼, then hero01 6th, its challenge cooling down 10 minutes from its first visit; the
	/// ladder: hero01 320 points, 12 fights, 8 won).</summary>
	public class ArenaTests
	{
		/// <summary>
		/// These are hierarchy paths for game.Find and game.Click. Each is built by plain
		/// concatenation, so a missing trailing slash would join two object names into one; the
		/// "(Clone)" suffix is the name Unity gives an instantiated prefab.
		/// </summary>
		const string Main = "UI Root/UIParent/MainScene/";
		const string Frame = Main + "BattleFrame(Clone)/";
		const string Pve = Frame + "PVEPanel(Clone)/";
		const string Ladder = Frame + "LadderMatchPanel(Clone)/";
		/// <summary>
		/// Fit hangs under Main rather than Frame, so the matching panel sits beside the battle
		/// frame, and its paths do not go through the ladder's panel.
		/// </summary>
		const string Fit = Main + "LadderFitPanel(Clone)/";

		/// <summary>
		/// The caller owns the returned run and must dispose it.
		/// </summary>
		static GameRun Start()
		{
			GameRun game = new GameRun();
			// The clock is a delegate that the server calls, so a test can swap it later (the
			// season test does, and the online award's does) and the server sees the new time from
			// then on.
			game.Server.State.Clock = () => new DateTime(2026, 12, 10, 12, 0, 0);
			return game;
		}

		/// <summary>Touches a button of the ladder's panel, which takes a touch at most every UIClass.EventGap.</summary>
		static void ClickLadder(GameRun game, string button)
		{
			game.Click(Ladder + button);
			// Without this wait, a second ClickLadder issued straight away would fall inside the
			// panel's gap and be dropped.
			game.Wait(UIClass.EventGap);
		}

		static string[] Opponents(GameRun game, string label)
		{
			// Reads the named label under each opponent item, in hierarchy order, so index 0 is
			// the first opponent slot.
			return game.Find(Pve + "Opponents").GetComponentsInChildren<PveOpponentsItems>().Select(o => o.transform.Find(label).GetComponent<UILabel>().text).ToArray();
		}

		static string[] PetIds(GameRun game, string under)
		{
			// Each icon becomes "PetID:Level", for example "10004:15", so one string comparison
			// checks both the pet and its level, in hierarchy order.
			return game.Find(under).GetComponentsInChildren<UIPetIcon>().Select(p => p.Pet.PetID + ":" + p.Pet.Level).ToArray();
		}

		[Fact]
		public void ArenaShowsTheOpponentsAndTheirTeamsAndChangesThemOnceTheCooldownIsCleared()
		{
			using (GameRun game = Start())
			{
				GameServer.Account a = game.Account();
				game.OpenArena();
				// The expected power is computed with the server's own Fight formula: it sums
				// Fight over the pets whose AutoId is listed in team "1". First throws if a team
				// entry has no matching pet.
				int teamFight = a.Team.Where(t => t.TeamId == "1").Sum(t => game.Server.State.Fight(a.Pets.First(p => p.AutoId == t.AutoId)));
				Assert.Equal(new[] { "6", "4 / 5", teamFight.ToString() }, new[] { game.Text(Pve + "lblMyRank"), game.Text(Pve + "lblMyRestTimes"), game.Text(Pve + "lblTeamPower") });
				Assert.Equal(new[] { "10004:15", "10002:12", "10003:12" }, PetIds(game, Pve + "CurrentTeamInfo"));
				// the three ranked just above
				Assert.Equal(new[] { "夜行者", "铁拳", "小鱼" }, Opponents(game, "lblName"));
				Assert.Equal(new[] { "3", "4", "5" }, Opponents(game, "lblRank"));

				// an opponent's team shows while its captain is pressed
				string second = Pve + "Opponents/Opponent2/";
				// The message panel exists only while the press is held; releasing it at 63
				// destroys it, which 64 checks.
				UICamera.Press(game.Find(second + "LadderPet"), true);
				// The four labels are read in order and compared as name, level, wins and losses.
				Assert.Equal(new[] { "铁拳", "14", "9", "9" }, new[] { "lblName", "lblLevel", "lblWin", "lblLose" }.Select(l => game.Text(second + "ShowMassage/" + l)));
				Assert.Equal(new[] { "10003:14", "10005:10", "10001:12" }, PetIds(game, second + "ShowMassage/PetListGird"));
				UICamera.Press(game.Find(second + "LadderPet"), false);
				Assert.Null(game.Find(second + "ShowMassage"));

				// cooling down, the change button clears the cooldown for diamonds; then it changes the opponents
				Assert.NotNull(game.Find(Pve + "IsZhanDouOk"));
				// The cooldown counts down from 10 minutes while the run advances, so only 8 or 9
				// minutes with any seconds is accepted, not an exact time.
				Assert.Matches("^[89] : [0-5][0-9]", game.Text(Pve + "IsZhanDouOk/lblTiaoZhanTime"));
				Assert.Equal(new[] { "清除冷却", "10" }, new[] { game.Text(Pve + "btnChallenge/lblChangeEnemy"), game.Text(Pve + "btnChallenge/ClearCdNeed") });
				game.Click(Pve + "btnChallenge");
				// The confirmation is the config's format string with the cost filled in, the same
				// 10 that ClearCdNeed shows.
				Assert.Equal(string.Format(ChineseConfig.PveChangeEnemy[0][2], 10), game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				// The client's diamond count is a string and is updated only when the reply
				// arrives, so the test steps the engine until it changes or the limit passes. The
				// next lines then check that the server's integer agrees.
				Assert.True(Engine.RunUntil(() => PlayerConfig.UserBasic.user_diamond == "370", 10), "waited for the cooldown cleared");
				// This gives the panel a second after the reply to drop its cooldown overlay and
				// relabel the button.
				game.Wait(1);
				Assert.Equal(370, a.Diamond);
				Assert.Null(game.Find(Pve + "IsZhanDouOk"));
				Assert.Equal("换一批", game.Text(Pve + "btnChallenge/lblChangeEnemy"));

				// Once the cooldown is cleared, the same button changes the opponents. The list
				// refreshes asynchronously, so the test waits on the first name.
				game.Click(Pve + "btnChallenge");
				Assert.True(Engine.RunUntil(() => Opponents(game, "lblName")[0] == "风之子", 10), "waited for the new opponents");
				Assert.Equal(new[] { "风之子", "雪莉", "小鱼" }, Opponents(game, "lblName"));
				// Only the captain, the first icon under LadderPet, of slots 1 and 3 is checked.
				Assert.Equal(new[] { "10007:20", "10002:10" }, new[] { 1, 3 }.Select(i => PetIds(game, Pve + "Opponents/Opponent" + i + "/LadderPet")[0]));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void TooFewDiamondsToClearTheCooldownOfferTheShop()
		{
			using (GameRun game = Start())
			{
				// 5 diamonds is less than the clear's cost of 10, so the button opens the generic
				// two-button alert instead of the cooldown confirmation.
				game.Account().Diamond = 5;
				game.OpenArena();
				game.Click(Pve + "btnChallenge");
				Assert.Equal(ChineseConfig.AlertTwoBtn[0][2], game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				Assert.Equal("Shop(Clone)", MainSceneContoller.Instance.currentPanel.name);
				// The log check proves that no clear request reached the server.
				Assert.DoesNotContain("/pve/cdclear", game.Server.Log);
			}
		}

		[Fact]
		public void ArenaRankListHistoryAndAwardsComeFromTheServerAndTheirPanelsShowThem()
		{
			using (GameRun game = Start())
			{
				game.OpenArena();
				// These static lists on PVEContoller are filled from the server's replies when the
				// arena opens, and the test reads them before opening any panel.
				Assert.Equal(new[] { "风之子", "雪莉", "夜行者", "铁拳", "小鱼", "阿杰" }, PVEContoller.PveRankList.Select(r => r.UserName));
				// Each entry of a ranked player's team is an array whose element 0 is compared as
				// the pet id.
				Assert.Equal(new[] { "10007", "10004", "10003" }, PVEContoller.RankTeamMessage[0].Select(p => p[0]));
				Assert.Equal("4", PVEContoller.MyPveList[0].BestPaiMIng);
				SystemStruct.PveHistory last = PVEContoller.PveHistory[0];
				Assert.Equal(new[] { "小鱼", "11", "0", "1", "1800", "0" },
					new[] { last.enemyName, last.enemyLevel, last.Iswin, last.ChangeNums, last.HappenTimes, last.IsHaveLuxiang });
				// Cast<string> lets a collection not typed as strings be compared with a string
				// array.
				Assert.Equal(new[] { "1", "2-3", "4-10", "11-50" }, PVEContoller.PveAwardRange.Cast<string>());
				Assert.Equal(new[] { "2:30", "25001:5" }, PVEContoller.PveAwardList.Where(b => b.AwardQuJian == "4-10").Select(b => b.AwardId + ":" + b.AwardAmount));

				// the rank list, a line a player, and the awards, a row a rank range; each closes with its BtnQuit
				game.Click(Pve + "btnHeroShow");
				Assert.Equal(new[] { "风之子 Lv20 85%", "雪莉 Lv16 71%", "夜行者 Lv13 56%", "铁拳 Lv14 50%", "小鱼 Lv11 50%", "阿杰 Lv12 55%" },
					game.Find(Pve + "HeroList(Clone)").GetComponentsInChildren<PveItems>().Select(p => p.PlayerName.text + " " + p.PlayerLevel.text + " " + p.RankShengLv.text));
				game.Click(Pve + "HeroList(Clone)/BtnQuit");
				Assert.Null(game.Find(Pve + "HeroList(Clone)"));
				game.Click(Pve + "btnAward");
				// Each TipItem's parent label holds the rank range, so every row pairs a range
				// with one reward count. There are two rewards per range except "11-50", which has
				// one.
				Assert.Equal(new[] { "1:x100", "1:x20", "2-3:x60", "2-3:x10", "4-10:x30", "4-10:x5", "11-50:x5000" },
					game.Find(Pve + "PVEAwardPanel(Clone)").GetComponentsInChildren<TipItem>().Select(i => i.transform.parent.GetComponent<UILabel>().text + ":" + i.lblcount.text));
				game.Click(Pve + "PVEAwardPanel(Clone)/BtnQuit");
				Assert.Null(game.Find(Pve + "PVEAwardPanel(Clone)"));
				game.Click(Pve + "btnClose");
				Assert.Null(game.Find(Pve));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void ArenaTeamIsChosenInItsTeamPanel()
		{
			using (GameRun game = Start())
			{
				game.OpenArena();
				game.Click(Pve + "btnChangeTeam");
				string team = Pve + "ChangeTeamPanel/TeamPanel/TeamPetPal/";
				// Only items named "MemberDetail(Clone)" are counted, so any other UIMemberDetails
				// under the list are left out.
				Assert.Equal(3, game.Find(team + "PetTeamList").GetComponentsInChildren<UIMemberDetails>().Count(m => m.name == "MemberDetail(Clone)"));
				game.Click(team + "Teams/Team2");
				Assert.Equal(new[] { "4", "2" }, game.Find(team + "PetTeamList").GetComponentsInChildren<UIMemberDetails>().Select(m => m.CurrentActionMember.AutoPetID));
				// This first btnClose closes only the team panel; the second one, at 152, closes
				// the arena.
				game.Click(Pve + "btnClose");
				Assert.Null(game.Find(Pve + "ChangeTeamPanel"));
				// Team2 is stored as 1 under the user id plus a fixed suffix, while PVE.teamID
				// reads 2, so the saved number is one less than the team shown.
				Assert.Equal(1, PlayerPrefs.GetInt(PlayerConfig.UserBasic.user_id + "PVESElectTeamNO"));
				Assert.Equal(new[] { "10001:8", "10002:12" }, PetIds(game, Pve + "CurrentTeamInfo"));
				Assert.Equal(2, PVE.teamID);

				// the arena's close button closes it again
				game.Click(Pve + "btnClose");
				Assert.Null(game.Find(Pve));
			}
		}

		[Fact]
		public void ArenaOpensFromLevelTen()
		{
			using (GameRun game = Start())
			{
				// Level 9 is one below the arena's level, so the button alerts instead of opening
				// it.
				game.Account().Level = 9;
				game.EnterMain();
				game.Click(Main + "ScrollView/JJC");
				game.Click(Frame + "left");
				Assert.Equal(ChineseConfig.PveChangeEnemy[0][11], game.Text("one_btn(Clone)/Info"));
				Assert.Null(game.Find(Pve));

				// at level 10 the main screen's hands lead to the arena, whose first visit shows its description and records that it did
				game.Restart();
				game.Account().Level = 10;
				game.EnterMain();
				game.Click("NewbieClick(Clone)/HandPos/ClickBtn");
				// The second click comes only after a short wait, and only then does the
				// description panel appear.
				game.Wait(0.1f);
				game.Click("NewbieClick(Clone)/HandPos/ClickBtn");
				Assert.Equal(ChineseConfig.DesLbl[0][7], game.Text("PVEDesc(Clone)/Title"));
				game.Click("PVEDesc(Clone)/BtnOk");
				Assert.Null(game.Find("PVEDesc(Clone)"));
				// The arena loads asynchronously once the description closes, so the test waits
				// for the rank label to read 6.
				Assert.True(Engine.RunUntil(() => game.Find(Pve + "lblMyRank").GetComponent<UILabel>().text == "6", 10), "waited for the arena");
				Assert.True(PlayerPrefs.HasKey(PlayerConfig.UserBasic.user_id + "firstPve"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void LadderShowsTheRecordTheFightsTheSeasonItsAwardsRulesAndTopLists()
		{
			using (GameRun game = Start())
			{
				game.OpenLadder();
				// The win rate of 8 wins in 12 fights is 66.67%, shown as "66%", so the figure is
				// cut rather than rounded. Losses are 12 − 8 = 4.
				Assert.Equal(new[] { "8", "4", "320", "66%", "赛季时间：2026-07-01 至 2026-12-31" },
					new[] { "lblWinTimes", "lblLossTimes", "lblScore", "lblWinRate", "beginCompeteTime" }.Select(l => game.Text(Ladder + l)));
				// 320 points: up to 600, 白金 (the 4th level)
				Assert.Equal("009_duanwei4", game.Find(Ladder + "LadderLevel").GetComponent<UISprite>().spriteName);
				// Fight lines are separated by blank lines, and empty pieces are dropped. The
				// promotion line counts as its own entry, and the colour tags stay in the text.
				string[] fights = game.Text(Ladder + "CompeteResult").Split(new[] { "\n\n" }, StringSplitOptions.RemoveEmptyEntries);
				Assert.Equal(new[]
				{
					"10分钟前，你与[FFE384]铁拳[-]的比赛[00FF7F]胜利[-]，积分[40E0D0]+20[-]", "恭喜你晋级到[00FF7F]白金[-]",
					"1小时前，你与[FFE384]雪莉[-]的比赛[00FF7F]胜利[-]，积分[40E0D0]+20[-]",
					"1天前，你与[FFE384]小鱼[-]的比赛[00FF7F]胜利[-]，积分[40E0D0]+25[-]",
					"2天前，你与[FFE384]风之子[-]的比赛[FF0000]失败[-]，积分[FF0000]-15[-]",
				}, fights);

				// the season's awards, a row a level, the player's own level lit
				ClickLadder(game, "sj_btn");
				UILadderAward[] rows = game.Find(Ladder + "LadderAwardPanel(Clone)/Awards").GetComponentsInChildren<UILadderAward>();
				// The panel has one row per level, labelled in the order of LadderLevelVar[0].
				Assert.Equal(ChineseConfig.LadderLevelVar[0], rows.Select(r => r.AwardTag.text));
				Assert.Equal(new[] { "x20", "x5" }, rows[3].GetComponentsInChildren<TipItem>().Select(i => i.lblcount.text));
				// The eight rows are checked one by one, and only row 3, the player's level, has
				// the lit background.
				Assert.Equal(new[] { 3 }, Enumerable.Range(0, 8).Where(i => rows[i].AwardBG[0].spriteName == "006_di1"));
				game.Click(Ladder + "LadderAwardPanel(Clone)/BtnClose");

				ClickLadder(game, "intr_btn");
				// The first eight rule labels must equal the first eight PvpLbl strings, in order.
				Assert.Equal(ChineseConfig.PvpLbl[0].Take(8), Enumerable.Range(0, 8).Select(i => game.Text(Ladder + "TianTiShouMingPanel(Clone)/lblRule" + i)));
				game.Click(Ladder + "TianTiShouMingPanel(Clone)/BtnExit");
				Assert.Null(game.Find(Ladder + "TianTiShouMingPanel(Clone)"));

				// the top lists: wins first, the player's own line with its place
				ClickLadder(game, "tt_btn");
				string top = Ladder + "TianTIList(Clone)/";
				// The first item appearing does not mean the list is full, so the test waits
				// another half second before reading it.
				game.WaitFor(top + "List/pvpTopShowItem(Clone)");
				game.Wait(0.5f);
				// A delegate, so the list is read at the moment of the assertion rather than when
				// it is declared.
				Func<string[]> names = () => game.Find(top + "List").GetComponentsInChildren<TopShowItem>().Select(i => i.lblUserName.text + ":" + i.lblValue.text).ToArray();
				Assert.Equal(new[] { "天梯胜场榜", "8" }, new[] { game.Text(top + "lblChangeTitle"), game.Text(top + "PlayerMassage/lblChange") });
				Assert.Equal(new[] { "风之子:29", "林小夏:21", "雪莉:11", "铁拳:9", "阿杰:8", "小鱼:2" }, names());
				Assert.Equal("009_shuzi_15", game.Find(top + "PlayerMassage/MingCi").GetComponent<UISprite>().spriteName);
				// Switching tabs rebuilds the list, so the test waits again before taking its
				// first item.
				game.Click(top + "Tabs/Scores");
				game.Wait(0.5f);
				TopShowItem first = game.Find(top + "List").GetComponentsInChildren<TopShowItem>()[0];
				Assert.Equal(new[] { "天梯积分榜", "风之子", "1200", "大师" }, new[] { game.Text(top + "lblChangeTitle"), first.lblUserName.text, first.lblscore.text, first.pvpTitle.text });
				Assert.Equal(new[] { "320", "白金" }, new[] { game.Text(top + "PlayerMassage/lblScore"), game.Text(top + "PlayerMassage/lblDuanwei") });
				game.Click(top + "btnClose");
				Assert.Null(game.Find(top));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void APlayerWithFewerThanTenFightsIsNotPlacedAndNoSeasonIsShownOutsideTheSeasons()
		{
			using (GameRun game = Start())
			{
				// The clock moves outside every season before the ladder opens, so the first reply
				// already carries no season.
				game.Server.State.Clock = () => new DateTime(2028, 1, 5, 12, 0, 0);
				game.OpenLadder("arena04");
				// With fewer than ten fights the score is replaced by "未定级" and no level sprite is
				// created, which 245 checks.
				Assert.Equal(new[] { "未定级", "33%", "暂无赛季信息" }, new[] { game.Text(Ladder + "lblScore"), game.Text(Ladder + "lblWinRate"), game.Text(Ladder + "beginCompeteTime") });
				Assert.Null(game.Find(Ladder + "LadderLevel"));
				Assert.Equal("", game.Text(Ladder + "CompeteResult"));

				// no level lit among the season's awards; the score list tells the fights to go
				ClickLadder(game, "sj_btn");
				Assert.DoesNotContain(game.Find(Ladder + "LadderAwardPanel(Clone)/Awards").GetComponentsInChildren<UILadderAward>(), r => r.AwardBG[0].spriteName == "006_di1");
				game.Click(Ladder + "LadderAwardPanel(Clone)/BtnClose");
				ClickLadder(game, "tt_btn");
				game.WaitFor(Ladder + "TianTIList(Clone)/List/pvpTopShowItem(Clone)");
				game.Wait(0.5f);
				game.Click(Ladder + "TianTIList(Clone)/Tabs/Scores");
				game.Wait(0.5f);
				// The format string is filled with 4, the number of fights still needed before the
				// player is placed.
				Assert.Equal(string.Format(ChineseConfig.PVPResult[0][2], 4), game.Text(Ladder + "TianTIList(Clone)/DiJiShow1"));
				Assert.Equal(ChineseConfig.CompeteBeginTime[0][2], game.Text(Ladder + "TianTIList(Clone)/PlayerMassage/lblScore"));
			}
		}

		[Fact]
		public void MatchingFindsTheOpponentOfTheNearestScoreShowsItsCaptainAndStartsTheFight()
		{
			using (GameRun game = Start())
			{
				GameServer.Account a = game.Account();
				game.OpenLadder();
				ClickLadder(game, "pp_btn");
				// The progress panel shows while the server holds the account as waiting, which
				// 273 confirms.
				game.WaitFor(Fit + "PPProgress");
				Assert.Equal(new[] { "10004:15" }, PetIds(game, Fit + "MyCaptain"));
				Assert.Equal(new[] { "66%", "正在匹配对手..." }, new[] { game.Text(Fit + "lblMyWinRate"), game.Text(Fit + "PPProgress/ChangeLbl") });
				Assert.True(a.Ladder.Waiting);

				// asked again 5 seconds later: 铁拳 (300 points) is the nearest to 320
				game.WaitFor(Fit + "Opponent", 10);
				Assert.Equal(new[] { "10003:14" }, PetIds(game, Fit + "Opponent/OpponentCaptain"));
				Assert.Equal(new[] { "60%", "5" }, new[] { game.Text(Fit + "Opponent/lblOpponentWinRate"), game.Text(Fit + "PPFinished/CountTime") });
				// Once an opponent is found, the close button and the progress panel are both
				// gone, so matching can no longer be cancelled from the panel.
				Assert.Null(game.Find(Fit + "BtnClose"));
				Assert.Null(game.Find(Fit + "PPProgress"));
				// The client's opponent must be the same user the server picked.
				Assert.Equal(new[] { "铁拳", a.Ladder.Opponent.UserId }, new[] { PvpConfig.Opponent.nickname, PvpConfig.Opponent.user_id });
				// The ids are sorted before comparing, so only which pets are in the opponent's
				// fight list is checked, not their order.
				Assert.Equal(new[] { "10001", "10003", "10005" }, PlayerConfig.Player2FightList.Select(f => f.petID).OrderBy(id => id));
				Assert.Equal(new[] { "1", "1" }, new[] { a.Ladder.Team, PvpConfig.PvpId.ToString() });
				Assert.False(a.Ladder.Waiting);

				// the countdown ends in the fight's loading (the Fight scene is the battle's)
				game.WaitFor("UILoadingClose(Clone)", 10);
				// The loading screen is asked for scene 2, and the game method switches to PVP.
				Assert.Equal(2, game.Find("UILoadingClose(Clone)").GetComponent<UILoading>().ScenesID);
				Assert.Equal(SystemStruct.GameMethod.Pvp, UIClass.GameMethod);
				// The player's fight list follows the team's order.
				Assert.Equal(new[] { "10004", "10002", "10003" }, PlayerConfig.FightList.Select(f => f.petID));
				Assert.True(UIClass.pvp_end);
			}
		}

		[Fact]
		public void MatchingIsCancelledFromItsPanelAndTheLadderTeamIsTheOneChosen()
		{
			using (GameRun game = Start())
			{
				GameServer.Account a = game.Account();
				game.OpenLadder();
				ClickLadder(game, "tm_btn");
				game.Click(Ladder + "ChangeTeamPanel/TeamPanel/TeamPetPal/Teams/Team2");
				// Here Btn_close closes only the team panel; the same click at 327, with no
				// sub-panel open, closes the ladder.
				game.Click(Ladder + "Btn_close");
				Assert.Null(game.Find(Ladder + "ChangeTeamPanel"));
				// Team2 is saved as 1, and after matching the server receives "2" (checked at
				// 324), so the saved index is one below the team number sent.
				Assert.Equal(1, PlayerPrefs.GetInt(PlayerConfig.UserBasic.user_id + "LadderTeamID"));

				ClickLadder(game, "pp_btn");
				game.WaitFor(Fit + "PPProgress");
				Assert.Equal(new[] { "10001:8" }, PetIds(game, Fit + "MyCaptain"));
				game.Click(Fit + "BtnClose");
				// Cancelling needs the two-button confirmation, and the server's waiting flag
				// clears only after /pvp/out is handled.
				Assert.Equal(ChineseConfig.LadderVar[0][5], game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				Assert.Null(game.Find(Fit));
				Assert.True(Engine.RunUntil(() => !a.Ladder.Waiting, 5), "waited for the cancel");
				Assert.Contains("/pvp/out", game.Server.Log);
				// Six seconds is longer than the five-second re-ask, so a single /pvp/match in the
				// log shows that cancelling stopped the repeated asking.
				game.Wait(6);
				Assert.Single(game.Server.Log, p => p == "/pvp/match");
				Assert.False(UIClass.LadderPPing);

				// matching again sends the ladder's team
				ClickLadder(game, "pp_btn");
				game.WaitFor(Fit + "Opponent", 10);
				Assert.Equal("2", a.Ladder.Team);

				// the ladder's close button closes it
				game.Click(Ladder + "Btn_close");
				Assert.Null(game.Find(Ladder));
			}
		}
	}
}
