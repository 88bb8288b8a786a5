/*
 * Holds global static UI state shared across scenes: the current stage and battle mode, cached
 * lists for rewards, arena and ladder, and flags that tell the main screen which panel to reopen.
 * The music and sound switches are read from PlayerPrefs when the class is first used and are
 * written back by MusicSwitch. resetAllParams clears the per-account state on relogin. Settings
 * such as language, time scale, map sizes and the heavy-model lists are left alone. The helpers
 * build UI prefabs from the UI bundle, map a ladder score to a level and sum refit-part bonuses.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

//界面的全局状态：当前关卡、战斗方式、缓存的列表、各种开关
public class UIClass
{
	//语言 0:中文
	public static int LanguangType = 0;
	//音乐、音效开关 1:开 0:关
	public static int MusicActive = PlayerPrefs.GetInt("MusicActive", 1);
	/// <summary>
	/// Static initialisers run once per type, so these fields reflect PlayerPrefs only at first
	/// use. Later changes go through MusicSwitch.
	/// </summary>
	public static int AudioActive = PlayerPrefs.GetInt("AudioActive", 1);
	//战斗加速倍数
	public static float TimeScale = 1f;

	//按钮防连点间隔
	public static float EventGap = 0.3f;
	//长按显示详情的时间：比防连点间隔短（UIMemberDetails 在防连点间隔到时清掉按住的标记，之后的长按就不算了）
	public static float PressEventTime = 0.2f;
	//列表生成间隔
	public static float GenrateGap = 0.1f;
	//面板滑出的时间和位置
	public static float PageScrollDuration = 0.3f;
	public static Vector3 ScrollOutPosition = new Vector3(950f, 0f, 0f);

	//新手引导的三个关卡、所在地图和新手队伍的宠物
	public static int[] NewbieStageList = new int[] { 1001, 1002, 1003 };
	public static int CurrentMapID = 1001;
	public static string[] NewbieStagePlayer1Team = new string[] { "10001", "10002", "10003" };

	//服务器返回的错误码
	public static int ErrorCode = 0;
	//正在下载系统数据
	public static bool IsInitSystemData = false;
	//当前弹出的提示框
	public static GameObject AlertObj;

	//当前关卡
	public static int CurrentStageID = 0;
	public static SystemStruct.GameMethod GameMethod = SystemStruct.GameMethod.Stage;
	public static string NextStageID;
	public static string CurrentStageClearID = string.Empty;
	public static bool CurrentStageFirstClear = false;
	public static int CurrentStageClearDiamondNum = 0;
	//关卡掉落 [道具id,数量,星级]
	public static List<string[]> CurrentStageDropItem = new List<string[]>();
	/// <summary>
	/// Starts at 1 and resetAllParams restores 1, while currentYuanZhengTeamIndex starts at 0 and
	/// is reset to 0.
	/// </summary>
	public static int currentTeamIndex = 1;
	public static int currentYuanZhengTeamIndex;
	public static int LastWarShip = 0;
	public static bool isWarshipOpen = false;
	public static string ItemGetId;
	public static int LuXiangType = 0;

	//进关卡前的金币、经验、等级，结算时比较
	public static int CurrentMoney = 0;
	public static int CurrentEXP = 0;
	public static int CurrentUserLV = 0;

	//本地增加的体力，和计时
	public static int AddVal = 0;
	public static int staTime = 0;
	//在线奖励计时起点
	public static int TimeCount = 0;
	public static string OnlineAwardTime;
	//12点、18点体力是否可领
	public static bool ActivityEnergy12 = false;
	public static bool ActivityEnergy18 = false;
	public static int PVPOpenTime = 0;

	//签到信息的获取日期
	public static string SevenDaysQianDaoTime = string.Empty;
	public static string EveryMontQianDaoTime = string.Empty;

	//回到主界面时要打开的面板
	public static bool pve_end = false;
	public static bool pvp_end = false;
	public static bool warship_end = false;
	public static bool atc_close = false;
	public static bool IsNeedOpenFuBen = false;
	public static bool lose_open_genaku = false;
	public static bool lose_open_actstage = false;
	public static bool needOpenShow = false;
	public static bool showVideoBtn = false;

	public static bool CanOpenMail = true;
	public static bool EnableBindAccount = false;

	//获得的宠物、道具（显示用）
	public static List<PlayerStruct.Pet> petList = new List<PlayerStruct.Pet>();
	public static List<PlayerStruct.Item> itemList = new List<PlayerStruct.Item>();
	public static List<PlayerStruct.Item> rushGetitemList = new List<PlayerStruct.Item>();
	//十连抽获得的列表
	public static List<string> shilianchouGetList = new List<string>();
	public static int CurrentLotteryPetIndex = 0;
	//宠物排序的存储键
	public static string CurrentPetSortType = "CurrentPetSortType";

	//天梯
	public static bool LadderPPing = false;
	public static bool LadderPPStationDone = false;
	public static int LadderPPCountValue = 5;
	public static int SelfTotalPvpTimes = 0;
	public static int RankCD = 0;

	//竞技场数据缓存
	public static DateTime FirstJoinPVE = DateTime.MinValue;
	public static bool IsCanResfresh = true;
	public static List<SystemStruct.MyPveRank> MyPveList = new List<SystemStruct.MyPveRank>();
	public static List<SystemStruct.PveRank> PveRankList = new List<SystemStruct.PveRank>();
	public static List<SystemStruct.PveRank> MyOpponents = new List<SystemStruct.PveRank>();
	public static List<SystemStruct.PveHistory> PveHistory = new List<SystemStruct.PveHistory>();
	public static List<SystemStruct.PVEAward> PveAwardList = new List<SystemStruct.PVEAward>();
	public static ArrayList PveAwardRange = new ArrayList();
	public static List<List<string[]>> RankTeamMessage = new List<List<string[]>>();
	public static List<List<string[]>> OpponentsTeam = new List<List<string[]>>();
	public static int PveTimes = 0;
	/// <summary>
	/// new DateTime() equals DateTime.MinValue, so this field starts at the same value as
	/// FirstJoinPVE.
	/// </summary>
	public static DateTime NeedTime = new DateTime();

	//关卡地图和远征地图的大小
	public static float stageMapWith = 0f;
	public static float stageMapHeight = 0f;
	public static float yzstageMapWith = 0f;
	public static float yzstageMapHeight = 0f;

	//界面模型中带重武器的模型，和武器的位置、角度
	public static List<string> UIModelAnimationHeavy = new List<string>();
	public static List<Vector3> UIModelAnimationHeavyWeaponPOS = new List<Vector3>();
	public static List<Vector3> UIModelAnimationHeavyWeaponROT = new List<Vector3>();

	//在parent下生成UI包里的界面
	public static GameObject GenerateCurrentObj(string name, Transform parent)
	{
		GameObject parentObj = null;
		if (parent != null)
		{
			parentObj = parent.gameObject;
		}
		// The prefab is loaded by name from the UI bundle on every call. The as-cast yields null
		// if the asset is not a GameObject. A null parent is passed on as null.
		return NGUITools.AddChild(parentObj, NetworkResources.GetInstance().UIBundle.Load(name) as GameObject);
	}

	//音乐、音效一起开关，并记住设置
	public static void MusicSwitch(bool on)
	{
		MusicActive = on ? 1 : 0;
		AudioActive = on ? 1 : 0;
		// The values are saved right away so the static initialisers above read them on the next
		// launch.
		PlayerPrefs.SetInt("MusicActive", MusicActive);
		PlayerPrefs.SetInt("AudioActive", AudioActive);
		if (on)
		{
			MusicController.Instance.audioMgr.Play();
		}
		else
		{
			MusicController.Instance.Stop();
		}
	}

	//盖上加载界面，加载完进入ScenesID对应的场景（2为战斗）
	public static void LoadingClose(int scenesID)
	{
		// Needs an object tagged UIParent. The loading prefab becomes its child, and only ScenesID
		// is set here. The scene change is left to the UILoading component.
		GameObject parent = GameObject.FindWithTag("UIParent");
		GameObject loading = NGUITools.AddChild(parent, NetworkResources.GetInstance().UIBundle.Load("UILoadingClose") as GameObject);
		loading.GetComponent<UILoading>().ScenesID = scenesID;
	}

	//界面模型的动画控制器
	public static string GetModelAnimatorName(string petModel)
	{
		// Models listed in UIModelAnimationHeavy get the heavy controller. Any other name,
		// including one never registered, gets the default controller.
		if (UIModelAnimationHeavy.Contains(petModel))
		{
			return "UIModelAnimationHeavy";
		}
		return "UIModelAnimation";
	}

	//天梯积分所在的段位
	public static SystemStruct.PvpLevel GetCurrentLadderLevel(int score)
	{
		// An empty PvpTable returns this default-constructed level.
		SystemStruct.PvpLevel level = new SystemStruct.PvpLevel();
		// Walks PvpTable in its order and stops at the first level whose limit is at least the
		// score, so the table must be ascending by limit. Example with limits 100, 300, 600: score
		// 250 stops at 300, and score 300 also stops there. A score above every limit returns the
		// last level.
		foreach (SystemStruct.PvpLevel item in SystemConfig.PvpTable)
		{
			level = item;
			if (score <= int.Parse(item.limit))
			{
				break;
			}
		}
		return level;
	}

	//宠物装备的配件加成 [攻击,血量,攻击次数,技能CD]
	public static List<float> GetPetRefitPart(string autoPetID, float hp, float atk)
	{
		// Additive bonuses start at 0 and multipliers at 1, so a pet without parts gets [0, 0, 0,
		// 0].
		float addAtk = 0f;
		float atkP = 1f;
		float addTimes = 0f;
		float addHp = 0f;
		float hpP = 1f;
		float addCD = 0f;
		// The pet's level is read from UserPetList under the same id.
		if (PlayerConfig.UserRefitList.ContainsKey(autoPetID))
		{
			int level = int.Parse(((PlayerStruct.Pet)PlayerConfig.UserPetList[autoPetID]).Level);
			foreach (PlayerStruct.RefitPart part in (List<PlayerStruct.RefitPart>)PlayerConfig.UserRefitList[autoPetID])
			{
				SystemStruct.RefitParts refit = (SystemStruct.RefitParts)SystemConfig.RefitPartsTable[part.PartID];
				if (refit.additional_property_id == "0")
				{
					continue;
				}
				SystemStruct.PropertyAddition prop = (SystemStruct.PropertyAddition)SystemConfig.AdditionalPropertyTable[refit.additional_property_id];
				//类型1为固定值，其它按等级
				float value = float.Parse(prop.param_value_1, System.Globalization.CultureInfo.InvariantCulture);
				// Types other than 1 scale with level: a param_value_1 of 50 at level 20 gives
				// 50*20/100 = 10.
				if (prop.additional_type != "1")
				{
					value = value * level / 100f;
				}
				// param_1 selects the stat: 1 flat attack, 2 attack per mille, 3 attack times, 4
				// flat HP, 5 HP per mille, 10 skill CD. Other codes are ignored.
				switch (prop.param_1)
				{
				case "1":
					// Each flat value is truncated toward zero before summing, so 10.8 adds 10.
					addAtk += (int)value;
					break;
				case "2":
					// Multipliers compound across parts: two parts of 100 give 1.1*1.1 = 1.21, not
					// 1.2.
					atkP *= 1f + value / 1000f;
					break;
				case "3":
					addTimes += (int)value;
					break;
				case "4":
					addHp += (int)value;
					break;
				case "5":
					hpP *= 1f + value / 1000f;
					break;
				case "10":
					addCD += (int)value;
					break;
				}
			}
		}
		List<float> partList = new List<float>();
		// Results are differences from the base stats, and flat bonuses are multiplied too.
		// Example: atk 1000, +50 flat, multiplier 1.1 gives round(1050*1.1 - 1000) = 155.
		partList.Add(Mathf.Round((atk + addAtk) * atkP - atk));
		partList.Add(Mathf.Round((hp + addHp) * hpP - hp));
		partList.Add(addTimes);
		partList.Add(addCD);
		return partList;
	}

	//重新登录时清空上一个帐号的状态
	public static void resetAllParams()
	{
		// Lists are cleared in place, so any reference held elsewhere also sees them empty.
		// LuXiangType, CurrentMapID, GameMethod, LadderPPCountValue and ErrorCode are not reset
		// and keep their values across relogin.
		CurrentStageID = 0;
		NextStageID = null;
		CurrentStageClearID = string.Empty;
		CurrentStageFirstClear = false;
		CurrentStageClearDiamondNum = 0;
		CurrentStageDropItem.Clear();
		currentTeamIndex = 1;
		currentYuanZhengTeamIndex = 0;
		LastWarShip = 0;
		isWarshipOpen = false;
		ItemGetId = null;
		CurrentMoney = 0;
		CurrentEXP = 0;
		CurrentUserLV = 0;
		AddVal = 0;
		staTime = 0;
		TimeCount = 0;
		OnlineAwardTime = null;
		ActivityEnergy12 = false;
		ActivityEnergy18 = false;
		PVPOpenTime = 0;
		SevenDaysQianDaoTime = string.Empty;
		EveryMontQianDaoTime = string.Empty;
		pve_end = false;
		pvp_end = false;
		warship_end = false;
		atc_close = false;
		IsNeedOpenFuBen = false;
		lose_open_genaku = false;
		lose_open_actstage = false;
		needOpenShow = false;
		showVideoBtn = false;
		CanOpenMail = true;
		EnableBindAccount = false;
		petList.Clear();
		itemList.Clear();
		rushGetitemList.Clear();
		shilianchouGetList.Clear();
		CurrentLotteryPetIndex = 0;
		LadderPPing = false;
		LadderPPStationDone = false;
		SelfTotalPvpTimes = 0;
		RankCD = 0;
		FirstJoinPVE = DateTime.MinValue;
		IsCanResfresh = true;
		MyPveList.Clear();
		PveRankList.Clear();
		MyOpponents.Clear();
		PveHistory.Clear();
		PveAwardList.Clear();
		PveAwardRange.Clear();
		RankTeamMessage.Clear();
		OpponentsTeam.Clear();
		PveTimes = 0;
		NeedTime = new DateTime();
	}

	//过了一天：体力活动重新可领，在线时间重新计
	public static void ResetLocalInfoWithNextDay()
	{
		// Both daily energy claims are re-enabled unconditionally, and online-award timing
		// restarts from the current timestamp.
		ActivityEnergy12 = true;
		ActivityEnergy18 = true;
		TimeCount = SystemTools.GetSystemTimestamp();
	}

	//本地通知（手机上定时提醒），这里没有设备，只记录
	public static void addTimeNotification(string type, string title, string content, int seconds, string mapID = "")
	{
		// Only logs; nothing is scheduled, and mapID is joined straight onto type.
		Debug.Log("addTimeNotification " + type + mapID + " after " + seconds + "s : " + title + " " + content);
	}

	//打开网页：交给安卓的WebView（同帮助页的OpenHelpView）
	public static void ShowWebViewActivity(string url)
	{
		// Relies on the Android player: it fetches UnityPlayer.currentActivity and calls its
		// ShowWebViewActivity method with the url.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("ShowWebViewActivity", url);
	}

	//程序员调试信息，同Debua
	public static void Nornetro(object val)
	{
		// These four loggers print only when Debua.show or Debua.showAll is set. They differ in
		// prefix and log level.
		if (Debua.show || Debua.showAll)
		{
			Debug.Log("NORNETRO  >>>>>>>>>  " + val);
		}
	}

	public static void NornetroError(object val)
	{
		if (Debua.show || Debua.showAll)
		{
			Debug.LogError("NORNETRO  >>>>>>>>>  " + val);
		}
	}

	public static void Yululu(object val)
	{
		if (Debua.show || Debua.showAll)
		{
			Debug.Log("YULULU  >>>>>>>>>  " + val);
		}
	}

	public static void YululuError(object val)
	{
		if (Debua.show || Debua.showAll)
		{
			Debug.LogError("YULULU  >>>>>>>>>  " + val);
		}
	}
}
