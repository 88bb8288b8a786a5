/*
 * Drives the pet screens through a GameRun and checks three things: what the screen shows, the
 * server's account (GameServer.Account) and the client's caches (PlayerConfig). Each test opens a
 * GameRun in a using block, so it is disposed at the end. A test reaches a screen through helpers
 * that build on each other: OpenLibrary enters the main screen, OpenPetList adds the pet tab, and
 * OpenPet adds a touch on one cell. Steps use Wait to cover the panels' timers, or Engine.RunUntil
 * to poll until the server's answer shows. Most tests end by asserting that Engine.Exceptions is
 * empty.
 */
using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The pet screens, as the seed's returning player (hero01) plays them from the main screen: the library
	/// (btnGenaku) with its team, pet list, storehouse and picture book tabs, and a pet's panel. hero01's pets, by auto id:
	/// 1 烈焰少女 10004 lv15, 2 10002 lv12, 3 10003 lv12 (team 1, led by 1), 4 火焰少女 10001 lv8 (team 2 with 2),
	/// 5 and 6 小哈罗 10005 lv5 and lv3, 7 攻击结晶 10006 (a material), 8 火焰少女 10001 lv20 (its max).</summary>
	public class PetTests
	{
		/// <summary>
		/// Paths are object names joined by slashes. Lib nests the library panel under the main
		/// screen, while Pet is passed to Find on its own, without Main in front.
		/// </summary>
		const string Main = "UI Root/UIParent/MainScene/";
		const string Lib = Main + "ZenlalioLibraryPanel(Clone)/";
		const string Pet = "PetPropertyPanel(Clone)/";

		static void OpenLibrary(GameRun game)
		{
			// The library button lives under the main screen, so EnterMain has to come first.
			game.EnterMain();
			game.Click(Main + "RightMenu/RightMenuList/btnGenaku");
		}

		/// <summary>The library's pet list (the list's buttons take a touch each 0.3 s).</summary>
		static void OpenPetList(GameRun game)
		{
			OpenLibrary(game);
			game.Click(Lib + "Tabs/pet_btn");
			// The wait is longer than the list's 0.3 s touch delay, so the next touch on a cell is
			// taken.
			game.Wait(0.35f);
		}

		/// <summary>Touches the object of the component under the path that the test picks (same-named copies, as a list's).</summary>
		static void Touch<T>(GameRun game, string under, Func<T, bool> which) where T : Component
		{
			// First throws if no component matches the predicate, so a test fails at once when the
			// pet it wants is missing from the list.
			game.Touch(game.Find(under).GetComponentsInChildren<T>().First(which).gameObject);
		}

		static string[] Levels(GameRun game)
		{
			// The levels are read in the list's child order, so the result shows the on-screen
			// order after a sort.
			return game.Find(Lib + "PetListPal/PetPlace/PetScroll/PetListPlace").GetComponentsInChildren<PetListItems>().Select(i => i.PetIcon.PetLevel.text).ToArray();
		}

		/// <summary>A pet's panel, from its cell in the pet list.</summary>
		static void OpenPet(GameRun game, string autoId)
		{
			OpenPetList(game);
			// Every cell has the same name, so the cell is picked by its pet's auto id rather than
			// by a path.
			Touch<PetListItems>(game, Lib + "PetListPal", i => i.ZenlalioPet.AutoPetID == autoId);
			// Gives the pet panel time to open before the caller clicks into it.
			game.Wait(0.6f);
		}

		/// <summary>Chooses a part of the refit list (its button), which asks to confirm.</summary>
		static void FitPart(GameRun game, string partId)
		{
			PetPropertyRefitPartClass item = game.Find(Pet + "RightPanel/Refit/RefitSV").GetComponentsInChildren<PetPropertyRefitPartClass>().First(p => p.ItemID == partId);
			// The touch goes to the part's SelectBtn and not to the item itself, and it only opens
			// the two-button confirm dialog; the caller clicks BtnOk.
			game.Touch(item.SelectBtn);
		}

		[Fact]
		public void PetListShowsLevelsAndStarsSortsAndOpensAPetsPropertiesAndSkills()
		{
			using (GameRun game = new GameRun())
			{
				OpenPetList(game);
				// Shows 8 pets held out of 50 places, which counts the material 7 as well.
				Assert.Equal("8/50", game.Text(Lib + "PetListPal/BagPackKongJian"));
				PetListItems[] cells = game.Find(Lib + "PetListPal").GetComponentsInChildren<PetListItems>();
				Assert.Equal(8, cells.Length);
				PetListItems first = cells.First(c => c.ZenlalioPet.AutoPetID == "1");
				// Pet 1 is at level 15, and its star sprite is the four-star one.
				Assert.Equal(new[] { "15", "004_star4" }, new[] { first.PetIcon.PetLevel.text, first.PetIcon.PetStar.spriteName });

				// sort by level: the pets (pet_type 1) from the highest level, the material (type 3) last
				game.Click(Lib + "PetListPal/Btn_ListPet");
				game.Wait(0.35f);
				game.Click(Lib + "PetSortPanel(Clone)/Btns/level_btn");
				game.Wait(0.35f);
				// Choosing a sort closes the sort panel.
				Assert.Null(game.Find(Lib + "PetSortPanel(Clone)"));
				// Pet 8's level 20 comes first. The last "1" is the material, which sorts after
				// the pets.
				Assert.Equal(new[] { "20", "15", "12", "12", "8", "5", "3", "1" }, Levels(game));

				Touch<PetListItems>(game, Lib + "PetListPal", i => i.ZenlalioPet.AutoPetID == "8");
				game.Wait(0.6f);
				// The labels are read in the same order as the expected texts: pet 8 is at its max
				// level, Lv20/20.
				Assert.Equal(new[] { "火焰少女", "Lv20/20", "(540) x 1", "1900", "10", "烈焰冲击", "3", "烈焰意志", "队伍攻击提高10%" },
					new[] { "Name", "LV", "ATK", "HP", "Caost", "Skill1Name", "Skill1CD", "Skill2Name", "Skill2Desc" }.Select(p => game.Text(Pet + "LeftMenu/" + p)));
				game.Click(Pet + "close");
				game.Wait(0.1f);
				// Closing destroys the panel, so Find returns null rather than an inactive object.
				Assert.Null(game.Find(Pet));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void PetListScrolledToItsEndBuysMoreSpace()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				OpenPetList(game);
				string list = Lib + "PetListPal/PetPlace/PetScroll";
				// Before the drag, the cell that buys more space has not been made.
				Assert.Null(game.Find(list + "/PetListPlace/EnlargeGrid_newtest(Clone)"));
				// a page down: the bag's last places (50) and the cell that buys more
				UICamera.Drag(game.Find(list), new Vector2(0, 100));
				// One engine step lets the list react to the drag before the new cell is clicked.
				Engine.Step();
				game.Click(list + "/PetListPlace/EnlargeGrid_newtest(Clone)");
				// The 20 put into the prompt matches the diamonds taken: 360 remain here, and a
				// 50-diamond place leaves 330 in the team test, both starting from 380.
				Assert.Equal(string.Format(ChineseConfig.ZenlalioTipsVar[0][11], 20), game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				// The space goes from 50 to 55, which matches BagSpaceAdded of 5. RunUntil returns
				// false if the label hasn't changed within its timeout.
				Assert.True(Engine.RunUntil(() => game.Text(Lib + "PetListPal/BagPackKongJian") == "8/55", 5), "waited for the space");
				Assert.Equal(new[] { 5, 360 }, new[] { a.BagSpaceAdded, a.Diamond });
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void UpgradeEatsTheChosenPetsForExperienceAndLevelsOnTheServer()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				game.EnterMain();
				// the team's leader, tapped on the main screen
				game.Click(Main + "TeamPet/1");
				game.Wait(0.6f);
				game.Click(Pet + "RightMenu/upgrade");
				game.Wait(1);
				string list = Pet + "RightPanel/Upgrade/UpgradeSV";
				// the pets out of every team: 5, 6 (小哈罗) and 8; nothing chosen posts nothing
				Assert.Equal(new[] { "5", "6", "8" }, game.Find(list).GetComponentsInChildren<PetPropertyUpgradeClass>().Select(p => p.Pet.AutoPetID).OrderBy(x => x));
				game.Click(Pet + "RightPanel/Upgrade/upgrade");
				// The click with nothing chosen sends no request to the server.
				Assert.DoesNotContain("/clientbag/upgrade", game.Server.Log);

				// 小哈罗 lv5 and lv3 give 300 x 5 + 300 x 3 experience: past level 15's 1500, one level up
				Touch<PetPropertyUpgradeClass>(game, list, p => p.Pet.AutoPetID == "5");
				Touch<PetPropertyUpgradeClass>(game, list, p => p.Pet.AutoPetID == "6");
				// The preview adds 2400 experience against the 3100 that two levels take (1500 for
				// level 15, then 1600). It shows +1 level and a cost of 6000 coins.
				Assert.Equal(new[] { "15 [00ff00](+1)[-] /30", "0 [00ff00](+2400)[-] /3100", "6000" },
					new[] { game.Text(Pet + "LeftMenu/LV"), game.Text(Pet + "LeftMenu/Exp"), game.Text(Pet + "RightPanel/Upgrade/UpgradeCoin") });
				// the type drawn made certain: a big success (大成功), the experience one and a half times, 3600
				game.Server.Seed.Root["upgrade"] = new JsonArray(new JsonArray("big", "1.5", "1"));
				game.Click(Pet + "RightPanel/Upgrade/upgrade");
				Assert.True(Engine.RunUntil(() => game.Find("shengjichenggong(Clone)") != null, 10), "waited for the title");
				Assert.Equal("dachengong", game.Find("shengjichenggong(Clone)").GetComponentInChildren<SkeletonAnimation>().skeleton.SkinName);
				// The 3600 experience (2400 x 1.5) spends 1500 to reach level 16 and 1600 to reach
				// 17. That leaves 500 of level 17's 1700.
				Assert.True(Engine.RunUntil(() => game.Text(Pet + "LeftMenu/LV") == "Lv17/30", 10), "waited for the upgrade");
				Assert.Equal("500/1700", game.Text(Pet + "LeftMenu/Exp"));
				GameServer.OwnedPet pet = a.Pets.Find(p => p.AutoId == "1");
				// 52000 coins less 6000 leaves 46000. The pets go from 8 to 6 because the two
				// eaten pets are removed.
				Assert.Equal(new[] { 17, 500, 46000, 6 }, new[] { pet.Level, pet.Exp, a.Coins, a.Pets.Count });
				// The client's pet cache drops the eaten pet too, not just the server.
				Assert.False(PlayerConfig.UserPetList.ContainsKey("5"));
				Assert.Equal("46000", game.Text(Main + "TopBar/lblCoin"));
				Assert.Empty(Engine.Exceptions);
			}
		}
	
		[Fact]
		public void StrengthenAddsAMaterialsAttackUpToThePetsLimit()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				GameServer.OwnedPet pet = a.Pets.Find(p => p.AutoId == "1");
				// Preset so that the crystal's 20 overshoots: 140 + 20 = 160 is held to the limit
				// of 150.
				pet.AtkAdded = 140;
				OpenPet(game, "1");
				game.Click(Pet + "RightMenu/property");
				game.Wait(1);
				// the materials (pet_type 3 and 4): 攻击结晶 gives 20 attack; 烈焰少女 takes 150 at most
				string list = Pet + "RightPanel/Upgrade/UpgradeSV";
				// The property tab lists only material 7.
				Assert.Equal(new[] { "7" }, game.Find(list).GetComponentsInChildren<PetPropertyUpgradeClass>().Select(p => p.Pet.AutoPetID));
				Touch<PetPropertyUpgradeClass>(game, list, p => p.Pet.AutoPetID == "7");
				Assert.Equal(new[] { "(633+140 [00ff00](+20)[-]) x 1", "6000" }, new[] { game.Text(Pet + "LeftMenu/ATK"), game.Text(Pet + "RightPanel/Upgrade/UpgradeCoin") });
				game.Click(Pet + "RightPanel/Upgrade/upgrade");
				Assert.True(Engine.RunUntil(() => game.Text(Pet + "LeftMenu/ATK") == "(633+150) x 1", 10), "waited for the strengthening");
				// Strengthening keeps the level at 15. It costs 6000 coins and eats the material,
				// so the pets go from 8 to 7.
				Assert.Equal(new[] { 150, 15, 46000, 7 }, new[] { pet.AtkAdded, pet.Level, a.Coins, a.Pets.Count });
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void UpgradeIsRefusedWithTooFewCoins()
		{
			using (GameRun game = new GameRun())
			{
				// 5000 coins is below the 6000 that eating pets 5 and 6 costs.
				game.Account().Coins = 5000;
				// Adds a 10007 pet to the server account before the screens load. Its auto id
				// isn't fixed here, so the test finds it by PetID.
				game.Server.State.AddPet(game.Account(), "10007", 1);
				OpenPet(game, "1");
				game.Click(Pet + "RightMenu/upgrade");
				game.Wait(1);
				string list = Pet + "RightPanel/Upgrade/UpgradeSV";
				// a pet of more than three stars asks first; cancelled, the tabs still change
				Touch<PetPropertyUpgradeClass>(game, list, p => p.Pet.PetID == "10007");
				game.Click(Pet + "RightPanel/Upgrade/upgrade");
				Assert.Equal(ChineseConfig.AlertTwoBtn[0][19], game.Text("two_btn(Clone)/Info"));
				// Cancelling leaves the choice unsent, and the panel still answers its tab
				// buttons.
				game.Click("two_btn(Clone)/Btns/BtnCancel");
				game.Click(Pet + "RightMenu/property");
				game.Wait(1);
				// After the switch, the property tab lists only material 7 again.
				Assert.Equal(new[] { "7" }, game.Find(list).GetComponentsInChildren<PetPropertyUpgradeClass>().Select(p => p.Pet.AutoPetID));
				game.Click(Pet + "RightMenu/upgrade");
				game.Wait(1);
				Touch<PetPropertyUpgradeClass>(game, list, p => p.Pet.AutoPetID == "5");
				Touch<PetPropertyUpgradeClass>(game, list, p => p.Pet.AutoPetID == "6");
				// 6000 coins asked, 5000 held: the code refuses
				game.Click(Pet + "RightPanel/Upgrade/upgrade");
				// The refusal comes from the client: the one-button alert shows, and the next
				// check proves no request went out.
				Assert.Equal(ChineseConfig.AlertOneBtn[0][16], game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");
				Assert.DoesNotContain("/clientbag/upgrade", game.Server.Log);
			}
		}

		[Fact]
		public void EvolutionShowsTheTreeAndEvolvesAMaxLevelPetWithItsMaterials()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				// Pet 8 is 火焰少女 at level 20, its max, so evolution is allowed.
				OpenPet(game, "8");
				game.Click(Pet + "RightMenu/evolution");
				game.Wait(0.8f);
				// the tree of 火焰少女: itself, and 烈焰少女 to evolve into ("ok")
				Assert.NotNull(game.Find(Pet + "EvolutionTree/10001"));
				game.Click(Pet + "EvolutionTree/ok");
				string show = "EvolutionShowPanel(Clone)/";
				// WaitFor blocks until the show panel has built its material row.
				game.WaitFor(show + "JinHuaPlace/JinHuaList/EvolutionShowItem(Clone)");
				// "20/30" is the kept level against the new pet's max. "12/1" is the potion held
				// against the one it needs.
				Assert.Equal(new[] { "火焰少女", "烈焰少女", "20/30", "经验药水", "12/1" }, new[] { game.Text(show + "NowPet/name"),
					game.Text(show + "NextPet/name"), game.Text(show + "NextPet/level"), game.Text(show + "JinHuaPlace/JinHuaList/EvolutionShowItem(Clone)/Name"),
					game.Text(show + "JinHuaPlace/JinHuaList/EvolutionShowItem(Clone)/Num") });
				game.Click(show + "Btn_JinHua");
				game.WaitFor("EvolutionEffection(Clone)/btnOK", 15);
				Assert.Equal("烈焰少女", game.Text("EvolutionEffection(Clone)/lblPetName"));
				game.Click("EvolutionEffection(Clone)/btnOK");
				Assert.Equal(new[] { "烈焰少女", "Lv20/30" }, new[] { game.Text(Pet + "LeftMenu/Name"), game.Text(Pet + "LeftMenu/LV") });
				GameServer.OwnedPet pet = a.Pets.Find(p => p.AutoId == "8");
				// The pet keeps auto id 8 and level 20 but becomes 10004. Coins go from 52000 to
				// 51000, and the potion from 12 to 11.
				Assert.Equal(new[] { "10004", "20", "51000", "11" }, new[] { pet.PetId, pet.Level.ToString(), a.Coins.ToString(), a.Held("20001").ToString() });
				// The client's item cache is updated with the amount as a string.
				Assert.Equal("11", ((PlayerStruct.Item)PlayerConfig.UserItemList["20001"]).Amount);
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void BreakthroughTakesAPetOfItsKindAndAnItem()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				// Set on the server before the screens load, so pet 5 opens at its max level.
				a.Pets.Find(p => p.AutoId == "5").Level = 20;
				OpenPet(game, "5");
				// 小哈罗 at its max level breaks through (Petevo type 2) into 哈罗勇士: another 小哈罗 and a potion, 500 coins
				game.Click(Pet + "RightMenu/evolution");
				game.Wait(0.8f);
				string list = Pet + "RightPanel/Evolution/EvolutionSV";
				// "1/1" is pet 6, the other 小哈罗, and "12/1" is the potion.
				Assert.Equal(new[] { "1/1", "12/1" }, game.Find(list).GetComponentsInChildren<PetPropertyEvolutionClass>().Select(m => m.Num.text));
				Assert.Equal("500", game.Text(Pet + "RightPanel/Evolution/EvolutionCoin"));
				game.Click(Pet + "RightPanel/Evolution/evolution");
				Assert.True(Engine.RunUntil(() => game.Text(Pet + "LeftMenu/Name") == "哈罗勇士", 5), "waited for the breakthrough");
				// Pet 5 becomes 10008 at the same level. 52000 less 500 coins leaves 51500, one
				// potion is used, and pet 6 is consumed, so the pets go from 8 to 7.
				Assert.Equal(new[] { "10008", "20", "51500", "11", "7" }, new[] { a.Pets.Find(p => p.AutoId == "5").PetId, a.Pets.Find(p => p.AutoId == "5").Level.ToString(),
					a.Coins.ToString(), a.Held("20001").ToString(), a.Pets.Count.ToString() });
				Assert.False(PlayerConfig.UserPetList.ContainsKey("6"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void EvolutionIsRefusedForAPetWithNoTreeAndBelowTheMaxLevel()
		{
			using (GameRun game = new GameRun())
			{
				OpenPet(game, "1");
				game.Click(Pet + "RightMenu/evolution");
				// Pet 1 has no tree, so the evolution button shows an alert instead of the tree.
				Assert.Equal(ChineseConfig.PetPropertyVar[0][3], game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");
				// Closing returns to the pet list, which stays open, so the next touch needs no
				// OpenPetList.
				game.Click(Pet + "close");

				// 火焰少女 lv8: the code refuses it below its max level
				Touch<PetListItems>(game, Lib + "PetListPal", i => i.ZenlalioPet.AutoPetID == "4");
				game.Wait(0.6f);
				game.Click(Pet + "RightMenu/evolution");
				game.Wait(0.8f);
				game.Click(Pet + "EvolutionTree/ok");
				game.Wait(0.1f);
				game.Click("EvolutionShowPanel(Clone)/Btn_JinHua");
				// The show panel opens for the lv8 pet, but pressing evolve gives the alert.
				Assert.Equal(ChineseConfig.AlertOneBtn[0][17], game.Text("one_btn(Clone)/Info"));
			}
		}

		[Fact]
		public void RefitFitsAPartAndAnotherOfItsTypeTakesItsPlace()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				OpenPet(game, "1");
				// position 1 has parts of its type in the bag (强化零件 30001, 精密瞄具 31001)
				Assert.NotNull(game.Find(Pet + "RightMenu/wp1/AddIcon"));
				game.Click(Pet + "RightMenu/wp1");
				game.Wait(0.8f);
				string list = Pet + "RightPanel/Refit/RefitSV";
				Assert.Equal(new[] { "强化零件", "精密瞄具" }, game.Find(list).GetComponentsInChildren<PetPropertyRefitPartClass>().Select(p => p.Name.text).OrderBy(n => n));
				FitPart(game, "30001");
				Assert.Equal(ChineseConfig.AlertTwoBtn[0][18], game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				// ATK goes from 633 to 643, so 强化零件 adds 10.
				Assert.True(Engine.RunUntil(() => game.Text(Pet + "LeftMenu/ATK") == "(643) x 1", 5), "waited for the part");
				Assert.Equal("part_30001", game.Find(Pet + "RightMenu/wp1/Icon").GetComponent<UISprite>().spriteName);
				// The server keeps one refit row of three strings, with 30001 as the part id.
				Assert.Equal(new[] { "1", "1", "30001" }, a.Refits.Single());

				// 精密瞄具 (+1% attack) replaces it: the part fitted shows first, with no button; 强化零件 goes back to the bag
				game.Wait(0.6f);
				game.Click(Pet + "RightMenu/wp1");
				game.Wait(0.8f);
				PetPropertyRefitPartClass on = game.Find(list).GetComponentsInChildren<PetPropertyRefitPartClass>().Single(p => p.HasRefit);
				Assert.Equal("30001", on.ItemID);
				Assert.False(on.SelectBtn.activeSelf);
				FitPart(game, "31001");
				game.Click("two_btn(Clone)/Btns/BtnOk");
				// 633 plus 1% is 639.33, and the label shows 639.
				Assert.True(Engine.RunUntil(() => game.Text(Pet + "LeftMenu/ATK") == "(639) x 1", 5), "waited for the part");
				Assert.Equal(new[] { "1", "1", "31001" }, a.Refits.Single());
				// 30001 went from 2 to 1 when fitted and back to 2 when replaced. The one 31001
				// held is now fitted, so 0 remain.
				Assert.Equal(new[] { 2, 0 }, new[] { "30001", "31001" }.Select(a.Held));
				// The client's refit list for pet 1 holds only the new part.
				Assert.Equal("31001", ((System.Collections.Generic.List<PlayerStruct.RefitPart>)PlayerConfig.UserRefitList["1"]).Single().PartID);
				// An item whose count reaches 0 leaves the client's item cache.
				Assert.False(PlayerConfig.UserItemList.ContainsKey("31001"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void DecomposeTurnsTheChosenPetsIntoItems()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				OpenPetList(game);
				string list = Lib + "PetListPal/";
				game.Click(list + "Btn_ChaiJie");
				game.Wait(0.35f);
				// nothing chosen: the code refuses
				game.Click(list + "PetChaiJiePanel/Btn_ChaiJieGo");
				// Going ahead with no pet chosen shows this alert and sends nothing.
				Assert.Equal(ChineseConfig.Chaijie[0][9], game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");
				game.Wait(0.35f);

				// a box lists the pets that can go: of the Petdecompose list, in no team, wearing no part (5, 6)
				game.Click(list + "PetChaiJiePanel/Kuangs/Kuang1");
				game.Wait(0.35f);
				// The list shown is the chooser for box 1: pets 1 to 4 are in teams, 7 is a
				// material, and 8 isn't offered.
				Assert.Equal(new[] { "5", "6" }, game.Find(list).GetComponentsInChildren<PetListItems>().Select(c => c.ZenlalioPet.AutoPetID).OrderBy(x => x));
				Touch<PetListItems>(game, list, c => c.ZenlalioPet.AutoPetID == "5");
				game.Wait(0.35f);
				Touch<PetListItems>(game, list, c => c.ZenlalioPet.AutoPetID == "6");
				game.Wait(0.35f);
				// The chosen count, 2, is put into the panel's label text.
				Assert.Equal(string.Format(ChineseConfig.Chaijie[0][2], 2), game.Text(list + "ChaiJieChooseNum"));
				game.Click(list + "Btn_ChaiJie");
				game.Wait(0.35f);
				// The first box holds the first pet chosen.
				Assert.Equal("5", game.Find(list + "PetChaiJiePanel/Kuangs/Kuang1/PetIcon").GetComponent<UIPetIcon>().Pet.AutoPetID);
				game.Click(list + "PetChaiJiePanel/Btn_ChaiJieGo");
				game.WaitFor(list + "PetChaiJiePanel/Kuangs/GetItemIcons(Clone)");
				// each 2-star 小哈罗 gives 2 part fragments (the seed's decompose rewards)
				Assert.Equal(new[] { "2", "2" }, game.Find(list + "PetChaiJiePanel/Kuangs").GetComponentsInChildren<GetItemIcons>().Select(g => g.IconNums.text));
				// Pets go from 8 to 6. 21001 goes from 12 to 16, 2 for each pet.
				Assert.Equal(new[] { 6, 16 }, new[] { a.Pets.Count, a.Held("21001") });
				Assert.False(PlayerConfig.UserPetList.ContainsKey("6"));
				Assert.Equal("16", ((PlayerStruct.Item)PlayerConfig.UserItemList["21001"]).Amount);
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void TeamTakesANewMemberAndANewCaptainAndTheServerKeepsThemInTheirOrder()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				OpenLibrary(game);
				string team = Lib + "TeamPanel/TeamPetPal/";
				// Team 1's members are read in the list's order.
				Assert.Equal(new[] { "1", "2", "3" }, game.Find(team + "PetTeamList").GetComponentsInChildren<UIMemberDetails>().Select(m => m.CurrentActionMember.AutoPetID));
				Assert.Equal(new[] { "32/52", "烈焰之心" }, new[] { game.Text(team + "lblLeadership"), game.Text(team + "LeaderSkillName") });

				// the empty place: the pets out of the team, a material left out; 小哈罗 (leadership 6) joins at a free order
				game.Click(team + "PetTeamList/EmptyMember(Clone)");
				string others = Lib + "TeamPanel/UIPetMakeUpTeam/ReplaceScroll/RepacePetLIst";
				// The material 7 is left out. The other pets out of team 1 are offered, including
				// team 2's pet 4.
				Assert.Equal(new[] { "4", "5", "6", "8" }, game.Find(others).GetComponentsInChildren<UIMemberDetails>().Select(m => m.CurrentActionMember.AutoPetID).OrderBy(x => x));
				Touch<UIMemberDetails>(game, others, m => m.CurrentActionMember.AutoPetID == "5");
				// 小哈罗's leadership of 6 takes the total from 32 to 38.
				Assert.Equal("38/52", game.Text(team + "lblLeadership"));
				UIMemberDetails added = game.Find(team + "PetTeamList").GetComponentsInChildren<UIMemberDetails>().Single(m => m.CurrentActionMember.AutoPetID == "5");
				// Either free order is accepted, so the test keeps the one given and checks it
				// later at the server.
				Assert.Contains(added.CurrentOrder, new[] { 4, 8 });

				// the captain's place: 火焰少女 lv20 becomes the captain, at order 1
				game.Wait(0.6f);
				// Touching the leader's place, then a pet from the list, swaps that pet in as
				// captain.
				Touch<UIMemberDetails>(game, team + "PetTeamList", m => m.CurrentActionMember.IsLeader == "1");
				Touch<UIMemberDetails>(game, others, m => m.CurrentActionMember.AutoPetID == "8");
				// The total falls to 36 and the leader skill changes, which shows that pet 8
				// replaced pet 1.
				Assert.Equal(new[] { "36/52", "烈焰意志" }, new[] { game.Text(team + "lblLeadership"), game.Text(team + "LeaderSkillName") });
				game.Click(team + "SaveTeamChange");
				// Nothing reaches the server until SaveTeamChange. The poll waits for the fourth
				// member of team 1.
				Assert.True(Engine.RunUntil(() => a.Team.Count(t => t.TeamId == "1") == 4, 5), "waited for the team");
				// The server's rows keep their order: 8 is captain at order 1, 2 and 3 keep
				// theirs, and 5 has the order it was given.
				Assert.Equal(new[] { "8:1:True", "2:2:False", "3:3:False", "5:" + added.CurrentOrder + ":False" },
					a.Team.Where(t => t.TeamId == "1").Select(t => t.AutoId + ":" + t.Order + ":" + t.Leader));
				// Team 2 keeps its two members.
				Assert.Equal(2, a.Team.Count(t => t.TeamId == "2"));

				// back on the main screen, the new captain leads the team
				game.Wait(0.6f);
				game.Click(Lib + "Btn_back");
				game.Wait(0.1f);
				// The main screen's team children are named by auto id and rebuilt in the saved
				// order.
				Assert.Equal(new[] { "8", "2", "3", "5" }, Enumerable.Range(0, 4).Select(i => game.Find(Main + "TeamPet").transform.GetChild(i).name));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void TeamPlacesShowTheOtherTeamAndALockedPlaceIsBoughtInOrder()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				OpenLibrary(game);
				string team = Lib + "TeamPanel/TeamPetPal/";
				game.Click(team + "Teams/Team2");
				// Team 2 lists pet 4 before pet 2.
				Assert.Equal(new[] { "4", "2" }, game.Find(team + "PetTeamList").GetComponentsInChildren<UIMemberDetails>().Select(m => m.CurrentActionMember.AutoPetID));

				// the places: the team sent first, then its pets on their places, three places locked
				game.Click(team + "Btn_ZhanWei");
				game.WaitFor(Lib + "TeamPanel/UIAdjustPanel/AdjustPetsList/MemberAdjustDetail(Clone)");
				game.Wait(0.3f);
				string adjust = Lib + "TeamPanel/UIAdjustPanel/";
				// There is one adjust entry for each of team 2's two pets.
				Assert.Equal(2, game.Find(adjust + "AdjustPetsList").transform.childCount);
				Assert.NotNull(game.Find(adjust + "Seats/Seat1/AdjustMember"));
				// Lock 2 isn't next in order, so it only shows a one-button alert. Lock 0 then
				// offers the purchase at 50.
				game.Click(adjust + "Locks/2");
				Assert.Equal(ChineseConfig.BuyPos[0][0], game.Text("one_btn(Clone)/Info"));
				game.Click("one_btn(Clone)/BtnOk");
				game.Click(adjust + "Locks/0");
				Assert.Equal(string.Format(ChineseConfig.BuyPos[0][1], 50), game.Text("two_btn(Clone)/Info"));
				game.Click("two_btn(Clone)/Btns/BtnOk");
				Assert.True(Engine.RunUntil(() => game.Find(adjust + "Locks/0") == null, 5), "waited for the place");
				// 380 diamonds less 50 leaves 330, and the server counts one unlock.
				Assert.Equal(new[] { 1, 330 }, new[] { a.UnlockTimes, a.Diamond });
				Assert.Equal(1, PlayerConfig.UserBasic.Unlock_times);
				Assert.Equal("330", game.Text(Main + "TopBar/lblJewel"));
				game.Click(adjust + "cancle_btn");
				// transform.Find also finds an inactive child, so cancelling is shown to hide the
				// panel, not destroy it.
				Assert.False(game.Find(Lib + "TeamPanel").transform.Find("UIAdjustPanel").gameObject.activeSelf);
				// teams 3 and 4, never set, start as team 1
				game.Click(team + "Teams/Team4");
				// Team 4 shows team 1's pets.
				Assert.Equal(new[] { "1", "2", "3" }, game.Find(team + "PetTeamList").GetComponentsInChildren<UIMemberDetails>().Select(m => m.CurrentActionMember.AutoPetID));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void APlacePastThePlayersDiamondsOffersTheShop()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				// 40 diamonds is below the 50 the first place costs.
				a.Diamond = 40;
				OpenLibrary(game);
				string team = Lib + "TeamPanel/TeamPetPal/";
				// a place for 50 diamonds, 40 held: the code offers the shop instead
				game.Click(team + "Btn_ZhanWei");
				game.WaitFor(Lib + "TeamPanel/UIAdjustPanel/AdjustPetsList/MemberAdjustDetail(Clone)");
				game.Click(Lib + "TeamPanel/UIAdjustPanel/Locks/0");
				game.Click("two_btn(Clone)/Btns/BtnOk");
				// The second dialog replaces the purchase prompt. No unlock request is sent, and
				// the count stays at 0.
				Assert.Equal(ChineseConfig.AlertTwoBtn[0][2], game.Text("two_btn(Clone)/Info"));
				Assert.DoesNotContain("/clientshop/unlock", game.Server.Log);
				Assert.Equal(0, a.UnlockTimes);
			}
		}

		[Fact]
		public void PictureBookShowsTheOwnedPetsAndTheUnknownOneAndPreviewsAPet()
		{
			using (GameRun game = new GameRun())
			{
				OpenLibrary(game);
				game.Click(Lib + "Tabs/icon_btn");
				string book = Lib + "PetIconPal/PetList";
				UIPetIconOnly[] pets = game.Find(book).GetComponentsInChildren<UIPetIconOnly>();
				// the pets of the picture book (Res rows of pets numbered in their Desc), in their order; 暗影巨龙 never owned
				Assert.Equal(new[] { "No . 1", "No . 2", "No . 3", "No . 4", "No . 5", "No . 6" }, pets.Select(p => p.PetNums.text));
				Assert.Equal(new[] { "10001", "10002", "10003", "10004", "10005", "10007" }, pets.Select(p => p.PetIcon.Pet.PetID));
				// The marker is active only on 10007, the one pet that no pet of hero01 is.
				Assert.Equal(new[] { "10007" }, pets.Where(p => p.IsEverHavePets.activeSelf).Select(p => p.PetIcon.Pet.PetID));

				Touch<UIPetIconOnly>(game, book, p => p.PetIcon.Pet.PetID == "10007");
				game.Wait(0.1f);
				// a preview: the pet at level 1 and what its levels bring, no upgrade, evolution or parts
				Assert.Equal(new[] { "暗影巨龙", "1 [00ff00](+29)[-] /30", "雷光一闪" },
					new[] { "Name", "LV", "Skill1Name" }.Select(l => game.Text(Pet + "LeftMenu/" + l)));
				// The preview has no upgrade button.
				Assert.Null(game.Find(Pet + "RightMenu/upgrade"));
				game.Click(Pet + "close");
				game.Click(Lib + "PetIconPal/Btn_Quit");
				Assert.Null(game.Find(book));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void QuickComposeMakesEveryPieceIntoItsItemOrPet()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				OpenLibrary(game);
				game.Click(Lib + "Tabs/depot_btn");
				string store = Lib + "StroeHousePal/";
				// QuickRed marks that something can be composed, and it is gone once everything
				// is.
				Assert.NotNull(game.Find(store + "QuickHeCheng/QuickRed"));
				game.Click(store + "QuickHeCheng");
				// 12 part fragments make 2 parts (5 each), 10 火焰少女 fragments make one 火焰少女
				Assert.Equal(new[] { "10/10:1", "12/5:2" }, game.Find(store + "QuickHeChengPanel(Clone)/List").GetComponentsInChildren<QuickHeChengItem>()
					.Select(i => i.lblBefore.text + ":" + i.lblAfter.text).OrderBy(x => x));
				game.Click(store + "QuickHeChengPanel(Clone)/Btns/SureHecheng");
				game.WaitFor(store + "HeChengOkPanel(Clone)");
				Assert.Null(game.Find(store + "QuickHeChengPanel(Clone)"));
				// 21001 goes from 12 to 2, 30001 from 2 to 4, and 90001 from 10 to 0.
				Assert.Equal(new[] { 2, 4, 0 }, new[] { "21001", "30001", "90001" }.Select(a.Held));
				// The composed pet is added last to the server's list at level 1, and the client's
				// cache holds its new auto id.
				Assert.Equal(new[] { "10001", "1" }, new[] { a.Pets.Last().PetId, a.Pets.Last().Level.ToString() });
				Assert.True(PlayerConfig.UserPetList.ContainsKey(a.Pets.Last().AutoId));
				Assert.Null(game.Find(store + "QuickHeCheng/QuickRed"));
				game.Click(store + "HeChengOkPanel(Clone)/Btn_quit");
				Assert.Null(game.Find(store + "HeChengOkPanel(Clone)"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void ComposeAChosenNumberShowsWhatItMade()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account();
				OpenLibrary(game);
				game.Click(Lib + "Tabs/depot_btn");
				// the part fragments' detail, then compose: up to 2, the number chosen
				Touch<StoreDetails>(game, Lib + "StroeHousePal/PetListGird", d => d.Array[1] == "21001");
				game.Click(Lib + "StoreDetailTipes(Clone)/MoveThing/hecheng_btn");
				string num = Lib + "HeChengNumPanel(Clone)/";
				// "1/2" is the number chosen against the most that 12 fragments at 5 each allow.
				Assert.Equal(new[] { "1/2", "12/5", "强化零件" }, new[] { game.Text(num + "heChengNum"), game.Text(num + "HavNum"), game.Text(num + "lblItemName") });
				game.Click(num + "addNum");
				game.Click(num + "addNum");
				// Two clicks on addNum stop at the max, 2, and don't go past it.
				Assert.Equal("2/2", game.Text(num + "heChengNum"));
				game.Click(num + "Hecheng");
				game.WaitFor(Lib + "HeChengGetPanel(Clone)");
				Assert.Equal("x2", game.Text(Lib + "HeChengGetPanel(Clone)/GetItem/lblCount"));
				// 21001 goes from 12 to 2 and 30001 from 2 to 4, the same as the quick compose.
				Assert.Equal(new[] { 2, 4 }, new[] { "21001", "30001" }.Select(a.Held));
				game.Click(Lib + "HeChengGetPanel(Clone)/closeBtn");
			}
		}
	}
}
