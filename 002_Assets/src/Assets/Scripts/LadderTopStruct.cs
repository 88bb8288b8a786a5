/*
 * Plain data; TeamList stays null until it is assigned.
 */
using System.Collections.Generic;

// 天梯排行上的一位玩家：昵称、积分、上榜次数和队伍
public struct LadderTopStruct
{
	public string NickName;
	public string PvpScore;
	public string TopTimes;
	public List<LadderTeamPetStruct> TeamList;
}
