using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	/// <summary>The fight's other modes, as hero01 plays them from the main screen: the ladder's fight against the
	/// stand-in's opponent (the matched account: 小鱼, 风之子 or 铁拳), the arena's fight, the replays of a stage fight and
	/// of an arena fight, the world boss (activity map 2003, stage 20021: 暗影巨兽, 5000 life, 2400 of it taken by the
	/// seed's 林小夏 and 风之子) and the auto fight.</summary>
	public class ModesTests
	{
		const string Main = "UI Root/UIParent/MainScene/";
		const string Frame = Main + "BattleFrame(Clone)/";
		const string Pve = Frame + "PVEPanel(Clone)/";
		const string Ladder = Frame + "LadderMatchPanel(Clone)/";
		const string Map = Main + "CreateParent/WorldMapPanelTest(Clone)/";
		const string Grid = Map + "GameObject/Scale/Grid/";
		const string UI = "Fight/UI Root/UIParent/GameUI/";
		const string Hint = UI + "UIHint/";

		static GameRun Start(DateTime now)
		{
			GameRun game = new GameRun();
			// Each test fixes the server's clock; the ladder, arena and boss results depend on the
			// day and the hour.
			game.Server.State.Clock = () => now;
			return game;
		}

		/// <summary>Runs the fight's loading and its entry, until the first side's turn waits for its move.</summary>
		static void WaitForFight()
		{
			// Up to 30 s for the scene to load and the first side's move to be awaited.
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Fight" && ApplicationBase.GetPetManager() != null
				&& ApplicationBase.GetPetManager().PROCEDURE == ProcedureDefines.PROCEDURE_skillPhase && ProcedureDefines.PROCEDURE_skillPhase.isWaitingAction, 30), "waited for the fight");
		}

		static string[] Hp(IEnumerable<Pet> pets)
		{
			// Sorted by name, so two fights' ends can be compared whatever order the pets come in.
			return pets.OrderBy(p => p.name).Select(p => p.name + ":" + p.mAttribute.HP).ToArray();
		}

		/// <summary>The ladder from the main screen's arena frame, matched (the nearest score), into the fight.</summary>
		static void LadderFight(GameRun game)
		{
			game.OpenLadder();
			game.Click(Ladder + "pp_btn");
			WaitForFight();
		}

		[Fact]
		public void LadderFightIsPlayedRoundByRoundAgainstTheOpponentWithItsCountdownToTheResultAndTheNewScores()
		{
			using (GameRun game = Start(new DateTime(2026, 12, 10, 12, 0, 0)))
			{
				GameServer.Account a = game.Account(), op = game.Account("arena04");
				// At 320 the opponent has the same score as hero01, so it is the nearest and gets
				// matched.
				op.PvpScore = 320;
				LadderFight(game);
				Assert.Equal(EFightMode.PVP, GameController.instance.FightMode);
				Assert.Equal(new[] { "monster10002_0", "monster10005_4" }, ApplicationBase.GetPetManager().getMonsters().Select(m => m.name).OrderBy(n => n));

				// the team's turn counts down from 15 seconds; let it run out: the first pet stays, its move is sent
				Assert.True(Engine.RunUntil(TeamTurn, 30), "waited for the team's turn");
				// The timer reads "00:00:ss"; the seconds are what follows the sixth character.
				int left = int.Parse(game.Text(UI + "UITimer/timer").Substring(6));
				game.Wait(3);
				Assert.Equal("00:00:" + (left - 3).ToString("00"), game.Text(UI + "UITimer/timer"));
				Assert.True(Engine.RunUntil(() => !GameController.instance.isPetControl, 15), "waited for the time to run out");
				GameServer.LadderBoard board = game.Server.State.Modes.Ladder[PvpConfig.PvpId];
				// With the time run out, side 1's first pet sends a move from grid 3 to grid 3,
				// keeping its place.
				Assert.Contains(board.Acts, x => x[1] == "1" && x[2] == "move" && x[3] == "3" && x[4] == "3");

				// the opponent steps toward the team each turn: its first pet until it stands beside a pet of the team (it may be
				// hit there), then the next
				game.StayUntil(() => game.Find(Hint + "UIFightWin(Clone)/pvpPanel/lblChange") != null);
				Assert.Equal(new[] { "move 0 1", "move 1 2", "move 4 5", "move 5 6" },
					board.Acts.Where(x => x[1] == "2").Select(x => x[2] + " " + x[3] + " " + x[4]));
				// The server numbers the acts from 1, with no gaps.
				Assert.Equal(Enumerable.Range(1, board.Acts.Count).Select(i => i.ToString()), board.Acts.Select(x => x[0]));

				// won: both at 320 (白金): 20 points won, 15 lost
				string pvp = Hint + "UIFightWin(Clone)/pvpPanel/";
				Assert.Equal(new[] { "320", "+20", "白金" }, new[] { "lblScore", "lblChange", "lblLevel" }.Select(l => game.Text(pvp + l)));
				// Both at 320: the winner gets 20 to 340 and the loser drops 15 to 305.
				Assert.Equal(new[] { 340, 13, 9, 4, 305, 7, 0 }, new[] { a.PvpScore, a.PvpTimes, a.PvpWins, a.PvpStreak, op.PvpScore, op.PvpTimes, op.PvpStreak });
				Assert.Equal(new object[] { "阿杰", false, -15 }, new object[] { op.Ladder.History[0].Opponent, op.Ladder.History[0].Win, op.Ladder.History[0].Change });

				// back to the ladder's panel, with the fight in its record
				game.Click(pvp + "btnOK");
				Assert.True(Engine.RunUntil(() => game.Find(Ladder + "lblScore") != null && game.Text(Ladder + "lblScore") == "340", 20), "waited for the ladder");
				Assert.StartsWith("0秒前，你与[FFE384]小鱼[-]的比赛[00FF7F]胜利[-]，积分[40E0D0]+20[-]", game.Text(Ladder + "CompeteResult"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void EscapingTheLadderFightThroughItsConfirmLosesItWithThePenalty()
		{
			using (GameRun game = Start(new DateTime(2026, 12, 10, 12, 0, 0)))
			{
				// 铁拳 (300 points: 黄金, a level below hero01's 白金) is matched
				GameServer.Account a = game.Account(), op = game.Account("arena03");
				LadderFight(game);
				game.Click(UI + "UIHead/pauseBtn");
				Assert.Equal(PVPConfig.escapeHint[0], game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnCancel");
				Assert.Null(game.Find("two_btn(Clone)"));
				Assert.DoesNotContain("/pvp/escape", game.Server.Log);

				game.Click(UI + "UIHead/pauseBtn");
				game.Click("two_btn(Clone)/Btns/BtnOk");
				Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main" && MainSceneContoller.Instance != null, 20), "waited for Main");
				// a loss 5 points dearer for the level above the winner's, and the escape's 10 more: 15 + 5 + 10; the winner
				// 20 + 5
				Assert.Equal(new[] { 290, 0, 325, 16 }, new[] { a.PvpScore, a.PvpStreak, op.PvpScore, op.PvpTimes });
				Assert.True(game.Server.State.Modes.Ladder[PvpConfig.PvpId].Over);
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void LosingTheLadderFightShowsTheLossOnTheLoseScreen()
		{
			using (GameRun game = Start(new DateTime(2026, 12, 10, 12, 0, 0)))
			{
				// 风之子's team (10007 lv20) is matched at the same score
				GameServer.Account a = game.Account(), op = game.Account("arena01");
				op.PvpScore = 320;
				LadderFight(game);
				game.StayUntil(() => game.Find(Hint + "UIFightLose(Clone)/pvpPanel/lblChange") != null);
				string pvp = Hint + "UIFightLose(Clone)/pvpPanel/";
				Assert.Equal(new[] { "320", "-15", "白金" }, new[] { "lblScore", "lblChange", "lblLevel" }.Select(l => game.Text(pvp + l)));
				Assert.Null(game.Find(Hint + "UIFightLose(Clone)/losePanel"));
				// hero01 loses 15, 320 - 15 = 305, and the opponent rises to 340.
				Assert.Equal(new[] { 305, 340, 30 }, new[] { a.PvpScore, op.PvpScore, op.PvpWins });
				game.Click(pvp + "btnOK");
				Assert.True(Engine.RunUntil(() => game.Find(Ladder + "lblScore") != null && game.Text(Ladder + "lblScore") == "305", 20), "waited for the ladder");
				Assert.Empty(Engine.Exceptions);
			}
		}

		/// <summary>The arena from the main screen's arena frame (its cooldown over), then a fight against the third opponent
		/// shown (小鱼, ranked 5th, above hero01).</summary>
		static void ArenaFight(GameRun game)
		{
			// A cooldown of zero lets the challenge start at once.
			game.Account().Arena.CdSeconds = 0;
			game.OpenArena();
			game.Click(Pve + "Opponents/Opponent3/BtnStart3");
			WaitForFight();
		}

		[Fact]
		public void ArenaFightAgainstAChosenOpponentsTeamTakesItsRankShownInTheArenaPanel()
		{
			using (GameRun game = Start(new DateTime(2026, 12, 10, 12, 0, 0)))
			{
				GameServer.Account a = game.Account(), op = game.Account("arena04");
				ArenaFight(game);
				// the opponent's defence team, played by the fight's AI
				Assert.Equal(EFightMode.PVE, GameController.instance.FightMode);
				Assert.Equal(new[] { "monster10002_0", "monster10005_4" }, ApplicationBase.GetPetManager().getMonsters().Select(m => m.name).OrderBy(n => n));
				game.StayUntil(() => game.Find(Hint + "UIFightWin(Clone)/bottom/getInfoPanel") != null);
				// the arena's win screen: no stars, no next stage, no coins
				Assert.Null(game.Find(Hint + "UIFightWin(Clone)/bottom/btnPlayNext"));
				Assert.Equal("", game.Text(Hint + "UIFightWin(Clone)/bottom/getInfoPanel/lblmoney"));
				// The win swaps the ranks: hero01 takes 5th and 小鱼 drops to 6th.
				Assert.Equal(new[] { 5, 6, 10, 6, 2 }, new[] { a.Arena.Rank, op.Arena.Rank, a.Arena.Times, a.Arena.Wins, a.Arena.Today });

				game.Click(Hint + "UIFightWin(Clone)/bottom/btnContinue");
				Assert.True(Engine.RunUntil(() => game.Find(Pve + "lblMyRank") != null && game.Text(Pve + "lblMyRank") == "5", 20), "waited for the arena");
				// The fight of the day makes it 3 out of 5 in the panel.
				Assert.Equal("3 / 5", game.Text(Pve + "lblMyRestTimes"));
				// the challenge cools down again; the new fight heads the history
				Assert.True(Engine.RunUntil(() => game.Find(Pve + "IsZhanDouOk/lblTiaoZhanTime") != null, 2), "waited for the cooldown");
				game.Click(Pve + "btnPVELog");
				PVEHistoryItem[] log = game.Find(Pve + "DuiZhanHistoryPanel(Clone)").GetComponentsInChildren<PVEHistoryItem>();
				Assert.Equal(new[] { "小鱼", "11", "0秒前", "1" }, new[] { log[0].enemyName.text, log[0].enemyLevel.text, log[0].zhanDouTime.text, log[0].CHangeNums.text });
				// Only the newest fight in the history has a replay button.
				Assert.Equal(new[] { true, false, false }, log.Select(l => l.Btn_luxiang.gameObject.activeSelf));
				Assert.Equal(new object[] { "阿杰", false }, new object[] { op.Arena.History[0].Opponent.Nickname, op.Arena.History[0].Win });
				game.Click(Pve + "DuiZhanHistoryPanel(Clone)/BtnQuit");
				Assert.Null(game.Find(Pve + "DuiZhanHistoryPanel(Clone)"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void ArenaFightPastTheFreeFightsCostsDiamonds()
		{
			using (GameRun game = Start(new DateTime(2026, 12, 10, 12, 0, 0)))
			{
				// the cooldown over, the 5 free fights of the day used: the VIP's extra fight for Configgoodsprice[5] diamonds
				GameServer.Account a = game.Account();
				a.Arena.CdSeconds = 0;
				// All 5 free fights of the day are used up, so the next one costs diamonds.
				a.Arena.Today = 5;
				game.OpenArena();
				game.Click(Pve + "Opponents/Opponent3/BtnStart3");
				Assert.Equal(string.Format(ChineseConfig.PveChangeEnemy[0][3], "20"), game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				WaitForFight();
				// 380 - 20 = 360 diamonds, and the day's count goes from 5 to 6.
				Assert.Equal(new[] { 360, 6 }, new[] { a.Diamond, a.Arena.Today });
				Assert.Equal("360", PlayerConfig.UserBasic.user_diamond);
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void ASavedStageFightPlaysBackFromTheReplaysListToItsRecordedEnd()
		{
			using (GameRun game = new GameRun())
			{
				// 1004's records are 林小夏's; the seed's have no video
				game.OpenMap();
				game.Click(Grid + "1004");
				game.Click(Map + "GuanQiaPanel(Clone)/btnWatchVideo");
				game.WaitFor(Map + "LuXiangPanel(Clone)/VideoList/LuxiangItem(Clone)");
				// asked with the network down (nothing answers at the stage API's address): the retry's pop, whose retry sends
				// the request again once the network is back
				string api = BasicConfig.ClientStageApi;
				// Nothing listens at port 1, so the request fails; the address is put back before
				// the retry is pressed.
				BasicConfig.ClientStageApi = "http://127.0.0.1:1/clientstage";
				game.Click(Map + "LuXiangPanel(Clone)/VideoList/LuxiangItem(Clone)");
				game.WaitFor("UIIntermitUnkown(Clone)/BtnRetry");
				BasicConfig.ClientStageApi = api;
				game.Click("UIIntermitUnkown(Clone)/BtnRetry");
				game.WaitFor("one_btn(Clone)/Info");
				// The seed's records have no video, so the server answers that the video does not
				// exist.
				Assert.Equal("录像不存在", game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");
				game.Click(Map + "LuXiangPanel(Clone)/BtnQuit");

				// won in 2 rounds, fewer than 林小夏's 5: that record only is uploaded (Recorder, by the entry's records)
				game.Click(Map + "GuanQiaPanel(Clone)/btnGameStart");
				WaitForFight();
				Assert.True(Engine.RunUntil(TeamTurn, 30));
				game.Drag("pet10004_3", "grid6");
				Assert.True(Engine.RunUntil(TeamTurn, 30));
				game.Drag("pet10004_3", "grid14");
				// The third move waits for the fight's second screen.
				Assert.True(Engine.RunUntil(() => Cloud.instance.currentScreen == 1 && TeamTurn(), 30));
				game.Drag("pet10004_3", "grid6");
				string[] end = null;
				// The pets' life is read on every frame, since the pet manager may be gone once
				// the result is up.
				Assert.True(Engine.RunUntil(() => { if (ApplicationBase.GetPetManager() != null) end = Hp(ApplicationBase.GetPetManager().getPets()); return game.Find("FinishStageBounsAlert(Clone)/BtnOK") != null; }, 30));
				GameServer.StageVideo saved = game.Server.State.Modes.StageVideos.Single();
				Assert.Equal(new[] { "3" }, saved.Types);
				// The recorded acts are "side,act,from,to", with acts separated by semicolons,
				// both sides included.
				Assert.Equal("1,move,3,6;2,move,15,15;1,move,6,14;1,move,14,6", saved.Video);
				game.Click("FinishStageBounsAlert(Clone)/BtnOK");
				game.WaitFor(Hint + "UIFightWin(Clone)/bottom/btnContinue");
				game.Click(Hint + "UIFightWin(Clone)/bottom/btnContinue");
				Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main" && game.Find(Grid + "3/Star3") != null, 20), "waited for the map");

				game.Click(Grid + "1004");
				game.Click(Map + "GuanQiaPanel(Clone)/btnWatchVideo");
				game.WaitFor(Map + "LuXiangPanel(Clone)/VideoList/LuxiangItem(Clone)");
				LuXiangItem[] list = game.Find(Map + "LuXiangPanel(Clone)/VideoList").GetComponentsInChildren<LuXiangItem>();
				// The new record comes after the seed's two.
				Assert.Equal(new[] { "林小夏", "林小夏", "阿杰" }, list.Select(r => r.PlayerName.text));
				Assert.Equal(new[] { "最少回合通关", "2" }, new[] { list[2].TiTleShow.text, list[2].TeamZhanLi.text });
				game.Touch(list[2].gameObject);
				WaitForFight();
				Assert.Equal(EFightMode.VIDEO, GameController.instance.FightMode);
				// In a replay the team never gets a turn of its own.
				Assert.False(TeamTurn());

				// the fight plays by itself, the recorded moves in turn, to the same end
				game.WaitFor("two_btn(Clone)/Info", 60);
				Assert.Equal(end, Hp(ApplicationBase.GetPetManager().getPets()));
				Assert.Equal(ChineseConfig.ExitConfirm[0][4], game.Text("two_btn(Clone)/Info"));
				Assert.Equal(6, game.GridOf("pet10004_3"));

				// again, then back to the main screen, whose world map opens
				game.Click("two_btn(Clone)/Btns/BtnCancel");
				Assert.True(Engine.RunUntil(() => game.Find("two_btn(Clone)") == null && ApplicationBase.GetPetManager() != null && ApplicationBase.GetPetManager().getMonsters().Count > 0, 30));
				game.WaitFor("two_btn(Clone)/Info", 60);
				Assert.Equal(end, Hp(ApplicationBase.GetPetManager().getPets()));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main" && game.Find(Grid + "1004") != null, 20), "waited for the map");
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void AnArenaFightPlaysBackFromItsHistoryToItsRecordedEnd()
		{
			using (GameRun game = Start(new DateTime(2026, 12, 10, 12, 0, 0)))
			{
				ArenaFight(game);
				string[] team = null;
				game.StayUntil(() =>
				{
					if (ApplicationBase.GetPetManager() != null) team = Hp(ApplicationBase.GetPetManager().getPets());
					return game.Find(Hint + "UIFightWin(Clone)") != null;
				});
				GameServer.ArenaRun run = game.Server.State.Modes.Arena.Values.Single();
				Assert.NotNull(run.Video);
				game.WaitFor(Hint + "UIFightWin(Clone)/bottom/btnContinue");
				game.Click(Hint + "UIFightWin(Clone)/bottom/btnContinue");
				Assert.True(Engine.RunUntil(() => game.Find(Pve + "lblMyRank") != null && game.Text(Pve + "lblMyRank") == "5", 20), "waited for the arena");

				// the history's newest fight has its video: the challenger's team as the player's, the defender's as the other side
				game.Click(Pve + "btnPVELog");
				game.Click(Pve + "DuiZhanHistoryPanel(Clone)/PveHistoryItem(Clone)/Btn_luxiang");
				WaitForFight();
				Assert.Equal(EFightMode.PVEVIDEO, GameController.instance.FightMode);
				Assert.Equal(new[] { "monster10002_0", "monster10005_4" }, ApplicationBase.GetPetManager().getMonsters().Select(m => m.name).OrderBy(n => n));
				game.WaitFor("two_btn(Clone)/Info", 60);
				Assert.Equal(team, Hp(ApplicationBase.GetPetManager().getPets()));
				Assert.Empty(ApplicationBase.GetPetManager().getMonsters());
				Assert.Null(game.Find(Hint + "UIFightWin(Clone)"));

				// back to the main screen, which opens the arena again
				game.Click("two_btn(Clone)/Btns/BtnOk");
				Assert.True(Engine.RunUntil(() => game.Find(Pve + "lblMyRank") != null && game.Text(Pve + "lblMyRank") == "5", 20), "waited for the arena");
				// Watching a replay sends no second result.
				Assert.Equal(1, game.Server.Log.Count(p => p == "/pve/result"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		/// <summary>Monday 10 o'clock: the activity map 2003 (the world boss, once a day) open; its stage entered.</summary>
		static readonly DateTime Monday = new DateTime(2026, 12, 7, 10, 0, 0);

		static void BossFight(GameRun game)
		{
			game.EnterMain();
			game.OpenActivities();
			game.Click("UIGuanQiaPanelAct(Clone)/MapList/2003");
			game.Click(Main + "ActStagePanel(Clone)/boss/20021");
			game.Click(Main + "ActStagePanel(Clone)/UIActStagePanel(Clone)/btnGameStart");
			WaitForFight();
		}

		/// <summary>The world boss's bar (UIMenuBoss, which GameUIBoss renames after the boss's head, YZ_TX_012).</summary>
		const string BossBar = UI + "YZ_TX_012/";

		static string[] DamageList(GameRun game)
		{
			// The damage list's labels are the only ones named "UILabel(Clone)"; names and damages
			// alternate.
			return game.Find(BossBar.TrimEnd('/')).GetComponentsInChildren<UILabel>().Where(l => l.name == "UILabel(Clone)").Select(l => l.text).ToArray();
		}

		[Fact]
		public void WorldBossFightSharesTheBossesLifeSendsTheDamageAndEndsWithTheRankAndRewards()
		{
			using (GameRun game = Start(Monday))
			{
				GameServer.Account a = game.Account();
				BossFight(game);
				Assert.Equal(EFightMode.BOSS, GameController.instance.FightMode);
				// the boss, a four-grid boss, stands on its grid 5; its life is the server's: 5000 less the others' 2400
				Pet boss = ApplicationBase.GetPetManager().getMonsters().Single();
				Assert.True(boss.isBoss());
				// The boss's life comes from the server: 5000 - 2400 = 2600, given up to 6 s to
				// arrive.
				Assert.True(Engine.RunUntil(() => boss.mAttribute.HP == 2600, 6), "waited for the boss's life");
				Assert.Equal(new[] { "1.林小夏", "1500", "2.风之子", "900" }, DamageList(game));
				Assert.Equal(new[] { "0.阿杰", "0" }, new[] { game.Text(BossBar + "lblPlayerName"), game.Text(BossBar + "lblPlayerDamage") });
				Assert.Equal(2600f / 5000f, game.Find(BossBar + "blood").GetComponent<UIProgressBar>().value, 3);

				// the team's hits go to the server, which ranks them
				game.StayUntil(() => game.Find(Hint + "BossJieGuo(Clone)/totalDamage") != null);
				game.WaitFor(Hint + "BossJieGuo(Clone)/Btnjixu");
				GameServer.WorldBossDay day = game.Server.State.Modes.Bosses.Single();
				// The team's 2600 finishes the boss, and hero01 is recorded as the one that beat
				// it.
				Assert.Equal(new object[] { 0, a, 2600 }, new object[] { day.Hp, day.Killer, day.Damage.Single(d => d.Key == a).Value });
				Assert.Contains("/worldboss/attack", game.Server.Log);

				// beaten: the player's damage, rank, coins (a tenth of it) and rewards: the first place's, the last blow's
				string end = Hint + "BossJieGuo(Clone)/";
				// The coins are a tenth of the damage: 2600 / 10 = 260.
				Assert.Equal(new[] { "2600", "1", "260" }, new[] { "totalDamage", "ChengGongShow/rank", "coinNum" }.Select(l => game.Text(end + l)));
				Assert.Null(game.Find(end + "ShiBaiShow"));
				Assert.Equal("010_wenzi8", game.Find(end + "aLanguageSp/Sprite").GetComponent<UISprite>().spriteName);
				Assert.Equal(new[] { "x3", "x50" }, game.Find(end.TrimEnd('/')).GetComponentsInChildren<TipItem>().Select(t => t.lblcount.text));
				// 52000 + 260 = 52260 coins, 380 + 50 = 430 diamonds, and 3 of item 61002.
				Assert.Equal(new[] { 3, 430, 52260 }, new[] { a.Held("61002"), a.Diamond, a.Coins });

				game.Click(end + "Btnjixu");
				Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main" && MainSceneContoller.Instance != null, 20), "waited for Main " + Application.loadedLevelName + string.Join("\n", Engine.Exceptions));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void WorldBossBeatingTheTeamShowsItsDamageAndRankAndTheTeamMayFightAgain()
		{
			using (GameRun game = Start(Monday))
			{
				// today's boss untouched yet; the team at level 1
				GameServer.Account a = game.Account();
				// Level-1 pets cannot beat the boss, so the fight ends with the team beaten.
				foreach (GameServer.OwnedPet p in a.Pets) p.Level = 1;
				// A fresh day for the boss, so hero01's hits are the only ones.
				game.Server.State.Modes.Bosses.Add(new GameServer.WorldBossDay { Day = Monday.Date, MaxHp = 5000, Hp = 5000 });
				BossFight(game);
				string rank = Hint + "BossPaiMing(Clone)/";
				game.StayUntil(() => game.Find(rank + "totalDamage") != null);
				game.WaitFor(rank + "jixu");
				int damage = game.Server.State.Modes.Bosses[0].Damage.Single().Value;
				Assert.True(damage > 0 && damage < 5000);
				Assert.Equal(new[] { damage.ToString(), "1" }, new[] { game.Text(rank + "totalDamage"), game.Text(rank + "rank") });
				// Find returns the default pair, whose key is null, when nothing matches: no 61002
				// was given.
				Assert.Null(a.Items.Find(i => i.Key == "61002").Key);

				// again: a second fight of the same entry, against the boss's life left
				game.Click(rank + "jixu");
				WaitForFight();
				Assert.Null(game.Find(rank.TrimEnd('/')));
				Assert.Equal(3, ApplicationBase.GetPetManager().getPets().Count);
				Pet boss = ApplicationBase.GetPetManager().getMonsters().Single();
				Assert.True(Engine.RunUntil(() => boss.mAttribute.HP == 5000 - damage, 6), "waited for the boss's life");
				// The second fight reuses the same entry; the entry is asked for only once.
				Assert.Equal(1, game.Server.Log.Count(l => l == "/clientstage/entry"));

				// or leave
				game.Click(UI + "UIHead/pauseBtn");
				game.Click(Hint + "UIPause(Clone)/btnExit");
				game.Click("two_btn(Clone)/Btns/BtnOk");
				game.WaitFor(rank + "tuichu");
				game.Click(rank + "tuichu");
				Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main" && MainSceneContoller.Instance != null, 20), "waited for Main");
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void WorldBossStillStandingWhenItsHoursEndGivesTheRewardOfTheDamageDealt()
		{
			// A minute before midnight, so the activity's day ends during the fight.
			DateTime now = Monday.Date.AddHours(23).AddMinutes(59);
			using (GameRun game = new GameRun())
			{
				game.Server.State.Clock = () => now;
				GameServer.Account a = game.Account();
				BossFight(game);
				Assert.True(Engine.RunUntil(TeamTurn, 10), "waited for the team's turn");
				game.Click(UI + "UIHead/StayAttackBtn");
				Assert.True(Engine.RunUntil(() => game.Server.Log.Contains("/worldboss/attack") && TeamTurn(), 30), "waited for the hits");
				int damage = game.Server.State.Modes.Bosses[0].Damage.Single(d => d.Key == a).Value;

				// midnight: the activity's day is over, the boss still stands
				now = Monday.Date.AddDays(1);
				string end = Hint + "BossJieGuo(Clone)/";
				game.WaitFor(end + "Btnjixu", 10);
				Assert.Null(game.Find(end + "ChengGongShow"));
				Assert.NotNull(game.Find(end + "ShiBaiShow"));
				// 林小夏 1500 and 风之子 900 above or below the player's damage
				int place = damage > 1500 ? 1 : damage > 900 ? 2 : 3;
				Assert.Equal(new[] { damage.ToString(), (damage / 10).ToString() }, new[] { game.Text(end + "totalDamage"), game.Text(end + "coinNum") });
				Assert.Equal(new[] { place == 1 ? "x3" : "x2" }, game.Find(end.TrimEnd('/')).GetComponentsInChildren<TipItem>().Select(t => t.lblcount.text));
				// The coins are a tenth of the damage, rounded down by the integer division.
				Assert.Equal(new[] { place == 1 ? 3 : 2, 52000 + damage / 10 }, new[] { a.Held("61002"), a.Coins });
				Assert.Equal(EGameState.GameOver, GameController.instance.GameState);
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void AutoFightPlaysTheTeamByItselfToTheEndOfTheStage()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				game.EnterStage("hero01", "1004");
				WaitForFight();
				Assert.True(Engine.RunUntil(TeamTurn, 10), "waited for the team's turn");
				game.Click(UI + "UIHead/AutoBtn");
				Assert.True(GameController.instance.enableAutoFight);
				// no finger: the team's moves and skills are the AI's, through both areas to the win
				game.WaitFor("FinishStageBounsAlert(Clone)/BtnOK", 60);
				Assert.NotNull(a.Stages.Find(st => st.StageId == "1004"));
				game.Click("FinishStageBounsAlert(Clone)/BtnOK");
				game.WaitFor(Hint + "UIFightWin(Clone)/bottom/getInfoPanel");
				Assert.Empty(Engine.Exceptions);
			}
		}
	}
}
