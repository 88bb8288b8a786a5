/*
 * Keeps the signed-in player's account, pets, items, teams, opponent, tasks, mail, warship,
 * rankings and sign-in data in process-wide static fields that any code reads and writes directly.
 * ResetPlayerInfo puts all of it back to the starting state for a new login. The two helpers check
 * the pet bag against its capacity and work out the level-based quadratic used for pet stats.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerConfig
{
	////////////////////////////////////////////////////玩家账号
	//玩家ID
	public static string UserID = string.Empty;
	//账号
	public static string UserName = string.Empty;
	//密码
	public static string PassWord = string.Empty;
	//客户端SecretKey
	public static string ClientKey = string.Empty;
	//最后登录的区服ID
	public static string ServerID = string.Empty;

	////////////////////////////////////////////////////玩家数据
	//玩家基本属性
	public static PlayerStruct.PlayerInfo UserBasic = new PlayerStruct.PlayerInfo();
	//玩家宠物 AutoPetID => PlayerStruct.Pet
	public static Hashtable UserPetList = new Hashtable();
	//拥有过的宠物pet_ID 用于图鉴
	public static List<string> PetCountList = new List<string>();
	//玩家道具 ItemID => PlayerStruct.Item
	public static Hashtable UserItemList = new Hashtable();
	//玩家阵容 TeamID => List<PlayerStruct.PetTeam> (队长在首位)
	public static Hashtable UserPetTeamList = new TeamTable();
	//在阵容中的宠物AutoPetID
	public static List<string> UserPetAutoIDInTeam = new List<string>();
	//玩家部件 AutoPetID => List<PlayerStruct.RefitPart>
	public static Hashtable UserRefitList = new Hashtable();
	//邀请奖励 BID => List<PlayerStruct.InviteBonus>
	public static Hashtable UserInviteBonusList = new Hashtable();
	//战斗队伍
	public static List<PlayerStruct.Fight> FightList = new List<PlayerStruct.Fight>();

	////////////////////////////////////////////////////玩家2(对手)
	//玩家2宠物 AutoPetID => PlayerStruct.Player2Pet
	public static Hashtable Player2PetTable = new Hashtable();
	//玩家2部件 AutoPetID => List<PlayerStruct.RefitPart>
	public static Hashtable Player2RefitTable = new Hashtable();
	//玩家2战斗队伍
	public static List<PlayerStruct.Fight> Player2FightList = new List<PlayerStruct.Fight>();

	////////////////////////////////////////////////////任务 关卡
	//每日任务 成就
	public static List<PlayerStruct.Award> AwardList = new List<PlayerStruct.Award>();
	//任务奖励 task_id => List<PlayerStruct.AwardBonus>
	public static Hashtable AwardBonusList = new Hashtable();
	//副本进度 stage_id => PlayerStruct.Stage
	public static Hashtable StageHistory = new Hashtable();
	//关卡扫荡次数 stage_id => 次数
	public static Hashtable StageRaidsTable = new Hashtable();
	//已领取的地图星级奖励
	public static List<string> MapStarBonusHistory = new List<string>();

	////////////////////////////////////////////////////邮件
	//邮件标题
	public static List<PlayerStruct.Mail> MailList = new List<PlayerStruct.Mail>();
	//邮件内容
	public static List<PlayerStruct.MailItem> UserMailList = new List<PlayerStruct.MailItem>();
	//邮件奖励 MessageID => List<PlayerStruct.MailBonus>
	public static Hashtable MailBonusList = new Hashtable();

	////////////////////////////////////////////////////战舰
	public static Hashtable WarshipTable = new Hashtable();
	//战舰每日状态 warship_id => SystemStruct.WarshipStatus
	public static Hashtable WarshipStatusTable = new Hashtable();
	//当前战舰的状态和部件
	public static PlayerStruct.WarshipInfo WarshipInfo = new PlayerStruct.WarshipInfo();

	////////////////////////////////////////////////////排行榜
	//全部排行
	public static List<PlayerStruct.ListBangInfo> AllPaiHang = new List<PlayerStruct.ListBangInfo>();
	//自己的排行信息
	public static PlayerStruct.ListBangInfo MyPaiHangInfo = new PlayerStruct.ListBangInfo();
	//自己在各榜的名次
	public static int[] MyAllPaiHangList = new int[10];
	//当天是否已下载排行 日期 => "1"
	public static Hashtable IsNeedSelect = new Hashtable();

	////////////////////////////////////////////////////签到 在线奖励
	//在线奖励 日期 => List<string[]>
	public static Hashtable onlineBonus = new Hashtable();
	//7天签到是否可领
	public static bool SevenMonthQiandao = false;
	//7天签到今天是第几天签到
	public static string SevenToday = string.Empty;
	//7天签到已签天数
	public static int SevenDays = 0;
	//7天签到奖励
	public static List<string[]> SevenDaysQiandaoAward = new List<string[]>();
	//月签到是否可领
	public static bool EvertMonthqiandao = false;
	//月签到今天是第几天签到
	public static string MonthToday = string.Empty;
	//月签到已签天数
	public static int MonthDays = 0;
	//月签到奖励 第几天 => List<string[]>
	public static Hashtable EveryMongthQiandaoAward = new Hashtable();

	//清空玩家数据 重新登录
	public static void ResetPlayerInfo()
	{
		// Account fields go back to empty strings, not null, so code that compares them with
		// string.Empty after logout sees no user.
		UserID = string.Empty;
		UserName = string.Empty;
		PassWord = string.Empty;
		ClientKey = string.Empty;
		ServerID = string.Empty;

		// Single objects are replaced with fresh instances, but the collections below are cleared
		// in place. A reference kept elsewhere to an old UserBasic, WarshipInfo, MyPaiHangInfo or
		// MyAllPaiHangList still holds the old data, while a kept reference to any list or table
		// sees it emptied.
		UserBasic = new PlayerStruct.PlayerInfo();
		UserPetList.Clear();
		PetCountList.Clear();
		UserItemList.Clear();
		// The field is typed as Hashtable but holds a TeamTable; Clear keeps that same instance,
		// so it stays a TeamTable.
		UserPetTeamList.Clear();
		UserPetAutoIDInTeam.Clear();
		UserRefitList.Clear();
		UserInviteBonusList.Clear();
		FightList.Clear();

		Player2PetTable.Clear();
		Player2RefitTable.Clear();
		Player2FightList.Clear();

		AwardList.Clear();
		AwardBonusList.Clear();
		StageHistory.Clear();
		StageRaidsTable.Clear();
		MapStarBonusHistory.Clear();

		MailList.Clear();
		UserMailList.Clear();
		MailBonusList.Clear();

		WarshipTable.Clear();
		WarshipStatusTable.Clear();
		WarshipInfo = new PlayerStruct.WarshipInfo();

		AllPaiHang.Clear();
		MyPaiHangInfo = new PlayerStruct.ListBangInfo();
		// A new ten-slot array, so every rank goes back to 0.
		MyAllPaiHangList = new int[10];
		IsNeedSelect.Clear();

		onlineBonus.Clear();
		SevenMonthQiandao = false;
		SevenToday = string.Empty;
		SevenDays = 0;
		SevenDaysQiandaoAward.Clear();
		EvertMonthqiandao = false;
		MonthToday = string.Empty;
		MonthDays = 0;
		EveryMongthQiandaoAward.Clear();
	}

	//宠物背包是否还有空位
	public static bool CheckBagSpace()
	{
		// Capacity is the configured bag size plus the player's extra space, and the check is
		// strict: with 100 + 20 slots, 119 pets still leaves room and 120 does not.
		return UserPetList.Count < SystemConfig.ConfigInfo.bag_space + UserBasic.additional_bag_space;
	}

	//宠物属性值 a*等级^2 + b*等级 + c
	public static float CaculateValue(string a, string b, string c, string level)
	{
		// All four strings are parsed with the invariant culture, so '.' is the decimal point
		// whatever the device locale; a null or malformed value makes float.Parse throw, and
		// nothing here catches it.
		float lv = float.Parse(level, System.Globalization.CultureInfo.InvariantCulture);
		// With a=0.5, b=2, c=10 and level 3, 0.5*9 + 2*3 + 10 = 20.5, which floors to 20; Floor
		// goes toward negative infinity, so -1.5 would give -2.
		return Mathf.Floor(float.Parse(a, System.Globalization.CultureInfo.InvariantCulture) * lv * lv + float.Parse(b, System.Globalization.CultureInfo.InvariantCulture) * lv + float.Parse(c, System.Globalization.CultureInfo.InvariantCulture));
	}
}
