// 战场环境（天气和特殊事件）的配置：由关卡数据转换而来（Converter）
public class EnvironmentAttribute {
	public int ID;
	public int type;              // 天气：0 普通 1 金属 2 雾 3 闪电；事件：1 石头 2 心 3 炸弹 4 龙卷风 5 属性地形 6 碎片
	public int param;             // 参数：伤害占最大血量的千分比、回复的血量、属性加成的ID
	public string resource;       // 资源名
	public string character_hint; // 触发时的文字提示
}
