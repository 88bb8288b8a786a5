// 天梯赛季奖励的一项（PvpApi/info 回答的 bonus：[段位, 道具id, 数量]）
public struct LadderAwardStruct
{
	public string LadderLevel;
	public string AwardID;
	public string AwardNum;
}
