/*
 * SetCurrentMasterSkillAI builds one turn's skill list by walking a monster's AI events in order.
 * For each event it checks the per-battle count, the trigger and the random rate, then chooses a
 * skill. The static eventTimes map keeps per-monster counts across calls, and those counts both
 * limit each event and rotate the fallback skill list. The walk stops early once the per-turn cap
 * is reached.
 */
using System.Collections.Generic;

// 关卡怪物放技能的AI：按怪物的 monster_ai_id 读 SystemConfig.MonsterAI / MonsterAIEvent / MonsterSkill
//   MonsterAI[ai]         一回合最多放几个技能（0 不限）
//   MonsterAIEvent[ai]    一条条事件：skill_event_type 1 每 event_param 回合，2 血量不高于最大血量的 event_param 千分比，其他 每回合；
//                         event_rate 千分比的概率，event_times 一场最多几次（0 不限），event_param_adt 放的技能ID
//   MonsterSkill[怪物ID]  这只怪物的技能：event_param_adt 不是技能时从这里按顺序轮着选
public class MasterAIClass {
	// 每只怪物每条事件已经放过的次数
	private static Dictionary<Pet, int[]> eventTimes = new Dictionary<Pet, int[]>();

	public static List<string> SetCurrentMasterSkillAI(Pet monster)
	{
		List<string> skillIDs = new List<string>();
		string aiID = monster.mAttribute.staticAttribute.monsterTable.monster_ai_id;
		// An empty list means no AI skill this turn.
		if (monster.mAttribute.FlagBuffClosure || aiID == null || !SystemConfig.MonsterAIEvent.ContainsKey(aiID)) {
			return skillIDs;
		}
		List<SystemStruct.MonsterAIEvent> events = (List<SystemStruct.MonsterAIEvent>)SystemConfig.MonsterAIEvent[aiID];
		int maxSkills = SystemConfig.MonsterAI.ContainsKey(aiID) ? int.Parse((string)SystemConfig.MonsterAI[aiID]) : 0;
		if (!eventTimes.ContainsKey(monster)) {
			// Counts are created per monster on first use and are never cleared here.
			eventTimes[monster] = new int[events.Count];
		}
		int[] times = eventTimes[monster];

		for (int i = 0; i < events.Count; i++) {
			// With maxSkills 2, the walk stops after two picks, and later events are not even
			// checked.
			if (maxSkills > 0 && skillIDs.Count >= maxSkills) {
				break;
			}
			SystemStruct.MonsterAIEvent e = events[i];
			int limit = int.Parse(e.event_times);
			if (limit > 0 && times[i] >= limit) {
				continue;
			}
			// The random draw happens only after the trigger passes, so untriggered events consume
			// no random value.
			if (!isTriggered(monster, e) || AppRandom.rand >= int.Parse(e.event_rate)) {
				continue;
			}
			string skillID = chooseSkill(monster.mAttribute.staticAttribute.pet_id, e, times[i]);
			if (skillID == null) {
				continue;
			}
			// The count rises only when a skill is actually chosen.
			times[i]++;
			skillIDs.Add(skillID);
		}
		return skillIDs;
	}

	private static bool isTriggered(Pet monster, SystemStruct.MonsterAIEvent e)
	{
		int param = int.Parse(e.event_param);
		switch (e.skill_event_type) {
		case "1":
			//怪物回合开始时round还没加上这一回合
			return param <= 0 || (monster.round + 1) % param == 0;
		case "2":
			// The comparison is cross-multiplied in long to avoid division and overflow. For
			// example, HP 250, MaxHP 1000 and param 300 give 250000 <= 300000, so the event
			// triggers.
			return monster.mAttribute.HP * 1000L <= (long)monster.mAttribute.MaxHP * param;
		default:
			return true;
		}
	}

	private static string chooseSkill(string monsterID, SystemStruct.MonsterAIEvent e, int times)
	{
		if (SystemConfig.SkillTable.ContainsKey(e.event_param_adt)) {
			return e.event_param_adt;
		}
		if (!SystemConfig.MonsterSkill.ContainsKey(monsterID)) {
			return null;
		}
		List<string> skills = (List<string>)SystemConfig.MonsterSkill[monsterID];
		if (skills.Count == 0) {
			return null;
		}
		// With three skills, times 0, 1, 2 and 3 pick the first, second, third and first again; a
		// picked id that is missing from SkillTable gives null.
		string skillID = skills[times % skills.Count];
		return SystemConfig.SkillTable.ContainsKey(skillID) ? skillID : null;
	}
}
