// 战斗的模式
public enum EFightMode {
	/// <summary>
	/// NORMAL is 0 and is what FightModeInit gives unlisted methods.
	/// </summary>
	NORMAL,
	PVP,
	PVE,
	BOSS,
	VIDEO,
	PVEVIDEO
}
