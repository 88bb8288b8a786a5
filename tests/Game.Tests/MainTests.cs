/*
 * Drives the Main scene as the seed's hero01 through GameRun. Most tests call EnterMain, click
 * buttons under the MainScene path, and then check the top bar, the alerts and the server account
 * together. Purchases and gifts are checked on both sides: the account in game.Server.State, and
 * the client's labels or PlayerConfig. Some tests change the account, the server's clock or the
 * preferences before entering, so that a particular branch is taken. Native calls are checked
 * through AndroidJavaObject.Calls, and quitting through Engine.QuitRequested.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The Main scene's jobs, driven as a player drives them, as the seed's returning player (hero01).</summary>
	public class MainTests
	{
		const string Main = "UI Root/UIParent/MainScene/";

		[Fact]
		public void ReturningPlayerSeesTheServersDataNewsAndEnergyCountdown()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				// The stamina label is the current 40 over the maximum 82, with an NGUI colour tag
				// before the slash.
				Assert.Equal(new[] { "12", "1", "52000", "380", "40[FFFFFF]/82" },
					new[] { "PlayerInfoPanel/lblLevel", "PlayerInfoPanel/lblVIPLv", "TopBar/lblCoin", "TopBar/lblJewel", "TopBar/Btn_showTili/lblStamina" }.Select(p => game.Text(Main + p)));
				// the team turns when a pet is dragged sideways: the leader's place goes to the last pet
				GameObject leader = game.Find(Main + "TeamPet").transform.GetChild(0).gameObject;
				// The leader's MainPetMove counts three team pets.
				Assert.Equal(3, leader.GetComponent<MainPetMove>().teamallcount);
				game.Drag(Main + "TeamPet/" + leader.name, Main + "TeamPet/3");
				game.Wait(0.5f);
				// After the drag and half a second for the move, the leader has been moved to this
				// local position.
				Assert.Equal(new Vector3(-50, -75, 62), leader.transform.localPosition);

				// Pressing and holding the stamina button shows its popup, and releasing it below
				// hides the popup again.
				UICamera.Press(game.Find(Main + "TopBar/Btn_showTili"), true);
				game.Wait(1);
				string next = game.Text(Main + "TopBar/ShowTiLiSence/lblNext");
				// Time to the next point of stamina, which must be under seven minutes.
				Assert.Matches("^00:0[0-6]:[0-5][0-9]$", next);
				Assert.Matches("^0[0-9]:[0-5][0-9]:[0-5][0-9]$", game.Text(Main + "TopBar/ShowTiLiSence/lblAll"));
				UICamera.Press(game.Find(Main + "TopBar/Btn_showTili"), false);
				game.Wait(0.1f);
				Assert.Null(game.Find(Main + "TopBar/ShowTiLiSence"));

				// the world news are asked 5 s after the start
				game.WaitFor(Main + "WorldNotice/NoticeBar/lblNotice", 10);
				Assert.Equal("欢迎来到本地一服，祝大家游戏愉快！", game.Text(Main + "Notice/Label(Clone)"));
				Assert.Equal("恭喜玩家阿杰获得烈焰少女！", game.Text(Main + "WorldNotice/NoticeBar/lblNotice"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void BuysEnergyCoinsAndBagSpaceWithDiamonds()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				GameServer.Account a = game.Account();
				game.Click(Main + "TopBar/btnAddStamina");
				Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][1], 82, 50, 1, 2), game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				// Diamonds go from 380 to 330, so the energy purchase costs 50.
				Assert.True(Engine.RunUntil(() => game.Text(Main + "TopBar/lblJewel") == "330", 10));
				// Stamina becomes 40 + 82 = 122, now over the maximum, so it carries a different
				// colour tag.
				Assert.Equal("[4EFD9E]122[FFFFFF]/82", game.Text(Main + "TopBar/Btn_showTili/lblStamina"));
				Assert.Equal(1, a.BuyEnergyTimes);

				game.Click(Main + "TopBar/btnAddCoin");
				Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][6], 8000, 45, 1, 1), game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				game.WaitFor("one_btn(Clone)");
				Assert.Equal(ChineseConfig.AlertOneBtn[0][8], game.Text("one_btn(Clone)/Info"));
				// Coins go from 52000 + 8000 = 60000, and diamonds from 330 - 45 = 285.
				Assert.Equal(new[] { "60000", "285" }, new[] { game.Text(Main + "TopBar/lblCoin"), game.Text(Main + "TopBar/lblJewel") });
				game.Click("one_btn(Clone)/BtnOk");

				// VIP 1 buys coins once a day: the next time the alert offers the next VIP level instead
				game.Click(Main + "TopBar/btnAddCoin");
				// The second coin purchase of the day gets the VIP alert (AlertTwoBtn index 9)
				// instead of the offer.
				Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][9], 1, 1, 2, 2), game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnCancel");

				// the bag is bought from the alert a full bag shows (UIActStagePanel, UIFightWin)
				AlertController.ErrorTwoBtn("bag full", MainSceneContoller.Instance.BuyBag);
				game.Click("two_btn(Clone)/Btns/BtnOk");
				game.WaitFor("one_btn(Clone)");
				// Bag space grows by 5, and the diamonds go from 285 to 265.
				Assert.Equal(new[] { 5, 265 }, new[] { PlayerConfig.UserBasic.additional_bag_space, a.Diamond });
			}
		}

		[Fact]
		public void TooFewDiamondsForEnergyOfferTheShop()
		{
			using (GameRun game = new GameRun())
			{
				// 48 diamonds is less than the 50 that energy costs, so the shop is offered and no
				// energy request is sent.
				game.Account().Diamond = 48;
				game.EnterMain();
				game.Click(Main + "TopBar/btnAddStamina");
				Assert.Equal(ChineseConfig.AlertTwoBtn[0][2], game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				Assert.Equal("Shop(Clone)", MainSceneContoller.Instance.currentPanel.name);
				Assert.DoesNotContain("/clientshop/energy", game.Server.Log);
			}
		}

		[Fact]
		public void SettingsSwitchTheMusicRedeemACodeAndQuit()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				game.Click(Main + "RightMenu/RightMenuList/btnSetting");
				string setting = Main + "Setting(Clone)/";
				Assert.Equal(ChineseConfig.SetLbl[0][0], game.Text(setting + "lblMusic"));
				Assert.Null(game.Find(setting + "Btn_Bind"));
				Assert.True(MusicController.Instance.audioMgr.isPlaying);
				game.Click(setting + "Btn_ctrl1");
				// One switch turns both the music and the sound preferences off and stops the
				// audio. Clicking it again starts the audio again.
				Assert.Equal(new[] { 0, 0 }, new[] { PlayerPrefs.GetInt("MusicActive"), PlayerPrefs.GetInt("AudioActive") });
				Assert.False(MusicController.Instance.audioMgr.isPlaying);
				Assert.Equal("004_anniu26", game.Find(setting + "Btn_ctrl1").GetComponent<UISprite>().spriteName);
				game.Click(setting + "Btn_ctrl1");
				Assert.True(MusicController.Instance.audioMgr.isPlaying);

				game.Click(setting + "Btn_Code");
				game.Type("code(Clone)/Input", "PET2026");
				game.Click("code(Clone)/BtnOk");
				game.WaitFor("GiftPlane(Clone)/GetItem(Clone)");
				// The code gives 30 diamonds: 380 becomes 410, on the server and in the top bar.
				Assert.Equal(410, game.Account().Diamond);
				Assert.Equal("410", game.Text(Main + "TopBar/lblJewel"));
				game.Click("GiftPlane(Clone)/BtnOK");

				game.Click(setting + "Btn_Quit");
				Assert.Equal(ChineseConfig.AndroidTips[0][0], game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				// OK on the quit alert sets Engine.QuitRequested.
				Assert.True(Engine.QuitRequested);
			}
		}

		[Fact]
		public void SettingsBindAQuickAccountThatThenLogsIn()
		{
			using (GameRun game = new GameRun())
			{
				// The rush login makes a guest account. The test then copies hero01's pets and
				// team into it and sets the sex, nickname and Newbie, so the guest enters Main
				// like a returning player.
				game.Click("UILogin/BtnRushLogin");
				game.WaitFor("UIWelcome(Clone)");
				GameServer.Account a = game.Server.State.FindById(PlayerConfig.UserID);
				GameServer.Account hero = game.Account();
				a.Sex = "1";
				a.Nickname = "快客";
				a.Newbie = 14;
				a.Pets.AddRange(hero.Pets);
				a.Team.AddRange(hero.Team);
				game.Click("UIWelcome(Clone)/BtnGameStart");
				Assert.True(Engine.RunUntil(() => MainSceneContoller.Instance != null, 30));
				game.Wait(0.5f);

				game.Click(Main + "RightMenu/RightMenuList/btnSetting");
				game.Click(Main + "Setting(Clone)/Btn_Bind");
				game.Type("UIRegister(Clone)/UserName", "quick01");
				game.Type("UIRegister(Clone)/Password", "bound22");
				game.Click("UIRegister(Clone)/BtnRegister");
				// A successful bind closes the register panel and hides the bind button.
				Assert.True(Engine.RunUntil(() => game.Find("UIRegister(Clone)") == null, 10));
				Assert.Null(game.Find(Main + "Setting(Clone)/Btn_Bind"));
				// The account found under quick01 is the guest's own object, so binding named the
				// existing account rather than creating a new one.
				Assert.Equal(a, game.Account("quick01"));

				// Clearing the preferences removes the remembered login, so after Restart,
				// EnterMain must log in with the bound name and password.
				PlayerPrefs.DeleteAll();
				game.Restart();
				game.EnterMain("quick01", "bound22");
				Assert.Equal("快客", PlayerConfig.UserBasic.nickname);
			}
		}

		[Fact]
		public void HelpListsTheServersTipsAndTheWebPagesGoToTheAndroidView()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				game.Click(Main + "RightMenu/RightMenuList/btnSetting");
				game.Click(Main + "Setting(Clone)/Btn_Help");
				game.Wait(0.5f);
				// Waits up to 10 s for the UIIntermit overlay to go, which marks the help tips as
				// loaded.
				Assert.True(Engine.RunUntil(() => game.Find("UIIntermit(Clone)") == null, 10), "the tips still load");
				// Opening help asks the native side for the help frame page with id 39.
				Assert.Contains("OpenHelpView " + BasicConfig.GameDomain + "/init/HelpTipsFrame.php?id=39", AndroidJavaObject.Calls);
				string help = Main + "HelpTipsViewPanel/";
				game.Click(help + "help_menu_1");
				Assert.Equal(new[] { "如何战斗", "技能与天气" }, new[] { game.Text(help + "MenuPanel/helpTips_1"), game.Text(help + "MenuPanel/helpTips_2") });
				game.Click(help + "help_menu_2");
				// Opening the second menu collapses the first menu's tips.
				Assert.Null(game.Find(help + "MenuPanel/helpTips_1"));
				game.Click(help + "MenuPanel/helpTips_4");
				Assert.Equal("宠物进化", game.Text(help + "TipsTitle"));
				// Picking a tip shows its title and asks the native view for that tip's page.
				Assert.Contains("OpenHelpView " + BasicConfig.GameDomain + "/init/HelpTips.php?id=4", AndroidJavaObject.Calls);
				game.Click(help + "BtnClose");
				Assert.Null(game.Find(Main + "HelpTipsViewPanel"));
				Assert.Contains("CloseHelpView", AndroidJavaObject.Calls);

				game.Click(Main + "Notice");
				// The notice opens the native web view on the notice page.
				Assert.Contains("ShowWebViewActivity " + BasicConfig.GameDomain + "/init/Notice.php", AndroidJavaObject.Calls);
			}
		}

		[Fact]
		public void NewPlayerGiftAndTheEnergyGiftAreTaken()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				// Fixes the server's clock for this run.
				game.Server.State.Clock = () => new System.DateTime(2026, 12, 10, 12, 30, 0);
				game.EnterMain();
				game.Click(Main + "LeftButtons/btnXSLB");
				game.WaitFor("GiftPlane(Clone)");
				Assert.Equal(3, game.Find("GiftPlane(Clone)").GetComponentsInChildren<TipItem>().Length);
				Assert.Equal("x10000", game.Text("GiftPlane(Clone)/GetItem(Clone)/lblCount"));
				// Coins 52000 + 10000 = 62000 (shown as x10000), diamonds 380 + 50 = 430, and five
				// of item 26001.
				Assert.Equal(new[] { 62000, 430, 5 }, new[] { a.Coins, a.Diamond, a.Held("26001") });
				Assert.Null(game.Find(Main + "LeftButtons/btnXSLB"));
				game.Click("GiftPlane(Clone)/BtnOK");
				Assert.Null(game.Find("GiftPlane(Clone)"));

				game.Click(Main + "LeftButtons/btnGetTili");
				game.WaitFor(Main + "TiLIGetPanel(Clone)");
				Assert.Equal("x30", game.Text(Main + "TiLIGetPanel(Clone)/Item/lblCount"));
				// Stamina 40 + 30 = 70, matching the x30 shown.
				Assert.Equal("70[FFFFFF]/82", game.Text(Main + "TopBar/Btn_showTili/lblStamina"));
				// The client's energy-gift flag is cleared once the gift is taken.
				Assert.False(UIClass.ActivityEnergy12);
				game.Click(Main + "TiLIGetPanel(Clone)/Btn_Sure");
				Assert.Equal(70, a.Energy);
			}
		}

		[Fact]
		public void FirstChargeShowsItsRewardsAndStaysUnpaid()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				game.Click(Main + "LeftButtons/btnShouChong");
				string panel = Main + "ShouChouPanel(Clone)/";
				Assert.Equal(3, game.Find(panel + "Items").transform.childCount);
				Assert.Equal("x100", game.Text(panel + "Items/GetItem(Clone)/lblCount"));
				game.Click(panel + "btnGetAllItems");
				Assert.Equal(ChineseConfig.AlertTwoBtn[0][10], game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				// With nothing charged, OK on the first-charge alert leads to the shop.
				Assert.Equal("Shop(Clone)", MainSceneContoller.Instance.currentPanel.name);
				Assert.DoesNotContain("/clientactivity/bonus", game.Server.Log);
				// No bonus request was made, and the server has not marked the gift as taken.
				Assert.False(game.Account().FirstChargeTaken);
			}
		}

		[Fact]
		public void FirstChargeGiftIsTakenOnceTheAccountHasPaid()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				// A non-empty charge amount makes the account count as paid, so the gift is given.
				a.ChargeMoney = "6";
				game.EnterMain();
				game.Click(Main + "LeftButtons/btnShouChong");
				game.Click(Main + "ShouChouPanel(Clone)/btnGetAllItems");
				game.WaitFor("one_btn(Clone)");
				Assert.Equal(ChineseConfig.AlertOneBtn[0][9], game.Text("one_btn(Clone)/Info"));
				// Diamonds 380 + 100 = 480, the x100 that the unpaid test shows.
				Assert.Equal(new[] { 480, 22 }, new[] { a.Diamond, a.Held("20001") });
				Assert.Null(game.Find(Main + "ShouChouPanel(Clone)"));
				Assert.Null(game.Find(Main + "LeftButtons/btnShouChong"));
			}
		}

		[Fact]
		public void EveryMenuButtonOpensItsPanelAndReturnClosesIt()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				// Each pair is a button path and the prefab name expected as the current panel
				// once "(Clone)" is added.
				var buttons = new[]
				{
					new[] { "RightMenu/RightMenuList/btnGenaku", "ZenlalioLibraryPanel" }, new[] { "RightMenu/RightMenuList/btnAward", "AwardPrefab" },
					new[] { "RightMenu/RightMenuList/btnMail", "MailPanel" }, new[] { "RightMenu/RightMenuList/btnNiuDan", "UILotteryPanel" },
					new[] { "RightMenu/RightMenuList/btnShop", "Shop" }, new[] { "TopButtons/btnQianDao", "EveryMonthPanel" },
					new[] { "TopButtons/btnTopShow", "PaiHangBangPanel" }, new[] { "TopButtons/btnOnlineBouns", "OnlineAwardPanel" },
					new[] { "ScrollView/fuben", "WorldMapPanelTest" }, new[] { "ScrollView/huodong", "UIGuanQiaPanelAct" },
					new[] { "ScrollView/JJC", "BattleFrame" }, new[] { "ScrollView/yuanzheng", "YuanZhengPanel" },
					new[] { "ScrollView/blackstore", "BlackShop" },
				};
				foreach (string[] b in buttons)
				{
					game.Click(Main + b[0]);
					GameObject panel = MainSceneContoller.Instance.currentPanel;
					Assert.Equal(b[1] + "(Clone)", panel.name);
					game.Click(Main + "ReturnBtnPanel/btnReturn");
					// Unity's overloaded == makes a destroyed object compare equal to null, so
					// this passes only if Return destroyed the panel. A plain null assertion would
					// still see the reference.
					Assert.True(panel == null, b[1] + " stays open");
				}

				// Seven-day sign-in is checked only by finding its panel. The guild button shows
				// an alert instead of opening a panel.
				game.Click(Main + "TopButtons/btnSevenSign");
				Assert.NotNull(game.Find(Main + "SevenDaysQianDaoPanel(Clone)"));
				game.Click(Main + "ScrollView/gonghui");
				Assert.Equal(ChineseConfig.Clans[0][0], game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");

				game.Click(Main + "ScrollView/JJC");
				// The arena frame's right and left tabs swap in the ladder panel and the PVE
				// panel, with half a second between the clicks.
				game.Click(Main + "BattleFrame(Clone)/right");
				Assert.NotNull(game.Find(Main + "BattleFrame(Clone)/LadderMatchPanel(Clone)"));
				game.Wait(0.5f);
				game.Click(Main + "BattleFrame(Clone)/left");
				Assert.NotNull(game.Find(Main + "BattleFrame(Clone)/PVEPanel(Clone)"));
				Assert.Empty(Engine.Exceptions);
			}
		}
	}
}
