/*
 * Plays the storehouse, box, shop and black-market flows through GameRun: it clicks UI paths under
 * the main scene, then checks both what the panels show and what the test server's account holds.
 * Each test builds its own GameRun in a using block, enters the main screen, then opens a screen
 * through the static helpers, which build paths from the shared path constants. Sale buttons go
 * through SaleClick so each touch lands outside the panel's event gap. Server effects are awaited
 * with Engine.RunUntil or WaitFor before the account is read, and most tests end by asserting that
 * Engine.Exceptions stayed empty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The bag and the shops, as the seed's returning player (hero01): the library's storehouse (a thing's detail,
	/// selling, boxes), the shop (gems, VIP) and the black market.</summary>
	public class BagTests
	{
		/// <summary>
		/// The path prefixes are joined by plain concatenation, so each one ends with a slash and
		/// the next segment follows straight after it.
		/// </summary>
		const string Main = "UI Root/UIParent/MainScene/";
		const string Library = Main + "ZenlalioLibraryPanel(Clone)/";
		const string List = Library + "StroeHousePal/PetListGird/";

		/// <summary>Opens the library and its storehouse tab, as a player does.</summary>
		static void OpenStorehouse(GameRun game)
		{
			// The order matters: the depot tab only exists once the library panel has been opened.
			game.Click(Main + "RightMenu/RightMenuList/btnGenaku");
			game.Click(Library + "Tabs/depot_btn");
		}

		/// <summary>The path of the storehouse's thing that shows the item.</summary>
		static string Thing(GameRun game, string itemId)
		{
			// First throws if no shown thing holds the item, so a sold-out or missing item fails
			// the test here instead of yielding a bad path; Array[1] is where each StoreDetails
			// keeps its item id.
			StoreDetails d = game.Find(List).GetComponentsInChildren<StoreDetails>().First(x => x.Array[1] == itemId);
			// The child's own name, numeric as the listing test's parse shows, completes the path
			// to that thing.
			return List + d.name;
		}

		static SystemStruct.ResourceType Res(string id)
		{
			// Reads the item's resource row, whose Order and Star strings drive the storehouse's
			// sort check.
			return (SystemStruct.ResourceType)SystemConfig.ResTable[id];
		}

		[Fact]
		public void StorehouseListsTheThingsByKindWithTheirAmountsAndShowsOnesDetail()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				OpenStorehouse(game);
				GameServer.Account a = game.Account();
				// Sorting by the numeric child names gives the display order, so ids is what the
				// player sees from first to last; the next check sorts both sides and so compares
				// membership only, leaving out zero-amount items.
				string[] ids = game.Find(List).GetComponentsInChildren<StoreDetails>().OrderBy(t => int.Parse(t.name)).Select(t => t.Array[1]).ToArray();
				// every item held (items, parts, pieces, boxes), by kind (the Res row's order), the higher star first
				Assert.Equal(a.Items.Where(i => i.Value > 0).Select(i => i.Key).OrderBy(id => id), ids.OrderBy(id => id));
				// Re-sorting ids by Order, then by Star descending, must leave them unchanged;
				// OrderBy is stable, so ties keep their shown order and only a real misorder
				// fails.
				Assert.Equal(ids.OrderBy(id => int.Parse(Res(id).Order)).ThenByDescending(id => int.Parse(Res(id).Star)), ids);
				Assert.Equal(new[] { "20001", "26000", "26001", "22000", "22001" }, ids.Take(5));
				Assert.Equal("12", game.Text(Thing(game, "20001") + "/Amount"));
				Assert.Equal("013_kuang2", game.Find(Thing(game, "26000") + "/BG").GetComponent<UISprite>().spriteName);
				Assert.Equal("004_suipianlei", game.Find(Thing(game, "90001") + "/ItemType").GetComponent<UISprite>().spriteName);
				Assert.Null(game.Find(Library + "StroeHousePal/JianTou"));

				// The detail opens as StoreDetailTipes under the library; tip is reused for the
				// refit part further down.
				game.Click(Thing(game, "20001"));
				string tip = Library + "StoreDetailTipes(Clone)/MoveThing/";
				Assert.Equal(new[] { "物品信息", "经验药水", "× 12", "宠物吃下获得经验" },
					new[] { "lblTitle", "lblName", "lblNum", "lblDescription" }.Select(p => game.Text(tip + p)));
				Assert.Null(game.Find(tip + "hecheng_btn"));
				game.Click(tip + "cancle_btn");
				// The half second lets the close finish before the panel is checked for absence.
				game.Wait(0.5f);
				Assert.Null(game.Find(Library + "StoreDetailTipes(Clone)"));

				// a refit part shows its refit type and its added property
				game.Click(Thing(game, "30001"));
				Assert.Equal(new[] { "强化零件", "一号改装位", "攻击+10" }, new[] { "lblName", "lblProperty", "AddRow/lblAddProp" }.Select(p => game.Text(tip + p)));
				Assert.Empty(Engine.Exceptions);
			}
		}

		/// <summary>Opens the sale panel of the item from its detail.</summary>
		static string OpenSale(GameRun game, string itemId)
		{
			game.Click(Thing(game, itemId));
			game.Click(Library + "StoreDetailTipes(Clone)/MoveThing/sale_btn");
			// Only the sale panel's path prefix is returned; callers append the button and label
			// names.
			return Library + "StoreSaleDetailTipes(Clone)/";
		}

		/// <summary>Touches a button of the sale panel, which takes one touch each UIClass.EventGap.</summary>
		static void SaleClick(GameRun game, string path)
		{
			game.Click(path);
			// Without the extra wait, a second touch inside the gap would be ignored, and counts
			// like the 3 below would come out lower.
			game.Wait(UIClass.EventGap + 0.05f);
		}

		[Fact]
		public void SellsTheAmountChosenForTheItemsPriceInCoins()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				GameServer.Account a = game.Account();
				OpenStorehouse(game);
				string sale = OpenSale(game, "20001");
				Assert.Equal(new[] { "请选择出售数量", "经验药水", "× 12", "50", "0" },
					new[] { "lblChooseSale", "lblName", "lblNum", "SaleSinglePrice", "SaleNum" }.Select(p => game.Text(sale + p)));
				// the amount stays between none and what is held; none sells nothing: the panel closes
				SaleClick(game, sale + "mins_btn");
				SaleClick(game, sale + "sale_btn");
				Assert.Null(game.Find(Library + "StoreSaleDetailTipes(Clone)"));
				sale = OpenSale(game, "20001");
				// Four pluses from 0 reach 4 and one minus brings it to 3; at the shown unit price
				// of 50 that makes 3 × 50 = 150 coins.
				for (int i = 0; i < 4; i++) SaleClick(game, sale + "plus_btn");
				SaleClick(game, sale + "mins_btn");
				Assert.Equal(new[] { "3", "150" }, new[] { game.Text(sale + "SaleNum"), game.Text(sale + "SaleAllCoins") });
				SaleClick(game, sale + "sale_btn");
				// The panel closes once the server has answered, so the account is read only after
				// that.
				Assert.True(Engine.RunUntil(() => game.Find(Library + "StoreSaleDetailTipes(Clone)") == null, 10));
				// 52150 − 150 means the account started at 52000 coins; 12 held − 3 sold leaves 9,
				// and the top bar and the thing's amount must show the same.
				Assert.Equal(new[] { 52150, 9 }, new[] { a.Coins, a.Held("20001") });
				Assert.Equal("52150", game.Text(Main + "TopBar/lblCoin"));
				Assert.Equal("9", game.Text(Thing(game, "20001") + "/Amount"));

				// all of a kind: the thing leaves the storehouse
				sale = OpenSale(game, "90001");
				// Max sets the whole held amount, and the extra plus shows that the amount stays
				// capped: 10 pieces at 10 each make 100 coins, so coins go from 52150 to 52250.
				SaleClick(game, sale + "max_btn");
				SaleClick(game, sale + "plus_btn");
				Assert.Equal(new[] { "10", "100" }, new[] { game.Text(sale + "SaleNum"), game.Text(sale + "SaleAllCoins") });
				SaleClick(game, sale + "sale_btn");
				Assert.True(Engine.RunUntil(() => game.Find(Library + "StoreSaleDetailTipes(Clone)") == null, 10));
				Assert.DoesNotContain(game.Find(List).GetComponentsInChildren<StoreDetails>(), d => d.Array[1] == "90001");
				Assert.Equal(52250, a.Coins);
				// Only two sells reached the server; the zero-amount sale did not.
				Assert.Equal(2, game.Server.Log.Count(p => p == "/clientbag/sell"));
			}
		}

		/// <summary>The items a box panel shows: name to amount.</summary>
		static Dictionary<string, int> Shown(GameRun game, string panel)
		{
			// ToDictionary throws if two shown items share a name; counts show as "x" plus a
			// number, and the x is trimmed before parsing.
			return game.Find(panel).GetComponentsInChildren<TipItem>().ToDictionary(t => t.lblName.text, t => int.Parse(t.lblcount.text.TrimStart('x')));
		}

		static int Of(Dictionary<string, int> shown, string name)
		{
			// An item that isn't shown counts as 0, so the sums below can name every possible
			// reward.
			return shown.ContainsKey(name) ? shown[name] : 0;
		}

		[Fact]
		public void OpensManyBoxesWithTheirKeysAndShowsWhatTheyGave()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				GameServer.Account a = game.Account();
				OpenStorehouse(game);
				game.Click(Thing(game, "26000"));
				// The box panel hangs under UIParent, not under the library, even though the
				// storehouse thing opens it.
				string box = "UI Root/UIParent/UseLotsBoxPanel(Clone)/";
				Assert.Equal(new[] { "拥有铜宝箱：2个", "每开启1个铜宝箱需要1把钥匙", "1/2" },
					new[] { "lblHave", "lblNeed", "Num" }.Select(p => game.Text(box + p)));
				// From 1 of 2, two adds still show 2/2: the chosen count stops at the boxes held.
				game.Click(box + "Btn_add");
				game.Click(box + "Btn_add");
				Assert.Equal("2/2", game.Text(box + "Num"));
				game.Click(box + "Btn_ok");
				game.WaitFor("OpenBoxGetLotsPanel(Clone)");
				Dictionary<string, int> shown = Shown(game, "OpenBoxGetLotsPanel(Clone)/Grid");
				// the seed's box_items of 26000: 2 potions, 2000 coins or a part a box
				Assert.Equal(2, Of(shown, "经验药水") / 2 + Of(shown, "金币") / 2000 + Of(shown, "强化零件"));
				Assert.Equal(new[] { 0, 1 }, new[] { a.Held("26000"), a.Held("26001") });
				// Each balance must equal its starting value plus what the panel showed, so the
				// panel and the server agree.
				Assert.Equal(new[] { 52000 + Of(shown, "金币"), 12 + Of(shown, "经验药水"), 2 + Of(shown, "强化零件") },
					new[] { a.Coins, a.Held("20001"), a.Held("30001") });
				// With no boxes left, the thing disappears from the storehouse list.
				Assert.DoesNotContain(game.Find(List).GetComponentsInChildren<StoreDetails>(), d => d.Array[1] == "26000");
				game.Click("OpenBoxGetLotsPanel(Clone)/BtnOk");
				Assert.Null(game.Find("OpenBoxGetLotsPanel(Clone)"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void OpensAKeylessBoxOneAtATime()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				GameServer.Account a = game.Account();
				OpenStorehouse(game);
				// a box of no Treasure row opens at once, one at a time, "next" opening another
				for (int left = 2; left >= 0; left--)
				{
					// left is the number of boxes held after each opening (2, 1, 0), so three
					// boxes are opened; only the first opening comes from the storehouse thing.
					if (left == 2) game.Click(Thing(game, "22000"));
					else game.Click("OpenBoxGetPanel(Clone)/Btns/BtnNext");
					game.WaitFor("OpenBoxGetPanel(Clone)/GetItem(Clone)");
					// Single throws unless exactly one reward is shown per opening.
					KeyValuePair<string, int> got = Shown(game, "OpenBoxGetPanel(Clone)").Single();
					Assert.Equal(got.Key + "x" + got.Value, game.Text("OpenBoxGetPanel(Clone)/lblName"));
					Assert.Contains(got.Key + got.Value, new[] { "金币500", "经验药水1" });
					Assert.Equal(left, a.Held("22000"));
				}
				// no box left: the code's alert (its text says keys)
				game.Click("OpenBoxGetPanel(Clone)/Btns/BtnNext");
				// The text is compared against the configured string, so it is the alert's source
				// and not its wording that is checked.
				Assert.Equal(ChineseConfig.OpenBox[0][3], game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");

				Assert.Empty(Engine.Exceptions);
			}
		}

		const string Shop = Main + "Shop(Clone)/";

		[Fact]
		public void ShopsGemPurchaseGoesToThePaySdkAndStaysUnpaid()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				GameServer.Account a = game.Account();
				game.Click(Main + "RightMenu/RightMenuList/btnShop");
				// The gem grid's children are named by their position, 1 to 3.
				Assert.Equal(new[] { "1", "2", "3" }, game.Find(Shop + "GemPage/Grid").GetComponentsInChildren<ShopGemScript>().Select(g => g.name));
				// each with its diamonds, text and price, the recommended ones marked
				Assert.Equal(new[] { "60 首次购买双倍 6 True", "300 赠送30钻石 30 False", "300 每天领取100钻石 25 True" },
					game.Find(Shop + "GemPage/Grid").GetComponentsInChildren<ShopGemScript>()
					.Select(g => g.Label_baoshiCount.text + " " + g.Label_info.text + " " + g.Label_price.text + " " + g.is_TuiJian.activeSelf));
				// The VIP page doesn't exist until its tab is touched; the shop shows one page at
				// a time.
				Assert.Null(game.Find(Shop + "VipPage"));
				game.Click(Shop + "GemPage/Grid/2");
				// The purchase only shows up as a recorded Android call that carries the user id
				// and the second pack's details.
				Assert.Contains("sdkPay " + a.UserId + " 2 300钻石 30", AndroidJavaObject.Calls);

				// no payment reaches the game: only the SDK's callback (sent here by the test) starts the charge check,
				// and the server answers the charge unchanged
				Engine.UnitySendMessage("Music", "sdkChargeCallback", "order-1");
				// Waiting for at least two check requests shows that the check repeats.
				Assert.True(Engine.RunUntil(() => game.Server.Log.Count(p => p == "/clientcharge/chargeback") >= 2, 10));
				game.Wait(0.5f);
				// The total paid stays "0", and the diamonds and VIP level stay at 380 and 1 on
				// both the client and the server.
				Assert.Equal(new[] { "0", "1", "380" }, new[] { PlayerConfig.UserBasic.TotleRMB, PlayerConfig.UserBasic.vip_level, game.Text(Main + "TopBar/lblJewel") });
				Assert.Equal(new[] { 380, 1 }, new[] { a.Diamond, a.Vip });
				// the check runs every 2 seconds and gives up after 15
				Assert.True(MusicController.Instance.IsInvoking("getChargeCallback"));
				// After 15 seconds the repeating invoke has been cancelled, with no paid amount
				// recorded.
				game.Wait(15);
				Assert.False(MusicController.Instance.IsInvoking("getChargeCallback"));
				Assert.Equal("0", PlayerConfig.UserBasic.TotleRMB);
			}
		}

		[Fact]
		public void VipPageShowsEachLevelsRewardsAndAPaidChargeRaisesTheLevel()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				GameServer.Account a = game.Account();
				game.Click(Main + "RightMenu/RightMenuList/btnShop");
				game.Click(Shop + "vip_btn");
				// The wait lets the page switch finish before its labels are read.
				game.Wait(0.5f);
				string vip = Shop + "VipPage/";
				Assert.Null(game.Find(Shop + "GemPage"));
				Assert.Equal(new[] { "1", "累计充值10元即可成为该VIP等级" }, new[] { game.Text(vip + "lblLevel"), game.Text(vip + "lblNeedMoney") });
				Assert.Equal(new[] { "竞技场每日可购买次数：1", "金币每日可兑换次数：1", "体力每日可购买次数：2", "精英关卡每日扫荡上限：5",
					"精英关卡经验+500%", "精英关卡金币+500%", "开启1级黑市", "宠物升级经验+500%", "附赠道具：26001", "黑市每日刷新次数：2" }, Rewards(game));
				// Level 1 has no back button and level 3 has no next button, so the pages run from
				// 1 to 3.
				Assert.Null(game.Find(vip + "btnLast"));
				game.Click(vip + "btnNext");
				game.Click(vip + "btnNext");
				game.Wait(0.5f);
				Assert.Equal("2", game.Text(vip + "lblLevel"));
				Assert.Contains("可拥有战舰数量：2", Rewards(game));
				game.Click(vip + "btnNext");
				game.Wait(0.5f);
				Assert.Equal(new[] { "3", "005tupian3" }, new[] { game.Text(vip + "lblLevel"), game.Find(vip + "GuangGao/Sprite").GetComponent<UISprite>().spriteName });
				Assert.Null(game.Find(vip + "btnNext"));
				// Going back from 3 leaves the page on level 2, which the charge answer then shows
				// as well.
				game.Click(vip + "btnLast");
				game.Wait(0.5f);

				// paid (the test's own change of the account): the charge check's answer raises the VIP level by Configvip
				a.ChargeMoney = "100";
				Engine.UnitySendMessage("Music", "sdkChargeCallback", "order-2");
				// The poll runs until the client's total leaves "0": 100 paid gives VIP 2 on the
				// client and in the account.
				Assert.True(Engine.RunUntil(() => PlayerConfig.UserBasic.TotleRMB != "0", 10));
				Assert.Equal(new[] { "100", "2" }, new[] { PlayerConfig.UserBasic.TotleRMB, PlayerConfig.UserBasic.vip_level });
				Assert.Equal(2, a.Vip);
				Assert.Equal("2", game.Text(vip + "lblLevel"));
				// A paid answer stops the repeating check without waiting out the 15 seconds.
				Assert.False(MusicController.Instance.IsInvoking("getChargeCallback"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		/// <summary>
		/// The black market is created under CreateParent, not under the library.
		/// </summary>
		const string Black = Main + "CreateParent/BlackShop(Clone)/";

		/// <summary>Opens the black market from the map wheel and waits for its goods.</summary>
		static BlackItem[] OpenBlackMarket(GameRun game)
		{
			game.Click(Main + "ScrollView/blackstore");
			// Goods returns an empty array until the grid exists, so this poll can start before
			// the panel is built; the seed's market holds six goods.
			Assert.True(Engine.RunUntil(() => Goods(game).Length == 6, 10), "waited for the goods");
			return Goods(game);
		}

		static BlackItem[] Goods(GameRun game)
		{
			GameObject grid = game.Find(Black + "List/grid");
			return grid == null ? new BlackItem[0] : grid.GetComponentsInChildren<BlackItem>();
		}

		/// <summary>Touches a good of the list (they all have the same name) and its detail's buy button.</summary>
		static void Buy(GameRun game, BlackItem good)
		{
			// The good is touched by its object because every good has the same name, so a path
			// would always hit the first one.
			game.Touch(good.gameObject);
			game.Click(Black + "BlackDetail(Clone)/Detail/buy_btn");
		}

		[Fact]
		public void BlackMarketShowsTodaysGoodsAndSellsOneForCoinsOrDiamonds()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterMain();
				GameServer.Account a = game.Account();
				BlackItem[] goods = OpenBlackMarket(game);
				// Each account good is a string array: index 0 is the black id, 3 the item, 4 the
				// amount and 5 the price, in the same order as the client's labels.
				Assert.Equal(a.Black.Goods.Select(g => g[0] + " " + g[3] + " " + g[4] + " " + g[5]),
					goods.Select(g => g.Data.Black_id + " " + g.Data.Item_id + " " + g.ItemNumLabel.text + " " + g.ItemPriceLabel.text));
				Assert.All(a.Black.Goods, g => Assert.Equal("1", g[1]));
				// VIP 1 opens the black market's first level: its market only
				Assert.NotNull(game.Find(Black + "market_btn/highlight"));
				Assert.Null(game.Find(Black + "shangren_btn"));
				Assert.Equal(new[] { "0", "使用刷新卡可立即刷新" }, new[] { game.Text(Black + "lblSuipian"), game.Text(Black + "lblShuaXin") });

				// Buy_type "1" pays in coins, shown with the 010_icon1 sprite, and "2" pays in
				// diamonds, as the balances checked below confirm.
				BlackItem good = goods.First(g => g.Data.Buy_type == "1");
				game.Touch(good.gameObject);
				string detail = Black + "BlackDetail(Clone)/Detail/";
				Assert.Equal(new[] { good.Data.Item_name, good.Data.Item_price, "购买数量：" + good.Data.Item_amount, "物品信息" },
					new[] { "lblName", "lblPrice", "lblBuyNum", "lblTitle" }.Select(p => game.Text(detail + p)));
				Assert.Equal("010_icon1", game.Find(detail + "BuyType").GetComponent<UISprite>().spriteName);
				int held = a.Held(good.Data.Item_id);
				game.Click(detail + "buy_btn");
				// The confirm text is a configured format with the price filled in: index 14 for
				// coins here, 13 for diamonds below, 16 for too few diamonds.
				Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][14], good.Data.Item_price), game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				game.WaitFor("GiftPlane(Clone)/GetItem(Clone)");
				// Coins drop from 52000 by the price, and the item rises by the good's amount.
				Assert.Equal(new[] { 52000 - int.Parse(good.Data.Item_price), held + int.Parse(good.Data.Item_amount) },
					new[] { a.Coins, a.Held(good.Data.Item_id) });
				Assert.Equal(a.Coins.ToString(), game.Text(Main + "TopBar/lblCoin"));
				game.Click("GiftPlane(Clone)/BtnOK");
				game.Wait(0.5f);
				Assert.Null(game.Find(Black + "BlackDetail(Clone)"));
				// Once a good is bought, its mask turns on.
				Assert.True(good.Mask.gameObject.activeSelf);
				// bought: the code refuses it again before asking the server
				game.Touch(good.gameObject);
				Assert.Equal("该商品已购买", game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");

				good = goods.First(g => g.Data.Buy_type == "2");
				Buy(game, good);
				Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][13], good.Data.Item_price), game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				game.WaitFor("GiftPlane(Clone)/GetItem(Clone)");
				Assert.Equal(380 - int.Parse(good.Data.Item_price), a.Diamond);
				// Index 6 of a good marks it as bought, and both purchases set it.
				Assert.Equal(2, a.Black.Goods.Count(g => g[6] == "1"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void BlackMarketOffersTheShopForTooFewDiamonds()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				// The value is set before EnterMain so that the client loads 5 diamonds; every
				// diamond price then shows red.
				a.Diamond = 5;
				game.EnterMain();
				BlackItem[] goods = OpenBlackMarket(game);

				// too few diamonds: the price shows red, and the code offers the shop instead
				Assert.All(goods.Where(g => g.Data.Buy_type == "2"), g => Assert.Equal(Color.red, g.ItemPriceLabel.color));
				Buy(game, goods.First(g => g.Data.Buy_type == "2"));
				Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][16], goods.First(g => g.Data.Buy_type == "2").Data.Item_price), game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				Assert.Equal("Shop(Clone)", MainSceneContoller.Instance.currentPanel.name);
				// No request reached the black-market purchase endpoint.
				Assert.DoesNotContain("/clientshop/black", game.Server.Log);
			}
		}

		[Fact]
		public void BlackMarketsRefitPartShowsItsTypeAndProperties()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				// With the list dated today, the test waits below for exactly one good: the refit
				// part 30001 at a price of 5000.
				a.Black.Day = game.Server.State.Clock().Date;
				a.Black.Goods.Add(new[] { "5", "1", "1", "30001", "1", "5000", "0" });
				game.EnterMain();
				game.Click(Main + "ScrollView/blackstore");
				Assert.True(Engine.RunUntil(() => Goods(game).Length == 1, 10));
				Assert.Equal("004_gaizhuang15", Goods(game)[0].RefitIcon.spriteName);
				game.Click(Black + "List/grid/BlackItem(Clone)");
				string detail = Black + "BlackDetail(Clone)/Detail/";
				Assert.Equal(new[] { "强化零件", "一号改装位", "附加属性：", "攻击+10", "部件类型：" },
					new[] { "lblName", "lblProperty", "AddRow/lblAddPropIndex", "AddRow/lblAddProp", "PropRow/lblPetPropIndex" }.Select(p => game.Text(detail + p)));
				Assert.Equal("004_shuxing1", game.Find(detail + "PropRow/UsefulProp/StorePropertyIcon(Clone)").GetComponent<UISprite>().spriteName);
				game.Click(detail + "exit_btn");
				game.Wait(0.5f);
				Assert.Null(game.Find(Black + "BlackDetail(Clone)"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void BlackMarketRefreshesWithACard()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				// One refresh card is removed before the client loads, leaving the two that the
				// loop uses.
				game.Server.State.AddItem(a, "50007", -1);
				game.EnterMain();
				BlackItem[] goods = OpenBlackMarket(game);
				Buy(game, goods.First(g => g.Data.Buy_type == "1"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				game.WaitFor("GiftPlane(Clone)");
				game.Click("GiftPlane(Clone)/BtnOK");
				game.Wait(0.5f);

				// card is the number of cards before each refresh, shown in the confirm; each
				// refresh leaves card − 1 cards and six unbought goods.
				for (int card = 2; card >= 1; card--)
				{
					game.Click(Black + "refresh_btn");
					Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][11], card), game.Text("two_btn(Clone)/Info"));
					game.Click("two_btn(Clone)/Btns/BtnOk");
					Assert.True(Engine.RunUntil(() => a.Held("50007") == card - 1 && Goods(game).Length == 6, 10));
					// The one-second wait gives the list time to be rebuilt before the goods'
					// states are read.
					game.Wait(1);
					Assert.All(Goods(game), g => Assert.Equal("0", g.Data.Buy_status));
					// The client's goods must match the account's new list, in the same order.
					Assert.Equal(a.Black.Goods.Select(g => g[0]), Goods(game).Select(g => g.Data.Black_id));
				}
				// no card left: the code refuses before asking the server
				game.Click(Black + "refresh_btn");
				Assert.Equal("刷新卡不足", game.Text("one_btn(Clone)/Info"));
				// Only two refreshes reached the server; the third was refused on the client.
				Assert.Equal(2, game.Server.Log.Count(p => p == "/clientuser/blackrefresh"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		static string[] Rewards(GameRun game)
		{
			// Reads each VIP reward row's label, in the order the list holds the rows.
			return game.Find(Shop + "VipPage/VipList").GetComponentsInChildren<ShopVipItem>().Select(i => i.infoLabel.text).ToArray();
		}
	}
}
