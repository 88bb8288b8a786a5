/*
 * Turns one skill-table row into targets and per-target effects. MapCalculate classifies the
 * effect and collects indices around every grid the caster stands on. It then narrows them to the
 * weakest targets, or to the nearest empty grids for summons; weather summons skip this step.
 * SkillCalculate gives the effect on one pet, and returns nothing when that pet is on the wrong
 * side. Otherwise it combines the level formula, an attack share, the element multiplier and HP
 * shares into one rounded amount, negated for friends, and rolls each state.
 */
using System.Collections.Generic;
using UnityEngine;

// 技能数值：按技能表的一行（SystemStruct.SkillProperty，InitSystemData.JsonDataParseSkill的列）算出技能的范围和对每个角色的效果
//   froze_time       冷却回合数（PetStaticAttribute.skill_cd；宠物面板显示成几回合）
//   effect_target    作用对象：1 我方，其他（2）敌方；召唤技能作用在场地上
//   effect_area      范围（以放技能的宠物站的格子为中心）：0 自身，1 十字，2 方形，其他（3）全屏
//   effect_distance  十字、方形的格数（0：十字到边，方形1格）
//   effect_limit     最多几个目标（0 不限），血最少的先选；召唤时是召唤的个数（0 为1个），离自己近的空格子先选
//   skill_effect     0、1 普通技能（伤害、回血、加状态），2 召唤宠物，3 召唤守护，4 召唤天气，5 召唤事件；effect_param_1 是召唤物的ID
//                    （召唤宠物：怪物放的是怪物表的ID，我方宠物放的是宠物表的ID；天气表、事件表的ID）
//   harm_factor_a/b/c  按放技能的宠物等级的数值：a*等级*等级 + b*等级 + c
//   harm_param       再加上放技能的宠物攻击力的百分比
//   harm_property    伤害的属性（0 用放技能的宠物的主属性），和目标的主属性相克（见 BattleValue.AttributeMul）
//   change_other_cur_hp / change_other_max_hp  再加上目标当前血量、最大血量的千分比
//   state_ids, state_hit_rate  给目标加的状态，每个按千分比命中
//   skill_fx         特效：名字里有 skill/Skill 的是大招特写（Pet.closeup 按这个名字生成特写 prefab），其他的是格子上的特效（SkillPE）
//   skill_type       放技能的动作：0 按范围（对自己 buff，其他 skill），1-5 专门的技能动作（AC.transitToSkillAnimation）
//   skill_character_hint  放技能时屏幕左边的提示（"0" 或空不提示）
// 对敌方是扣血，对我方是回血
public class SkillValue {
	/// <summary>
	/// Indices 0..15 run row by row, so index/4 is the row and index%4 the column.
	/// </summary>
	private const int gridCount = 16;
	private const int gridColumns = 4;

	public SkillTarget MapCalculate(Pet pet, SystemStruct.SkillProperty skill)
	{
		SkillTarget skillTarget = new SkillTarget();
		//没有技能的宠物（PetAttribute.SkillCD为-1）点头像时也会建SkillInformation：没有范围
		if (skill.skill_id == null) {
			return skillTarget;
		}
		skillTarget.result = result(skill.skill_effect);
		skillTarget.target = target(skill);
		if (skillTarget.result == SkillResult.SummonWeather) {
			return skillTarget;
		}

		List<int> grids = area(pet, int.Parse(skill.effect_area), int.Parse(skill.effect_distance));
		int limit = int.Parse(skill.effect_limit);
		if (skillTarget.target == ESkillTarget.BattleField) {
			skillTarget.mapIndex = nearEmptyGrids(pet, grids, limit > 0 ? limit : 1);
		} else if (limit > 0) {
			skillTarget.mapIndex = weakTargetGrids(pet, skillTarget.target, grids, limit);
		} else {
			// With no limit, every grid in range is returned, occupied or empty.
			skillTarget.mapIndex = grids;
		}
		return skillTarget;
	}

	public SkillBack SkillCalculate(Pet beSkiller, SystemStruct.SkillProperty skill, int mainProperty, Pet skiller)
	{
		SkillBack back = new SkillBack();
		ESkillTarget effect = target(skill);
		// Sides are compared by PetType. Field effects, or a side that does not match the skill's
		// target, return an empty SkillBack.
		bool isFriend = beSkiller.mAttribute.PetType == skiller.mAttribute.PetType;
		if (effect == ESkillTarget.BattleField || (effect == ESkillTarget.Friend) != isFriend) {
			return back;
		}

		// Example: a base of 100 plus ATK 500 at harm_param 20 gives 100 + 100 = 200.
		float value = Adapter.GetBasisValue(skiller.mAttribute.Level, float.Parse(skill.harm_factor_a, System.Globalization.CultureInfo.InvariantCulture), float.Parse(skill.harm_factor_b, System.Globalization.CultureInfo.InvariantCulture), float.Parse(skill.harm_factor_c, System.Globalization.CultureInfo.InvariantCulture));
		value += skiller.mAttribute.ATK * float.Parse(skill.harm_param, System.Globalization.CultureInfo.InvariantCulture) * 0.01f;
		if (effect == ESkillTarget.Enemy) {
			int harmProperty = int.Parse(skill.harm_property);
			if (harmProperty == 0) {
				harmProperty = mainProperty;
			}
			float rate = BattleValue.GetInstance().AttributeMul(int.Parse(beSkiller.mAttribute.staticAttribute.main_property), harmProperty);
			// Only hostile skills use the multiplier. A non-positive rate leaves the value
			// unchanged rather than zeroing it.
			if (rate > 0) {
				value *= rate;
			}
		}
		// HP shares are added after the multiplier, so element matchups do not affect them: HP 800
		// at 50 per mille adds 40.
		value += beSkiller.mAttribute.HP * float.Parse(skill.change_other_cur_hp, System.Globalization.CultureInfo.InvariantCulture) * 0.001f;
		value += beSkiller.mAttribute.MaxHP * float.Parse(skill.change_other_max_hp, System.Globalization.CultureInfo.InvariantCulture) * 0.001f;

		int amount = Mathf.RoundToInt(value);
		back.damage = effect == ESkillTarget.Enemy ? amount : -amount;

		if (skill.state_ids != null) {
			int hitRate = int.Parse(skill.state_hit_rate);
			foreach (string stateID in skill.state_ids) {
				if (AppRandom.rand < hitRate) {
					back.states.Add(int.Parse(stateID));
				}
			}
		}
		return back;
	}

