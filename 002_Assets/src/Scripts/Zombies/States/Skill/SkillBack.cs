/*
 * Per-target outcome that Skill.Effect reads to change HP and add states.
 */
using System.Collections.Generic;

// 技能对一个角色的结算：血量变化（正数扣血，负数回血）和命中的状态ID
public class SkillBack {
	public int damage;
	public List<int> states = new List<int>();
}
