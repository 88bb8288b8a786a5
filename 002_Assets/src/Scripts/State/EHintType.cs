// 天气和事件的提示，值是ChineseConfig.WeatherHint里的序号
public enum EHintType {
	/// <summary>
	/// The implicit values 0 to 3 follow declaration order, so reordering shifts every hint index.
	/// </summary>
	None,
	AppearLightning,
	AppearFog,
	SummonBomb
}
