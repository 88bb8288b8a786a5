/*
 * Builds one fighting unit's numbers and keeps its live combat state. Call init after the table
 * data, Level, the add values and any leader, terrain or buff sources are set. It turns the
 * direction values into lists, loads the skill, takes stats from the monster row or from level
 * formulas, and adds the HP bonuses into MaxHP. The additionalProperty getter gathers bonuses from
 * every source on each read, and the flag properties read buff counts from the BuffState.
 */
using UnityEngine;
using System.Collections.Generic;

// 战斗中一只宠物（怪物）的属性：表数据、阵营、站位、按等级算出的数值、技能冷却和身上的状态
public class PetAttribute {
	public PetStaticAttribute staticAttribute = new PetStaticAttribute();
	public Pet pet;

	// 1己方宠物 2怪物（对手）3召唤出来的地精
	public int PetType;
	// 1占一格 2占四格的boss
	public int BossType = 1;
	public int Level;
	public int AutoPetId;
	public bool isLeader;
	// 培养加上的攻击和血量
	public int ATK_add;
	public int HP_add;
	public List<PlayerStruct.RefitPart> refitParts;
	public DropInformation monsterDrop;

	// 站位：出战顺序、初始的格子、关卡限定的格子（-1不限定）、召唤出来的格子
	public int teamOrder;
	public int initStation;
	public int LimitStation = -1;
	public bool isSummoned;
	public int SummonedStation = -1;

	public int HP;
	// 血量上限：当int用（HP = MaxHP），血量被它除时得到小数（Converter里的血量比例HP/MaxHP）
	public HPValue MaxHP;
	public int ATK;
	public int Defense;
	public float CritProbability;
	public float Miss;

	// 技能还要冷却的回合数，0可以放，-1没有技能
	public int SkillCD;
	public SystemStruct.SkillProperty petSkill;

	// 移动方向（方向号0到7），Speed的可以一直走到底
	public List<int> MoveDirections = new List<int>();
	public List<int> SpeedMoveDirections = new List<int>();

	public BuffState buff = new BuffState();
	public bool isStateInvisible;

	// 属性加成的来源：队长技能和站着的属性地形（加成ID）
	public List<string> LeaderSkillAdditionalPropertyId = new List<string>();
	public List<string> _terrainAdditionalProperty = new List<string>();

	// 直接加上的属性加成（天气）；其它来源的加成每次读取时按当时的值重新放进来
	private List<SystemStruct.PropertyAddition> mAdditionalProperty = new List<SystemStruct.PropertyAddition>();
	private List<SystemStruct.PropertyAddition> mSourceProperty = new List<SystemStruct.PropertyAddition>();

	public void init(Pet pet) {
		this.pet = pet;
		buff.pet = pet;

		DirectionClass dc = new DirectionClass();
		// The table values are bit sums of directions, as EDirection describes; int.Parse throws
		// on an empty or non-numeric one.
		MoveDirections = dc.directions(int.Parse(staticAttribute.move_direction));
		SpeedMoveDirections = dc.directions(int.Parse(staticAttribute.speed_move_direction));

		SkillCD = int.Parse(staticAttribute.skill_cd);
		// A cooldown of -1 means no skill, so the main skill is looked up only for 0 or more.
		if (SkillCD >= 0) {
			petSkill = HashCenter.skill(staticAttribute.petTable.main_skill);
		}

		int hp;
		// A unit with a monster row takes its stats straight from that row, so Level, ATK_add and
		// the pet formulas are not used for it.
		if (staticAttribute.monsterTable.monster_id != null) {
			SystemStruct.Monster monster = staticAttribute.monsterTable;
			ATK = int.Parse(monster.monster_atk);
			hp = int.Parse(monster.monster_hp);
			Defense = int.Parse(monster.monster_defense);
			// Rates are stored per mille: a crit_rate of 150 becomes 0.15.
			CritProbability = float.Parse(monster.crit_rate, System.Globalization.CultureInfo.InvariantCulture) / 1000f;
			Miss = float.Parse(monster.dodge_rate, System.Globalization.CultureInfo.InvariantCulture) / 1000f;
		} else {
			SystemStruct.Pet table = staticAttribute.petTable;
			string level = Level.ToString();
			// ATK_add is added to attack here; HP_add is added later, together with the HP
			// bonuses.
			ATK = (int)PlayerConfig.CaculateValue(table.attack_factor_a, table.attack_factor_b, table.attack_factor_c, level) + ATK_add;
			hp = (int)PlayerConfig.CaculateValue(table.hp_factor_a, table.hp_factor_b, table.hp_factor_c, level);
			Defense = (int)PlayerConfig.CaculateValue(table.defense_factor_a, table.defense_factor_b, table.defense_factor_c, level);
			CritProbability = Adapter.GetBasisValue(Level, float.Parse(table.crit_factor_a, System.Globalization.CultureInfo.InvariantCulture), float.Parse(table.crit_factor_b, System.Globalization.CultureInfo.InvariantCulture), float.Parse(table.crit_factor_c, System.Globalization.CultureInfo.InvariantCulture)) / 1000f;
			Miss = Adapter.GetBasisValue(Level, float.Parse(table.dodge_factor_a, System.Globalization.CultureInfo.InvariantCulture), float.Parse(table.dodge_factor_b, System.Globalization.CultureInfo.InvariantCulture), float.Parse(table.dodge_factor_c, System.Globalization.CultureInfo.InvariantCulture)) / 1000f;
		}

		// 攻击的加成在每次攻击时算，血量的加成（4固定值 5千分比）在这里算进血量上限
		float addHp = 0f;
		float hpP = 1f;
		foreach (SystemStruct.PropertyAddition p in additionalProperty) {
			float value = BattleValue.GetInstance().GetStateValue(int.Parse(p.additional_type), float.Parse(p.param_value_1, System.Globalization.CultureInfo.InvariantCulture), Level);
			if (p.param_1 == "4") {
				addHp += (int)value;
			} else if (p.param_1 == "5") {
				hpP *= 1f + value / 1000f;
			}
		}
		// Type 4 values (each truncated) add flat HP, and type 5 values multiply per mille on base
		// HP plus that flat part; HP_add is added unscaled. For example, base 1000, HP_add 50, a
		// type 4 of 100 and a type 5 of 200 give 1000 + 50 + round(1100 * 1.2 - 1000) = 1370.
		MaxHP = hp + HP_add + Mathf.RoundToInt((hp + addHp) * hpP - hp);
		HP = MaxHP;
	}

