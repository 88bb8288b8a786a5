/*
 * Builds display records for the player's pets, team members, items and refit parts by joining the
 * player's own data in PlayerConfig with the static tables in SystemConfig, and sorts pet lists by
 * a chosen key. Pet records come from GetCurrentPetDetail or GetCurrentMemberDetail, and both call
 * setCurrentPetStation to tell whether a pet sits in any team. TurnPlayerPetBeZenlalioPet converts
 * every owned pet and then applies the sort mode saved in PlayerPrefs. StoreDetailTipes is a popup
 * that uses these lookups to fill its labels and icons, and it routes button clicks to the sell,
 * compose and close actions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Security.Cryptography;

public class GlobalPetsController:MonoBehaviour
{
	
	#region 接口对外合作
	/// <summary>
	/// Returns true and shows sprite "004_lock3" when PlayerPrefs has no key made of the user ID
	/// joined to autoID; when that key exists it returns false and shows "004_lock4". The sprite is
	/// optional, and the return value does not depend on it.
	/// </summary>
	public static bool setCurrentPetLockStation(string autoID,UISprite lockSprite=null)
	{
		bool currentRes=false;
		if(PlayerPrefs.HasKey(PlayerConfig.UserID+autoID))
		{
			if(lockSprite)
			{
				lockSprite.spriteName="004_lock4";
			}
		}
		else
		{
			currentRes=true;
			if(lockSprite)
			{
				lockSprite.spriteName="004_lock3";
			}
		}
		if(lockSprite)
		{
			lockSprite.MakePixelPerfect();
		}
		
		return currentRes;
	}
	#endregion
	#region 更改属性图标文字图片
	/// <summary>
	/// Prefixes the value to build a sprite name, so "2" gives "004_shuxing2". StoreDetailTipes
	/// passes single bit values here (1, 2, 4 or 8).
	/// </summary>
	public static string GetCurrentMainPropName(string value){
		
		return "004_shuxing"+value;
		
	}
	/// <summary>
	/// 属性图标图片
	/// </summary>
	/// <returns>The current second prop name.</returns>
	/// <param name="value">Value.</param>
	public static string GetCurrentSecondPropName(string value){
		
		return "004_shuxing"+value;
	}
	#endregion

	public static string GetCurrentFrameName(string value)
	{
		return "004_touxiang"+value;
	}
	
	public static string GetCurrentStar(string value)
	{
		
		return "004_star"+value;
	}
	
	#region 二期进化对外出口
	public static bool GetCurrentEvolutionStation()
	{
		
		
		return false;
	}
	
	
	public static bool GetCurrentUpgradeStation()
	{
		return false;
	}
	#endregion
	
	#region 宠物列表排序
	/// <summary>
	/// 排序宠物列表
	/// </summary>
	/// <param name="sortType">0 默认 ，1 星级，  2 攻击力排序 ，3生命值排序 ， 4 等级，5 主属性排序，6 时间 </param>
	public static void sortCurrentPetList(int sortType,List<PlayerStruct.ZenlalioPet> currentPetList)
	{
		// Modes 2, 3 and 4 share SortByCapability, which picks the field to compare. Mode 0 and
		// any mode not listed fall through to an ascending AutoPetID sort.
		switch(sortType)
		{
			case 1:
				SortByStartLevel(currentPetList);
				break;
			case 2:
				SortByCapability(2,currentPetList);
				break;
			case 3:
				SortByCapability(3,currentPetList);
				break;
			case 4:
				SortByCapability(4,currentPetList);
				break;
			case 5:
				SortByProperty(currentPetList);
				break;
			case 6:
				petSortByTime(currentPetList);
				break;
			case 0:
			default:
				petSortByAutoPetID(currentPetList);
				break;
		}
	}
	/// <summary>
	/// 根据主属性排序，第一排序主属性
	/// </summary>
	private static void SortByProperty(List<PlayerStruct.ZenlalioPet> currentPetList)
	{
		// Sorts in descending order of MainProperty. A pet whose MaxLevel is "1" gets the key 0,
		// so it falls below every pet with a positive key. int.Parse throws if a field is not
		// numeric.
		currentPetList.Sort(delegate(PlayerStruct.ZenlalioPet pets1,PlayerStruct.ZenlalioPet pets2) {

			int pets1stars=int.Parse(pets1.MainProperty);
			if(pets1.MaxLevel == "1"){
				pets1stars=0;
			}
			int pets2Stars=int.Parse(pets2.MainProperty);
			if(pets2.MaxLevel == "1"){
				pets2Stars=0;
			}
			return Mathf.CeilToInt(pets2Stars-pets1stars);
			});	
	}
	/// <summary>
	/// 根据属性值从大到小排序
	/// </summary>
	private static void SortByCapability(int abilityType,List<PlayerStruct.ZenlalioPet> currentPetList)
	{
		// Each case compares two parsed string fields in descending order, and a pet whose
		// MaxLevel is "1" is again given the key 0. Any abilityType other than 2, 3 or 4 leaves
		// the list unchanged.
		switch(abilityType)
		{
			case 2:
				currentPetList.Sort(delegate(PlayerStruct.ZenlalioPet pets1,PlayerStruct.ZenlalioPet pets2) {
				
					int pets1stars=int.Parse(pets1.AtkValue);
					if(pets1.MaxLevel == "1"){
						pets1stars=0;
					}
					int pets2Stars=int.Parse(pets2.AtkValue);
					if(pets2.MaxLevel == "1"){
						pets2Stars=0;
					}
					return Mathf.CeilToInt(pets2Stars-pets1stars);
					});
				break;
			case 3:
				currentPetList.Sort(delegate(PlayerStruct.ZenlalioPet pets1,PlayerStruct.ZenlalioPet pets2) {
					
					int pets1stars=int.Parse(pets1.HpValue);
					if(pets1.MaxLevel == "1"){
						pets1stars=0;
					}
					int pets2Stars=int.Parse(pets2.HpValue);
					if(pets2.MaxLevel == "1"){
						pets2Stars=0;
					}
					return Mathf.CeilToInt(pets2Stars-pets1stars);
				});
				break;
			case 4:
				currentPetList.Sort(delegate(PlayerStruct.ZenlalioPet pets1,PlayerStruct.ZenlalioPet pets2) {
				
					int pets1stars=int.Parse(pets1.Level);
					if(pets1.MaxLevel == "1"){
						pets1stars=0;
					}
					int pets2Stars=int.Parse(pets2.Level);
					if(pets2.MaxLevel == "1"){
						pets2Stars=0;
					}
					return (pets2Stars-pets1stars);
					});

				break;
			default:
				break;
		}
	}
	/// <summary>
	/// 根据星级排序
	/// </summary>
	private static void SortByStartLevel(List<PlayerStruct.ZenlalioPet> currentPetList)
	{
		// Sorts in descending order of StarLevel, with pets whose MaxLevel is "1" given the key 0.
		// For example, stars 3, 5 and 4 become 5, 4, 3.
		currentPetList.Sort(delegate(PlayerStruct.ZenlalioPet pets1,PlayerStruct.ZenlalioPet pets2) {
			
			int pets1stars=int.Parse(pets1.StarLevel);
			if(pets1.MaxLevel == "1"){
				pets1stars=0;
			}
			int pets2Stars=int.Parse(pets2.StarLevel);
			if(pets2.MaxLevel == "1"){
				pets2Stars=0;
			}
			return (pets2Stars-pets1stars);
		});
	}
	/// <summary>
	/// 通过时间排序
	/// </summary>
	private static void petSortByTime(List<PlayerStruct.ZenlalioPet> currentPetList)
	{
		
		// The "time" order is a descending sort on the numeric AutoPetID, which puts higher IDs
		// first. Pets whose MaxLevel is "1" still get the key 0 and sort last.
		currentPetList.Sort(delegate(PlayerStruct.ZenlalioPet pets1,PlayerStruct.ZenlalioPet pets2) {
			
			int pets1stars=int.Parse(pets1.AutoPetID);
			if(pets1.MaxLevel == "1"){
				pets1stars=0;
			}
			int pets2Stars=int.Parse(pets2.AutoPetID);
			if(pets2.MaxLevel == "1"){
				pets2Stars=0;
			}
			return (pets2Stars-pets1stars);
		});
	}
	/// <summary>
	/// 根据ID从小到大排序
	/// </summary>
	private static void petSortByAutoPetID(List<PlayerStruct.ZenlalioPet> currentPetList)
	{
		// This is the only comparator that does not zero out pets whose MaxLevel is "1", so every
		// pet is ordered strictly by ascending AutoPetID.
		currentPetList.Sort(delegate(PlayerStruct.ZenlalioPet pets1,PlayerStruct.ZenlalioPet pets2) {
			
			int pets1stars=int.Parse(pets1.AutoPetID);
			int pets2Stars=int.Parse(pets2.AutoPetID);
			return (pets1stars-pets2Stars);
		});
	}
	#endregion
	#region 复制玩家宠物数据库
	/// <summary>
	/// 宠物插入到 玩家服务器列表
	/// </summary>
	/// <returns>The player pet be zenlalio pet.</returns>
	public static List<PlayerStruct.ZenlalioPet> TurnPlayerPetBeZenlalioPet(bool teamLevel=false)
	{
		List<PlayerStruct.ZenlalioPet> currentPetList = new List<PlayerStruct.ZenlalioPet>();
		// Each value in UserPetList is cast to PlayerStruct.Pet and expanded with
		// GetCurrentPetDetail. The record created on the line before is replaced at once.
		foreach(object key in PlayerConfig.UserPetList.Values)
		{
			#region 修改成配置表
			PlayerStruct.ZenlalioPet currentPetInfo=new PlayerStruct.ZenlalioPet();
			currentPetInfo= GetCurrentPetDetail((PlayerStruct.Pet)key);

			currentPetList.Add(currentPetInfo);
			#endregion
		}
		
		// With teamLevel set, the list is always sorted by level, descending. Otherwise it uses
		// the sort mode saved under UIClass.CurrentPetSortType, or mode 0 if nothing is saved.
		if(!teamLevel){
			if(PlayerPrefs.HasKey(UIClass.CurrentPetSortType))
			{
				sortCurrentPetList(PlayerPrefs.GetInt(UIClass.CurrentPetSortType),currentPetList);
			}
			else
			{
				sortCurrentPetList(0,currentPetList);
			}
		}else{
			sortCurrentPetList(4,currentPetList);
		}
		return currentPetList;
	}
	/// <summary>
	/// 通过ID得到宠物具体信息
	/// </summary>
	/// <returns>The current pet info by I.</returns>
	public static PlayerStruct.ZenlalioPet GetCurrentPetInfoByID(string petID,string autoID)
	{
		// Builds a record from the static pet table only, with no level, experience or computed
		// stats. The cast assumes petID exists in PetTable.
		PlayerStruct.ZenlalioPet currentPetInfo=new PlayerStruct.ZenlalioPet();
		
		SystemStruct.Pet currentTable=((SystemStruct.Pet)SystemConfig.PetTable[petID]);
		currentPetInfo.GroupID=currentTable.exp_group_id;
		currentPetInfo.Name=currentTable.pet_name;
		currentPetInfo.ICon=currentTable.pet_icon;
		currentPetInfo.IsFly=currentTable.is_flyer;
		currentPetInfo.StarLevel=currentTable.pet_star;
		currentPetInfo.MainProperty=currentTable.main_property;
		currentPetInfo.SecondProperty=currentTable.secondary_property;
		currentPetInfo.NomalMove=currentTable.move_direction;
		currentPetInfo.HighMove=currentTable.speed_move_direction;
		// Amount holds the count of other idle copies of the same species, as computed by
		// getCurrentPetAmount.
		currentPetInfo.Amount=getCurrentPetAmount(petID,autoID);
		currentPetInfo.PetID=petID;
		
		return currentPetInfo;
	}
	/// <summary>
	/// 通过ID得到已有宠物的数量
	/// </summary>
	private static string getCurrentPetAmount(string petID,string autoID)
	{
		int result=0;
		// Counts owned pets of the same species, leaves out the instance autoID and any pet that
		// setCurrentPetStation puts in a team. For example, with three copies where one is autoID
		// and one is in a team, the result is "1".
		foreach(PlayerStruct.Pet key in PlayerConfig.UserPetList.Values)
		{
			if(key.PetID==petID && key.AutoPetID!=autoID && setCurrentPetStation(key.AutoPetID)=="0")
			{
				result+=1;
			}
		}
		
		return result.ToString();
	}
	
	public static PlayerStruct.ZenlalioPet GetCurrentPetDetail(PlayerStruct.Pet petDemo)
	{
		// Instance fields are copied first. Everything else is filled only if the species is in
		// PetTable, so an unknown PetID gives a record with just these four fields set.
		PlayerStruct.ZenlalioPet currentPet=new PlayerStruct.ZenlalioPet();
		currentPet.AutoPetID=petDemo.AutoPetID;
		currentPet.PetID=petDemo.PetID;
		currentPet.Level=petDemo.Level;
		currentPet.FightValue=petDemo.Fight;
		if(SystemConfig.PetTable.ContainsKey(petDemo.PetID))
		{
			SystemStruct.Pet currentTable=(SystemStruct.Pet)SystemConfig.PetTable[petDemo.PetID];
			currentPet.GroupID=currentTable.exp_group_id;
			currentPet.Name=currentTable.pet_name;
			currentPet.ModleID=currentTable.pet_model;
			#region 修改成配置表
			// Below max level, NextExp is looked up by the key "exp_group_id_level" and CurrentExp
			// is the pet's own exp. At max level it uses the previous level's threshold (group
			// "3", level 50 reads "3_49") and sets CurrentExp equal to it, so the experience shows
			// as full. A missing entry becomes "0".
			if(int.Parse(currentPet.Level) < int.Parse(currentTable.max_level)){
				currentPet.NextExp=(string)SystemConfig.PetLevelExpTableList[currentTable.exp_group_id+"_"+petDemo.Level];
				currentPet.CurrentExp=petDemo.Exp;
			}else{
				currentPet.NextExp=(string)SystemConfig.PetLevelExpTableList[currentTable.exp_group_id+"_"+(int.Parse(currentPet.Level)-1).ToString()];
            	if(string.IsNullOrEmpty(currentPet.NextExp)){
            		currentPet.NextExp="0";
            	}
				currentPet.CurrentExp=currentPet.NextExp;
			}
			#endregion
			
			currentPet.MaxLevel=currentTable.max_level;
			
			currentPet.ICon=currentTable.pet_icon;
			
			currentPet.IsFly=currentTable.is_flyer;
			currentPet.SkillID=currentTable.passive_skill;
			currentPet.LeaderValue=currentTable.leadership;
			
			currentPet.MainProperty=currentTable.main_property;
			currentPet.SecondProperty=currentTable.secondary_property;
			currentPet.TupoIndex=currentTable.added_level;
			currentPet.NomalMove=currentTable.move_direction;
			currentPet.HighMove=currentTable.speed_move_direction;
			
			// Evolution_list starts empty so callers get a list even when no evolution data
			// applies.
			currentPet.Evolution_list = new List<SystemStruct.PetEvolution>();
			if(SystemConfig.PetEvolutionTable.ContainsKey(petDemo.PetID))
			{
			
				currentPet.DisEvolutionTupoAction=false;
				List<SystemStruct.PetEvolution> EvolutionTableList=(List<SystemStruct.PetEvolution>)SystemConfig.PetEvolutionTable[petDemo.PetID];
				if(EvolutionTableList ==null){
				}
				
				else if(EvolutionTableList.Count>0 )
				{
					// Only the first evolution row decides the mode. If its type is 2, the row is
					// stored as the breakthrough (Tupo) detail with its cost. Otherwise the whole
					// list becomes the evolution options and the cost comes from the first row. A
					// null list leaves TuPoStation and the costs at their defaults.
					if(int.Parse(EvolutionTableList[0].type)==2)
					{
						currentPet.TuPoStation=true;
						currentPet.Tupo_Detail=EvolutionTableList[0];
			
						currentPet.TupoCost=EvolutionTableList[0].coins_resume;
					}
					else
					{
						currentPet.TuPoStation=false;
						currentPet.Evolution_list=EvolutionTableList;
				
				
						currentPet.EvolutionCost=EvolutionTableList[0].coins_resume;
					}
			
				}
			

			}
			else{
				// DisEvolutionTupoAction is true only when the species has no entry at all in
				// PetEvolutionTable.
				currentPet.DisEvolutionTupoAction=true;
		
			}
			currentPet.StarLevel=currentTable.pet_star;
			currentPet.AtkTimes=currentTable.attack_times;
			// Attack and HP come from PlayerConfig.CaculateValue, which takes the three table
			// factors and the current level.
			currentPet.AtkValue=PlayerConfig.CaculateValue(currentTable.attack_factor_a,currentTable.attack_factor_b,currentTable.attack_factor_c,currentPet.Level).ToString();
			currentPet.HpValue=PlayerConfig.CaculateValue(currentTable.hp_factor_a,currentTable.hp_factor_b,currentTable.hp_factor_c,currentPet.Level).ToString();
			
			currentPet.MainSkillID=currentTable.main_skill;
			currentPet.PassiveSkillID=currentTable.passive_skill;
			// These values scale with level. For example, level 10 with star level 3 gives
			// UpgradeCost 10*3*100 = 3000, and SellPrice is sell_price times the level.
			currentPet.ExpCoefficient=(int.Parse(currentTable.exp_value)*int.Parse(currentPet.Level)).ToString();
			currentPet.UpgradeCost=(int.Parse(currentPet.Level)*int.Parse(currentPet.StarLevel)*100).ToString();
			currentPet.SellPrice=(int.Parse(currentTable.sell_price)*int.Parse(currentPet.Level)).ToString();
			currentPet.NewEntry=true;
			currentPet.RefitStation=currentTable.refit_position_num;
			// RefitIDList holds the part IDs fitted to this instance, in stored order. It is null,
			// not an empty list, when the pet has no refit entry, so callers must check for null.
			if(PlayerConfig.UserRefitList.ContainsKey(petDemo.AutoPetID)){
				currentPet.RefitIDList= new List<string>();
				List<PlayerStruct.RefitPart> currentRefitList=(List<PlayerStruct.RefitPart>)PlayerConfig.UserRefitList[petDemo.AutoPetID];
				foreach(PlayerStruct.RefitPart item in currentRefitList){
					currentPet.RefitIDList.Add(item.PartID);
				}
			}else{
				currentPet.RefitIDList=null;
			}
			currentPet.Station=setCurrentPetStation(petDemo.AutoPetID);
		}
		
		return currentPet;
	}
	
	public static string setCurrentPetStation(string autoID)
	{
		// Returns "1" if autoID is a member of any team in UserPetTeamList and "0" otherwise. The
		// break leaves only the inner loop, but once res is "1" it is never reset.
		string res="0";
		List<string> currentIDList= new List<string>();
		foreach(object key in PlayerConfig.UserPetTeamList.Keys)
		{
			currentIDList.Add((string)key);
		}
		for(int i=0;i<currentIDList.Count;i++)
		{
			List<PlayerStruct.PetTeam> currentPetTeamList=(List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList[currentIDList[i]];
			foreach(PlayerStruct.PetTeam item in currentPetTeamList)
			{
				// Each team member's AutoPetID is resolved through UserPetList before it is
				// compared with autoID.
				PlayerStruct.Pet cuttPet=((PlayerStruct.Pet)PlayerConfig.UserPetList[item.AutoPetID]);
				if(cuttPet.AutoPetID==autoID)
				{
					res="1";
					break;
				}
				
			}
		}
		
		return res;
	}
	
	/// <summary>
	/// Builds a record for a team member from its team entry, the owned pet it points to, and the
	/// pet table. Unlike GetCurrentPetDetail, it also sets the team fields and the atk/hp bonuses,
	/// and it sets Station to "1" directly.
	/// </summary>
	public static PlayerStruct.ZenlalioPet GetCurrentMemberDetail(PlayerStruct.PetTeam memDemo)
	{
		PlayerStruct.ZenlalioPet currentPet=new PlayerStruct.ZenlalioPet();
		currentPet.TeamID=memDemo.TeamID;
		currentPet.AutoPetID=memDemo.AutoPetID;
		PlayerStruct.Pet userPetTeam=(PlayerStruct.Pet)PlayerConfig.UserPetList[currentPet.AutoPetID];
			
		currentPet.PetID=userPetTeam.PetID;
		
		currentPet.TeamOrder=memDemo.AtkOrder;
		currentPet.IsLeader=memDemo.Leader;
		currentPet.Level=userPetTeam.Level;
		currentPet.FightValue=userPetTeam.Fight;
		// AtkAdded and HpAdded must be numeric strings, or int.Parse throws.
		currentPet.AtkAdd=int.Parse(userPetTeam.AtkAdded);
		currentPet.HpAdd=int.Parse(userPetTeam.HpAdded);
		// The condition compares values that do not change inside the loop, so CurrentExp is set
		// from userPetTeam.Exp on the first pass, as long as UserPetList is not empty.
		foreach(PlayerStruct.Pet item in PlayerConfig.UserPetList.Values)
		{
			if(userPetTeam.AutoPetID==memDemo.AutoPetID){
				currentPet.CurrentExp=userPetTeam.Exp;
				break;
			}
		}
		
		if(SystemConfig.PetTable.ContainsKey(currentPet.PetID))
		{
			SystemStruct.Pet currentTable=(SystemStruct.Pet)SystemConfig.PetTable[currentPet.PetID];
			currentPet.ICon=currentTable.pet_icon;
			currentPet.MainProperty=currentTable.main_property;
			currentPet.SecondProperty=currentTable.secondary_property;
			currentPet.SkillID=currentTable.passive_skill;
			currentPet.ModleID=currentTable.pet_model;
			currentPet.StarLevel=currentTable.pet_star;
			currentPet.AtkTimes=currentTable.attack_times;
			currentPet.AtkValue=PlayerConfig.CaculateValue(currentTable.attack_factor_a,currentTable.attack_factor_b,currentTable.attack_factor_c,currentPet.Level).ToString();
			currentPet.HpValue=PlayerConfig.CaculateValue(currentTable.hp_factor_a,currentTable.hp_factor_b,currentTable.hp_factor_c,currentPet.Level).ToString();
			currentPet.NomalMove=currentTable.move_direction;
			
			currentPet.HighMove=currentTable.speed_move_direction;
			currentPet.LeaderValue=currentTable.leadership;
			currentPet.IsFly=currentTable.is_flyer;
			currentPet.Station="1";
			currentPet.GroupID=currentTable.exp_group_id;
			currentPet.Name=currentTable.pet_name;
			
			#region 修改配置表
			// NextExp is read for the current level with no max-level case, so it is null if the
			// table has no entry for that level.
			currentPet.NextExp=(string)SystemConfig.PetLevelExpTableList[currentTable.exp_group_id+"_"+userPetTeam.Level];
			#endregion
			
			currentPet.MaxLevel=currentTable.max_level;
			
			currentPet.TupoIndex=currentTable.added_level;
			currentPet.Evolution_list = new List<SystemStruct.PetEvolution>();
			// Here the rule differs from GetCurrentPetDetail. With more than one row, the pet is
			// always in evolution mode. With exactly one row, level_retain above 0 selects
			// breakthrough mode and any other value selects evolution.
			if(SystemConfig.PetEvolutionTable.ContainsKey(currentPet.PetID))
			{
				currentPet.DisEvolutionTupoAction=false;
				List<SystemStruct.PetEvolution> EvolutionTableList=(List<SystemStruct.PetEvolution>)SystemConfig.PetEvolutionTable[currentPet.PetID];
				if(EvolutionTableList ==null){
				}
				
				else if(EvolutionTableList.Count>1 )
				{
					
						currentPet.TuPoStation=false;
						currentPet.Evolution_list=EvolutionTableList;
				
				
						currentPet.EvolutionCost=EvolutionTableList[0].coins_resume;
					
			
				}
				else if(EvolutionTableList.Count>0 )
				{
					if(int.Parse(EvolutionTableList[0].level_retain)>0)
					{
						currentPet.TuPoStation=true;
						currentPet.Tupo_Detail=EvolutionTableList[0];
			
						currentPet.TupoCost=EvolutionTableList[0].coins_resume;
					}
					else
					{
						currentPet.TuPoStation=false;
						currentPet.Evolution_list=EvolutionTableList;
				
				
						currentPet.EvolutionCost=EvolutionTableList[0].coins_resume;
					}
			
				}
			

			}
			else{
				currentPet.DisEvolutionTupoAction=true;
		
			}
			currentPet.MainSkillID=currentTable.main_skill;
			currentPet.PassiveSkillID=currentTable.passive_skill;
			// This uses the same level-scaled formulas as GetCurrentPetDetail, computed from the
			// owned pet's level.
			currentPet.ExpCoefficient=(int.Parse(currentTable.exp_value)*int.Parse(userPetTeam.Level)).ToString();
			currentPet.UpgradeCost=(int.Parse(userPetTeam.Level)*int.Parse(currentPet.StarLevel)*100).ToString();
			currentPet.SellPrice=(int.Parse(currentTable.sell_price)*int.Parse(userPetTeam.Level)).ToString();
			
			currentPet.RefitStation=currentTable.refit_position_num;
			// RefitIDList is filled from UserRefitList in stored order, or set to null when there
			// is no entry.
			if(PlayerConfig.UserRefitList.ContainsKey(currentPet.AutoPetID)){
				currentPet.RefitIDList= new List<string>();
				List<PlayerStruct.RefitPart> currentRefitList=(List<PlayerStruct.RefitPart>)PlayerConfig.UserRefitList[currentPet.AutoPetID];
				foreach(PlayerStruct.RefitPart item in currentRefitList){
					currentPet.RefitIDList.Add(item.PartID);
				}
			}else{
				currentPet.RefitIDList=null;
			}
		}
		
		return currentPet;
	}
	
	
	/// <summary>
	/// 精华获取详情
	/// </summary>
	/// <returns>The current reft part detail.</returns>
	/// <param name="ItemID">Item I.</param>
	public static PlayerStruct.ZenlalioRefitParts GetCurrentReftPartDetail(string ItemID)
	{
		// Joins the generic resource row with the refit-part row for the same ID. Both casts
		// assume ItemID is in ResTable and RefitPartsTable.
		PlayerStruct.ZenlalioRefitParts currentItem= new PlayerStruct.ZenlalioRefitParts();
		

		SystemStruct.ResourceType currentResType=(SystemStruct.ResourceType)SystemConfig.ResTable[ItemID];
		SystemStruct.RefitParts currentResRefit=(SystemStruct.RefitParts)SystemConfig.RefitPartsTable[ItemID];
		
		currentItem.ID=ItemID;
		currentItem.Desc=currentResType.Desc;
		currentItem.Icon=currentResType.Icon;
		currentItem.Name=currentResType.Name;
		currentItem.ResourceDes=currentResType.Dropdesc;
		// Owned quantity comes from UserItemList, or "0" when the player has none.
		currentItem.Amount=getCurrentItemAmount(ItemID);
		currentItem.additional_property_id=currentResRefit.additional_property_id;
		currentItem.refit_target=currentResRefit.refit_target;
		currentItem.SellPrice=currentResType.Price;
		
		currentItem.Star=currentResType.Star;
		currentItem.StationID=currentResRefit.state_id;
		currentItem.target_pet_id=currentResRefit.target_pet_id;
		currentItem.Type=currentResRefit.part_type;
		 
		return currentItem;
		
	}
	
	
    /// <summary>
    /// 根据ID获取详情
    /// </summary>
	public static PlayerStruct.ZenlalioItem GetCurrentItemDetail(string ItemID)
	{
		// Reads only ResTable, so any resource ID works, and the owned amount defaults to "0".
		PlayerStruct.ZenlalioItem currentItem= new PlayerStruct.ZenlalioItem();
		
		SystemStruct.ResourceType currentResType=(SystemStruct.ResourceType)SystemConfig.ResTable[ItemID];
		
		currentItem.ID=ItemID;
		currentItem.Amount=getCurrentItemAmount(ItemID);
		currentItem.Desc=currentResType.Desc;
		currentItem.Icon=currentResType.Icon;
		currentItem.Name=currentResType.Name;
		currentItem.SellPrice=currentResType.Price;
		
		currentItem.StarLevel=currentResType.Star;
		currentItem.ResourceDes=currentResType.Dropdesc;		 
		return currentItem;
		
	}
    /// <summary>
    /// 根据对象ID个数
    /// </summary>
	private static string getCurrentItemAmount(string id)
	{
		if(PlayerConfig.UserItemList.ContainsKey(id))
		{
			return ((PlayerStruct.Item)PlayerConfig.UserItemList[id]).Amount;
		}else{
			return "0";
		}
	}
	#endregion
	#region 精华加成属性
	public static string GetRefitTypeProperty(int type)
    {
    	
    	// type is 1-based: type 1 reads index 0 of the StoreProperty row for the current language.
    	string str = ChineseConfig.StoreProperty[UIClass.LanguangType][type - 1];
    	return str;
    }
    
    public static string GetAddPropertyDes(string addID){
    	
    	string res=string.Empty; 
    	// param_1 picks a 1-based template from ItemPluseTips; values outside 1..24 return an
    	// empty string.
    	SystemStruct.PropertyAddition addDemo=(SystemStruct.PropertyAddition)SystemConfig.AdditionalPropertyTable[addID];
        if (int.Parse(addDemo.param_1) >= 1 && int.Parse(addDemo.param_1) <= 24)
        {
            string text = ChineseConfig.ItemPluseTips[UIClass.LanguangType][int.Parse(addDemo.param_1) - 1];
            // When the template contains "%", the stored value is read in invariant culture and
            // divided by 10, so "125" is shown as "12.5". Otherwise the raw value is placed into
            // the template's format slot.
            bool proper = text.Contains("%");
            string text2 = addDemo.param_value_1;
            if (proper == true)
            {
        			text2 = (float.Parse(addDemo.param_value_1, System.Globalization.CultureInfo.InvariantCulture) / 10f).ToString();

            }
            res=string.Format(text, text2);
        }
        return res;	
    }
    #endregion
    

    


}

/// <summary>
/// Item detail popup. Bind fills it from a two-element descriptor: element 0 is the resource type
/// code and element 1 is the item ID. Its buttons sell, compose or close, and closing slides the
/// panel out before it is destroyed.
/// </summary>
public class StoreDetailTipes:MonoBehaviour
{
	public UISprite icon;
	public UILabel name;
	public UILabel ItemNum;
	public GameObject MoveThing;
	/// <summary>
	/// Detail rows shown only for refit parts (type "3"). Other types hide them.
	/// </summary>
	public List<GameObject> ItemDetailObj;
	public UILabel LimitType;
	public GameObject UsefulProp;
	
	/// <summary>
	/// 商铺，精华，进化材料，及材料
	/// </summary>
	
	public List<UIEventListener> EventHandle;
	
	public UILabel Description;
	
	public UILabel Property;
	public UILabel PetLimit;
	public UILabel AddPropIndex;
	public UILabel AddProp;
	private PlayerStruct.ZenlalioItem ZenlalioItem = new PlayerStruct.ZenlalioItem();
	private PlayerStruct.ZenlalioRefitParts ZenlalioRefitParts = new PlayerStruct.ZenlalioRefitParts();
	/// <summary>
	/// Start runs after Bind has set this, but it only sets the label and wires the click handlers.
	/// </summary>
	private int Itemtype;

	private string[] array = new string[2];
	private int properyIndex;
	/// <summary>
	/// Owned quantity parsed during Bind and passed to the compose panel as its upper bound.
	/// </summary>
	private int totalAmount;
	/// <summary>
	/// 标签
	/// </summary>
	public UILabel WupinShowLbl;
	// Use this for initialization
	void Start () {
		WupinShowLbl.text=ChineseConfig.GeNaKuLbl[UIClass.LanguangType][3];
		// Every listener shares one handler, which tells buttons apart by GameObject name.
		for(int i=0;i<EventHandle.Count;i++){
			EventHandle[i].onClick=(EventHandleFunction);
		}
	}
	public void Bind(string[] Array){
	
		array=Array;
		// Type "3" is a refit part. It shows the detail rows, hides the property icon container
		// and the compose button, and draws one icon for each bit set in refit_target.
		if(Array[0] == "3"){
			ZenlalioRefitParts=GlobalPetsController.GetCurrentReftPartDetail(Array[1]);
			disactiveItemDetailPanel();
			UsefulProp.gameObject.SetActive(false);
			NGUITools.SetActive(EventHandle[2].gameObject,false);
			PetLimit.text=string.Empty;
			
			
			icon.spriteName=ZenlalioRefitParts.Icon;
			name.text=ZenlalioRefitParts.Name;
			
			
			// properyIndex is reset before the four bit checks so the icons start at x = 0 on each
			// Bind.
			int currentRes=int.Parse(ZenlalioRefitParts.refit_target);
			properyIndex=0;
			
			
			setCurrentPropertyIcon(currentRes,1);
			setCurrentPropertyIcon(currentRes,2);
			setCurrentPropertyIcon(currentRes,4);
			setCurrentPropertyIcon(currentRes,8);
			// A target_pet_id other than "0" restricts the part to that species, and its name is
			// shown.
			if(ZenlalioRefitParts.target_pet_id != "0")
			{
				SystemStruct.Pet currentPetTable=(SystemStruct.Pet)SystemConfig.PetTable[ZenlalioRefitParts.target_pet_id];
				PetLimit.text=currentPetTable.pet_name;
			}
			// An additional-property ID takes precedence. The state name is used only when there
			// is no additional property and StationID is not "0". If both are "0", AddProp keeps
			// its previous text.
			if(ZenlalioRefitParts.additional_property_id != "0"){
				UIClass.NornetroError( "currentItem.additional_property_id : "+ZenlalioRefitParts.additional_property_id); 
				
				SystemStruct.PropertyAddition addDemo=(SystemStruct.PropertyAddition)SystemConfig.AdditionalPropertyTable[ZenlalioRefitParts.additional_property_id];
				
				AddProp.text=GlobalPetsController.GetAddPropertyDes(ZenlalioRefitParts.additional_property_id);
			}else if(ZenlalioRefitParts.StationID != "0"){
				SystemStruct.StateProperty stationDemo=(SystemStruct.StateProperty)SystemConfig.StateTable[ZenlalioRefitParts.StationID];
				AddProp.text=stationDemo.state_name;
			}
			
			Description.text=ZenlalioRefitParts.Desc;
		
			totalAmount=int.Parse(ZenlalioRefitParts.Amount);
			ItemNum.text="× "+totalAmount.ToString();
			Property.text=GlobalPetsController.GetRefitTypeProperty(int.Parse(ZenlalioRefitParts.Type));
		}else if(Array[0] == "2" || Array[0] =="6" || Array[0] =="9"){
			ZenlalioItem=GlobalPetsController.GetCurrentItemDetail(Array[1]);
			foreach(var item in ItemDetailObj){
				NGUITools.SetActive(item,false);
			}
			icon.spriteName=ZenlalioItem.Icon;
			
			name.text=ZenlalioItem.Name;
			
			Description.text=ZenlalioItem.Desc;
			
			totalAmount=int.Parse(ZenlalioItem.Amount);
			ItemNum.text="× "+totalAmount.ToString();
			Property.text=string.Empty;
		}else{
			foreach(var item in ItemDetailObj){
				NGUITools.SetActive(item,false);
			}
			// For every other type the ID is read from ResTable and from UserItemList directly, so
			// the item is expected to be owned.
			SystemStruct.ResourceType zenlalioResItem=(SystemStruct.ResourceType)SystemConfig.ResTable[array[1]];
			PlayerStruct.Item zenlalioItem=(PlayerStruct.Item)PlayerConfig.UserItemList[array[1]];
			icon.spriteName=zenlalioResItem.Icon;
			
			name.text=zenlalioResItem.Name;
			
			Description.text=zenlalioResItem.Desc;
			
			totalAmount=int.Parse(zenlalioItem.Amount);
			ItemNum.text="× "+totalAmount.ToString();
			Property.text=string.Empty;
		}
		// The compose button stays only for IDs that have a recipe in ComposeTable. Otherwise it
		// is hidden and the remaining button at index 1 is centred.
		if(!SystemConfig.ComposeTable.ContainsKey(Array[1])){
		 	NGUITools.SetActive(EventHandle[2].gameObject,false);
			EventHandle[1].transform.localPosition=new Vector3(0,0,0);
		}
	}
	
	private void EventHandleFunction(GameObject pt){
		 MusicCtrl.PlayEffect("button");
		switch(pt.gameObject.name){
		case "cancle_btn":
			exitCurrentPanel();
		break;
		case "sale_btn":
			 // The sale panel gets the same descriptor and is parented next to this popup before
			 // this one closes.
			 GameObject temp=UIClass.GenerateCurrentObj("StoreSaleDetailTipes",transform.parent.transform);
			temp.transform.localScale=new Vector3(1,1,1);
			temp.GetComponent<UIStoreSaleDetail>().SetCurrentStoreDetailTips(array);
			exitCurrentPanel();
			break;
		//  合成
		case "hecheng_btn":
			CheckIsCanCompose(array[1]);
			break;
		default:
			break;
		}
	}
	
	
	/// <summary>
	/// 当前是否可以合成
	/// </summary>
	/// <param name="Id">Identifier.</param>
	private void CheckIsCanCompose(string Id){
		// The compose panel opens only when a recipe exists. It receives the owned total, and this
		// popup then closes.
		if(SystemConfig.ComposeTable.ContainsKey(Id)){
			SystemStruct.Compose _temp=(SystemStruct.Compose)SystemConfig.ComposeTable[Id];
			GameObject temp=UIClass.GenerateCurrentObj("HeChengNumPanel",transform.parent.transform);
			temp.transform.localScale=new Vector3(1,1,1);
			temp.GetComponent<HeChengNum>().SetComposeInfo(Id,totalAmount);
			exitCurrentPanel();
		}
	}
	
	private void setCurrentPropertyIcon(int currentPropery,int propertyValue){
		// Masks one flag out of the combined value. For example, refit_target 5 matches flags 1
		// and 4, giving icons "004_shuxing1" at x = 0 and "004_shuxing4" at x = -28.
		int currentRes=currentPropery & propertyValue;
		if(currentRes > 0){
			GameObject currentObj=UIClass.GenerateCurrentObj("StorePropertyIcon",UsefulProp.transform);
			currentObj.GetComponent<UISprite>().spriteName=GlobalPetsController.GetCurrentMainPropName(propertyValue.ToString());
			currentObj.transform.localPosition=new Vector3(-properyIndex*28,0,0);
			properyIndex++; 
		}
	}
	
	private void exitCurrentPanel(){
		// The slide-out tween and the delayed destroy use the same duration, so the object is
		// destroyed only after the animation ends.
		TweenPosition.Begin(MoveThing,UIClass.PageScrollDuration,UIClass.ScrollOutPosition);
		Invoke("discurrentPanel",UIClass.PageScrollDuration);
	}
	private void discurrentPanel(){
		// Unused assets are released before the popup's GameObject is destroyed.
		Resources.UnloadUnusedAssets();
		Destroy(this.gameObject);
	}
	private void disactiveItemDetailPanel(){
		for(int i=0;i<ItemDetailObj.Count;i++){
			// Despite the method's name, this shows every detail row. Only the refit-part path
			// calls it.
			ItemDetailObj[i].gameObject.SetActive(true);
		}
	}
}
