using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The battle's skills, as skill01 plays them on map 1004 (after 1007): 1151, two training dummies (99999 life,
	/// wood) that neither move nor hit, on grids 4 and 12, against team 1 (grids 3, 7, 11, 15): 剑圣 10250 (拔刀斩, the
	/// close-up Skill001 on every enemy, ready after a round), 治疗师 10284 (a heal around it), 陨石法师 10286 (陨石术, ready
	/// after three rounds), 毒术师 10285 (a hit and a burn on every enemy); 1152, one dummy on grid 1, against team 2, the
	/// summoners (a pet, a guardian, a weather, an event); 1153, the shadow wizard's summoner and wizard against team 1.</summary>
	public class SkillTests
	{
		/// <summary>
		/// Paths here are from the scene root, and each step below clicks or reads by full path, so
		/// a renamed object breaks every test that reaches it.
		/// </summary>
		const string UI = "Fight/UI Root/UIParent/GameUI/";
		const string Head = UI + "UIHead/btnHead";
		const string Skill = UI + "UISkill/";

		/// <summary>As skill01 from the main screen: the map, the stage, the team chosen in its panel, the start, until the
		/// team's first turn waits for a finger.</summary>
		static void EnterStage(GameRun game, string stageId, string team = "1")
		{
			game.EnterStage("skill01", stageId, team);
			WaitForTeamTurn(game);
		}

		/// <summary>Runs the fight until the team's turn waits for a move, and no skill is on its way.</summary>
		static void WaitForTeamTurn(GameRun game)
		{
			// The second argument is seconds, as Shown.Until passes it on. Both conditions are
			// needed: the team's turn can come back while a skill is still on its way.
			Assert.True(Engine.RunUntil(() => GameRun.TeamTurn() && ApplicationBase.GetPetManager().isSkillEmpty(), 40), "waited for the team's turn");
		}

		/// <summary>The team attacks from where it stands (nobody is beside the dummies): the round ends, the next begins.</summary>
		static void EndTurn(GameRun game)
		{
			// The round is read before the click so the wait below can see it grow.
			int round = ApplicationBase.GetPetManager().RoundCount;
			game.Click(UI + "UIHead/StayAttackBtn");
			Assert.True(Engine.RunUntil(() => ApplicationBase.GetPetManager().RoundCount > round, 40), "waited for the round's end");
			WaitForTeamTurn(game);
		}

		static int HP(GameRun game, string name) { return game.Pet(name).mAttribute.HP; }

		static bool Visible(GameRun game, string path) { return game.Find(path).GetComponent<UISprite>().alpha == 1; }

		/// <summary>The grids under the range's marks (SkillBackgroundAnim, on a grid's position).</summary>
		static List<int> RangeShown()
		{
			// The marks stand 0.02 above their grid, so each is matched within 0.01 of that raised
			// position; a mark on no grid makes First throw.
			return UnityEngine.Object.FindObjectsOfType<SkillBackgroundAnim>()
				.Select(bg => ApplicationBase.GetGridManager().getGrids().First(g => Vector3.Distance(g.mAttribute.position + new Vector3(0, 0.02f, 0), bg.transform.localPosition) < 0.01f).gridNum)
				.OrderBy(n => n).ToList();
		}

		/// <summary>What the fight showed while it ran: the numbers (NumberAnimation: skills' hits and heals, in order), the
		/// monsters' skill names (BossSkillName) and the close-ups (their class, who launched them, its model).</summary>
		sealed class Shown
		{
			public readonly List<string> Numbers = new List<string>(), SkillNames = new List<string>(), CloseUps = new List<string>();
			/// <summary>
			/// The fight is polled every frame while these objects live on, so each one is kept
			/// here to be recorded only once.
			/// </summary>
			readonly HashSet<UnityEngine.Object> seen = new HashSet<UnityEngine.Object>();

			public static Shown Until(Func<bool> condition, float seconds = 40)
			{
				Shown shown = new Shown();
				Assert.True(Engine.RunUntil(() =>
				{
					foreach (NumberAnimation n in UnityEngine.Object.FindObjectsOfType<NumberAnimation>())
						if (shown.seen.Add(n)) shown.Numbers.Add(n.numberStr);
					foreach (BossSkillName b in UnityEngine.Object.FindObjectsOfType<BossSkillName>())
						if (shown.seen.Add(b)) shown.SkillNames.Add(b.skillNameLabel.text);
					foreach (CloseUp c in UnityEngine.Object.FindObjectsOfType<CloseUp>())
						if (shown.seen.Add(c)) shown.CloseUps.Add(c.GetType().Name + " " + c.skillInfo.skiller.name + " " + c.PetModelName);
					return condition();
				}, seconds), "waited for the fight");
				return shown;
			}
		}

		/// <summary>Runs the fight until the skills on their way are done (their close-ups ended), and the numbers shown.</summary>
		static List<string> NumbersShownUntilSkillsEnd()
		{
			// Both checks are needed: the skill queue empties before the close-up object is gone.
			return Shown.Until(() => ApplicationBase.GetPetManager().isSkillEmpty() && UnityEngine.Object.FindObjectOfType<CloseUp>() == null).Numbers;
		}

		[Fact]
		public void AReadySkillShowsItsRangePlaysItsCloseUpAndHitsItsTargets()
		{
			using (GameRun game = new GameRun())
			{
				EnterStage(game, "1151");
				// 拔刀斩 cools down for a round (froze_time 1): its head shows the round left
				Assert.Equal("1", game.Text(Head + "1/SkillCD"));
				Assert.False(Visible(game, Head + "1/skill_ok_1"));
				EndTurn(game);
				Assert.Equal("0", game.Text(Head + "1/SkillCD"));
				Assert.True(Visible(game, Head + "1/skill_ok_1"));

				// the head: the skill's panel and its range, every enemy (effect_area 3), on the two dummies' grids
				game.Click(Head + "1");
				Assert.Equal(new[] { "拔刀斩", "对全体敌人造成伤害（特写 Skill001）" }, new[] { "skillName", "skillDescribe" }.Select(l => game.Text(Skill + l)));
				Assert.Equal(new[] { 4, 12 }, RangeShown());
				Assert.Equal(game.Pet("pet10250_3").grid.mAttribute.position, game.Find("skillHighlight").transform.position);
				game.Wait(0.5f);

				// the launch: the doors close, the close-up plays to its end and calls back, the doors open
				game.Click(Skill + "btnConfirm");
				game.WaitFor("GameUI/TransitionCloseup(Clone)");
				Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<Skill001>() != null, 5), "the close-up");
				Skill001 closeup = UnityEngine.Object.FindObjectOfType<Skill001>();
				Assert.Equal(new[] { "YZ_ZD_001_GJ", "YZ_ZD_008_GSQ" }, new[] { closeup.PetModelName, closeup.EnemyModelName });
				// The dummies are still whole while the close-up plays; the hit only lands once it
				// has called back.
				Assert.Equal(new[] { 99999, 99999 }, new[] { HP(game, "monster50200_4"), HP(game, "monster50200_12") });
				List<string> numbers = NumbersShownUntilSkillsEnd();
				// SkillValue: 10 x level 20 + 100, and 100% of the attack (0.15 x 20 x 20 + 30 x 20 + 150 = 810), fire on wood x 1.5
				Assert.Equal(new[] { "1665", "1665" }, numbers);
				// (300 + 810) x 1.5 = 1665 on each dummy.
				Assert.Equal(new[] { 99999 - 1665, 99999 - 1665 }, new[] { HP(game, "monster50200_4"), HP(game, "monster50200_12") });
				Assert.Equal("拔刀斩", game.Text(UI + "UICharactorHint/Label"));
				Assert.Empty(RangeShown());
				Assert.Null(game.Find("skillHighlight"));
				Assert.Null(game.Find(UI + "TransitionCloseup(Clone)"));
				// it cools down again
				Assert.Equal("1", game.Text(Head + "1/SkillCD"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void ASkillNotReadyCannotBeLaunchedUntilItsRoundsHavePassed()
		{
			using (GameRun game = new GameRun())
			{
				EnterStage(game, "1151");
				// 陨石术 cools down for three rounds: its panel shows it with the launch button dimmed and untouchable
				Assert.Equal("3", game.Text(Head + "3/SkillCD"));
				game.Click(Head + "3");
				Assert.Equal("陨石术", game.Text(Skill + "skillName"));
				Assert.Equal(1f, game.Find(Skill + "disableBg").GetComponent<UISprite>().alpha);
				// UICamera.Click returns false when the button takes no touch.
				Assert.False(UICamera.Click(game.Find(Skill + "btnConfirm")));
				// its range all the same: the weakest enemy (effect_limit 1; both alike, the first)
				Assert.Equal(new[] { 4 }, RangeShown());
				game.Wait(0.5f);
				game.Click(Skill + "btnCancel");
				Assert.Empty(RangeShown());
				game.Wait(0.5f);

				// a round less at each round's start (PetManager.petRoundStart), and at 0 the head lights up
				EndTurn(game);
				Assert.Equal("2", game.Text(Head + "3/SkillCD"));
				EndTurn(game);
				Assert.Equal("1", game.Text(Head + "3/SkillCD"));
				Assert.False(Visible(game, Head + "3/skill_ok_1"));
				EndTurn(game);
				Assert.Equal("0", game.Text(Head + "3/SkillCD"));
				Assert.True(Visible(game, Head + "3/skill_ok_1"));

				// now it goes: 20 x level 20 + 200 and 200% of the attack 810, fire on wood x 1.5, on the dummy on grid 4
				game.Click(Head + "3");
				Assert.Equal(0f, game.Find(Skill + "disableBg").GetComponent<UISprite>().alpha);
				game.Wait(0.5f);
				game.Click(Skill + "btnConfirm");
				// (20 x 20 + 200 + 2 x 810) x 1.5 = (600 + 1620) x 1.5 = 3330, on one dummy only.
				Assert.Equal(new[] { "3330" }, NumbersShownUntilSkillsEnd());
				Assert.Equal(new[] { 99999 - 3330, 99999 }, new[] { HP(game, "monster50200_4"), HP(game, "monster50200_12") });
				// The cool-down starts over at its full three rounds after the launch.
				Assert.Equal("3", game.Text(Head + "3/SkillCD"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		/// <summary>One test walks the seed's skills: for each pet of the seed whose skill is a close-up, the
		/// team's leader takes that pet's row and skill, and its skill is launched from its head as in a fight, at the
		/// fight's highest speed (the speed button, which each close-up's end sets back).</summary>
		[Fact]
		public void EveryCloseUpClassRunsToItsEndFromAFight()
		{
			using (GameRun game = new GameRun())
			{
				EnterStage(game, "1151");
				Pet leader = game.Pet("pet10250_3");
				// Only pets whose main skill is in the skill table and plays a close-up are
				// walked. Sorting by id keeps the order of the launches fixed.
				List<SystemStruct.Pet> owners = SystemConfig.PetTable.Values.Cast<SystemStruct.Pet>()
					.Where(p => SystemConfig.SkillTable.ContainsKey(p.main_skill)
						&& GameBase.analysis.isCloseupSkill(new SkillInformation(leader, HashCenter.skill(p.main_skill))))
					.OrderBy(p => p.pet_id).ToList();
				var played = new List<Type>();
				StringWriter log = new StringWriter();
				// Debug output is caught so the run can be searched for a missing path afterwards.
				Debug.Output = log;
				foreach (SystemStruct.Pet owner in owners)
				{
					// The leader takes each owner's row and skill in turn, and its cool-down is
					// cleared so its head launches at once.
					leader.mAttribute.staticAttribute.petTable = owner;
					leader.mAttribute.petSkill = HashCenter.skill(owner.main_skill);
					leader.mAttribute.SkillCD = 0;
					int[] before = { HP(game, "monster50200_4"), HP(game, "monster50200_12") };
					// The button is pressed twice on every pass because the previous close-up's
					// end set the speed back.
					game.Click(UI + "UIMenu/btnTimeScale");
					game.Click(UI + "UIMenu/btnTimeScale");
					game.Click(Head + "1");
					game.Wait(0.5f);
					game.Click(Skill + "btnConfirm");
					Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<CloseUp>() != null, 5), owner.pet_id + "'s close-up");
					CloseUp closeup = UnityEngine.Object.FindObjectOfType<CloseUp>();
					Assert.Equal(owner.pet_model, closeup.PetModelName);
					played.Add(closeup.GetType());
					// Skill003's pet flies along the first path of its view (iTweenPath FlyPath1) to its end
					if (closeup is Skill003)
					{
						Vector3 end = closeup.GetComponents<iTweenPath>()[0].nodes.Last();
						// The pattern also covers the moment before the pet's clone exists.
						Assert.True(Engine.RunUntil(() => game.Find("Skill003/UIParent/" + owner.pet_model + "(Clone)") is GameObject pet
							&& Vector3.Distance(pet.transform.position, end) < 0.01f, 10), "Skill003's flight");
					}
					List<string> numbers = NumbersShownUntilSkillsEnd();
					// each played to its end and called back: the skill's result comes after it (a heal of the full team, or a hit)
					if (leader.mAttribute.petSkill.effect_target == "1")
					{
						Assert.NotEmpty(numbers);
						Assert.All(numbers, n => Assert.StartsWith("+", n));
					}
					else
						Assert.True(HP(game, "monster50200_4") < before[0] && HP(game, "monster50200_12") < before[1], owner.pet_id + " hit");
					Assert.Empty(Engine.Exceptions);
				}
				// no close-up misses a path that its code names
				Debug.Output = Console.Error;
				Assert.DoesNotContain("no path named", log.ToString());
				List<Type> closeups = typeof(CloseUp).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(CloseUp))).OrderBy(t => t.Name).ToList();
				// Sequence equality means every CloseUp subclass is played exactly once. A new
				// class with no pet, or two pets sharing one class, fails this test.
				Assert.Equal(30, closeups.Count);
				Assert.Equal(closeups, played.OrderBy(t => t.Name));
			}
		}

		/// <summary>Launches the skill of the pet at the head given, from its panel, and runs the fight until it is done.</summary>
		static List<string> LaunchSkill(GameRun game, int head)
		{
			game.Click(Head + head);
			game.Wait(0.5f);
			game.Click(Skill + "btnConfirm");
			return NumbersShownUntilSkillsEnd();
		}

		[Fact]
		public void SummonedPetsAWeatherAndEventsAppearAndAct()
		{
			using (GameRun game = new GameRun())
			{
				// team 2: 驯狼师 on grid 3 (a pet), 守卫队长 on 7 (a guardian), 呼风者 on 11 (a weather), 生命祭司 on 15 (events)
				EnterStage(game, "1152", "2");
				EndTurn(game);

				// a pet: its range is the nearest empty grid around the summoner (effect_area 2, effect_limit 1), where the wolf
				// 10290 comes in, at the summoner's level, on the team's side
				game.Click(Head + "1");
				Assert.Equal(new[] { 2 }, RangeShown());
				game.Wait(0.5f);
				game.Click(Skill + "btnConfirm");
				NumbersShownUntilSkillsEnd();
				Pet wolf = game.Pet("pet10290_2");
				// PetType 1 is the team's side; the imp below, a monster, has 2.
				Assert.Equal(new[] { 2, 20, 1 }, new[] { wolf.grid.gridNum, wolf.mAttribute.Level, wolf.mAttribute.PetType });
				Assert.Contains(wolf, ApplicationBase.GetPetManager().getPets());
				// a guardian, on the empty grid nearest to 守卫队长 in its column (effect_area 1)
				LaunchSkill(game, 2);
				Assert.Equal(6, game.GridOf("pet10291_6"));
				// a weather: the fog (weather 2) over the grids the team can't reach
				LaunchSkill(game, 3);
				AbstractWeather weather = UnityEngine.Object.FindObjectOfType<AbstractWeather>();
				Assert.IsType<Fog>(weather);
				Assert.Equal(2, weather.mAttribute.ID);
				Assert.True(ApplicationBase.GetGrid(12).mAttribute.flagFog);
				Assert.False(ApplicationBase.GetGrid(1).mAttribute.flagFog);
				// events: two hearts (event 1) on the two empty grids nearest to 生命祭司 (effect_limit 2)
				LaunchSkill(game, 4);
				Assert.Equal(new[] { 10, 14 }, UnityEngine.Object.FindObjectsOfType<Heart>().Select(h => h.mAttribute.grid.gridNum).OrderBy(n => n));

				// the summoned act with the team: when it attacks where it stands, the wolf (beside the dummy: 810 attack, fire on
				// wood x 1.5) and the guardian (810, wood on wood) hit it, a combo of 2 (x 1.12)
				int hp = HP(game, "monster50200_1");
				EndTurn(game);
				// 810 x 1.5 x 1.12 = 1360.8, shown as 1361, and 810 x 1.12 = 907.2, shown as 907.
				Assert.Equal(hp - 1361 - 907, HP(game, "monster50200_1"));
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void MonstersUseTheirSkillsInTheirTurn()
		{
			using (GameRun game = new GameRun())
			{
				// the summoner (50201, on grid 4) calls an imp at its first turn; the wizard (50202, on 12) uses its three
				// skills in turn (Monsterskill), one a turn (its AI: each turn, sure)
				EnterStage(game, "1153");
				game.Click(UI + "UIHead/StayAttackBtn");
				// The wait records everything shown from the click until round 1 is under the
				// team's control again.
				Shown turn = Shown.Until(() => ApplicationBase.GetPetManager().RoundCount == 1 && GameController.instance.isPetControl);
				WaitForTeamTurn(game);
				// each skill's name over the monster, the summon's and the arrow's hint on the left
				Assert.Equal(new[] { "召唤小鬼", "暗影箭" }, turn.SkillNames);
				Assert.Equal("暗影箭！", game.Text(UI + "UICharactorHint/Label"));
				// the imp (50203) on the empty grid nearest to the summoner; the arrow on the weakest pet (all alike: the first),
				// monsters being level 0: 5 x 0 + 50, 100% of the attack 60, wood on fire x 0.5
				Pet imp = game.Pet("monster50203_0");
				Assert.Equal(new[] { 0, 2 }, new[] { imp.grid.gridNum, imp.mAttribute.PetType });
				Assert.Contains(imp, ApplicationBase.GetPetManager().getMonsters());
				// (5 x 0 + 50 + 60) x 0.5 = 55.
				Assert.Equal(new[] { "55" }, turn.Numbers);
				// 2580 is the swordsman's full life.
				Assert.Equal(2580 - 55, HP(game, "pet10250_3"));

				// the second turn: the wizard heals its side, 300 each
				game.Click(UI + "UIHead/StayAttackBtn");
				turn = Shown.Until(() => ApplicationBase.GetPetManager().RoundCount == 2 && GameController.instance.isPetControl);
				WaitForTeamTurn(game);
				Assert.Equal(new[] { "黑暗治愈" }, turn.SkillNames);
				// There is one heal for each monster on the wizard's side: the summoner, the imp
				// and the wizard.
				Assert.Equal(new[] { "+300", "+300", "+300" }, turn.Numbers);

				// the third: the wizard's close-up (Skill008) on the team, its model against the team's first, then its hit:
				// 50 and half the attack, wood on fire, wood, fire, water
				game.Click(UI + "UIHead/StayAttackBtn");
				turn = Shown.Until(() => ApplicationBase.GetPetManager().RoundCount == 3 && GameController.instance.isPetControl);
				WaitForTeamTurn(game);
				Assert.Equal(new[] { "Skill008 monster50202_12 YZ_ZD_008_GSQ" }, turn.CloseUps);
				// The base is 50 + 60 / 2 = 80: 80 x 0.5 = 40, 80 x 1 = 80, 80 x 0.5 = 40, 80 x
				// 1.5 = 120.
				Assert.Equal(new[] { "40", "80", "40", "120" }, turn.Numbers);
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void HealsAndStatesComeFromTheSkillTable()
		{
			using (GameRun game = new GameRun())
			{
				EnterStage(game, "1153");
				EndTurn(game);
				// after the wizard's arrow (55) and a monster's hit (1): the heal around 治疗师 (grid 7: 3, 7 and 11 are friends in
				// its square), 10 x 20 + 100 and half the attack 810, each up to its full life
				Assert.Equal(new[] { 2525, 2579, 2580 }, new[] { "pet10250_3", "pet10284_7", "pet10286_11" }.Select(p => HP(game, p)));
				// The shown number is the full 300 + 405 = 705, even where life stops at 2580.
				Assert.Equal(new[] { "+705", "+705", "+705" }, LaunchSkill(game, 2));
				Assert.Equal(new[] { 2580, 2580, 2580 }, new[] { "pet10250_3", "pet10284_7", "pet10286_11" }.Select(p => HP(game, p)));

				// 烈焰毒雾 on every enemy: 5 x 20 + 50 and 20% of the attack, fire (harm_property 1) on the imp (fire x 1), the
				// summoner (water x 0.5), the wizard (wood x 1.5), and the burn (211) on each, sure (state_hit_rate 1000)
				Assert.Equal(new[] { "312", "156", "468" }, LaunchSkill(game, 4));
				Assert.All(ApplicationBase.GetPetManager().getMonsters(), m => Assert.Contains(211, m.mAttribute.buff.buffList.Select(b => b.buffStruct.iID)));
				Assert.Empty(Engine.Exceptions);
			}
		}

		static SystemStruct.SkillProperty Row(string id, Action<string[]> change)
		{
			SystemStruct.SkillProperty skill = HashCenter.skill(id);
			// The six fields go out to an array and are written back after the change, so a test
			// edits them by index: 0 target, 1 area, 2 distance, 3 limit, 4 effect, 5 share of
			// life.
			string[] f = { skill.effect_target, skill.effect_area, skill.effect_distance, skill.effect_limit, skill.skill_effect, skill.change_other_max_hp };
			change(f);
			skill.effect_target = f[0];
			skill.effect_area = f[1];
			skill.effect_distance = f[2];
			skill.effect_limit = f[3];
			skill.skill_effect = f[4];
			skill.change_other_max_hp = f[5];
			return skill;
		}

		static List<int> Range(Pet skiller, SystemStruct.SkillProperty skill)
		{
			return Adapter.ValidSkillMap(new SkillInformation(skiller, skill));
		}

		/// <summary>SkillValue's reading of the skill table, on the fight's own grids (grid = column x 4 + row, the team's row
		/// 3 at the bottom): 剑圣 on grid 3, the dummies on 4 and 12, the team on 3, 7, 11, 15.</summary>
		[Fact]
		public void TheSkillTableSetsTheTargetsTheRangeAndTheAmount()
		{
			using (GameRun game = new GameRun())
			{
				EnterStage(game, "1151");
				Pet swordsman = game.Pet("pet10250_3"), dummy = game.Pet("monster50200_4");
				// effect_area 0 itself; 1 a cross effect_distance long (0: to the edges); 2 a square (0: one grid); 3 everywhere,
				// where only the grids of the side aimed at count (effect_target 1 the skiller's side, 2 the other)
				Assert.Equal(new[] { 3 }, Range(swordsman, Row("201", f => { f[0] = "1"; f[1] = "0"; })));
				Assert.Equal(new[] { 2, 3, 7 }, Range(swordsman, Row("201", f => { f[1] = "1"; f[2] = "1"; })));
				Assert.Equal(new[] { 0, 1, 2, 3, 7, 11, 15 }, Range(swordsman, Row("201", f => { f[1] = "1"; f[2] = "0"; })));
				Assert.Equal(new[] { 2, 3, 6, 7 }, Range(swordsman, Row("201", f => { f[1] = "2"; f[2] = "0"; })));
				// With no change, 201 aims at every enemy.
				Assert.Equal(new[] { 4, 12 }, Range(swordsman, Row("201", f => { })));
				Assert.Equal(new[] { 3, 7, 11, 15 }, Range(swordsman, Row("201", f => { f[0] = "1"; })));
				// effect_limit: the weakest targets first
				dummy.mAttribute.HP = 5000;
				Assert.Equal(new[] { 4 }, Range(swordsman, Row("201", f => { f[3] = "1"; })));
				dummy.mAttribute.HP = 99999;
				game.Pet("monster50200_12").mAttribute.HP = 7000;
				Assert.Equal(new[] { 12 }, Range(swordsman, Row("201", f => { f[3] = "1"; })));
				// a summon (skill_effect 2 a pet, 3 a guardian, 5 an event) aims at the empty grids of the range nearest to the
				// skiller, effect_limit of them (0: one); a weather (4) at no grid
				Assert.Equal(new[] { 2, 6 }, Range(swordsman, Row("201", f => { f[1] = "2"; f[2] = "1"; f[3] = "2"; f[4] = "2"; })));
				Assert.Equal(new[] { 2 }, Range(swordsman, Row("201", f => { f[1] = "1"; f[3] = "0"; f[4] = "5"; })));
				Assert.Empty(Range(swordsman, Row("201", f => { f[4] = "4"; })));
				Assert.Equal(SkillResult.SummonGuardian, new SkillInformation(swordsman, Row("201", f => { f[4] = "3"; })).skillTarget.result);
				// the amount: on an enemy a hit by the property's restraint, plus the share of the target's life (change_other_max_hp
				// per mille); on a friend the same, as a heal; not on the side not aimed at
				Assert.Equal(1665, Adapter.SkillCalculate(dummy, swordsman, HashCenter.skill("201")).damage);
				// 100 per mille of 99999 is 9999.9, counted as 10000.
				Assert.Equal(1665 + 10000, Adapter.SkillCalculate(dummy, swordsman, Row("201", f => { f[5] = "100"; })).damage);
				// The heal comes out negative: 300 + 405 = 705.
				Assert.Equal(-(300 + 810 / 2), Adapter.SkillCalculate(swordsman, game.Pet("pet10284_7"), HashCenter.skill("244")).damage);
				// 201 aims at enemies, so on a friend it gives nothing.
				Assert.Equal(0, Adapter.SkillCalculate(swordsman, game.Pet("pet10284_7"), HashCenter.skill("201")).damage);
				Assert.Empty(Engine.Exceptions);
			}
		}

		[Fact]
		public void ADoubleTapOnItsSkipEndsACloseUpAndTheSkillGoesOn()
		{
			using (GameRun game = new GameRun())
			{
				EnterStage(game, "1151");
				EndTurn(game);
				game.Click(Head + "1");
				game.Wait(0.5f);
				game.Click(Skill + "btnConfirm");
				Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectOfType<Skill001>() != null, 5), "the close-up");
				float start = Time.time;
				game.Wait(0.5f);
				// SkipSkill: a double tap (a single one does nothing)
				game.Click("Skill001/Skip");
				Assert.NotNull(UnityEngine.Object.FindObjectOfType<Skill001>());
				// The single click above left the close-up running; only this double tap ends it.
				Assert.True(UICamera.DoubleClick(game.Find("Skill001/Skip")));
				// One step lets the skip take effect before the close-up is looked for.
				Engine.Step();
				Assert.Null(UnityEngine.Object.FindObjectOfType<Skill001>());
				Assert.Equal(new[] { "1665", "1665" }, NumbersShownUntilSkillsEnd());
				// well before the close-up's own end (Skill001 lasts over 5 seconds)
				Assert.True(Time.time - start < 4f);
				Assert.Equal(new[] { 99999 - 1665, 99999 - 1665 }, new[] { HP(game, "monster50200_4"), HP(game, "monster50200_12") });
				Assert.Empty(Engine.Exceptions);
			}
		}
	}
}
