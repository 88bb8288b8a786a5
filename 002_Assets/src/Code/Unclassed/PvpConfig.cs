/*
 * Static holder for the current ladder match, written when a match is found and read anywhere
 * without an instance.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

// 竞技场（PVP）对战的数据：匹配成功时由服务器给出
public class PvpConfig {

	// 对战编号
	public static int PvpId;

	// 自己是哪一方（1或2）
	public static int Role;

	// 先手的一方
	public static int Ahead;

	// 已经同步到的步数
	public static int actIndex;

	// 对手的胜率
	public static string WinRate;

	// 服务器给双方的同一串随机数
	public static List<int> RandNumber;

	// 对手的基本信息
	public static PlayerStruct.PlayerInfo Opponent;

	// 逃跑确认框：内容、标题、确定、取消（PVPConfig里的）
	public static string[] escapeHint = PVPConfig.escapeHint;

	// 对手：[用户ID, 昵称, 等级]
	public static void LoadOpponentData(JSONArray opponent)
	{
		// A new PlayerInfo replaces the last opponent, and the array needs at least three entries.
		Opponent = new PlayerStruct.PlayerInfo();
		Opponent.user_id = opponent[0].Str;
		Opponent.nickname = opponent[1].Str;
		Opponent.user_level = opponent[2].Str;
	}
}
