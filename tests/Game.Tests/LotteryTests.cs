/*
 * Exercises the main screen's lottery as the seed's returning player described in the class
 * summary. OpenLottery enters Main and opens the panel, then treats a running "Daojishi" invoke as
 * the sign that the free-draw data has arrived. EndAnimation then plays the result animation
 * through, confirming each new pet's show until NewPetShowDone. What was drawn is read from
 * UIClass.shilianchouGetList and checked three ways: against the TipItems shown (through Name and
 * ResName), against the server account's pets, items and currencies, and against the top bar. Some
 * tests force an outcome first by editing the seed's draws or the account before the panel opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The lottery (btnNiuDan), as the seed's returning player (hero01: 380 diamonds, 52000 coins, a one-draw
	/// ticket 50008 and a ten-draw ticket 50009; the diamonds' free draw due, the coins' one taken 300 s and the refit
	/// parts' one 3600 s before the server started; pets 10001-10006 owned, never 10007 or 10008).</summary>
	public class LotteryTests
	{
		/// <summary>
		/// Each path is built by prefixing the one before it. Anim and Show both sit directly under
		/// the lottery panel, next to each other.
		/// </summary>
		const string Main = "UI Root/UIParent/MainScene/";
		const string Panel = Main + "UILotteryPanel(Clone)/";
		const string Anim = Panel + "LotteryAnimationPanel(Clone)/";
		const string Show = Panel + "LotteryNewShowPanel(Clone)/";

		/// <summary>Opens the lottery from the main screen, until it has the server's free draws.</summary>
		static void OpenLottery(GameRun game)
		{
			game.EnterMain();
			game.Click(Main + "RightMenu/RightMenuList/btnNiuDan");
			// Waits up to 10 s for the countdown invoke to start. Engine.Step then gives one more
			// frame before the test reads the panel.
			Assert.True(Engine.RunUntil(() => LotteryController.Instance != null && LotteryController.Instance.IsInvoking("Daojishi"), 10), "waited for the free draws");
			Engine.Step();
		}

		static TipItem[] Shown(GameRun game, string under)
		{
			// Collects the active TipItems under that object, the object itself included, in
			// hierarchy order.
			return game.Find(under).GetComponentsInChildren<TipItem>();
		}

		/// <summary>What a shown thing names: a pet's name or an item's.</summary>
		static string Name(TipItem t) { return t.Icon.gameObject.activeSelf ? t.lblPetName.text : t.lblName.text; }

		/// <summary>
		/// Turns a drawn id into the name its TipItem should show, by reading the ResTable entry.
		/// </summary>
		static string ResName(string id) { return ((SystemStruct.ResourceType)SystemConfig.ResTable[id]).Name; }

		/// <summary>Watches the animation to its end as a player does, taking each new pet's show in turn (their names
		/// answered), and closes it.</summary>
		static List<string> EndAnimation(GameRun game)
		{
			// The list gathers the names of the new-pet shows in the order they appear. An empty
			// result means no drawn pet was new.
			List<string> shows = new List<string>();
			while (true)
			{
				// Each pass waits up to 10 s for one of two things: the end flag, or a show's
				// confirm button. The flag is checked first, so a show is never read after the
				// end.
				Assert.True(Engine.RunUntil(() => LotteryController.Instance.NewPetShowDone || game.Find(Show + "BtnConfirm") != null, 10), "waited for the draws");
				if (LotteryController.Instance.NewPetShowDone) break;
				// Gives the show one frame before its name label is read.
				Engine.Step();
				shows.Add(game.Text(Show + "NewPropPanel/Name"));
				game.Click(Show + "BtnConfirm");
			}
			game.Click(Anim + "BtnClose");
			// Closing the animation destroys it, so the next draw begins with no animation left
			// over.
			Assert.Null(game.Find(Anim));
			return shows;
		}

		[Fact]
		public void PanelShowsTheFreeDrawsAndTheOthersCountdowns()
		{
			using (GameRun game = new GameRun())
			{
				OpenLottery(game);
				// The diamonds' free draw is due, so the panel shows the free label and no
				// countdown.
				Assert.Equal(new[] { "免费", "十连抽必得4星宠物" }, new[] { game.Text(Panel + "DimondPanel/Free/lblFree"), game.Text(Panel + "DimondPanel/lblGet") });
				Assert.Null(game.Find(Panel + "DimondPanel/lblTime"));

				game.Click(Panel + "Tabs/Btn_Gold");
				Assert.Null(game.Find(Panel + "DimondPanel"));
				// The coins' free draw was taken 300 s before the server started. The time left
				// therefore falls in the 00:04:00 to 00:05:59 range that the pattern accepts.
				Assert.Matches("^00:0[45]:[0-5][0-9]后免费$", game.Text(Panel + "CoinPanel/lblTime"));

				game.Click(Panel + "Tabs/Btn_GaiZhuang");
				// The refit parts' draw was taken 3600 s earlier, which leaves between 22 and 23
				// hours and some minutes.
				Assert.Matches("^2[23]:[0-5][0-9]:[0-5][0-9]后免费$", game.Text(Panel + "GaiZhuangPanel/lblTime"));
				Assert.Null(game.Find(Panel + "GaiZhuangPanel/Free"));
				Assert.Equal("十连抽必得高级改装部件", game.Text(Panel + "GaiZhuangPanel/lblGet"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void DrawsOneFreeTheNewPetShowsAtTheAnimationsEndAndJoinsThePetList()
		{
			using (GameRun game = new GameRun())
			{
				// the draw made certain: the diamonds' lottery gives 暗影巨龙 (10007), which hero01 never had
				game.Server.Seed.Root["lottery"]["types"]["1"]["draws"] = new JsonArray(new JsonArray("10007", "1", "1"));
				OpenLottery(game);
				game.Click(Panel + "DimondPanel/1dimond");
				game.WaitFor(Show + "NewPropPanel/Name");
				Assert.Equal("暗影巨龙", game.Text(Show + "NewPropPanel/Name"));
				Assert.Equal(new[] { "暗影巨龙" }, Shown(game, Anim + "Award").Select(Name));
				Assert.NotNull(game.Find(Anim + "Award/GetItem(Clone)/LotteryCircle(Clone)"));
				Assert.Equal("288", game.Text(Anim + "LotteryInfoPanel/lblPrice"));

				game.Click(Show + "NewPropPanel/BtnDetail");
				game.Wait(1.5f);
				SystemStruct.Pet row = (SystemStruct.Pet)SystemConfig.PetTable["10007"];
				// The detail shows the name, level "1/" plus the table's max_level, and the
				// table's leadership.
				Assert.Equal(new[] { "暗影巨龙", "1/" + row.max_level, row.leadership }, new[] { "PetDetailPanel/Left/Name", "PetDetailPanel/Left/Level", "PetDetailPanel/Leader" }.Select(p => game.Text(Show + p)));
				Assert.Equal(5, game.Find(Show + "PetDetailPanel/Stars").transform.childCount);
				game.Click(Show + "BtnConfirm");
				// The one new pet was already confirmed on the line above, so EndAnimation finds
				// no further show.
				Assert.Empty(EndAnimation(game));

				// free: no diamonds taken, and the next free draw a day away
				GameServer.Account a = game.Account();
				// The free draw left 380 diamonds, both on the server and in the top bar.
				Assert.Equal(new[] { "380", "380" }, new[] { a.Diamond.ToString(), game.Text(Main + "TopBar/lblJewel") });
				// The next free diamond draw is shown just under 24 hours away.
				Assert.Matches("^23:59:[0-5][0-9]后免费$", game.Text(Panel + "DimondPanel/lblTime"));
				Assert.Null(game.Find(Panel + "DimondPanel/Free"));

				game.Click(Main + "ReturnBtnPanel/btnReturn");
				game.Click(Main + "RightMenu/RightMenuList/btnGenaku");
				game.Click(Main + "ZenlalioLibraryPanel(Clone)/Tabs/pet_btn");
				game.Wait(0.35f);
				PetListItems[] cells = game.Find(Main + "ZenlalioLibraryPanel(Clone)/PetListPal").GetComponentsInChildren<PetListItems>();
				// Nine cells: the eight pets the account held before (see the last test) plus the
				// one drawn.
				Assert.Equal(9, cells.Length);
				PetListItems drawn = cells.Single(c => c.ZenlalioPet.PetID == "10007");
				// The drawn pet starts at level 1 with the five-star sprite.
				Assert.Equal(new[] { "1", "004_star5" }, new[] { drawn.PetIcon.PetLevel.text, drawn.PetIcon.PetStar.spriteName });
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void DrawsOneWithATicketAfterItsAlertOrPaysCoinsOrDiamondsWithTheDropsBonusShownFirst()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				// Marks the diamonds' free draw as just taken, so the click spends the held
				// one-draw ticket instead.
				a.Lottery.FreeTaken["1"] = DateTime.Now;
				OpenLottery(game);

				// a ticket held: the code asks first; the server takes it, the client counts it off
				game.Click(Panel + "DimondPanel/1dimond");
				// The confirm alert fills the LotteryVar format with the one ticket held.
				Assert.Equal(string.Format(ChineseConfig.LotteryVar[0][1], 1), game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				game.WaitFor(Anim + "Award/GetItem(Clone)");
				Assert.Equal(ResName(UIClass.shilianchouGetList.Single()), Name(Shown(game, Anim + "Award").Single()));
				EndAnimation(game);
				// The ticket is used up on the server and the diamonds stay at 380.
				Assert.Equal(new[] { 0, 380 }, new[] { a.Held("50008"), a.Diamond });
				// The server appends the drawn pet at the end of the account's pets.
				Assert.Equal(UIClass.shilianchouGetList.Single(), a.Pets.Last().PetId);
				Assert.Equal("0", ((PlayerStruct.Item)PlayerConfig.UserItemList["50008"]).Amount);

				// coins: the drop's bonus pet (小哈罗) shows first, its OK starts the animation; the animation's own button
				// draws the same again
				int halos = a.Pets.Count(p => p.PetId == "10005");
				List<string> drawn = new List<string>();
				game.Click(Panel + "Tabs/Btn_Gold");
				game.Click(Panel + "CoinPanel/1w");
				// Two passes: the first is started from the coin panel, the second by the
				// animation's BtnAgain. In each, the gift panel comes first and no animation
				// exists until its OK is clicked.
				for (int n = 1; n <= 2; n++)
				{
					game.WaitFor(Panel + "GiftPlane(Clone)");
					Assert.Equal(new[] { "小哈罗" }, Shown(game, Panel + "GiftPlane(Clone)").Select(Name));
					Assert.Null(game.Find(Anim));
					game.Click(Panel + "GiftPlane(Clone)/BtnOK");
					Assert.Null(game.Find(Panel + "GiftPlane(Clone)"));
					game.WaitFor(Anim + "LotteryInfoPanel/BtnAgain");
					drawn.Add(UIClass.shilianchouGetList.Single());
					Assert.Equal(ResName(drawn[n - 1]), Name(Shown(game, Anim + "Award").Single()));
					// Each draw costs 10000 coins: 52000 goes to 42000 after the first and 32000
					// after the second.
					Assert.Equal((52000 - n * 10000).ToString(), game.Text(Main + "TopBar/lblCoin"));
					if (n == 1) game.Click(Anim + "LotteryInfoPanel/BtnAgain");
				}
				EndAnimation(game);
				// For example, holding 1 before and drawing [10005, other] gives 1 + 2 + 1 = 4.
				Assert.Equal(new[] { 32000, halos + 2 + drawn.Count(d => d == "10005") }, new[] { a.Coins, a.Pets.Count(p => p.PetId == "10005") });

				// refit parts for diamonds: the bonus part fragment (one) first, then the part drawn
				game.Click(Panel + "Tabs/Btn_GaiZhuang");
				game.Click(Panel + "GaiZhuangPanel/1dimond");
				game.WaitFor(Panel + "GiftPlane(Clone)");
				TipItem bonus = Shown(game, Panel + "GiftPlane(Clone)").Single();
				Assert.Equal(new[] { "零件碎片", "x1" }, new[] { Name(bonus), bonus.lblcount.text });
				game.Click(Panel + "GiftPlane(Clone)/BtnOK");
				game.WaitFor(Anim + "Award/GetItem(Clone)");
				string part = UIClass.shilianchouGetList.Single();
				// The drawn resource's Type must be "3", matching the refit parts' tab.
				Assert.Equal("3", ((SystemStruct.ResourceType)SystemConfig.ResTable[part]).Type);
				Assert.Equal(ResName(part), Name(Shown(game, Anim + "Award").Single()));
				EndAnimation(game);
				// Diamonds drop from 380 to 182, so this single parts draw cost 198.
				Assert.Equal(new[] { 182, 13 }, new[] { a.Diamond, a.Held("21001") });
				// The top bar and the client's item list agree with the server after the draw.
				Assert.Equal(new[] { "182", a.Held(part).ToString() }, new[] { game.Text(Main + "TopBar/lblJewel"), ((PlayerStruct.Item)PlayerConfig.UserItemList[part]).Amount });

				// refused by the server (its coins gone): its alert, and the draws still answer
				a.Coins = 0;
				game.Click(Panel + "Tabs/Btn_Gold");
				game.Click(Panel + "CoinPanel/1w");
				game.WaitFor("one_btn(Clone)");
				game.Click("one_btn(Clone)/BtnOk");
				// A second click brings the alert again, which shows the panel still answers after
				// a refusal.
				game.Click(Panel + "CoinPanel/1w");
				game.WaitFor("one_btn(Clone)");
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void DrawsTenWithTheTicketShowingAllTenInTurnAndEachNewPetAfter()
		{
			using (GameRun game = new GameRun())
			{
				OpenLottery(game);
				GameServer.Account a = game.Account();
				List<string> owned = a.Pets.Select(p => p.PetId).Distinct().ToList();
				game.Click(Panel + "DimondPanel/10dimond");
				// Filled with the one ten-draw ticket held.
				Assert.Equal(string.Format(ChineseConfig.LotteryVar[0][2], 1), game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				game.WaitFor(Anim + "Award/GetItem(Clone)");
				// Results arrive one at a time: one award at first, two after 0.2 s, and the info
				// panel only once all are in.
				Assert.Single(Shown(game, Anim + "Award"));
				Assert.Null(game.Find(Anim + "LotteryInfoPanel"));
				game.Wait(0.2f);
				Assert.Equal(2, Shown(game, Anim + "Award").Length);
				game.WaitFor(Anim + "LotteryInfoPanel");
				List<string> drawn = UIClass.shilianchouGetList.ToList();
				Assert.Equal(drawn.Select(ResName), Shown(game, Anim + "Award").Select(Name));
				Assert.Equal("2590", game.Text(Anim + "LotteryInfoPanel/lblPrice"));

				// ten draws hold a 4-star pet at least, marked with its circle
				Assert.Contains(drawn, id => int.Parse(((SystemStruct.ResourceType)SystemConfig.ResTable[id]).Star) >= 4);
				// The number of circled awards must equal the number of draws with more than three
				// stars.
				Assert.Equal(drawn.Count(id => int.Parse(((SystemStruct.ResourceType)SystemConfig.ResTable[id]).Star) > 3),
					Shown(game, Anim + "Award").Count(i => i.transform.Find("LotteryCircle(Clone)") != null));
				// each pet of a kind never owned before is shown in turn
				Assert.Equal(drawn.Where(id => !owned.Contains(id)).Select(ResName), EndAnimation(game));
				Assert.Equal(new[] { 0, 380 }, new[] { a.Held("50009"), a.Diamond });
				// The last ten pets on the server are the ten draws, in the same order.
				Assert.Equal(drawn, a.Pets.Skip(a.Pets.Count - 10).Select(p => p.PetId));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void TooLittleToPayShowsTheCodesAlertAndDrawsNothing()
		{
			using (GameRun game = new GameRun())
			{
				OpenLottery(game);
				game.Click(Panel + "Tabs/Btn_Gold");
				game.Click(Panel + "CoinPanel/10w");
				// Ten coin draws cost more than the 52000 held, so the client's own alert appears
				// and cancelling it closes it.
				Assert.Equal(ChineseConfig.AlertTwoBtn[0][20], game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnCancel");
				Assert.Null(game.Find("two_btn(Clone)"));

				game.Click(Panel + "Tabs/Btn_GaiZhuang");
				game.Click(Panel + "GaiZhuangPanel/10dimond");
				// The first alert is cancelled. The second click brings it back with the
				// AlertTwoBtn format at index 16 filled with 1800.
				game.Click("two_btn(Clone)/Btns/BtnCancel");
				game.Click(Panel + "GaiZhuangPanel/10dimond");
				Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][16], 1800), game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				// OK on that alert switches the current panel to the shop.
				Assert.Equal("Shop(Clone)", MainSceneContoller.Instance.currentPanel.name);
				game.Wait(0.5f);
				// No draw request was sent at any point in this test.
				Assert.DoesNotContain("/clientlottery/drop", game.Server.Log);
				GameServer.Account a = game.Account();
				// Coins, diamonds and the eight pets are all unchanged.
				Assert.Equal(new[] { 52000, 380, 8 }, new[] { a.Coins, a.Diamond, a.Pets.Count });
				Assert.Empty(Engine.Exceptions);
			}
		}
	}
}
