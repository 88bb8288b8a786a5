// 关卡地图配置（XML的Type）里一项的种类
public enum EnumMapConfig {
	/// <summary>
	/// Starts at 1; any other Type value has no named member.
	/// </summary>
	eStage = 1,
	eAward = 2,
	eOther = 3
}
