/*
 * Holds the game's configuration tables as static fields and builds lookup tables from the raw
 * ones. InitFightBGTable fills the encounter-background table from a fixed name list, two names to
 * each background sprite. Pet evolution trees are built from PetEvolutionTreeList, which must
 * already be loaded. InitPetEvolutionTree turns each root row (pet_id 0) into a new tree, then
 * CreatePetEvolutionTree adds one level per tree on each pass, removing every row it places from
 * the list. GetBossGuanQiaLst works out the remaining time of a boss activity from
 * AcitvityBossList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Every member is static, so all tables are shared by the whole process and read by any caller
/// after loading.
/// </summary>
public class SystemConfig
{
	////////////////////////////////////////////////////存储表结构
	//可拆解宠物列表
	public static List<string> CanChaiJiePetLIst = new List<string>();
	//宝箱
	public static Hashtable BoxTable = new Hashtable();
	//资源奖励
	public static Hashtable ResOriginTable = new Hashtable();
	//公开版游戏配置
	public static SystemStruct.Config ConfigInfo = new SystemStruct.Config();
	//公开版充值配置
	public static SystemStruct.Charges ChargesInfo = new SystemStruct.Charges ();
	//VIP原始表
	public static Hashtable VipTable = new Hashtable();
	//pvp奖励原始表
	public static List<SystemStruct.PvpLevel> PvpTable = new List<SystemStruct.PvpLevel>();
	//等级经验原始表
	public static Hashtable PlayerLevelTable = new Hashtable();
	//资源原始表
	public static Hashtable ResTable = new Hashtable();
	//道具原始表
	public static Hashtable ItemTable = new Hashtable();
	//组件原始表
	public static Hashtable RefitPartsTable = new Hashtable();
	//宠物表
	public static Hashtable PetTable = new Hashtable();
	//宠物等级与升级表
	public static Hashtable PetLevelExpTableList = new Hashtable();
	//宠物进化表
	public static Hashtable PetEvolutionTable = new Hashtable();
	//进化材料表
	public static Hashtable PetEvolutionMeterialTable = new Hashtable();
	//进化树原始表
	public static List<SystemStruct.PetEvolutionTree> PetEvolutionTreeList = new List<SystemStruct.PetEvolutionTree>();
	//技能表
	public static Hashtable SkillTable = new Hashtable();
	//状态表
	public static Hashtable StateTable = new Hashtable();
	//属性修正表
	public static Hashtable AdditionalPropertyTable = new Hashtable();
	//战役特殊事件表Key
	public static List<string> SpecialEventKeys = new List<string>();
	//战役特殊事件表
	public static Hashtable SpecialEventTable = new Hashtable();
	//宠物进化树关系
	public static Hashtable PetTreeRelationTable = new Hashtable();
	//宠物进化树
	public static Hashtable PetTreeTable = new Hashtable();
	//世界表
	public static Hashtable WorldTable = new Hashtable();
	//世界地图奖励表
	public static List<SystemStruct.WorldBonus> WorldBonus = new List<SystemStruct.WorldBonus>();
	//关卡原始表
	public static Hashtable StageTable = new Hashtable();
	//关卡满星星级表
	public static Hashtable StageStarTable = new Hashtable();
	//关卡集合
	public static Hashtable StageList = new Hashtable();
	//关卡奖励原始表
	public static Hashtable StageDropTable = new Hashtable();
	//怪物AI表
	public static Hashtable MonsterAI = new Hashtable();
	//怪物AI事件表
	public static Hashtable MonsterAIEvent = new Hashtable();
	//怪物技能表
	public static Hashtable MonsterSkill = new Hashtable();
	//战斗区域表
	public static List<SystemStruct.StageArea> StageArea = new List<SystemStruct.StageArea>();
	//怪物表
	public static Hashtable Monster = new Hashtable();
	//服务器内容配置表
	public static List<SystemStruct.ServerList> ServerList = new List<SystemStruct.ServerList>();
	//关卡怪物掉落表
	public static Hashtable StageMonsterAndDropItem = new Hashtable();
	//关卡天气列表
	public static List<string> StageWeatherList = new List<string>();
	//天气表Key
	public static List<string> WeatherKeys = new List<string>();
	//天气表
	public static Hashtable WeatherTable= new Hashtable();
	//角色男默认昵称列表
	public static List<string> MaleNicknameList = new List<string>();
	//角色女默认昵称列表
	public static List<string> FemaleNicknameList = new List<string>();
	//关卡纪录表
	public static List<SystemStruct.Record> StageRecordList = new List<SystemStruct.Record>();
	//充值表
	public static List<SystemStruct.Recharge> RechargeList = new List<SystemStruct.Recharge>();
	//每日单次战斗
	public static List<SystemStruct.World> AcitvityNormalList = new List<SystemStruct.World>();
	//每日一次boss战
	public static List<SystemStruct.World> AcitvityBossList = new List<SystemStruct.World>();
	//选择初始战舰
	public static List<string[]> SelectCaptainList = new  List<string[]>();
	//新闻列表
	public static List<SystemStruct.News> NewsList = new List<SystemStruct.News>();
	//遭遇战背景表
	public static Hashtable FightBGTable = new Hashtable();
	//军衔排名表
	public static Hashtable PvpRankTable = new Hashtable();
	//生产表
	public static Hashtable ComposeTable = new Hashtable();
	//解锁仓库价格表
	public static List<int> UnlockPosPriceList = new List<int>();
	//战舰表
	public static List<SystemStruct.Warship> WarshipList = new List<SystemStruct.Warship>();
	//遭遇战背景表初始化
	public static void InitFightBGTable()
	{
		// Clearing first lets this run again, since Hashtable.Add throws on a key that already
		// exists.
		FightBGTable.Clear();
		string[] names = new string[]{"001_shiyanshi1","001_shiyanshi2","001_shiyanshi3","002_shamo1","002_shamo2","002_shamo3",
			"003_xiashuidao1","004_jidineibu1","005_haitan1","006_zhihuishi2","007_gangkou1","008_gudao01",
			"003_xiashuidao2","003_xiashuidao3","004_jidineibu2","004_jidineibu3","005_haitan2","005_haitan3",
			"006_zhihuishi1","006_zhihuishi3","008_gudao2","009_yuanzheng","huodong_fanyingduizhongxin",
			"huodong_haluogongchangB","huodong_haluogongchangG","huodong_haluogongchangR","huodong_haluogongchangY",
			"huodong_jinbimigong","huodong_mimiyuanliaozhongxin","huodong_shujuzhongxin","huodong_yuanxingshejiju" };//遭遇战背景数组
		// Even indexes pick a new sprite and odd indexes reuse the previous one, so index 0 gives
		// GameBG1 with offset 0, index 1 gives GameBG1 with offset 0.5, index 2 gives GameBG2 with
		// offset 0, and the last index, 30, gives GameBG16.
		string tBd = "GameBG1";
		for(int i=0;i<names.Length;i++)
		{
			string iOffset = "0";
			if(i%2 != 0)
			{
				iOffset = "0.5";
			}else
			{
				tBd = "GameBG" + (i / 2 +1).ToString();
			}
			string[] mWord = {tBd,"0.889","0.5",iOffset};
			FightBGTable.Add(names[i], mWord);
		}
	}
	//宠物进化树初始化
	public static void InitPetEvolutionTree()
	{
		// The loop runs backwards so that RemoveAt does not shift rows that are still to be
		// checked. int.Parse throws if pet_id is not numeric.
		for(int i =PetEvolutionTreeList.Count-1;i>=0;i--)
		{
			SystemStruct.PetEvolutionTree PetTree = PetEvolutionTreeList[i];
			if(int.Parse(PetTree.pet_id) == 0)
			{
				List<List<string>> PetList = new List<List<string>>();
				List<string> mList1 = new List<string>();
				mList1.Add(PetTree.target_pet_id);
				PetList.Add(mList1);
				// The key is the current tree count, so keys come out as "0", "1", "2" and so on
				// when the table starts empty. CreatePetEvolutionTree relies on this when it looks
				// trees up by index.
				string key = PetTreeTable.Count.ToString();
				// The relation table maps each pet to the key of its tree. A pet that is added
				// twice makes Add throw.
				PetTreeRelationTable.Add(PetTree.target_pet_id, key);
				PetTreeTable.Add(key, PetList);
				PetEvolutionTreeList.RemoveAt(i);
			}
		}
		CreatePetEvolutionTree();
	}
	//创建宠物进化树
	public static void CreatePetEvolutionTree()
	{
		// The row count before this pass is kept to check whether the pass placed anything.
		int iCount = PetEvolutionTreeList.Count;
		// Each pass extends a tree by at most one level, always from its last level.
		for(int i=PetTreeTable.Keys.Count-1;i >= 0;i--)
		{
			string ikey = i.ToString();
			List<List<string>> PetList = (List<List<string>>)PetTreeTable[ikey];
			List<string> mList = new List<string>();
			//判断是否为多路宠物
			if(PetList[PetList.Count-1].Count >1)
			{
				for(int j=0;j< PetList[PetList.Count-1].Count;j++)
				{
					// A branching level gets one successor per branch, in the same order. A branch
					// with no successor yields an empty string, which keeps the positions aligned.
					string PetIDTemp = GetMutilineTreeNextPet(PetList[PetList.Count-1][j],ikey);
					mList.Add(PetIDTemp);
				}
				PetList.Add(mList);
			}else
			{
				// A single pet may have several targets, and that starts a branching level. For
				// example, rows A→B and A→C on tree [[A]] give [[A],[C,B]], because the scan runs
				// backwards. A next pass with B→D and C→E then appends [E,D].
				mList = GetSingleTreeNextPet(PetList[PetList.Count-1][0],ikey);
				if(mList.Count >0)
				{
					PetList.Add(mList);
				}
			}
			PetTreeTable[ikey] = PetList;
		}
		// The method recurses only while rows remain and the last pass removed some of them. Rows
		// whose pet_id never appears in any tree stop the loop instead of recursing forever.
		if(PetEvolutionTreeList.Count > 0 && PetEvolutionTreeList.Count < iCount)
		{
			CreatePetEvolutionTree();
		}
	}
	//获取单路宠物进化游戏信息
	public static List<string> GetSingleTreeNextPet(string pet_id,string key)
	{
		List<string> PetList = new List<string>();
		// Every row that matches is consumed. Its target is recorded against the tree key and then
		// removed from the source list.
		for(int i = PetEvolutionTreeList.Count-1;i>=0;i--)
		{
			SystemStruct.PetEvolutionTree PetTree = PetEvolutionTreeList[i];
			if(PetTree.pet_id == pet_id)
			{
				PetList.Add(PetTree.target_pet_id);
				PetTreeRelationTable.Add(PetTree.target_pet_id, key);
				PetEvolutionTreeList.RemoveAt(i);
			}
		}
		return PetList;
	}
	//获取多路宠物进化游戏信息
	public static string GetMutilineTreeNextPet(string pet_id,string key)
	{
		string TargetPetID = "";
		// Every matching row is mapped and removed. Because the scan runs backwards and each match
		// overwrites TargetPetID, the target returned is the one with the lowest list index.
		for(int i = PetEvolutionTreeList.Count-1;i>=0;i--)
		{
			SystemStruct.PetEvolutionTree PetTree = PetEvolutionTreeList[i];
			if(PetTree.pet_id == pet_id)
			{
				TargetPetID = PetTree.target_pet_id;
				PetTreeRelationTable.Add(PetTree.target_pet_id,key);
				PetEvolutionTreeList.RemoveAt(i);
			}
		}
		
		// An empty string is returned when no row starts from pet_id.
		return TargetPetID;
	}

	/// <summary>
	/// 获取世界Boss剩余时间（秒）
	/// </summary>
	/// <returns>Boss开始后剩余的秒数，未开始时为-1</returns>
	public static int GetBossGuanQiaLst()
	{
		int cTime = -1;
		foreach(SystemStruct.World world in AcitvityBossList)
		{
			// Only activities with the placeholder date "0000-00-00" and open_daily "0" are
			// considered. When several match, the last one that has started sets the result.
			if(world.open_date == "0000-00-00" && world.open_daily == "0")
			{
				int iTime = SystemTools.GetSystemTime();
				int bTime = SystemTools.GetConfigHourMinute(world.open_time);
				//如果当前时间在boss开始时间后
				if(iTime > bTime)
				{
					// The result is the start time plus the duration, minus the current time. For
					// example, a start of 36000, a duration of 3600 and a current time of 37000
					// give 2600. The result goes negative once the duration has passed.
					cTime = int.Parse(world.time_duration) + bTime - iTime;
				}
			}
		}
		return cTime;
	}
}
