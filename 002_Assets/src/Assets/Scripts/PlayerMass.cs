// 自己的天梯信息（PvpApi/info）：胜场、连胜、积分（没有积分为-1）、胜率，排行榜显示用
public class PlayerMass
{
	/// <summary>
	/// Every field is a string and stays null until assigned.
	/// </summary>
	public string Wintime;
	public string Streak;
	public string Jifen;
	public string Shenglv;
}
