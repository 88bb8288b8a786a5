/*
 * Holds player-side records as structs nested in PlayerStruct: account basics, pets, pet teams,
 * refit parts, bag items, fights, tasks and bonuses, mail, stages, black market entries, and the
 * rows named ListBangInfo and WarShipBang. Most fields are strings that callers parse where
 * numbers are needed, as ShopVip and StoryDemo do with int.Parse. Because these are structs,
 * assigning one copies its fields, but a List field in the copy refers to the same list; a default
 * instance has null strings and null lists.
 */
using UnityEngine;
using System.Collections.Generic;
public class PlayerStruct
{
	///<summary>
	/// 玩家基本属性 crystal
	/// </summary>
	public struct PlayerInfo
	{
		/// <summary>
		/// StoryController appends user_id to its PlayerPrefs keys, so story flags are kept per
		/// user.
		/// </summary>
		public string user_id ;
		public string username ;
		public string pwd ;
		/// <summary>
		/// StoryDemo shows localized fallback text when nickname is null or empty.
		/// </summary>
		public string nickname ;
		/// <summary>
		/// StoryDemo parses sex with int.Parse: 1 picks rolePicM and any other number rolePicW; a
		/// non-numeric value throws there.
		/// </summary>
		public string sex ;
		public string mobile ;
		/// <summary>
		/// StoryController compares user_level with story configs as a string, so "05" and "5" do
		/// not match.
		/// </summary>
		public string user_level ;
		public string user_diamond;
		public string user_diamond_debris ;
		public string user_coins ;
		public string current_exp ;
        // 宠物背包容量
		public int additional_bag_space;
		
		public string client_key ;
		/// <summary>
		/// ShopVip parses vip_level with int.Parse and shows level 0 as tier 1.
		/// </summary>
		public string vip_level ;
		//更新体力
		public string energy;
		public string energy_update_time ;
		/// <summary>
		/// StoryDemo calls NewbieController.Instance.Callback when a story ends while this is below
		/// 9.
		/// </summary>
		public int newbie_state;
		public int buy_energy_times;
		public int raids_times ;
		public int buy_coin_times;
		public bool NewMsg;
		public bool NewBonus;
		public bool Sign;
		/// <summary>
		/// Each entry is a whole string array; the list is null until assigned.
		/// </summary>
		public List<string[]> FirstBlood;
		public bool NewbieGift;
		public string Online;
		public string TotleRMB;
		public int Unlock_times;
		public int pve_times;
		public int month_ticket_remain;
	}
	///<summary>
	/// 玩家宠物.
	/// </summary>
	public struct Pet
	{
		///<summary>
		/// 玩家宠物ID
		/// </summary>
		public string AutoPetID;
		///<summary>
		/// 玩家宠物pet_ID
		/// </summary>
		public string PetID;
		///<summary>
		///宠物当前等级
		/// </summary>
		public string Level;
		///<summary>
		/// 宠物经验
		/// </summary>
		public string Exp;
		public string AtkAdded ;
		public string HpAdded ;
		public string Fight;

	}
	public struct Player2Pet
	{
		///<summary>
		/// 玩家宠物ID
		/// </summary>
		public string AutoPetID;
		///<summary>
		/// 玩家宠物pet_ID
		/// </summary>
		public string PetID;
		///<summary>
		///宠物当前等级
		/// </summary>
		public string Level;

		/// <summary>
		/// 攻击顺序(1~5) 当为0时,表示未上阵
		/// </summary>
		public string AtkPos;
		
