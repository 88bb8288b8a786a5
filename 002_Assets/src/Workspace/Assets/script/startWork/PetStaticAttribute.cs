/*
 * Puts a pet-table row and a monster-table row behind the pet table's field names. Each property
 * reads the monster row when its monster_id is set, and the pet row otherwise. Only skill_cd and
 * admissionStateQueue do more than pick a field: they look up the skill and state tables through
 * HashCenter.
 */
using System.Collections.Generic;

// 宠物（怪物）的表数据：己方宠物和PVP的对手读宠物表，关卡的怪物读怪物表，两张表的字段按宠物表的名字读出
public class PetStaticAttribute {
	public SystemStruct.Pet     petTable;
	public SystemStruct.Monster monsterTable;
	public EPetType             petType;
	public Pet                  pet;

	// 怪物表设置过时按怪物读
	private bool isMonster {
		get {
			// Once a monster row with a non-null monster_id is set, it wins over any pet row.
			return monsterTable.monster_id != null;
		}
	}

	public string pet_id {
		get {
			return isMonster ? monsterTable.monster_id : petTable.pet_id;
		}
	}

	public string pet_name {
		get {
			return isMonster ? monsterTable.monster_name : petTable.pet_name;
		}
	}

	public string pet_model {
		get {
			return isMonster ? monsterTable.monster_model : petTable.pet_model;
		}
	}

	public string main_property {
		get {
			return isMonster ? monsterTable.main_proprety : petTable.main_property;
		}
	}

	public string secondary_property {
		get {
			return isMonster ? monsterTable.secondery_property : petTable.secondary_property;
		}
	}

	public string move_direction {
		get {
			return isMonster ? monsterTable.move_direction : petTable.move_direction;
		}
	}

	public string speed_move_direction {
		get {
			return isMonster ? monsterTable.speed_move_drection : petTable.speed_move_direction;
		}
	}

	public string is_flyer {
		get {
			return isMonster ? monsterTable.is_flyer : petTable.is_flyer;
		}
	}

	public string attack_times {
		get {
			return isMonster ? monsterTable.attack_times : petTable.attack_times;
		}
	}

	// 防御的类型：0没有 1普通防御 2冰杰防御
	public string is_def {
		get {
			return isMonster ? monsterTable.is_def : petTable.is_def;
		}
	}

	// 主技能的冷却回合数，没有主技能（怪物的技能由AI决定）时为-1
	public string skill_cd {
		get {
			// Null, empty and "0" all count as no main skill, and monsters always get "-1" here.
			// Otherwise the skill's froze_time is returned as text.
			if (isMonster || petTable.main_skill == null || petTable.main_skill == "0" || petTable.main_skill == string.Empty) {
				return "-1";
			}
			return HashCenter.skill(petTable.main_skill).froze_time;
		}
	}

	// 入场时身上带的状态（怪物表的self_buffs）
	public List<SystemStruct.StateProperty> admissionStateQueue {
		get {
			// Builds a new list on every read. Pets, and monsters without self_buffs, get an empty
			// list.
			List<SystemStruct.StateProperty> states = new List<SystemStruct.StateProperty>();
			if (isMonster && monsterTable.self_buffs != null) {
				foreach (string stateID in monsterTable.self_buffs) {
					states.Add(HashCenter.state(stateID));
				}
			}
			return states;
		}
	}
}
