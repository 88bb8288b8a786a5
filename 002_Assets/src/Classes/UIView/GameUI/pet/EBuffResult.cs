// buff触发后的效果
public enum EBuffResult {
	/// <summary>
	/// hp is first, so it is the enum's default value.
	/// </summary>
	hp,
	hp_p,
	skill,
	addition,
	state
}