	private ESkillTarget target(SystemStruct.SkillProperty skill)
	{
		// Any summon targets the battlefield whatever effect_target says. Otherwise only "1" means
		// friends.
		if (result(skill.skill_effect) != SkillResult.None) {
			return ESkillTarget.BattleField;
		}
		return skill.effect_target == "1" ? ESkillTarget.Friend : ESkillTarget.Enemy;
	}

	private SkillResult result(string skillEffect)
	{
		switch (skillEffect) {
		case "2":
			return SkillResult.SummonPet;
		case "3":
			return SkillResult.SummonGuardian;
		case "4":
			return SkillResult.SummonWeather;
		case "5":
			return SkillResult.SummonEvent;
		default:
			return SkillResult.None;
		}
	}

	// 范围里的格子，按编号从小到大
	private List<int> area(Pet pet, int areaType, int distance)
	{
		// A pet on several grids uses each of them as a centre, so its area is the union around
		// them.
		List<int> standing = ApplicationBase.analysis.standingGrids(pet, pet.grid.gridNum);
		List<int> grids = new List<int>();
		for (int index = 0; index < gridCount; index++) {
			if (ApplicationBase.GetGrid(index) == null) {
				continue;
			}
			foreach (int center in standing) {
				if (inArea(areaType, distance, center, index)) {
					grids.Add(index);
					// break keeps an index from being added twice. The outer loop keeps indices
					// ascending.
					break;
				}
			}
		}
		return grids;
	}

	private bool inArea(int areaType, int distance, int center, int index)
	{
		// Example: centre 5 (row 1, col 1) and index 7 (row 1, col 3) give dRow 0 and dColumn 2.
		int dColumn = Mathf.Abs(index % gridColumns - center % gridColumns);
		int dRow = Mathf.Abs(index / gridColumns - center / gridColumns);
		switch (areaType) {
		case 0:
			return index == center;
		case 1:
			return (dRow == 0 || dColumn == 0) && (distance <= 0 || dRow + dColumn <= distance);
		case 2:
			// Chebyshev distance, with 0 or less treated as 1: centre 5 covers 0-2, 4-6 and 8-10.
			return Mathf.Max(dRow, dColumn) <= (distance <= 0 ? 1 : distance);
		default:
			return true;
		}
	}

	// 范围里最多limit个目标（血最少的先选）站的格子
	private List<int> weakTargetGrids(Pet skiller, ESkillTarget effect, List<int> grids, int limit)
	{
		List<Pet> targets = new List<Pet>();
		foreach (int index in grids) {
			Grid grid = ApplicationBase.GetGrid(index);
			if (ApplicationBase.analysis.isGridSkillTarget(skiller, effect, grid) && !targets.Contains(grid.pet)) {
				targets.Add(grid.pet);
			}
		}
		// Drops the highest-HP pet until only limit pets remain. Ties drop the later one, so HP
		// 300, 100, 300 with limit 2 removes the second 300.
		while (targets.Count > limit) {
			Pet strongest = targets[0];
			foreach (Pet pet in targets) {
				if (pet.mAttribute.HP >= strongest.mAttribute.HP) {
					strongest = pet;
				}
			}
			targets.Remove(strongest);
		}
		List<int> result = new List<int>();
		// Each kept pet maps back to every grid it stands on, so a multi-grid pet counts once
		// against the limit but may return several indices.
		foreach (int index in grids) {
			Grid grid = ApplicationBase.GetGrid(index);
			if (grid.pet != null && targets.Contains(grid.pet)) {
				result.Add(index);
			}
		}
		return result;
	}

	// 范围里最多limit个空格子（离放技能的宠物近的先选）
	private List<int> nearEmptyGrids(Pet skiller, List<int> grids, int limit)
	{
		List<int> empty = new List<int>();
		foreach (int index in grids) {
			Grid grid = ApplicationBase.GetGrid(index);
			if (grid.pet == null && !grid.mAttribute.flagPet && grid.mAttribute.specialEvents.Count == 0) {
				empty.Add(index);
			}
		}
		// Distance is measured from the caster's gridNum only.
		int center = skiller.grid.gridNum;
		while (empty.Count > limit) {
			int farthest = empty[0];
			foreach (int index in empty) {
				// Uses Manhattan distance, and ties drop the later index. Example: caster at 0
				// with empty 1, 4 and 5 at limit 2 drops 5 (distance 2).
				if (distance(center, index) >= distance(center, farthest)) {
					farthest = index;
				}
			}
			empty.Remove(farthest);
		}
		return empty;
	}

	private int distance(int from, int to)
	{
		return Mathf.Abs(from % gridColumns - to % gridColumns) + Mathf.Abs(from / gridColumns - to / gridColumns);
	}
}
