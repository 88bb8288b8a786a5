/*
 * Tests that drive the world map and a stage's panel through a GameRun, each test in its own
 * GameRun that is disposed at its end. Some tests first change the account that GameRun returns,
 * such as its energy, raids, items or stage stars, and then open the map to reach the case they
 * check. Results are read from three places: UI texts and components found by path, the account's
 * fields, and the server's request log. The log is how a test checks that a refused action never
 * reached the server.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The world map, a stage's panel, rush and the map's star awards, as hero01 plays them from the main screen
	/// (stages 1001 and 1002 cleared with three stars, 1003 with two: 8 stars; 1004 is the next).</summary>
	public class StageTests
	{
		/// <summary>
		/// Each path ends in "/", so the ones below and the tests can add a child's name directly;
		/// Map, Grid and Panel all start from this one.
		/// </summary>
		const string Main = "UI Root/UIParent/MainScene/";
		const string Map = Main + "CreateParent/WorldMapPanelTest(Clone)/";
		const string Grid = Map + "GameObject/Scale/Grid/";
		const string Panel = Map + "GuanQiaPanel(Clone)/";

		[Fact]
		public void WorldMapShowsTheStagesWithTheirStarsAndOpensOnlyTheNextOne()
		{
			using (GameRun game = new GameRun())
			{
				game.OpenMap();
				Assert.Equal("8", game.Text(Map + "lblStars"));
				// Builds one string for each of the first four grid entries by joining its three
				// star sprite names with commas; an entry with no stars has empty sprite names,
				// which gives ",,".
				string[] stars = Enumerable.Range(0, 4).Select(i => string.Join(",",
					new[] { "Star1", "Star2", "Star3" }.Select(s => game.Find(Grid + i + "/" + s).GetComponent<UISprite>().spriteName))).ToArray();
				Assert.Equal(new[] { "003_star_1,003_star_1,003_star_1", "003_star_1,003_star_1,003_star_1", "003_star_1,003_star_2,003_star_1", ",," }, stars);
				// the stages of the next map (1002) go on from the first's: 1004 is open, the rest locked
				Assert.NotNull(game.Find(Grid + "1004").GetComponent<UIEventListener>());
				Assert.Null(game.Find(Grid + "1005").GetComponent<UIEventListener>());
				game.Click(Grid + "1005");
				Assert.Null(game.Find(Panel));

				game.Click(Map + "BtnLocation");
				// The location button scrolls the map by setting the clip offset of the map's
				// UIPanel, and this checks the exact offset it sets.
				Assert.Equal(new Vector2(740 * 2 - 570, (1536 - 480) * 2 - 320), game.Find(Map + "GameObject").GetComponent<UIPanel>().clipOffset);
				game.Click(Grid + "1004");
				Assert.Equal("1004", game.Find(Panel).GetComponent<UIStagePanel>().stageID);
				game.Click(Main + "ReturnBtnPanel/btnReturn");
				Assert.Null(game.Find(Map));
			}
		}

		[Fact]
		public void StagePanelShowsTheStageAndEntersIt()
		{
			using (GameRun game = new GameRun())
			{
				game.OpenMap();
				game.Click(Grid + "1004");
				Assert.Equal(new[] { "走进幽暗森林，史莱姆四处游荡", "6", "10004,10002,10003" },
					new[] { game.Text(Panel + "ShowStory/lblStageInfo"), game.Text(Panel + "ShowStory/lblNeedTili"),
						string.Join(",", game.Find(Panel + "TeamPanel").GetComponentsInChildren<UIPetIcon>().Select(p => p.Pet.PetID)) });
				Assert.Equal(2, game.Find(Panel + "ShowStory/GetPanel").GetComponentsInChildren<TipItem>().Length);
				Assert.Equal("烈焰之心", game.Text(Panel + "lblSkillName"));
				// For 1004, which has not been cleared, the panel shows no rush button.
				Assert.Null(game.Find(Panel + "btnRushGame"));
				// Picking team 2 changes the pet icons shown and also sets the static
				// UIClass.currentTeamIndex, which the entry then uses.
				game.Click(Panel + "Teams/2");
				Assert.Equal(2, game.Find(Panel + "TeamPanel").GetComponentsInChildren<UIPetIcon>().Length);
				Assert.Equal(2, UIClass.currentTeamIndex);

				game.Click(Panel + "btnGameStart");
				game.WaitFor("UILoadingClose(Clone)");
				GameServer.Account a = game.Account();
				// After the entry, the server account records the stage entered, and UIClass holds
				// the stage, the id the server gave for this entry, and the game method.
				Assert.Equal(new[] { "1004", "34" }, new[] { a.EntryStage, a.Energy.ToString() });
				Assert.Equal(1004, UIClass.CurrentStageID);
				Assert.Equal(a.EntryHid, UIClass.CurrentStageClearID);
				Assert.Equal(SystemStruct.GameMethod.Stage, UIClass.GameMethod);
			}
		}

		[Fact]
		public void TooLittleEnergyIsRefusedBeforeTheEntry()
		{
			using (GameRun game = new GameRun())
			{
				// With 5 energy, below the 6 shown for 1004, the start is refused by a two-button
				// alert, and its OK button opens a second alert built from AlertTwoBtn with these
				// four numbers.
				game.Account().Energy = 5;
				game.OpenMap();
				game.Click(Grid + "1004");
				game.Click(Panel + "btnGameStart");
				Assert.Equal(ChineseConfig.AlertInfo[0][0], game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][1], 82, 50, 1, 2), game.Text("two_btn(Clone)/Info"));
				// The refusal happens on the client, so the server log holds no entry request.
				Assert.DoesNotContain("/clientstage/entry", game.Server.Log);
			}
		}

		[Fact]
		public void RushRunsAThreeStarStageAndListsWhatItGot()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				game.OpenMap();
				game.Click(Grid + "1001");
				game.Click(Panel + "btnRushGame");
				string rush = Panel + "UIRushSettingPanel(Clone)/";
				Assert.Equal(new[] { string.Format(ChineseConfig.StageLbl[0][5], 3), string.Format(ChineseConfig.StageInfo[0][5], 5) },
					new[] { game.Text(rush + "lblFreeCount"), game.Text(rush + "lblSYCS") });
				// Four clicks on btnAdd raise the run count to 4.
				for (int i = 0; i < 4; i++) game.Click(rush + "btnAdd");
				Assert.Equal("4", game.Text(rush + "lblSettingNum"));
				game.Click(rush + "btnOK");
				game.WaitFor(Panel + "UIRushPanel(Clone)");
				// 4 runs of 4 energy: 3 free, 1 ticket; 4 drops of the stage's table (20001), the monsters' coins and experience
				Assert.Equal(new[] { 24, 4, 16, 52000 + 4 * 60 }, new[] { a.Energy, a.Held("50006"), a.Held("20001"), a.Coins });
				// The coins label "+240" matches the coins added above: 4 runs × 60 = 240.
				Assert.Equal(new[] { "+240", "+120", "x4" }, new[] { game.Text(Panel + "UIRushPanel(Clone)/lblGetMoney"),
					game.Text(Panel + "UIRushPanel(Clone)/lblGetEXP"), game.Text(Panel + "UIRushPanel(Clone)/Items/GetItem(Clone)/lblCount") });
				Assert.Equal("3", PlayerConfig.StageRaidsTable["1001"]);
			}
		}

		[Fact]
		public void RushIsRefusedWithoutThreeStarsOrTicketsOrEnergy()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				// Sets up three refusals in turn: 1003 is refused for its stars, 1002 for its raid
				// count set here, and 1001 for energy, with the ticket item 50006 removed for all
				// three.
				a.Raids["1002"] = 3;
				a.Items.RemoveAll(i => i.Key == "50006");
				game.OpenMap();
				game.Click(Grid + "1003");
				game.Click(Panel + "btnRushGame");
				Assert.Equal(ChineseConfig.StageLbl[0][6], game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");
				// CloseBG closes the panel before the next stage is clicked.
				game.Click(Panel + "CloseBG");

				game.Click(Grid + "1002");
				game.Click(Panel + "btnRushGame");
				Assert.Equal(ChineseConfig.StageInfo[0][3], game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");
				game.Click(Panel + "CloseBG");

				game.Click(Grid + "1001");
				game.Click(Panel + "btnRushGame");
				for (int i = 0; i < 3; i++) game.Click(Panel + "UIRushSettingPanel(Clone)/btnAdd");
				a.Energy = 8;
				// Energy is set both on the server account and on the client's PlayerConfig, so
				// the client's own check reads 8.
				PlayerConfig.UserBasic.energy = "8";
				game.Click(Panel + "UIRushSettingPanel(Clone)/btnOK");
				Assert.Equal(ChineseConfig.AlertInfo[0][0], game.Text("two_btn(Clone)/Info"));
				Assert.DoesNotContain("/clientstage/raids", game.Server.Log);
			}
		}

		[Fact]
		public void StarAwardIsTakenOnceWhenTheStarsAreThere()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				// 6 stars: 1002 with two, 1003 with one
				a.Stages.Find(s => s.StageId == "1002").Star = 3;
				a.Stages.Find(s => s.StageId == "1003").Star = 1;
				game.OpenMap();
				// Clicking the award entry named "3" takes the award: the gift panel shows x5, the
				// account holds 17 of 20001, MapBonus lists "3", and the entry's collider is
				// turned off so it cannot be taken again.
				game.Click(Grid + "3");
				game.WaitFor("GiftPlane(Clone)");
				Assert.Equal("x5", game.Text("GiftPlane(Clone)/GetItem(Clone)/lblCount"));
				Assert.Equal(17, a.Held("20001"));
				Assert.Equal(new[] { "3" }, a.MapBonus);
				Assert.False(game.Find(Grid).GetComponentsInChildren<StageStarItem>().First(i => i.name == "3").GetComponent<BoxCollider>().enabled);
				game.Click("GiftPlane(Clone)/BtnOK");
				// just the stars that it needs
				game.Click(Grid + "6");
				game.WaitFor("GiftPlane(Clone)");
				game.Click("GiftPlane(Clone)/BtnOK");

				// 9 stars are not there yet: the award only shows what it gives
				game.Click(Grid + "9");
				Assert.Equal("x1", game.Text(Map + "AwardGetInfo(Clone)/Items/GetItem(Clone)/lblCount"));
				game.Click(Map + "AwardGetInfo(Clone)/BtnOK");
				Assert.Null(game.Find(Map + "AwardGetInfo(Clone)"));
				Assert.Equal(new[] { "3", "6" }, a.MapBonus);
			}
		}

		[Fact]
		public void AHiredPetIsTakenIntoTheStageShown()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				game.OpenMap();
				game.Click(Grid + "1004");
				Assert.Equal(8, game.Find(Panel + "Hireling/HirelingGrid").transform.childCount);
				game.Click(Panel + "Hireling/Team2");
				Assert.Equal(new[] { "004_yeqian2", "004_yeqian1" },
					new[] { "Team1", "Team2" }.Select(t => game.Find(Panel + "Hireling/" + t).GetComponent<UISprite>().spriteName));
				game.Click(Panel + "Hireling/btnStart");
				// The hireling start is finished when PlayerConfig.FightList holds 3 entries; the
				// account then shows the same entry and energy as a normal start.
				Assert.True(Engine.RunUntil(() => PlayerConfig.FightList.Count == 3, 10));
				Assert.Equal(new[] { "1004", "34" }, new[] { a.EntryStage, a.Energy.ToString() });
			}
		}
	}
}
