using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	/// <summary>A stage's fight, as hero01 plays it from the world map: stage 1004 (the next one: two areas of slimes and
	/// tree spirits, weaker than the team of 10004, 10002, 10003, who stand on grids 3, 7 and 11), 1005 (with weather) and
	/// 1007 (three giants beside the team, to lose, as fighter01, whose next stage it is).</summary>
	public class BattleTests
	{
		const string Main = "UI Root/UIParent/MainScene/";
		const string Map = Main + "CreateParent/WorldMapPanelTest(Clone)/";
		const string Grid = Map + "GameObject/Scale/Grid/";
		const string UI = "Fight/UI Root/UIParent/GameUI/";
		const string Hint = UI + "UIHint/";

		/// <summary>From the main screen: the map, the stage's panel, its start, through the loading into the fight, until
		/// the team's first turn waits for a finger.</summary>
		static void EnterStage(GameRun game, string stageId, string player = "hero01")
		{
			game.EnterStage(player, stageId);
			WaitForTeamTurn();
		}

		[Fact]
		public void EnteringAStageLoadsTheFightWithTheGridTheTeamAndTheMonsters()
		{
			using (GameRun game = new GameRun())
			{
				EnterStage(game, "1004");
				// Sixteen grids, four to a row: a grid's number plus 4 is the grid below it.
				Assert.Equal(16, game.Find("Fight/RealtimeGrids").transform.childCount);
				Assert.Equal(new[] { 3, 7, 11 }, new[] { "pet10004_3", "pet10002_7", "pet10003_11" }.Select(game.GridOf));
				// the first area's monsters, on empty grids the fight's random picks
				Assert.Equal(new[] { "monster50001_2", "monster50003_15" }, ApplicationBase.GetPetManager().getMonsters().Select(m => m.name));
				Assert.Equal(new[] { "pet_10004", "pet_10002", "pet_10003" },
					new[] { 1, 2, 3 }.Select(i => game.Find(UI + "UIHead/btnHead" + i + "/icon").GetComponent<UISprite>().spriteName));
				Assert.Null(game.Find(UI + "UIHead/btnHead4/icon"));
				Assert.Equal("第1回合", game.Text(UI + "RoundLabel"));
				Assert.Equal(new[] { 2057, 300 }, new[] { "pet10004_3", "monster50001_2" }.Select(p => game.Pet(p).mAttribute.HP));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void ATurnMovesThePetByItsRulesHitsShowsTheDamageAndTheMonstersAnswer()
		{
			using (GameRun game = new GameRun())
			{
				EnterStage(game, "1004");
				// 10004 slides two grids down-left (its speed directions go as far as they are free), beside the slime
				// on grid 2 that 10002 on grid 7 also reaches: two attackers, a combo of 2
				Pet slime = game.Pet("monster50001_2"), spirit = game.Pet("monster50003_15");
				game.Drag("pet10004_3", "grid6");
				Assert.Equal(6, game.GridOf("pet10004_3"));
				Assert.True(Engine.RunUntil(() => game.Find(Hint + "ComboDisappear(Clone)/combo") != null
					&& game.Text(Hint + "ComboDisappear(Clone)/combo") == "2", 10), "the combo shown");
				// the numbers shown are the hits BattleValue counted: the slime and the tree spirit (on 15, below 10003) lose
				// what was shown, one number for each of 10004's and 10002's hits and 10003's two
				List<int> shown = DamageShownUntil(() => !ProcedureDefines.isPetRound);
				// Both start at 300 and 500 HP. Together they lose exactly the sum of every number
				// shown.
				Assert.Equal(300 - slime.mAttribute.HP + 500 - spirit.mAttribute.HP, shown.Sum());
				// BattleValue: an attack times the property's restraint times the combo's rate: 10004 (level 15, fire, 633
				// and the leader skill's 10) against the wood slime 643 x 1.5 x 1.12, 10002 (level 12, wood) 317 x 1 x 1.12;
				// 10003 (level 12, water, two hits) against the water tree spirit 222 x 1, twice
				Assert.Equal(new[] { 1080, 355, 222, 222 }, shown);
				WaitForTeamTurn();
				// the monsters' turn: the tree spirit on 15 stays where it reaches 10003 (on 11) and hits it
				Assert.Equal(15, game.GridOf("monster50003_15"));
				Assert.Equal(1173, game.Pet("pet10003_11").mAttribute.HP);
				Assert.Equal("第2回合", game.Text(UI + "RoundLabel"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		/// <summary>The win of stage 1004 in three moves: 10004 beside the slime (10003 hits the tree spirit), 10004 beside the
		/// tree spirit, then in the second area beside the new tree spirit.</summary>
		static void WinStage1004(GameRun game)
		{
			EnterStage(game, "1004");
			game.Drag("pet10004_3", "grid6");
			WaitForTeamTurn();
			game.Drag("pet10004_3", "grid14");
			Assert.True(Engine.RunUntil(() => Cloud.instance.currentScreen == 1, 20), "waited for the second area");
			// a boss area: its hint (BossRound, RoundBossAnimation) moves its two warning bars across, for 3 s
			game.WaitFor(Hint + "BossRound(Clone)");
			Vector3 left = game.Find(Hint + "BossRound(Clone)/leftwarring").transform.localPosition;
			game.Wait(1);
			// In 1 s the bar moves more than 100 units to the right.
			Assert.True(game.Find(Hint + "BossRound(Clone)/leftwarring").transform.localPosition.x > left.x + 100, "the warning bar moves");
			WaitForTeamTurn();
			Assert.Null(game.Find(Hint + "BossRound(Clone)"));
			// the second area's monster comes in; the team stays where it was (the area doesn't place it again)
			Assert.Equal(new[] { "monster50003_2" }, ApplicationBase.GetPetManager().getMonsters().Select(m => m.name));
			Assert.Equal(new[] { 14, 7, 11 }, new[] { "pet10004_3", "pet10002_7", "pet10003_11" }.Select(game.GridOf));
			game.Drag("pet10004_3", "grid6");
		}

		[Fact]
		public void WinningShowsTheStarsAndDropsRecordsTheResultAndTheMapShowsIt()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				WinStage1004(game);
				// the first clear's diamonds, then the win screen
				game.WaitFor("FinishStageBounsAlert(Clone)/BtnOK");
				Assert.Equal("x10", game.Text("FinishStageBounsAlert(Clone)/lblCount"));
				game.Click("FinishStageBounsAlert(Clone)/BtnOK");
				string win = Hint + "UIFightWin(Clone)/";
				game.WaitFor(win + "bottom/getInfoPanel");
				// three stars: cleared, no pet beaten, within 10 rounds; the monsters' coins and experience; the drops
				Assert.NotNull(game.Find(win + "bottom/getInfoPanel/Star3"));
				Assert.Equal(new[] { "+100", "12", "350/1200" }, new[] { "lblmoney", "lv", "lblNeedEXP" }.Select(l => game.Text(win + "bottom/getInfoPanel/" + l)));
				Assert.Equal(new[] { "item_20001", "box_26000" }, game.Find(win + "bottom/getInfoPanel/getItemsPanel").GetComponentsInChildren<TipItem>()
					.Select(t => t.spIcon.spriteName));
				// A clear with all three stars is recorded as 7, on the server and in StageHistory
				// alike.
				Assert.Equal(7, a.Stages.Find(st => st.StageId == "1004").Star);
				// 52000 + 100 coins, 380 + 10 diamonds, 350 experience, 12 + 1 potions and 2 + 1
				// boxes.
				Assert.Equal(new[] { 52100, 390, 350, 13, 3 }, new[] { a.Coins, a.Diamond, a.Exp, a.Held("20001"), a.Held("26000") });
				Assert.Equal("7", ((PlayerStruct.Stage)PlayerConfig.StageHistory["1004"]).stage_star);

				// back to the main screen, where the world map opens by itself: 1004 with its three stars, 1005 open
				game.Click(win + "bottom/btnContinue");
				Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main" && game.Find(Grid + "3/Star3") != null, 20), "waited for the map");
				Assert.Equal("11", game.Text(Map + "lblStars"));
				Assert.Equal(new[] { "003_star_1", "003_star_1", "003_star_1" }, new[] { "Star1", "Star2", "Star3" }.Select(st => game.Find(Grid + "3/" + st).GetComponent<UISprite>().spriteName));
				Assert.NotNull(game.Find(Grid + "1005").GetComponent<UIEventListener>());
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void TheWinScreensNextButtonEntersTheNextStage()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				WinStage1004(game);
				game.WaitFor("FinishStageBounsAlert(Clone)/BtnOK");
				game.Click("FinishStageBounsAlert(Clone)/BtnOK");
				game.WaitFor(Hint + "UIFightWin(Clone)/bottom/btnPlayNext");
				game.Click(Hint + "UIFightWin(Clone)/bottom/btnPlayNext");
				// 1005, a stage with weather, straight into its fight
				Assert.True(Engine.RunUntil(() => UIClass.CurrentStageID == 1005 && Application.loadedLevelName == "Fight" && game.Find(Hint + "UIFightWin(Clone)") == null, 20));
				WaitForTeamTurn();
				// 40 energy less 6 each for 1004 and 1005 leaves 28.
				Assert.Equal(new[] { "1005", (40 - 6 - 6).ToString() }, new[] { a.EntryStage, a.Energy.ToString() });
				Assert.Equal(new[] { "pet10004_3", "pet10002_7", "pet10003_11" }, ApplicationBase.GetPetManager().getPets().Select(p => p.name));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void LosingShowsTheLoseScreenAndGoesBackToMain()
		{
			using (GameRun game = new GameRun())
			{
				// fighter01: hero01's team, with 1007 next
				GameServer.Account a = game.Account("fighter01");
				EnterStage(game, "1007", "fighter01");
				// The giants stand on 2, 6 and 10, each on the left of a team member.
				Assert.Equal(new[] { 2, 6, 10 }, ApplicationBase.GetPetManager().getMonsters().Select(m => m.grid.gridNum));
				List<Pet> team = ApplicationBase.GetPetManager().getPets().ToList();
				// the team attacks where it stands; each giant then strikes the pet beside it
				game.Click(UI + "UIHead/StayAttackBtn");
				string lose = Hint + "UIFightLose(Clone)/";
				game.WaitFor(lose + "losePanel/btnContinue");
				Assert.All(team, p => Assert.True(p.mAttribute.HP <= 0));
				Assert.Contains("/clientstage/clear", game.Server.Log);
				Assert.Null(a.Stages.Find(st => st.StageId == "1007"));
				// 1007 costs 8 of the 40 energy. A loss leaves the coins at 10000 and records no
				// stage.
				Assert.Equal(new[] { 40 - 8, 10000 }, new[] { a.Energy, a.Coins });
				game.Click(lose + "losePanel/btnContinue");
				Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main" && MainSceneContoller.Instance != null, 20), "waited for Main");
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void PauseAndThePropertiesDescriptionStopTheTouchesUntilClosedAndLeavingCountsAsLost()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				EnterStage(game, "1004");
				// the properties' description (the menu's button) stops the touches as the pause does, until its BtnOk closes it
				game.Click(UI + "UIMenu/btnPropertyRestraint");
				Assert.Equal(ChineseConfig.DesLbl[0][0], game.Text("PropertyDesc(Clone)/Title"));
				game.Drag("pet10004_3", "grid6");
				// The drag is ignored while the description is open, so 10004 stays on grid 3.
				Assert.Equal(3, game.GridOf("pet10004_3"));
				game.Click("PropertyDesc(Clone)/BtnOk");
				Assert.Null(game.Find("PropertyDesc(Clone)"));

				game.Click(UI + "UIHead/pauseBtn");
				string pause = Hint + "UIPause(Clone)/";
				Assert.Equal(new[] { "音乐", "高清画质", "战斗加速" }, new[] { "lblMusic", "lblHD", "lblSpeed" }.Select(l => game.Text(pause + l)));
				game.Drag("pet10004_3", "grid6");
				Assert.Equal(3, game.GridOf("pet10004_3"));
				game.Click(pause + "btnContinue");
				Assert.Null(game.Find(pause));
				game.Drag("pet10004_3", "grid6");
				Assert.Equal(6, game.GridOf("pet10004_3"));
				WaitForTeamTurn();

				// leaving: the pause panel's exit, its confirm, and the fight is lost
				game.Click(UI + "UIHead/pauseBtn");
				game.Click(pause + "btnExit");
				Assert.Equal(ChineseConfig.ExitConfirm[0][0], game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				string lose = Hint + "UIFightLose(Clone)/";
				game.WaitFor(lose + "losePanel/btnContinue");
				Assert.Null(a.Stages.Find(st => st.StageId == "1004"));
				// Leaving clears the stage's EntryHid.
				Assert.Equal("", a.EntryHid);
				game.Click(lose + "losePanel/btnContinue");
				Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main" && MainSceneContoller.Instance != null, 20), "waited for Main");
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void AMonsterThatReachesNobodyMovesWhereItReachesTheMostPets()
		{
			using (GameRun game = new GameRun())
			{
				EnterStage(game, "1004");
				// 10003 steps left from 11 to 10: from 15 the tree spirit reaches nobody; on 11 it reaches 10002 above
				// (on 7) and 10003 on its left, more than anywhere else
				game.Drag("pet10003_11", "grid10");
				Assert.Equal(10, game.GridOf("pet10003_11"));
				WaitForTeamTurn();
				Assert.Equal(11, game.GridOf("monster50003_15"));
				Assert.Equal(new[] { 1525, 1173 }, new[] { "pet10002_7", "pet10003_11" }.Select(p => game.Pet(p).mAttribute.HP));
				Assert.Empty(Engine.Exceptions);
			}
		}

		static BattleValue.InputAtkValue Fighter(int atk, int def, int mainProperty, int secondProperty, float crit, float dodge)
		{
			// One attack, with no states on it.
			return new BattleValue.InputAtkValue { i_Atk = atk, i_Def = def, i_AtkTimes = 1, f_PA = mainProperty, f_NA = secondProperty,
				f_Cri = crit, f_Miss = dodge, list_State = new List<BattleValue.StateAttribute>() };
		}

		[Fact]
		public void DamageFollowsThePropertiesTheDefenceCritsAndDodges()
		{
			// crits and dodges are drawn against the fight's random, from the seed a fight's area starts with
			AppRandom.resetSeed();
			BattleValue bv = BattleValue.GetInstance();
			var fire = Fighter(400, 50, 1, 0, 0, 0);
			var water = Fighter(400, 50, 4, 0, 0, 0);
			// water beats fire (x1.5), fire is weak against water (x0.5); a second property hits for a quarter, by its own restraint
			Assert.Equal(600, bv.GetNormalATK(fire, new List<BattleValue.InputAtkValue> { water }).multply);
			Assert.Equal(200, bv.GetNormalATK(water, new List<BattleValue.InputAtkValue> { fire }).multply);
			BattleValue.OutAtkValue both = bv.GetNormalATK(fire, new List<BattleValue.InputAtkValue> { Fighter(400, 50, 4, 2, 0, 0) }).AtkList[0];
			// The second property's 50 is a quarter of 400, at a restraint of 0.5.
			Assert.Equal(new[] { 600, 50 }, new[] { both.i_AtkEnemy_1, both.i_AtkEnemy_2 });
			// a crit doubles, a defence as high as the hit leaves 1, a dodge 0
			Assert.Equal(1200, bv.GetNormalATK(fire, new List<BattleValue.InputAtkValue> { Fighter(400, 50, 4, 0, 1, 0) }).multply);
			Assert.Equal(1, bv.GetNormalATK(Fighter(400, 600, 1, 0, 0, 0), new List<BattleValue.InputAtkValue> { water }).multply);
			Assert.Equal(0, bv.GetNormalATK(Fighter(400, 50, 1, 0, 0, 1), new List<BattleValue.InputAtkValue> { water }).multply);
		}
	}
}
