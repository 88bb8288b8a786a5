/*
 * Plain data holder; mapIndex stays null until it is assigned.
 */
using System.Collections.Generic;

// 技能的范围：作用的格子（召唤天气时没有格子，为null）、作用的对象、技能的结果
public class SkillTarget {
	public List<int> mapIndex;
	public ESkillTarget target;
	public SkillResult result;
}
