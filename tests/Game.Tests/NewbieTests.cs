using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	/// <summary>The newbie guide (NewbieController's parts 1..14), as a new player plays it from the quick login: the
	/// newbie stages 1001, 1002 and 1003 with the guide's hints, arrows and forced moves, the captain's choice, then the
	/// main screen's guided steps until the guide is over; the server keeping the guide's part; the stories of a stage.</summary>
	public class NewbieTests
	{
		const string Main = "UI Root/UIParent/MainScene/";
		const string UI = "Fight/UI Root/UIParent/GameUI/";
		const string Hand = "NewbieClick(Clone)/HandPos/ClickBtn";
		const string Story = "UIStory(Clone)/";
		const string Team = "PetTeamList/MemberDetail(Clone)/PetIcon";

		/// <summary>
		/// One Engine.Step past GameRun's wait, so every helper here acts a step into the team's
		/// turn.
		/// </summary>
		static void WaitForTeamTurn()
		{
			GameRun.WaitForTeamTurn();
			Engine.Step();
		}

		/// <summary>A move on the team's turn (a drag), and the fight until that move is over.</summary>
		static void Move(GameRun game, string pet, string grid)
		{
			// A refused drag never ends the turn, so this assert fails on it. The forced moves'
			// refused drags call game.Drag directly.
			WaitForTeamTurn();
			game.Drag(pet, grid);
			Assert.True(Engine.RunUntil(() => !TeamTurn(), 10), "the move was taken");
		}

		/// <summary>The team attacks where it stands (the stay button) on its turn.</summary>
		static void Stay(GameRun game)
		{
			WaitForTeamTurn();
			game.Click(UI + "UIHead/StayAttackBtn");
			Assert.True(Engine.RunUntil(() => !TeamTurn(), 10), "the stay was taken");
		}

		static bool Won(GameRun game)
		{
			return game.Find("FinishStageBounsAlert(Clone)/BtnOK") != null || game.Find("UIFightWin(Clone)/bottom/btnContinue") != null;
		}

		/// <summary>From the win: the first clear's diamonds (when given), the win screen's continue.</summary>
		static void Continue(GameRun game)
		{
			// The diamonds alert shows only on a stage's first clear; after its OK the win
			// screen's continue has to be waited for.
			Assert.True(Engine.RunUntil(() => Won(game), 20), "waited for the win");
			Engine.Step();
			if (game.Find("FinishStageBounsAlert(Clone)/BtnOK") != null)
			{
				game.Click("FinishStageBounsAlert(Clone)/BtnOK");
				game.WaitFor("UIFightWin(Clone)/bottom/btnContinue");
			}
			game.Click("UIFightWin(Clone)/bottom/btnContinue");
		}

		/// <summary>Touches the guide's hand (the button it points at) once it shows.</summary>
		static void Follow(GameRun game)
		{
			// The hand can show before its collider takes touches, and a click before that would
			// be lost.
			Assert.True(Engine.RunUntil(() => game.Find(Hand) != null && game.Find(Hand).GetComponent<Collider>().enabled, 30), "waited for the hand");
			Engine.Step();
			game.Click(Hand);
		}

		/// <summary>Closes the guide's explanation (WordDesc, TeamDesc...) once it shows, and gives its text.</summary>
		static string Ok(GameRun game, string alert)
		{
			game.WaitFor(alert + "(Clone)/BtnOk", 30);
			string info = game.Text(alert + "(Clone)/Info");
			game.Click(alert + "(Clone)/BtnOk");
			return info;
		}

		/// <summary>Skips the story once it shows, and gives its first speaker.</summary>
		static string SkipStory(GameRun game)
		{
			game.WaitFor(Story + "BtnSkip", 30);
			string speaker = game.Text(Story + "RoleName/Label");
			game.Click(Story + "BtnSkip");
			return speaker;
		}

		/// <summary>A long press (the guide's PRESS hand on a team member's icon).</summary>
		static void Hold(GameRun game, string path)
		{
			game.WaitFor(path);
			GameObject go = game.Find(path);
			// True only when the press was taken; 0.4 seconds held makes it a long press.
			Assert.True(UICamera.Press(go, true));
			game.Wait(0.4f);
			UICamera.Press(go, false);
		}

		static string Newbie(int i)
		{
			return ChineseConfig.NewbieInfo[0][i];
		}

		/// <summary>A new player from the quick login through the role, the pictures and the first story, into stage 1001.</summary>
		static GameServer.Account NewPlayer(GameRun game)
		{
			game.Click("UILogin/BtnRushLogin");
			game.WaitFor("UIWelcome(Clone)");
			game.Click("UIWelcome(Clone)/BtnGameStart");
			game.WaitFor("UISetSex(Clone)", 30);
			game.Click("UISetSex(Clone)/man");
			game.Click("NicknamePanel/BtnRandomName");
			// The random name arrives later, and the submit needs it filled.
			Assert.True(Engine.RunUntil(() => game.Find("NicknamePanel/Nickname").GetComponent<UIInput>().value != "", 20));
			game.Click("NicknamePanel/BtnSubmit");
			game.WaitFor("Play4Pic1");
			game.Click("Play4Pic1/BtnSkip");
			game.Click("Play4Pic1/BtnSkip");
			Assert.Equal("阿斯兰", SkipStory(game));
			return game.Server.State.FindById(PlayerConfig.UserID);
		}

		[Fact]
		public void TheGuideTakesANewPlayerThroughItsFightsAndTheMainScreenUntilItIsOver()
		{
			using (GameRun game = new GameRun())
			{
				// the lottery's draw and the new member's place (the client's random) are fixed for the test
				game.Server.Seed.Root["lottery"]["types"]["1"]["draws"] = new JsonArray(new JsonArray("10004", "1", "1"));
				UnityEngine.Random.seed = 7;
				GameServer.Account a = NewPlayer(game);
				TheNewbieStages(game, a);
				TheMainScreensSteps(game, a);
				TheLibrarysSteps(game, a);
				TheLastSteps(game, a);
				Assert.Empty(Engine.Exceptions);
			}
		}

		/// <summary>Parts 2 to 5: stage 1001 (the first moves), 1002, the captain's choice back in Login, 1003.</summary>
		static void TheNewbieStages(GameRun game, GameServer.Account a)
		{
			// stage 1001, the three newbie girls on the area's places (3, 7, 12); the guide's story, then a free move
			Assert.Equal("阿斯兰", SkipStory(game));
			WaitForTeamTurn();
			// A pet's name keeps its starting grid: pet10001_3 is still called so after it moves
			// to grid 0.
			Assert.Equal(new[] { 3, 7, 12 }, new[] { "pet10001_3", "pet10002_7", "pet10003_12" }.Select(game.GridOf));
			Move(game, "pet10001_3", "grid0");
			Assert.Equal(0, game.GridOf("pet10001_3"));
			Ok(game, "MoveAreaDesc");
			// a forced move: the arrow on the pet at 7; another pet can't be moved, this one only to 5
			WaitForTeamTurn();
			Assert.NotNull(game.Find(UI + "UIHint/TutorialArrow "));
			// Both drags are refused: the pets keep their grids and the turn goes on.
			game.Drag("pet10003_12", "grid13");
			Assert.Equal(12, game.GridOf("pet10003_12"));
			game.Drag("pet10002_7", "grid6");
			Assert.Equal(7, game.GridOf("pet10002_7"));
			Move(game, "pet10002_7", "grid5");
			Assert.Equal(5, game.GridOf("pet10002_7"));
			Move(game, "pet10003_12", "grid9");
			Assert.Equal(Newbie(4), Ok(game, "WordDesc"));
			// the captain's skill: only the captain's head answers, and moves wait until it is used
			WaitForTeamTurn();
			game.Click(UI + "UIHead/btnHead1");
			game.Wait(1);
			game.Click(UI + "UISkill/btnConfirm");
			game.Wait(3);
			game.StayUntil(() => game.Find(Story + "BtnSkip") != null);
			Assert.Equal("阿斯兰", SkipStory(game));
			// the rest of the stage is free; won, stage 1002 follows straight away
			game.StayUntil(() => Won(game));
			// At the win of 1001 the server's part is still 0; it reads 2 only once back in Login.
			Assert.Equal(0, a.Newbie);
			Assert.NotNull(a.Stages.Find(s => s.StageId == "1001"));
			Continue(game);
			Assert.True(Engine.RunUntil(() => UIClass.CurrentStageID == 1002 && game.Find(Story + "BtnSkip") != null, 30), "waited for stage 1002");
			Engine.Step();
			Assert.Equal("夏娅", SkipStory(game));
			game.StayUntil(() => game.Find(Story + "BtnSkip") != null);
			SkipStory(game);

			// back in Login: the pictures and the story of the captains, and the choice
			game.WaitFor("Play4Pic3/Play4Pic3", 30);
			Assert.Equal(2, a.Newbie);
			game.Click("Play4Pic3/Play4Pic3");
			Assert.Equal("吉拉", SkipStory(game));
			game.WaitFor("Play4Pic2");
			game.Click("Play4Pic2/BtnSkip");
			game.WaitFor("UISelectGirl(Clone)");
			// The second captain's main skill, to check the text Girl2 shows before Girl1 is
			// chosen.
			SystemStruct.SkillProperty skill = (SystemStruct.SkillProperty)SystemConfig.SkillTable[((SystemStruct.Pet)SystemConfig.PetTable[SystemConfig.SelectCaptainList[1][0]]).main_skill];
			game.Click("UISelectGirl(Clone)/Girls/Girl2");
			Assert.Equal(skill.skill_name, game.Text("UISelectGirl(Clone)/Info/SkillName"));
			game.Click("UISelectGirl(Clone)/Girls/Girl1");
			game.Click("UISelectGirl(Clone)/Info/BtnSelect");

			// stage 1003 with the captain alone: two free moves, a forced one, a double tap, the rest of the area
			Assert.True(Engine.RunUntil(() => a.EntryStage == "1003" && Application.loadedLevelName == "Fight", 30), "waited for stage 1003");
			// The newbie girls of 1001 and 1002 are never owned: the account has only the chosen
			// captain at level 5.
			Assert.Equal(new[] { "10001:5" }, a.Pets.Select(p => p.PetId + ":" + p.Level));
			Assert.Equal(4, a.Newbie);
			WaitForTeamTurn();
			Assert.Equal(1, game.GridOf("pet10001_1"));
			Stay(game);
			Assert.Equal(Newbie(12), Ok(game, "WordDesc"));
			Stay(game);
			Move(game, "pet10001_1", "grid4");
			Assert.Equal(Newbie(10), Ok(game, "WordDesc"));
			WaitForTeamTurn();
			// a double tap (the Host's two taps typed together)
			Assert.StartsWith("tapped", Host.Program.Tap("pet10001_1"));
			Assert.StartsWith("tapped", Host.Program.Tap("pet10001_1"));
			Assert.True(Engine.RunUntil(() => !TeamTurn(), 10), "the double tap ended the move");
			game.StayUntil(() => game.Find("WordDesc(Clone)/BtnOk") != null);
			// the boss area: the captain's skill, then free
			Assert.Equal(Newbie(13), Ok(game, "WordDesc"));
			WaitForTeamTurn();
			game.Click(UI + "UIHead/btnHead1");
			game.Wait(1);
			game.Click(UI + "UISkill/btnConfirm");
			game.Wait(3);
			game.StayUntil(() => Won(game));
			Continue(game);
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main", 30), "waited for Main");
		}

		/// <summary>Parts 6 to 10 on the main screen: the award, the lottery, the team, the map's first stage again, the
		/// activity stage.</summary>
		static void TheMainScreensSteps(GameRun game, GameServer.Account a)
		{
			Assert.Equal("吉拉", SkipStory(game));
			// the award: the newbie task, its reward, back
			int diamonds = a.Diamond;
			Follow(game);
			game.WaitFor(Main + "AwardPrefab(Clone)/List/Grid/1001");
			Follow(game);
			Follow(game);
			// The newbie task's reward is 300 diamonds, and the server's part is 6 from then on.
			Assert.Equal(diamonds + 300, a.Diamond);
			Assert.Equal(6, a.Newbie);
			Follow(game);
			// the lottery: one diamond draw
			Assert.Equal(Newbie(6), Ok(game, "WordDesc"));
			Follow(game);
			Follow(game);
			game.WaitFor("LotteryNewShowPanel(Clone)/BtnConfirm");
			// The draw itself leaves the server's part at 6.
			Assert.Equal(6, a.Newbie);
			game.Click("LotteryNewShowPanel(Clone)/BtnConfirm");
			game.Click("LotteryAnimationPanel(Clone)/BtnClose");
			Follow(game);
			// the team: the drawn pet takes the free place
			Assert.Equal(Newbie(14), Ok(game, "WordDesc"));
			Follow(game);
			Ok(game, "TeamDesc");
			game.WaitFor("PetTeamList/EmptyMember(Clone)");
			game.Click("PetTeamList/EmptyMember(Clone)");
			game.WaitFor("RepacePetLIst/MemberLongDetail(Clone)");
			game.Wait(1);
			game.Click("RepacePetLIst/MemberLongDetail(Clone)");
			game.Wait(1);
			game.Click("TeamPetPal/SaveTeamChange");
			Follow(game);
			Assert.Equal(Newbie(15), Ok(game, "WordDesc"));
			// Team 1 holds two members once saved, the second one being the drawn 10004.
			Assert.True(Engine.RunUntil(() => a.Team.Count(t => t.TeamId == "1") == 2, 10));
			Assert.Equal("10004", a.Pets.Find(p => p.AutoId == a.Team[1].AutoId).PetId);

			// the map: the first stage again, with a free move, the obstacles' hint and a forced move
			Follow(game);
			Follow(game);
			Follow(game);
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Fight" && UIClass.CurrentStageID == 1001, 30), "waited for stage 1001");
			Move(game, "pet10001_3", "grid2");
			Assert.Equal(Newbie(1), Ok(game, "WordDesc"));
			Move(game, "pet10001_3", "grid1");
			Assert.Equal(1, game.GridOf("pet10001_3"));
			game.StayUntil(() => Won(game));
			Continue(game);
			// not into stage 1002 as in the guide's first fight: back to the main screen
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main", 30), "waited for Main");
			// The server's part moves to 8 once the map's stage is won.
			Assert.Equal(8, a.Newbie);

			// the activity stage: the newbie's map 1069, listed first, and its stage, whose hallos leave two 哈鲁
			Assert.Equal(Newbie(16), Ok(game, "WordDesc"));
			Follow(game);
			game.WaitFor(Main + "CreateParent/UIGuanQiaPanelAct(Clone)/MapList/1069");
			Follow(game);
			game.WaitFor("UIActStagePanel(Clone)");
			Follow(game);
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Fight" && UIClass.CurrentStageID == 10691, 30), "waited for stage 10691");
			game.StayUntil(() => Won(game));
			Continue(game);
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main", 30), "waited for Main");
			// Stage 10691 leaves two 10403, the pets part 11 evolves and feeds to the captain.
			Assert.Equal(2, a.Pets.Count(p => p.PetId == "10403"));
			Assert.Equal(9, a.Newbie);
		}

		/// <summary>A quick account left by the guide at a part (as the server keeps it): its sex and nickname chosen,
		/// and the captain 10001 leading team 1 once chosen (part 4 on), with the stages the guide cleared before.</summary>
		static GameServer.Account LeftAt(GameRun game, int part)
		{
			// The account is edited on the server after the quick login and before the start, so
			// the start reads it as kept.
			game.Click("UILogin/BtnRushLogin");
			game.WaitFor("UIWelcome(Clone)");
			GameServer.Account a = game.Server.State.FindById(PlayerConfig.UserID);
			a.Sex = "1";
			a.Nickname = "阿强";
			a.Newbie = part;
			// Stage 1001 is always cleared, with one star; 1003 is cleared only from part 5 on.
			a.Stages.Add(new GameServer.StageRecord { StageId = "1001", Star = 1 });
			if (part >= 4)
			{
				GameServer.OwnedPet captain = game.Server.State.AddPet(a, "10001", 5);
				a.Team.Add(new GameServer.TeamSlot { TeamId = "1", AutoId = captain.AutoId, Order = 1, Leader = true });
			}
			if (part >= 5)
			{
				a.Stages.Add(new GameServer.StageRecord { StageId = "1003", Star = 1 });
			}
			return a;
		}

		/// <summary>The game started again as a player starts it: the app, the remembered account's welcome, the start.</summary>
		static void StartAgain(GameRun game)
		{
			// The account is remembered, so the restart shows its welcome and not the login.
			game.Restart();
			game.WaitFor("UIWelcome(Clone)");
			game.Click("UIWelcome(Clone)/BtnGameStart");
		}

		[Fact]
		public void ARestartInTheMiddleOfTheGuideGoesOnFromThePartTheServerKept()
		{
			using (GameRun game = new GameRun())
			{
				// left after stage 1003: the main screen's part starts with its story, then the award
				GameServer.Account a = LeftAt(game, 5);
				game.Click("UIWelcome(Clone)/BtnGameStart");
				Assert.Equal("吉拉", SkipStory(game));
				Follow(game);
				game.WaitFor(Main + "AwardPrefab(Clone)/List/Grid/1001");
				Follow(game);
				Follow(game);
				// the reward taken (posted: only the award's close is left), the hand on the close
				Assert.True(Engine.RunUntil(() => a.Newbie == 6 && game.Find(Hand) != null, 20), "the award's part kept");

				// started again: the main screen, straight into the lottery's part (no story, no award)
				StartAgain(game);
				Assert.Equal(Newbie(6), Ok(game, "WordDesc"));
				// The client's step is the server's part plus one: part 6 gives step 7, as 2 gives
				// 3, 4 gives 5 and 12 gives 13 below.
				Assert.Equal(7, NewbieController.Instance.Step);
				Assert.Null(game.Find(Story + "BtnSkip"));
				Follow(game);
				game.WaitFor(Main + "UILotteryPanel(Clone)");
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void TheServerKeepsTheGuidesPartSoAStartEntersTheStageOfThatPart()
		{
			using (GameRun game = new GameRun())
			{
				// in stage 1002 (part 2 done): that stage again with the three newbie girls, and its story
				GameServer.Account a = LeftAt(game, 2);
				game.Click("UIWelcome(Clone)/BtnGameStart");
				Assert.Equal("夏娅", SkipStory(game));
				Assert.Equal(new[] { "1002", "3" }, new[] { a.EntryStage, NewbieController.Instance.Step.ToString() });
				WaitForTeamTurn();
				Assert.Equal(new[] { "10001", "10002", "10003" }, ApplicationBase.GetPetManager().getPets().Select(p => p.mAttribute.staticAttribute.petTable.pet_id));

				// the captain chosen (part 4): stage 1003, with the captain alone
				a.Newbie = 4;
				GameServer.OwnedPet captain = game.Server.State.AddPet(a, "10001", 5);
				a.Team.Add(new GameServer.TeamSlot { TeamId = "1", AutoId = captain.AutoId, Order = 1, Leader = true });
				StartAgain(game);
				Assert.True(Engine.RunUntil(() => a.EntryStage == "1003" && Application.loadedLevelName == "Fight", 30), "waited for stage 1003");
				WaitForTeamTurn();
				Assert.Equal(new[] { "pet10001_1" }, ApplicationBase.GetPetManager().getPets().Select(p => p.name));
				Assert.Equal(5, NewbieController.Instance.Step);
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void ARestartDuringTheCaptainsUpgradeStartsItsShortPartAgain()
		{
			using (GameRun game = new GameRun())
			{
				// left in the captain's upgrade (part 11 kept): the client's part 12, the upgrade alone, with a 哈鲁 left
				GameServer.Account a = LeftAt(game, 11);
				// The 哈鲁 the upgrade feeds to the captain; without it the upgrade has nothing to
				// use.
				game.Server.State.AddPet(a, "10403", 1);
				game.Click("UIWelcome(Clone)/BtnGameStart");
				Follow(game);
				Hold(game, Team);
				Follow(game);
				Follow(game);
				Follow(game);
				Assert.Equal(Newbie(20), Ok(game, "WordDesc"));
				// The upgrade uses up the 10403, and the captain reaches level 20.
				Assert.Equal(new[] { "10001:20" }, a.Pets.Select(p => p.PetId + ":" + p.Level));
				Follow(game);
				Follow(game);
				// then the map's second stage, as after part 11
				Assert.True(Engine.RunUntil(() => a.Newbie == 12 && NewbieController.Instance.Step == 13, 10), "part 12 over");
				Follow(game);
				game.WaitFor(Main + "CreateParent/WorldMapPanelTest(Clone)");
				Assert.Empty(Engine.Exceptions);
			}
		}

		const string Map = Main + "CreateParent/WorldMapPanelTest(Clone)/";

		static void EnterStory(GameRun game)
		{
			// Stage 1251's entry on the world map, then its start button.
			game.Click(Map + "GameObject/Scale/Grid/1251");
			game.Click(Map + "GuanQiaPanel(Clone)/btnGameStart");
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Fight" && ApplicationBase.GetPetManager() != null, 30), "waited for the fight");
		}

		[Fact]
		public void AStageWithAStoryPlaysItsLinesBeforeAndAfterItsFightOnce()
		{
			using (GameRun game = new GameRun())
			{
				// stage 1251 (open to fighter01, after 1006): storyconfig's story 101 before its first area, 102 after the win
				game.OpenMap("fighter01");
				EnterStory(game);
				game.WaitFor(Story + "Body", 30);
				Assert.False(TeamTurn());
				Assert.Equal("凯文", game.Text(Story + "RoleName/Label"));
				// the line comes a letter at a time; fast shows it whole and goes on to the next (the player's)
				game.Wait(0.2f);
				Assert.StartsWith("你终于", game.Text(Story + "Body"));
				Assert.NotEqual("你终于来了，旧实验室的废墟里还藏着怪物。", game.Text(Story + "Body"));
				game.Click(Story + "BtnFast");
				Assert.Equal(new[] { "你终于来了，旧实验室的废墟里还藏着怪物。", "阿强" }, new[] { game.Text(Story + "Body"), game.Text(Story + "RoleName/Label") });
				game.Wait(0.3f);
				Assert.StartsWith("交给我吧", game.Text(Story + "Body"));
				// skip ends it: the fight begins
				game.Click(Story + "BtnSkip");
				WaitForTeamTurn();
				Assert.Null(game.Find(Story + "Body"));

				// won: the story after it, to its last line (a touch on the picture goes on), then the win
				game.StayUntil(() => game.Find(Story + "Body") != null);
				game.WaitFor(Story + "BG");
				Assert.False(Won(game));
				Assert.Equal("凯文", game.Text(Story + "RoleName/Label"));
				game.Click(Story + "BG");
				game.Wait(1);
				Assert.Equal("下一站去哪里？", game.Text(Story + "Body"));
				game.Click(Story + "BG");
				Continue(game);

				// once for an account: the stage again has no story
				Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main" && game.Find(Map + "GameObject/Scale/Grid/1251") != null, 30), "waited for the map");
				game.Wait(0.5f);
				EnterStory(game);
				WaitForTeamTurn();
				Assert.Null(game.Find(Story + "Body"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		/// <summary>Part 11 in the library: the captain's upgrade, a 哈鲁 evolved, the captain upgraded with the other.</summary>
		static void TheLibrarysSteps(GameRun game, GameServer.Account a)
		{
			Assert.Equal(Newbie(17), Ok(game, "WordDesc"));
			Follow(game);
			// the captain's panel by a long press on its icon
			Hold(game, Team);
			Assert.Equal(Newbie(8), Ok(game, "WordDesc"));
			Follow(game);
			Follow(game);
			Assert.Equal(Newbie(18), Ok(game, "WordDesc"));
			Follow(game);
			// the pet list: the last pet (a 哈鲁), its evolution tree, and its evolution into 哈鲁王
			Follow(game);
			Follow(game);
			Assert.Equal(Newbie(19), Ok(game, "WordDesc"));
			Follow(game);
			Follow(game);
			game.WaitFor("EvolutionShowPanel(Clone)");
			Follow(game);
			game.WaitFor("EvolutionEffection(Clone)/btnOK", 30);
			Follow(game);
			// Of the two 哈鲁 one is now 10404 and the other is still 10403.
			Assert.Equal(new[] { "10403", "10404" }, a.Pets.Where(p => p.PetId.StartsWith("104")).Select(p => p.PetId).OrderBy(p => p));
			Follow(game);
			// back to the team: the captain upgraded with the other 哈鲁
			Follow(game);
			Hold(game, Team);
			Follow(game);
			Follow(game);
			Follow(game);
			Assert.Equal(Newbie(20), Ok(game, "WordDesc"));
			Assert.Equal(20, a.Pets.Find(p => p.PetId == "10001").Level);
			// The upgrade uses up the remaining 10403.
			Assert.DoesNotContain(a.Pets, p => p.PetId == "10403");
			Follow(game);
			Follow(game);
			Assert.True(Engine.RunUntil(() => a.Newbie == 12, 10));
		}

		/// <summary>Parts 13 and 14: the map's second stage again with its boss, the captain's evolution, the map.</summary>
		static void TheLastSteps(GameRun game, GameServer.Account a)
		{
			Follow(game);
			Follow(game);
			Follow(game);
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Fight" && UIClass.CurrentStageID == 1002, 30), "waited for stage 1002");
			game.StayUntil(() => game.Find("BossDesc(Clone)/BtnOk") != null);
			Ok(game, "BossDesc");
			game.StayUntil(() => Won(game));
			Continue(game);
			Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main", 30), "waited for Main");

			Assert.Equal(Newbie(21), Ok(game, "WordDesc"));
			Follow(game);
			Hold(game, Team);
			Follow(game);
			Follow(game);
			game.WaitFor("EvolutionShowPanel(Clone)");
			Follow(game);
			game.WaitFor("EvolutionEffection(Clone)/btnOK", 30);
			Follow(game);
			Assert.Equal(Newbie(22), Ok(game, "WordDesc"));
			Assert.Equal("10004", a.Pets[0].PetId);
			Follow(game);
			Follow(game);
			// the map opens and the guide is over: the server keeps it, the main screen's buttons are free again
			Follow(game);
			// The guide is over once the controller is gone and the server keeps part 14.
			Assert.True(Engine.RunUntil(() => NewbieController.Instance == null && a.Newbie == 14, 10), "the guide is over");
			game.WaitFor(Main + "CreateParent/WorldMapPanelTest(Clone)");
			// The return and library buttons answer again only after the guide.
			game.Click(Main + "ReturnBtnPanel/btnReturn");
			game.Wait(1);
			game.Click(Main + "RightMenu/RightMenuList/btnGenaku");
			game.WaitFor(Main + "ZenlalioLibraryPanel(Clone)");
		}
	}
}
