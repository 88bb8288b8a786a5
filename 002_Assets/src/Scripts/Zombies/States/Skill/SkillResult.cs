// 技能的结果：普通技能（伤害、治疗、加状态）或者召唤
public enum SkillResult {
	/// <summary>
	/// Value 0, so an unset SkillTarget.result reads as None.
	/// </summary>
	None,
	SummonPet,
	SummonGuardian,
	SummonWeather,
	SummonEvent
}
