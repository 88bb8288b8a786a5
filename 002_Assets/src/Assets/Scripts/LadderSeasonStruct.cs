// 天梯赛季的开始、结束时间（PvpApi/info 回答的 season 的第4、5项）
public struct LadderSeasonStruct
{
	public string BeginTime;
	public string CloseTime;
}