	// 能攻击的方向：能移动的方向
	public List<int> attackDirections {
		get {
			// Copies the move directions, adds the speed directions not already there, and sorts,
			// so [0, 2] and [2, 4] give [0, 2, 4].
			List<int> directions = new List<int>(MoveDirections);
			foreach (int d in SpeedMoveDirections) {
				if (!directions.Contains(d)) {
					directions.Add(d);
				}
			}
			directions.Sort();
			return directions;
		}
	}

	// 全部的属性加成：天气的，加上队长技能、状态、站着的地形、装备的配件的
	public List<SystemStruct.PropertyAddition> additionalProperty {
		get {
			// First removes only the entries the last read added. Anything else in the stored
			// list, such as entries callers put into the returned list, stays there while the
			// derived sources are rebuilt from the current state.
			foreach (SystemStruct.PropertyAddition p in mSourceProperty) {
				mAdditionalProperty.Remove(p);
			}
			mSourceProperty.Clear();

			// 队长技能的状态也会把加成ID放进状态信息里，同一个ID只算一次
			List<string> stateIDs = new List<string>(LeaderSkillAdditionalPropertyId);
			foreach (int id in buff.stateInfo.additionalPropertyIds) {
				if (!stateIDs.Contains(id.ToString())) {
					stateIDs.Add(id.ToString());
				}
			}
			foreach (string id in stateIDs) {
				addSourceProperty(id);
			}
			foreach (string id in _terrainAdditionalProperty) {
				addSourceProperty(id);
			}
			if (refitParts != null) {
				foreach (PlayerStruct.RefitPart part in refitParts) {
					addSourceProperty(HashCenter.refitPart(part.PartID).additional_property_id);
				}
			}

			mAdditionalProperty.AddRange(mSourceProperty);
			// This is the stored list itself, not a copy.
			return mAdditionalProperty;
		}
	}

	private void addSourceProperty(string id) {
		// Null, empty and "0" mean no bonus, so nothing is added.
		if (id == null || id == "0" || id == string.Empty) {
			return;
		}
		mSourceProperty.Add(HashCenter.additionalProperty(id));
	}

	// 属性加成多出来的攻击次数（加成类型3）
	public int additionalAttackTimes() {
		int times = 0;
		foreach (SystemStruct.PropertyAddition p in additionalProperty) {
			// Each type 3 value is truncated before summing, so two entries of 1.5 give 2, not 3.
			if (p.param_1 == "3") {
				times += (int)BattleValue.GetInstance().GetStateValue(int.Parse(p.additional_type), float.Parse(p.param_value_1, System.Globalization.CultureInfo.InvariantCulture), Level);
			}
		}
		return times;
	}

	// 0没有防御 1普通防御 2冰杰防御
	public int getDefenseType() {
		string isDef = staticAttribute.is_def;
		// A missing value means no defence; any other non-numeric value makes int.Parse throw.
		if (isDef == null || isDef == string.Empty) {
			return 0;
		}
		return int.Parse(isDef);
	}

	// 塔：表里没有任何移动方向，站在格子上不转向
	public bool isTower() {
		return staticAttribute.move_direction == "0" && staticAttribute.speed_move_direction == "0";
	}

	// 麻痹：不能攻击
	public bool FlagBuffPalsy {
		get {
			return buff.stateInfo.buffEffect[(int)BuffController.StateEffect.Palsy] > 0;
		}
	}

	// 定身：不能移动
	public bool FlagBuffHold {
		get {
			return buff.stateInfo.buffEffect[(int)BuffController.StateEffect.Hold] > 0;
		}
	}

	// 封印：不能放技能
	public bool FlagBuffClosure {
		get {
			return buff.stateInfo.buffEffect[(int)BuffController.StateEffect.Closure] > 0;
		}
	}
}
