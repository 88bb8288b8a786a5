using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.GameRun;

namespace Game.Tests
{
	/// <summary>A fight's environment, as env01 (hero01's team: 10004, 10002, 10003 on grids 3, 7 and 11; the world maps
	/// cleared to 1007) plays map 1003's stages from the world map: the weather (1101 a clear sky that a monster turns to
	/// lightning, 1102 fog, 1103 lightning, 1104 metal), the special events (1105 bomb, heart and chip, 1106 stone, tornado
	/// and fire terrain), the states (1107) and the drops (1108). The monsters are statues that stand and never attack.</summary>
	public class EnvTests
	{
		const string Root = "Fight/UI Root/UIParent/";
		const string UI = Root + "GameUI/";
		const string Hint = UI + "UIHint/";

		static List<Pet> Everyone() { return ApplicationBase.GetPetManager().getAll().ToList(); }

		/// <summary>The fight's weather (a weather changed goes at the end of the frame).</summary>
		static AbstractWeather Weather() { return UnityEngine.Object.FindObjectsOfType<AbstractWeather>().Single(w => w.GetComponent<DestroySelf>() == null); }

		/// <summary>The life lightning of this many tenths takes, strike by strike (Lightning: a tenth of the life's maximum).</summary>
		static int AfterStrikes(Pet p, int strikes) { return p.mAttribute.MaxHP - strikes * (int)(p.mAttribute.MaxHP * 0.1f); }

		static List<string> Events(int grid)
		{
			return ApplicationBase.GetGrid(grid).mAttribute.specialEvents.Select(e => e.GetType().Name).ToList();
		}

		static List<int> States(Pet p) { return p.mAttribute.buff.buffList.Select(b => b.buffStruct.iID).ToList(); }

		static bool ShowsState(Pet p, int id) { return p.transform.Find("state" + id) != null; }