		/// <summary>
		/// 1:是首发宠物 0:不是首发宠物
		/// </summary>
		public string IsLeader;
		public string AtkAdded ;
		public string HpAdded ;
		public string Fight;
	}
	///<summary>
	///玩家宠物护甲
	/// </summary>
	public struct RefitPart
	{
		///<summary>
		/// 玩家护甲ID
		/// </summary>
		public string AutoPartID;
		///<summary>
		/// 玩家宠物ID
		/// </summary>
		public string AutoPetID;
		///<summary>
		/// 玩家护甲类型
		/// </summary>
		public string PartID;
	}
	///<summary>
	/// 玩家背包道具
	/// </summary>
	public struct Item
	{
		public string ItemID;//道具ID
		public string Amount;//数量
	}
	//对战信息
	public struct Fight
	{
		///<summary>
		/// 玩家宠物ID
		/// </summary>
		public string autoPetID;
		///<summary>
		/// 玩家宠物ID
		/// </summary>
		public string petID;
		///<summary>
		/// 玩家宠物等级
		/// </summary>
		public string petLevel;
		///<summary>
		/// 攻击顺序
		/// </summary>
		public string atkOrder;
		///<summary>
		///是否为首发 1为上阵 0为没上阵或首发
		/// </summary>
		public int isLeader;
		/// <summary>
		/// Null until assigned; copying a Fight shares this list with the copy.
		/// </summary>
		public List<RefitPart> refitParts;
		/// <summary>
		/// Fight holds these as ints, while Pet and Player2Pet hold AtkAdded, HpAdded and Fight as
		/// strings.
		/// </summary>
		public int petFight;
		public int atkAdd;
		public int hpAdd;
	}
	public struct PetTeam
	{
		///<summary>
		/// 当前宠物的Team_ID
		/// </summary>
		public string TeamID;
		///<summary>
		/// 玩家宠物ID
		/// </summary>
		public string AutoPetID;
		///<summary>
		/// 宠物攻击顺序
		/// </summary>
		public string AtkOrder;
		///<summary>
		/// 是否是队长
		/// </summary>
		public string Leader;
	}
	///<summary>
	/// 竞技场数据反馈
	/// </summary>
	public struct PvpStruct
	{
		///<summary>
		///role 对战反馈裁决：1=胜利方，0=怪物
		/// </summary>
		public int  role;
		///<summary>
		/// act 反馈操作
		/// </summary>
		public string act;
		///<summary>
		/// 出手卡牌操作前的位置
		/// </summary>
		public int startPos;
		///<summary>
		/// 出手卡牌操作后的位置
		/// </summary>
		public int endPos;
	}
	public struct AwardBonus
    {
        public string task_id;
        public string bonus_id;
        public string bonus_amount;
    }
    public struct InviteBonus
    {
        public string BID;
        public string ItemID;
        public string ItemCount;
    }

    public struct Award     //task_schedule_value表示玩家进度
    {
        public string AutoTaskID;
        public string task_id;
        public string task_schedule_value;
        public string is_done;
        public string task_type;
        public string task_name;
        public string task_icon;
        public string target_value;
        public string target_desc;
        public string get_bonus;
    }
	public struct Mail{
		public string msg_id ;
		public string flag ;
		public string is_done ;
		public string msg_type ;
		public string sender ;
		public string title;
		public string content ;
		public string create_time ;
	}
	
	public struct ListBangInfo{
		public string Name;
		public string VipLevel;			  
		public string LeaderPetId;		  
		public string LeaderLevel;		  
		public string NormalGuanqiaNums;  
		public string NormalStarsNums;	  
		public string YuanZGuanQiaNums;	  
		public string AllPetZhanli;		  
		public string TeamPetZhanli;	  
		public string AllPetStars;		  
		public string PvpLiansheng;		  
		public string PvpWinTimes;		  
		public string PvpJiFen;			  
		public string PvpDuiZhanTimes;	  
		public string PvpShenglV;		  
		public string PveListnums;		  
		public string PveWinTimes;		  
		public string PveShenglv;		  
	}
	
	public struct MailBonus{
		public string MessageID;
		public string ItemID;
		public string Count;
		
	}
	
	public struct MailItem{
		public string MessageID;
		public string IsRead;
		public string Type;
		public string Date;
		public string Addresser;
		public string Title;
		public string Body;
	}
	
