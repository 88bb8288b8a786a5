// 技能作用的对象
public enum ESkillTarget {
	/// <summary>
	/// Friend is 0, so it is the default for an unset target.
	/// </summary>
	Friend,
	Enemy,
	BattleField
}