		[Fact]
		public void AMonsterTurnsTheClearSkyToLightningThatStrikesEveryoneFromTheTeamsNextRound()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterStage("env01", "1101");
				WaitForTeamTurn();
				// a clear sky (weather 3): no hint, nothing happens
				Assert.IsType<NormalWeather>(Weather());
				Assert.Null(game.Find(Hint + "WeatherHint(Clone)"));
				Assert.All(Everyone(), p => Assert.Equal((int)p.mAttribute.MaxHP, p.mAttribute.HP));
				// nobody within reach; in its round the thunder caller (on grid 1) casts 140, which summons weather 5
				game.Click(UI + "UIHead/StayAttackBtn");
				Assert.True(Engine.RunUntil(() => !ProcedureDefines.isPetRound, 20), "waited for the monsters' round");
				Assert.True(Engine.RunUntil(() => Weather() is Lightning, 20), "waited for the lightning");
				Assert.Equal(5, Weather().mAttribute.ID);
				Assert.All(Everyone(), p => Assert.Equal((int)p.mAttribute.MaxHP, p.mAttribute.HP));
				// the team's next round begins with the strike: every pet and monster loses a tenth of its life
				WaitForTeamTurn();
				Assert.Equal(5, Everyone().Count);
				Assert.All(Everyone(), p => Assert.Equal(AfterStrikes(p, 1), p.mAttribute.HP));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void LightningShowsItsHintAndStrikesAtEachTeamRoundOnly()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterStage("env01", "1103");
				Assert.True(Engine.RunUntil(() => game.Find(Hint + "WeatherHint(Clone)/Label") != null, 20), "waited for the hint");
				Assert.Equal("雷电来袭！站在雷云下的宠物会受到伤害", game.Text(Hint + "WeatherHint(Clone)/Label"));
				WaitForTeamTurn();
				Assert.All(Everyone(), p => Assert.Equal(AfterStrikes(p, 1), p.mAttribute.HP));
				// the monsters' round brings no strike, the team's next one does
				game.Click(UI + "UIHead/StayAttackBtn");
				Assert.True(Engine.RunUntil(() => !ProcedureDefines.isPetRound, 20), "waited for the monsters' round");
				Assert.All(Everyone(), p => Assert.Equal(AfterStrikes(p, 1), p.mAttribute.HP));
				WaitForTeamTurn();
				Assert.All(Everyone(), p => Assert.Equal(AfterStrikes(p, 2), p.mAttribute.HP));
				Assert.Null(game.Find(Hint + "WeatherHint(Clone)"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		static int[] Fogged()
		{
			return ApplicationBase.GetGridManager().getGrids().Where(g => g.mAttribute.flagFog).Select(g => g.gridNum).ToArray();
		}

		[Fact]
		public void FogHidesTheGridsOutOfTheTeamsReachAndClearsWhereItMoves()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterStage("env01", "1102");
				Assert.True(Engine.RunUntil(() => game.Find(Hint + "WeatherHint(Clone)/Label") != null, 20), "waited for the hint");
				Assert.Equal("大雾弥漫！宠物的视野受到了影响", game.Text(Hint + "WeatherHint(Clone)/Label"));
				WaitForTeamTurn();
				// the team (column 3) sees the grids it stands on and those it can attack: columns 2 and 3
				Assert.Equal(new[] { 0, 1, 4, 5, 8, 9, 12, 13 }, Fogged());
				Assert.All(ApplicationBase.GetGridManager().getGrids(), g => Assert.Equal(g.mAttribute.flagFog, g.mAttribute.fog.GetComponent<Renderer>().enabled));
				Assert.False(game.Pet("monster50100_9").GetVisible());
				// a pet goes into no fog: dropped on grid 9, 10003 goes back
				Assert.DoesNotContain(9, game.Pet("pet10003_11").CanStayIndex);
				game.Drag("pet10003_11", "grid9");
				Assert.Equal(11, game.GridOf("pet10003_11"));
				// on grid 10 it sees column 1 around it: the statue on 9 comes out of the fog
				game.Drag("pet10003_11", "grid10");
				Assert.True(Engine.RunUntil(() => ApplicationBase.GetPetManager().PROCEDURE != ProcedureDefines.PROCEDURE_skillPhase, 10), "waited for the attack");
				Assert.Equal(new[] { 0, 1, 4, 8, 12 }, Fogged());
				Assert.True(game.Pet("monster50100_9").GetVisible());
				Assert.False(game.Pet("monster50100_1").GetVisible());
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void MetalRaisesTheAttackOfTheTeamOnly()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterStage("env01", "1104");
				WaitForTeamTurn();
				// weather 6 gives property 1 (attack +10) to each of the team, over the captain's skill's (10004, fire)
				Assert.Equal(new[] { "1", "1" }, game.Pet("pet10004_3").mAttribute.additionalProperty.Select(a => a.additional_property_id));
				Assert.Equal(new[] { "1" }, game.Pet("pet10002_7").mAttribute.additionalProperty.Select(a => a.additional_property_id));
				Assert.Empty(game.Pet("monster50100_2").mAttribute.additionalProperty);
				// 10004 and 10002 hit the fire statue on grid 2 (BattleValue): (633 + 10 + 10) x 1 x 1.12 (a combo of 2)
				// and (317 + 10) x 0.5 (wood against fire) x 1.12
				game.Click(UI + "UIHead/StayAttackBtn");
				Assert.Equal(new[] { 731, 183 }, DamageShownUntil(() => !ProcedureDefines.isPetRound));
				Assert.Equal(3000 - 731 - 183, game.Pet("monster50100_2").mAttribute.HP);
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void ABurnHurtsItsMonsterAtEachOfItsRoundsUntilItEnds()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterStage("env01", "1102");
				WaitForTeamTurn();
				// the burn (211) a skill's hit puts on (Skill.Effect), on the statue on grid 1, out of everyone's reach: in
				// the team's round it lasts its 3 rounds, losing 2% of its life at the start of each
				Pet statue = game.Pet("monster50100_1");
				statue.gainNewBuff(211);
				Assert.True(ShowsState(statue, 211));
				var life = new List<int>();
				for (int round = 0; round < 3; round++)
				{
					game.StayForNextTurn();
					life.Add(statue.mAttribute.HP);
				}
				Assert.Equal(new[] { 2940, 2880, 2820 }, life);
				Assert.Empty(States(statue));
				Assert.False(ShowsState(statue, 211));
				game.StayForNextTurn();
				Assert.Equal(2820, statue.mAttribute.HP);
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void EventsOnTheGridDoTheirRuleWhenAPetLandsOnThem()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterStage("env01", "1105");
				// the chip is new to this player: its tips first
				game.WaitFor(Root + "MoshiDesc(Clone)/BtnOk");
				Assert.Equal("模式说明", game.Text(Root + "MoshiDesc(Clone)/Title"));
				game.Click(Root + "MoshiDesc(Clone)/BtnOk");
				WaitForTeamTurn();
				Assert.Equal(new[] { "Chip", "Heart", "Bomb" }, new[] { 2, 6, 10 }.SelectMany(Events));
				// the bomb (event 3) under 10002 blows up after the attack: it and the four around lose a fifth of their
				// life (10002 on it, 10003 on its right; the statue on its left also took 10002's hit)
				game.Drag("pet10002_7", "grid10");
				WaitForTeamTurn();
				Assert.Empty(Events(10));
				Assert.Empty(UnityEngine.Object.FindObjectsOfType<Bomb>());
				Assert.Equal(new[] { 2057, 1526 - 305, 1174 - 234 }, new[] { "pet10004_3", "pet10002_7", "pet10003_11" }.Select(p => game.Pet(p).mAttribute.HP));
				// the heart (event 1) gives back 100
				game.Drag("pet10003_11", "grid6");
				WaitForTeamTurn();
				Assert.Empty(Events(6));
				Assert.Equal(1174 - 234 + 100, game.Pet("pet10003_11").mAttribute.HP);
				// the chip (event 6) counts on the menu
				Assert.Equal("", game.Text(UI + "UIMenu/chipNum"));
				game.Drag("pet10004_3", "grid2");
				WaitForTeamTurn();
				Assert.Empty(Events(2));
				Assert.Equal(1, GameUIController.instance.chipCount);
				Assert.Equal("1", game.Text(UI + "UIMenu/chipNum"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void AStoneBlocksATornadoStopsAndFireTerrainStrengthensThePetOnIt()
		{
			using (GameRun game = new GameRun())
			{
				game.EnterStage("env01", "1106");
				game.WaitFor(Root + "ObstacleDesc(Clone)/BtnOk");
				Assert.Equal("地形说明", game.Text(Root + "ObstacleDesc(Clone)/Title"));
				game.Click(Root + "ObstacleDesc(Clone)/BtnOk");
				WaitForTeamTurn();
				Assert.Equal(new[] { "Stone", "PropertyTerrain", "Tornado" }, new[] { 1, 6, 9 }.SelectMany(Events));
				// the stone on grid 1 ends 10004's way left: grid 2 is the last it reaches
				Assert.Contains(2, game.Pet("pet10004_3").CanStayIndex);
				Assert.DoesNotContain(1, game.Pet("pet10004_3").CanStayIndex);
				Assert.DoesNotContain(0, game.Pet("pet10004_3").CanStayIndex);
				// 10003 slides left towards grid 8; passing over the tornado on grid 9, it is caught there
				Assert.Contains(8, game.Pet("pet10003_11").CanStayIndex);
				game.Drag("pet10003_11", "grid8");
				Assert.Equal(9, game.GridOf("pet10003_11"));
				WaitForTeamTurn();
				// 10002 on the fire terrain (property 1, attack +10): its words, then its hit on the statue on grid 5,
				// with 10003's two from grid 9, a combo of 3: (317 + 10) x 0.5 (wood against fire) x 1.24
				game.Drag("pet10002_7", "grid6");
				Assert.Equal(new[] { "1" }, game.Pet("pet10002_7").mAttribute._terrainAdditionalProperty);
				List<int> shown = DamageShownUntil(() => game.Find(Hint + "Strengthen") != null);
				Assert.Equal("火焰地形：攻击提高", game.Text(Hint + "Strengthen"));
				Assert.Equal(203, shown[0]);
				Assert.Equal(new[] { "PropertyTerrain" }, Events(6));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void StatesComeFromTheCaptainAnAttackAndBeingAttackedActEachRoundAndEnd()
		{
			using (GameRun game = new GameRun())
			{
				// the poison (302) here also keeps the stung pet's speed moves to the four straight directions (85) while it lasts
				game.Server.Seed.Root["tables"]["State"].AsArray().First(r => (string)r[0] == "302")[14] = "85";
				game.EnterStage("env01", "1107");
				WaitForTeamTurn();
				Pet captain = game.Pet("pet10004_3"), wasp = game.Pet("monster50103_2"), statue = game.Pet("monster50104_10");
				// the captain's skill (204) is on the fire pets: 10004 only, with its property, and stays
				Assert.Equal(new[] { 204 }, States(captain));
				Assert.Empty(States(game.Pet("pet10002_7")));
				Assert.Equal(new[] { 301 }, States(statue));
				// in its round the wasp on grid 2 stings the pet beside it (skill 141): the poison (302) on 10004, put on in
				// the monsters' round, takes a twentieth of its life at each of the team's next three rounds, then ends
				game.Click(UI + "UIHead/StayAttackBtn");
				Assert.True(Engine.RunUntil(() => !ProcedureDefines.isPetRound, 20), "waited for the monsters' round");
				Assert.True(Engine.RunUntil(() => States(captain).Contains(302), 20), "waited for the sting");
				Assert.True(ShowsState(captain, 302));
				Assert.Equal(new[] { 0, 2, 4, 6 }, captain.mAttribute.SpeedMoveDirections);
				int stung = captain.mAttribute.HP;
				// the thorn statue (301), attacked by 10002 and 10003, flew into a rage (303: attack +10)
				Assert.Equal(new[] { 301, 303 }, States(statue));
				Assert.Equal(new[] { "1" }, statue.mAttribute.additionalProperty.Select(a => a.additional_property_id));
				var life = new List<int>();
				WaitForTeamTurn();
				life.Add(captain.mAttribute.HP);
				for (int round = 1; round < 3; round++)
				{
					game.StayForNextTurn();
					life.Add(captain.mAttribute.HP);
				}
				Assert.Equal(new[] { stung - 102, stung - 204, stung - 306 }, life);
				Assert.Equal(new[] { 204 }, States(captain));
				Assert.False(ShowsState(captain, 302));
				Assert.Equal(Enumerable.Range(0, 8), captain.mAttribute.SpeedMoveDirections);
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void ABeatenMonstersDropFliesToTheMenuAndIsCountedInTheWinAndOnTheServer()
		{
			using (GameRun game = new GameRun())
			{
				GameServer.Account a = game.Account("env01");
				game.EnterStage("env01", "1108");
				WaitForTeamTurn();
				// the two guards beside the team fall at once: the one on grid 2 drops two storm crystals (26100, a box
				// flying to the box counter), the one on grid 6 a pet (10005, an egg flying to the pet counter)
				game.Click(UI + "UIHead/StayAttackBtn");
				var drops = new HashSet<string>();
				Assert.True(Engine.RunUntil(() =>
				{
					foreach (Drop d in UnityEngine.Object.FindObjectsOfType<Drop>()) drops.Add(d.name + " " + d.GetComponent<UISprite>().spriteName);
					return game.Find("FinishStageBounsAlert(Clone)/BtnOK") != null;
				}, 30), "waited for the win");
				Assert.Equal(new[] { "Box item_26100", "Drop 010_niudantong" }, drops.OrderBy(d => d));
				Assert.Equal(new[] { "2", "1" }, new[] { "boxNum", "sparNum" }.Select(l => game.Text(UI + "UIMenu/" + l)));
				game.Click("FinishStageBounsAlert(Clone)/BtnOK");
				string win = Hint + "UIFightWin(Clone)/bottom/getInfoPanel/";
				game.WaitFor(win + "getItemsPanel");
				Assert.Equal(2, game.Find(win + "getItemsPanel").GetComponentsInChildren<TipItem>().Length);
				Assert.Equal(2, a.Held("26100"));
				Assert.Equal(new[] { "10004", "10002", "10003", "10005" }, a.Pets.Select(p => p.PetId));
				Assert.Empty(Engine.Exceptions);
			}
		}
	}
}
