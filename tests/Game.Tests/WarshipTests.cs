/*
 * Drives the expedition panel, its stage map and the stage entry through clicks on scene paths,
 * against a seeded server. Each test opens a GameRun, may change the server account first, then
 * enters the main scene. It checks three views of the same state: the drawn UI (label texts,
 * sprite names), the client's PlayerConfig and UIClass fields, and the server-side account.
 * OpenWarship must come before OpenMap. Stage ids and costs are read from the seed tables rather
 * than written as literals.
 */
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The expedition (the warship, from the map wheel's yuanzheng) and the hireling, driven as the seed's returning
	/// player (hero01: level 12, VIP 1, halfway through today's expedition with warship 1001) drives them.</summary>
	public class WarshipTests
	{
		/// <summary>
		/// The warship panel sits under MainScene, while the map and its stage panel hang straight
		/// off UIParent, so Map and Stage do not build on Main.
		/// </summary>
		const string Main = "UI Root/UIParent/MainScene/";
		const string Panel = Main + "YuanZhengPanel(Clone)/";
		const string Map = "UI Root/UIParent/XingYunPanel(Clone)/";
		const string Stage = Map + "WarGuanQiaPanel(Clone)/";

		/// <summary>
		/// Engine.RunUntil polls until refit_list is set, which happens once the warship reply has
		/// arrived, and gives up after 10. Without this wait, later asserts would read the panel
		/// before it has its data.
		/// </summary>
		static void OpenWarship(GameRun game)
		{
			game.EnterMain();
			game.Click(Main + "ScrollView/yuanzheng");
			Assert.True(Engine.RunUntil(() => PlayerConfig.WarshipInfo.refit_list != null, 10), "waited for the warship");
		}

		/// <summary>From the warship panel to the expedition's map, past the rules shown the first time.</summary>
		static void OpenMap(GameRun game)
		{
			// This assumes the warship panel is already open. WaitFor makes the test fail here if
			// the description dialog never appears.
			game.Click(Panel + "OpenPanel/btnBegin");
			game.WaitFor("XingYunDesc(Clone)");
			game.Click("XingYunDesc(Clone)/BtnOk");
		}

		/// <summary>The expedition map's stages (the seed's one Map row of type 6, as NebulaContoller finds it), in order.</summary>
		static JsonArray[] Stages(GameRun game)
		{
			// Takes column 0 of the first Map row whose column 1 is "6" as the map id, and throws
			// if no row matches. It then keeps the Stage rows whose column 1 is that id, in seed
			// order, so index 2 is the map's third stage.
			string map = ((JsonArray)game.Server.Seed["tables"]["Map"]).First(m => (string)m[1] == "6")[0].ToString();
			return ((JsonArray)game.Server.Seed["tables"]["Stage"]).Where(st => (string)st[1] == map).Cast<JsonArray>().ToArray();
		}

		static string Id(JsonArray stage) { return (string)stage[0]; }

		/// <summary>
		/// Column 6 holds the stage's energy cost as text. int.Parse throws if it is not a number.
		/// </summary>
		static int Energy(JsonArray stage) { return int.Parse((string)stage[6]); }

		/// <summary>
		/// Reads the spriteName of the object's UISprite, which is how these tests tell locked,
		/// open, fitted, cleared and current states apart.
		/// </summary>
		static string Sprite(GameRun game, string path)
		{
			return game.Find(path).GetComponent<UISprite>().spriteName;
		}

		[Fact]
		public void ThePanelShowsTheWarshipFromTheServerAndTheMapTheExpeditionsProgress()
		{
			using (GameRun game = new GameRun())
			{
				OpenWarship(game);
				Assert.Equal(new[] { "新手战舰", "烈焰意志", "流水守护" },
					new[] { "lblShipDesc", "OpenPanel/Skill1/lblWarShipSkillNmae1", "OpenPanel/Skill2/lblWarShipSkillNmae2" }.Select(p => game.Text(Panel + p)));
				// skill 1 is free, skill 2 still locked; the part fitted at position 1, position 2 to 5 locked
				Assert.Null(game.Find(Panel + "OpenPanel/Skill1/1"));
				Assert.NotNull(game.Find(Panel + "OpenPanel/Skill2/2"));
				// A fitted position shows "part_" followed by the part's item id, here 63001.
				// Locked positions show "016_di1_7", and an unlocked empty position later shows
				// "016_di1".
				Assert.Equal(new[] { "part_63001", "016_di1_7", "016_di1_7", "016_di1_7", "016_di1_7" },
					Enumerable.Range(1, 5).Select(i => Sprite(game, Panel + "OpenPanel/Parts/" + i)));
				Assert.Equal(new[] { "63001" }, PlayerConfig.WarshipInfo.refit_list);
				// The status count of "2" agrees with the two cleared stages the map shows below.
				Assert.Equal("2", ((SystemStruct.WarshipStatus)PlayerConfig.WarshipStatusTable["1001"]).count);
				Assert.Equal(1, UIClass.currentYuanZhengTeamIndex);
				Assert.True(UIClass.isWarshipOpen);
				// the rank and the rules open over it, each with its own close
				game.Click(Panel + "Btn_YuanZhengBang");
				game.Click("UI Root/UIParent/YuanZhengBangPanel(Clone)/BtnQuit");
				game.Click(Panel + "Btn_ShuoMing");
				game.Click("UI Root/UIParent/YuanzhengShouMingPanel(Clone)/BtnQuit");
				Assert.Null(game.Find("YuanzhengShouMingPanel(Clone)"));

				// the team chosen already (1): straight to the map, two stages cleared, the third the current one
				OpenMap(game);
				// Sprites in stage order: "016_guanka1" marks a cleared stage, "016_guanka2" the
				// current one, "016_guanka3" one not yet reached.
				Assert.Equal(new[] { "016_guanka1", "016_guanka1", "016_guanka2", "016_guanka3", "016_guanka3" },
					Stages(game).Select(st => Sprite(game, Map + "GameObject/Grid/" + Id(st))));
				Assert.Equal("1", game.Text(Map + "lblFuHuoCount"));
				Assert.NotNull(game.Find(Map + "GameObject/Grid/" + Id(Stages(game)[2]) + "/current_fx_UI_10"));
				// Stage 4 comes after the unfinished stage 3, so clicking it only brings up the
				// one-button alert.
				game.Click(Map + "GameObject/Grid/" + Id(Stages(game)[3]));
				Assert.Equal("请先完成前置关卡", game.Text("one_btn(Clone)/Info"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void UnlockingAndRefittingSpendTheServersItems()
		{
			using (GameRun game = new GameRun())
			{
				// This handle reads the server's record, so spending can be checked on the server
				// as well as on the client.
				GameServer.Account a = game.Account();
				OpenWarship(game);
				game.Click(Panel + "OpenPanel/Parts/2");
				// Unlocking position 2 costs 1 chip. The held count of 63000 goes 6 → 5 here, and
				// then 5 → 3 when skill 2 costs 2.
				Assert.Equal(string.Format(ChineseConfig.WarShip[0][0], 1, "战舰芯片"), game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				Assert.True(Engine.RunUntil(() => Sprite(game, Panel + "OpenPanel/Parts/2") == "016_di1", 10));
				Assert.Equal(5, a.Held("63000"));
				Assert.Equal("5", ((PlayerStruct.Item)PlayerConfig.UserItemList["63000"]).Amount);

				// the unlocked position lists the bag's parts of its type; choosing one fits it
				game.Click(Panel + "OpenPanel/Parts/2");
				string item = Panel + "GaiZhuangShow/GaiZhuangListPanel/ModuleDetail(Clone)/";
				Assert.Equal(new[] { "轻型装甲", "x1" }, new[] { game.Text(item + "Name"), game.Text(item + "PetAmount") });
				game.Click(Panel + "GaiZhuangShow/GaiZhuangListPanel/ModuleDetail(Clone)");
				Assert.True(Engine.RunUntil(() => Sprite(game, Panel + "OpenPanel/Parts/2") == "part_63001", 10));
				// Index 1 is the account's second refit entry: the warship, the position, and the
				// part fitted there.
				Assert.Equal(new[] { "1001", "2", "63001" }, a.Warship.Refits[1]);
				// The one 63001 held is used up, so the next click on position 2 finds nothing to
				// change to and shows WarShip[0][7].
				Assert.Equal(0, a.Held("63001"));
				Assert.Equal(new[] { "63001", "63001" }, PlayerConfig.WarshipInfo.refit_list);
				// no part of that type left to change to
				game.Click(Panel + "OpenPanel/Parts/2");
				Assert.Equal(ChineseConfig.WarShip[0][7], game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");

				game.Click(Panel + "OpenPanel/Skill2/2");
				Assert.Equal(string.Format(ChineseConfig.WarShip[0][0], 2, "战舰芯片"), game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				Assert.True(Engine.RunUntil(() => game.Find(Panel + "OpenPanel/Skill2/2") == null, 10));
				// On the server, the 1001 entry records skill 2 as unlocked; the client sees "202"
				// in its state_list.
				Assert.Equal(new[] { 2 }, a.Warship.States["1001"]);
				Assert.Contains("202", PlayerConfig.WarshipInfo.state_list);
				Assert.Equal(3, a.Held("63000"));
				game.Click(Panel + "Btn_quit");
				// Btn_quit closes the panel, leaving no current panel in the main scene.
				Assert.True(MainSceneContoller.Instance.currentPanel == null);
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void BelowTheWarshipsLevelTheExpeditionIsRefused()
		{
			using (GameRun game = new GameRun())
			{
				// The level is set before entering, so the client starts at 9, below the 10 that
				// the refusal message is formatted with.
				game.Account().Level = 9;
				OpenWarship(game);
				// below the warship's level (Configparams[10]) the start is refused
				game.Click(Panel + "OpenPanel/btnBegin");
				Assert.Equal(string.Format(ChineseConfig.WarShip[0][6], 10), game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");
				// The map panel is never created.
				Assert.Null(game.Find("XingYunPanel(Clone)"));
			}
		}

		[Fact]
		public void AFailedExpeditionIsResetWithATicket()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				OpenWarship(game);
				// the second warship failed today's expedition twice: the reset panel, with the player's tickets
				game.Click(Panel + "Btn_right");
				Assert.True(Engine.RunUntil(() => game.Text(Panel + "lblShipDesc") == "第二艘战舰", 10));
				game.Click(Panel + "OpenPanel/btnBegin");
				// The seed player holds one reset ticket (50013). Using it brings the count to 0
				// on both the server and the client.
				Assert.Equal("1", game.Text("ResetYuanZhengPanel(Clone)/Num_UseJuan"));
				game.Click("ResetYuanZhengPanel(Clone)/Btn_Use");
				Assert.True(Engine.RunUntil(() => game.Find(Panel + "TeamPanel") != null, 10));
				Assert.Null(game.Find("ResetYuanZhengPanel(Clone)"));
				// The reset removes 1002's daily record on the server and its status entry on the
				// client.
				Assert.False(a.Warship.Daily.ContainsKey("1002"));
				Assert.Equal(0, a.Held("50013"));
				Assert.False(PlayerConfig.WarshipStatusTable.ContainsKey("1002"));
				Assert.Equal("0", ((PlayerStruct.Item)PlayerConfig.UserItemList["50013"]).Amount);
				// the team to send (the first of the player's teams as PlayerConfig keeps them, in no order): its pets and their fight
				string[] shown = game.Find(Panel + "TeamPanel/Pets").GetComponentsInChildren<UIPetIcon>().Select(i => i.Pet.AutoPetID).OrderBy(x => x).ToArray();
				var team = a.Team.GroupBy(t => t.TeamId).First(g => g.Select(t => t.AutoId).OrderBy(x => x).SequenceEqual(shown));
				Assert.Equal(team.Sum(t => game.Server.State.Fight(a.Pets.Find(p => p.AutoId == t.AutoId))).ToString(), game.Text(Panel + "TeamPanel/lblzhandouli"));

				// the expedition starts again at its first stage; the first warship's, still running, comes first
				game.Click(Panel + "TeamPanel/btnBeginYuanZheng");
				game.WaitFor("XingYunDesc(Clone)");
				game.Click("XingYunDesc(Clone)/BtnOk");
				string first = Map + "GameObject/Grid/" + Id(Stages(game)[0]);
				// After the reset, the first stage is current again ("016_guanka2").
				Assert.Equal("016_guanka2", Sprite(game, first));
				game.Click(first);
				game.Click(Stage + "btnGameStart");
				game.WaitFor("one_btn(Clone)");
				// Starting is refused, and the message names the first warship, whose expedition
				// is still running.
				Assert.Equal(string.Format(ChineseConfig.WarShip[0][3], "探索号"), game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");
				game.Click(Map + "btnBack");

				// the third warship needs VIP 3
				game.Wait(0.6f);
				game.Click(Panel + "Btn_right");
				// The third warship shows LockPanel in place of OpenPanel.
				Assert.True(Engine.RunUntil(() => game.Find(Panel + "LockPanel") != null, 10));
				Assert.Null(game.Find(Panel + "OpenPanel"));
				game.Click(Panel + "LockPanel/LockThing");
				Assert.Equal(ChineseConfig.WarShip[0][5], game.Text("one_btn(Clone)/Info"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void WithNoTicketTheResetCantBeUsed()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				// Taking one ticket away leaves the account with 0 before the client loads.
				game.Server.State.AddItem(a, "50013", -1);
				OpenWarship(game);
				game.Click(Panel + "Btn_right");
				Assert.True(Engine.RunUntil(() => game.Text(Panel + "lblShipDesc") == "第二艘战舰", 10));
				game.Click(Panel + "OpenPanel/btnBegin");
				Assert.Equal("0", game.Text("ResetYuanZhengPanel(Clone)/Num_UseJuan"));
				// UICamera.Click returning false means the use button can't be pressed. The check
				// below also shows no use request ever reached the server.
				Assert.False(UICamera.Click(game.Find("ResetYuanZhengPanel(Clone)/Btn_Use")));
				game.Click("ResetYuanZhengPanel(Clone)/Btn_no");
				Assert.Null(game.Find("ResetYuanZhengPanel(Clone)"));
				Assert.DoesNotContain("/clientbag/usetool", game.Server.Log);
			}
		}

		[Fact]
		public void AtLevelTwentyTheMainScreensHandOpensTheExpeditionWithItsDescriptionThenItsHandLeadsToTheMap()
		{
			using (GameRun game = new GameRun())
			{
				// Level 20 is set so that the newbie hand appears on the main screen.
				game.Account().Level = 20;
				game.EnterMain();
				game.Click("NewbieClick(Clone)/HandPos/ClickBtn");
				Assert.Equal(ChineseConfig.DesLbl[0][10], game.Text("FightETDesc(Clone)/Title"));
				game.Click("FightETDesc(Clone)/Btns/BtnOk");
				Assert.Null(game.Find("FightETDesc(Clone)"));
				// Confirming the description stores a PlayerPrefs key made from the user id and
				// "isOpenedYZ".
				Assert.True(PlayerPrefs.HasKey(PlayerConfig.UserBasic.user_id + "isOpenedYZ"));
				// its hand, on the start, leads to the map
				Assert.True(Engine.RunUntil(() => PlayerConfig.WarshipInfo.refit_list != null, 10), "waited for the warship");
				game.Wait(0.1f);
				game.Click("NewbieClick(Clone)/HandPos/ClickBtn");
				game.WaitFor("XingYunDesc(Clone)");
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void EnteringTheNextStageTakesItsEnergyAndStartsTheLoading()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				OpenWarship(game);
				OpenMap(game);
				// The third stage is the current one, the only one that can be entered.
				JsonArray third = Stages(game)[2];
				game.Click(Map + "GameObject/Grid/" + Id(third));
				Assert.Equal(new[] { (string)third[2], (string)third[9] }, new[] { game.Text(Stage + "lblstageName"), game.Text(Stage + "lblstageDesc") });
				// The drop shown is the first entry in the stage's drop table, looked up through
				// ResTable to get its icon.
				string drop = ((System.Collections.Generic.List<string>)SystemConfig.StageDropTable[Id(third)])[0];
				Assert.Equal(((SystemStruct.ResourceType)SystemConfig.ResTable[drop]).Icon, Sprite(game, Stage + "Grid/GetItem(Clone)/ItemIcon"));
				game.Click(Stage + "btnGameStart");
				game.WaitFor("UILoadingClose(Clone)");
				// The server records the entered stage and takes its cost from 40 energy. For
				// example, a cost of 6 would leave 34.
				Assert.Equal(new[] { Id(third), (40 - Energy(third)).ToString() }, new[] { a.EntryStage, a.Energy.ToString() });
				// The client remembers the stage, warship 1001, and team 1 for both indexes for
				// the fight that follows.
				Assert.Equal(new[] { int.Parse(Id(third)), 1001, 1, 1 }, new[] { UIClass.CurrentStageID, UIClass.LastWarShip, UIClass.currentYuanZhengTeamIndex, UIClass.currentTeamIndex });
				Assert.Equal(SystemStruct.GameMethod.FightET, UIClass.GameMethod);
				// the team sent, each pet with the warship's parts
				Assert.Equal(3, PlayerConfig.FightList.Count);
				Assert.All(PlayerConfig.FightList, f => Assert.Contains(f.refitParts, p => p.PartID == "63001"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void TooLittleEnergyIsRefusedBeforeTheEntry()
		{
			using (GameRun game = new GameRun())
			{
				// 4 energy is below the third stage's cost, so the client refuses before any entry
				// request is sent.
				game.Account().Energy = 4;
				OpenWarship(game);
				OpenMap(game);
				game.Click(Map + "GameObject/Grid/" + Id(Stages(game)[2]));
				game.Click(Stage + "btnGameStart");
				Assert.Equal(ChineseConfig.AlertInfo[0][0], game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				Assert.DoesNotContain("/clientstage/entry", game.Server.Log);
			}
		}

		[Fact]
		public void AutoFetchRunsTheBestExpeditionsStagesAgain()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				OpenWarship(game);
				OpenMap(game);
				game.Click(Map + "btnQuickPlay");
				string win = "UI Root/UIParent/UIFightWin(Clone)/bottom/";
				game.WaitFor(win + "getInfoPanel");
				// stages 3 and 4 again (today's run had 2): their energy, one item of each stage's drop table
				Assert.Equal(new[] { "x1", "x1" }, game.Find(win + "getInfoPanel/getItemsPanel").GetComponentsInChildren<TipItem>().Select(t => t.lblcount.text));
				// Quick play reruns stages 3 and 4: both costs come off the energy, and the daily
				// count for 1001 goes from 2 to 4.
				Assert.Equal(new[] { 40 - Energy(Stages(game)[2]) - Energy(Stages(game)[3]), 7, 2, 4 },
					new[] { a.Energy, a.Held("63000"), a.Held("63002"), a.Warship.Daily["1001"].Count });
				// The client's energy string is updated to match the server.
				Assert.Equal(a.Energy.ToString(), PlayerConfig.UserBasic.energy);

				// By the time 3 has passed the map is gone; btnContinue then returns to the panel,
				// where the status count reaches "4".
				game.Wait(3);
				Assert.Null(game.Find(Map));
				game.Click(win + "btnContinue");
				Assert.True(Engine.RunUntil(() => ((SystemStruct.WarshipStatus)PlayerConfig.WarshipStatusTable["1001"]).count == "4", 10));
				game.Click(Panel + "OpenPanel/btnBegin");
				game.WaitFor(Map + "btnQuickPlay");
				// Skipping three stages leaves stages 4 and 5: stage 4 is now cleared and stage 5
				// is current.
				Assert.Equal(new[] { "016_guanka1", "016_guanka2" }, Stages(game).Skip(3).Select(st => Sprite(game, Map + "GameObject/Grid/" + Id(st))));
			}
		}
	}
}