	public struct PlayerPetInfo
	{
		/// <summary>
		/// The PlayerStruct.Pet part is stored by value, so changing it in the pair does not change
		/// the record it was copied from.
		/// </summary>
		public PlayerStruct.Pet pet ;
		public SystemStruct.Pet sys_pet;
	}
	
	/// <summary>
	/// Carries an item, a refit part and a pet side by side with isPet and ItemType; the struct
	/// itself does not tie which payload applies.
	/// </summary>
	public struct BlackItemInfo
	{
		public string Black_id ;//黑市ID
		public string Black_type;
		public string Buy_type ;
		public string Item_id;
		public string Item_amount;
		public string Item_price;
		public string Buy_status ;
		/// <summary>
		/// ItemType is an int while the other type fields here, Black_type, Buy_type and resType,
		/// are strings.
		/// </summary>
		public int ItemType;
		public string resType;
		public ZenlalioItem Item;
		public ZenlalioRefitParts RefitItem;
		public Pet pet;
		public string Item_name;
		public string Item_icon;
		public string Item_desc;
		public bool isPet;
	}
	
	public struct Stage
	{
		public string stage_id ; //关卡id
		public string stage_star ;
		public string is_current_stage ;
	}
	
	public struct ZenlalioItem
	{
		public string ID;
		public string Name;
		public string Icon;
		public string SellPrice;
		public string Desc;
		public string Amount;
        public string StarLevel;
        public string ResourceDes;
	}
	public struct ZenlalioRefitParts
	{
		public string ID;
		public string Name;
		public string Icon;
		public string Star;
		public string Type;
		public string refit_target;
		public string SellPrice;
		public string Desc;
		public string target_pet_id;
		public string additional_property_id;
		public string StationID;
		public string Amount;
        public string ResourceDes;
	}
	
	public struct ZenlalioPet
	{
		/// <summary>
		/// Embeds a whole Pet while also carrying its own AutoPetID, PetID and Level; nothing here
		/// keeps the two in step.
		/// </summary>
		public Pet Pet;
		public string TeamID;
		public string AutoPetID;
		public string PetID;
		public string GroupID;
		public string ModleID;
		public string Name;
		public string ICon;
		public string LeaderValue;
		public string Level;
		public string StarLevel;
		public string AtkValue;
		public string AtkTimes ;
		public string HpValue;
		public string NomalMove;
		public string HighMove;
		public string IsFly;
		public string IsLeader;
		public string SkillID;
		public string FightValue;
		public string Station;
		public bool NewEntry;
		public string MainProperty;
		public string SecondProperty;
		public string MainSkillID;
		public string PassiveSkillID;
		public string ExpCoefficient;
		public string UpgradeCost;
		public string SellPrice;
		public string MaxLevel;
		public string CurrentExp;
		public string NextExp;
		public string TupoIndex;
		/// <summary>
		/// TuPoStation and DisEvolutionTupoAction are bools, while other flags in this struct such
		/// as IsFly and IsLeader are strings.
		/// </summary>
		public bool TuPoStation;
		public string TupoCost;
		public string EvolutionCost;
		public string RefitStation;
		public List<string> RefitIDList;
		public bool DisEvolutionTupoAction;
		public string Amount;
		public string TeamOrder;
		/// <summary>
		/// Tupo_Detail holds one SystemStruct.PetEvolution and Evolution_list a list of them, which
		/// is null until assigned.
		/// </summary>
		public SystemStruct.PetEvolution Tupo_Detail;
		public List<SystemStruct.PetEvolution> Evolution_list;
        public int AtkAdd;
        public int HpAdd;
	}
	
	public struct WarshipInfo
	{
		/// <summary>
		/// Both lists are null in a default WarshipInfo until assigned.
		/// </summary>
		public List<string> state_list ;
		public List<string> refit_list ;
	}
	public struct WarShipBang{
		public string Mingci;
		public string NickName;
		public string VIpLevel;			  
		public string LeaderPetID;		  
		public string LeaderPetLevel;		  
		public string StageNums;			   
	}
}
