/*
 * Declares plain data records and enums nested under SystemStruct, with no methods. Most record
 * fields are strings, so any code that needs a number has to parse the value first. Config,
 * StageMapConfig, Damage and World.isHightlight are the exceptions, with int, float, bool or
 * Vector3 fields. Every record is a struct, so assigning one copies its fields. A List or
 * ArrayList field inside a copied record still refers to the same list object. The leaderboard row
 * code reads PvpRank and PvpLevel to fill its labels and icons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 系统结构体类
/// </summary>
public class SystemStruct
{
    /// <summary>
    /// No member has an explicit value, so they count up from 0 in declaration order: Stage is 0
    /// and PveVideo is 8. Inserting or reordering members changes the integer behind every later
    /// name.
    /// </summary>
    public enum GameMethod
    {
        Stage,
        Pvp,
        Tower,
        Boss,
        Pve,
        FightET,
        QuickFightET,
		Video,
		PveVideo
    }

    //宠物列表排序方式（UIPetIcon.SortType：2显示攻击，3显示血量）
    public enum ListPetByWhat { ByNone, ByQuality, ByAtk, ByHp, ByLevel, ByProperty, ByGetTime }

    /// <summary>
    /// 新手教程步骤
    /// </summary>
    public enum NewbieState
    {
        /// <summary>
        /// Tutorial steps are numbered implicitly from 0 in the order listed: PlayMovie is 0,
        /// SelectSex is 1 and PlayStory1 is 2. Adding a step anywhere but the end shifts the value
        /// of every step after it, which matters wherever a step is stored or compared as a number.
        /// </summary>
        PlayMovie,   // 播放动画
        SelectSex,  // 选择性别、职业
        PlayStory1, // 剧情 1
        Play4Pic1, 	// 连环画 1
        Play4Pic2, 	// 连环画 2
        StartStage1, // 开始关卡1
        SelectCaptain, // 首次选择队长
        PlayStory2, // 剧情 2
        AlertTips,  // 提示
        ForcedMove,  // 引导主角移动
        ForcedEnemyMove,  // 引导主角攻击怪物
        ForcedMove1,  // 引导主角移动
        AlertTipsDoubleClick, // 提示
        DoubleClick,  // 双击加速
        ForcedEnemyMove1,  // 引导主角攻击怪物
        FreeMove,  // 自由移动完成3中任务
        OpenGenaku,  // 打开天赋系统
        ForcedTapCaptainSkillInfo, // 引导点击队长图标
        AlertTipsLinDaoLi,   // 提示用预见者洞察分析敌方的对战序列和攻击时间轴。
        ForcedChangeMember, // 引导切换队员
        ForcedPressAvatar, // 引导长按头像
        ForcedClickLock,  // 引导查看属性
        AlertTipsLock,   // 提示属性的含义
        ForcedCloseProperty,         // 引导返回天赋
        ForcedExitGenaku,    // 引导返回冒险队
        PlayStory3,           // 播放剧情3

        OpenMap,             // 引导打开地图
        OpenStageList,       // 引导显示关卡列表
        ForcedTapStage2,     // 引导点击第2个关卡
        ForcedSelectTeam,    // 引导选择队伍
        PlayStory4,          // 播放剧情4
        FreeMoveArea,        // 引导人物自由移动
        PlayStory5,          // 剧情5
        AlertCaptainUseSkill,  //   提示手动点击队长技能的方法   
        ForcedCaptainSkill,  // 手动使用队长技能

        PlayStory6,          // 播放剧情6
        OpenAward,           // 打开奖励
        CloseAward,          // 关闭奖励
        ForcedExitAward,     // 返回关卡选择
        OpenGenaku1,         // 打开天赋系统
        ForcedPressCaptainAvatar,   // 长按队长头像
        ForcedLevelUp,       // 强制升级

        SelectHaLuo,         // 选择哈洛
        LevelUpSubmit,       // 确认升级
        ForcedEvolution,     // 强制进化
        SelectHaLuoTarget,   // 进化哈洛（Z字蚊）
        SelectTarget,        // 进化Z字蚊
        ForcedEvolutionSubmit, // 确认进化
        ForcedCloseProperty1,         // 引导返回天赋
        ForcedExitGenaku1,    // 引导返回冒险队
        OpenGenaku2,          //  打开天赋系统
        ForcedPressCaptainAvatar1,
        ForcedEvolution1,    // 引导进化山贼兽a
        ForcedCloseProperty2,  // 关闭天赋
        ForcedExitGenaku2,    // 退出天赋
        PlayStory7,          // 剧情7

        OpenMap1,            // 切换到地图界面
        AlertPropertyDesc,   // 剧情结束后，提示属性介绍
        FreeMoveArea1,       // 引导人物自由移动
        AlertCaptainUseSkill1, //   提示手动点击队长技能的方法   
        ForcedCaptainSkill1, // 手动使用队长技能
        FreeMoveArea2,        // 自由移动击杀所有怪物
        AlertLottery,         // 提示抽取宠物
        OpenLottery,          // 提示进入抽蛋界面
        DiamondSingel,        // 提示点击单次抽取

        OpenNickname,        // 提示开启昵称
        OpenGenaku3,         // 打开天赋
        ForcedChangeCaptain, // 强制更换队长
        ForcedExitGenaku3,   // 报存队伍、退出天赋界面
        ClickScreen,         // 提示点击人物图标、怪物图标、报存队伍、抽取宠物、点击屏幕反馈

        SpecialStory,        // 确认剧情序列
        Play4Pic3,			 // 播放连环画3
        OpenFace,			//开启智慧村
        ForcedOpenSkill,  // 强制点击技能开关
        OpenAct,          // 开启活动
		ChangePageToPetList, //问题反馈指引
		ChangePageToPetTeam //问题反馈指引
    }

    /// <summary>
    /// 进化系统
    /// </summary>
    public struct PetEvolution
    {
        /// <summary>
        /// Every evolution field is text, including level_retain and coins_resume, so they must be
        /// parsed before any arithmetic.
        /// </summary>
        public string evolution_id;
        public string pet_id;
        public string target_pet_id;
        public string level_retain;
        public string coins_resume;
		public string type;
    }

    /// <summary>
    /// 宠物进化材料
    /// </summary>
    public struct PetEvolutionMeterial
    {
        public string evolution_id;
        /// <summary>
        /// Copying this struct copies only the list reference, so both copies see the same item_ids
        /// list. A default-constructed value leaves the list null.
        /// </summary>
        public List<string> item_ids;
    }

    /// <summary>
    /// 进化树类型
    /// </summary>
    public struct PetEvolutionTree
    {
        public string pet_id;
        public string target_pet_id;
    }

    /// <summary>
    /// 宠物经验值
    /// </summary>
    public struct PetLevelExp
    {
        /// <summary>
        /// A row is identified by exp_group_id together with pet_level, and exp_group_id has the
        /// same name as the field on Pet.
        /// </summary>
        public string exp_group_id;
        public string pet_level;
        public string upgrade_need_exp;
    }

    /// <summary>
    /// 属性加成类型表
    /// </summary>
    public struct PropertyAddition
    {
        /// <summary>
        /// The name additional_property_id also appears on StateProperty and RefitParts.
        /// </summary>
        public string additional_property_id;   // ID
        public string additional_type;  // 类型
        public string param_1;      // 参数1
        public string param_value_1;  // 参数1 值
    }

    /// <summary>
    /// 宠物类型
    /// </summary>
    public struct Pet
    {
        /// <summary>
        /// This Pet is separate from the PlayerStruct.Pet that the leaderboard row builds for its
        /// captain icon.
        /// </summary>
        public string pet_id;
        public string added_level;
        public string leadership;
        public string max_level;
        public string exp_group_id;
        public string main_property;
        public string secondary_property;
        public string move_direction;
        public string speed_move_direction;
        public string is_flyer;
        public string main_skill;
        public string passive_skill;
        public string refit_position_num;
        public string exp_value;
		public string attack_times;
        /// <summary>
        /// Attack, hp, defense, crit and dodge each get a matching a/b/c triple of factor strings.
        /// They must be parsed before they can be combined.
        /// </summary>
        public string attack_factor_a;
        public string attack_factor_b;
        public string attack_factor_c;
        public string hp_factor_a;
        public string hp_factor_b;
        public string hp_factor_c;
        public string defense_factor_a;
        public string defense_factor_b;
        public string defense_factor_c;
        public string crit_factor_a;
        public string crit_factor_b;
        public string crit_factor_c;
        public string dodge_factor_a;
        public string dodge_factor_b;
        public string dodge_factor_c;
        public string pet_model;
        public string pet_name;
        public string pet_icon;
        public string pet_star;
        public string sell_price;
		public string pet_type;
        public string atk_add_limit;
        public string hp_add_limit;
		public string is_def;
    }

    /// <summary>
    /// 技能属性
    /// </summary>
    public struct SkillProperty
    {
        public string skill_id;
        public string skill_name;
        public string froze_time;
        public string effect_target;
        public string effect_area;
        public string effect_distance;
        public string effect_limit;
        public string launch_time;
        public string harm_property;
        public string harm_param;
        /// <summary>
        /// The harm factors use the same a/b/c naming as the stat factors on Pet.
        /// </summary>
        public string harm_factor_a;
        public string harm_factor_b;
        public string harm_factor_c;
		public string change_other_cur_hp;
		public string change_other_max_hp;
		public string skill_effect;
		public string effect_param_1;
		public string effect_param_2;
        /// <summary>
        /// As with the other list fields, a copy of this struct shares the same state_ids list, and
        /// a default value has it as null.
        /// </summary>
        public List<string> state_ids;
        public string state_hit_rate;
        public string skill_desc;   // 技能描述
		public string skill_fx;   // 特效效果
		public string skill_type;
		public string skill_character_hint;
    }

    /// <summary>
    /// 状态属性
    /// </summary>
    public struct StateProperty
    {
        /// <summary>
        /// All fields are strings, including numeric-looking ones such as state_priority,
        /// state_duration and time_gap.
        /// </summary>
        public string state_id;
        public string state_name;
        public string state_effect;
        public string state_icon;
        public string state_group;
        public string state_priority;
        public string state_type;
        public string state_duration;
        public string time_gap;
		public string disappear_type;
        public string effect_target;
		public string effect_result;
		public string result_param;
		public string no_harm_property;
		public string not_harm_rate;
		public string change_move_type;
		public string additional_property_id;
		public string event_trigger;    // 触发方式
		public string event_trigger_param;	// 触发方式的参数
		/// <summary>
		/// is_halo is a string rather than a bool, so checking it means comparing text.
		/// </summary>
		public string is_halo;		// 光环状态
		public string halo_distance;		// 光环状态的作用范围
		public string state_desc;
		public string state_fx;
		public string state_character_hint;
    }

    /// <summary>
    /// 剧情将配置表
    /// </summary>
    public struct StoryConfig
    {
        public string id;
        public string type;
        /// <summary>
        /// The spelling parma1/parma2 is the real field name and must be used as written.
        /// </summary>
        public string parma1;
        public string parma2;
    }

    /// <summary>
    /// 剧情步骤
    /// </summary>
    public struct StorySetp
    {
        /// <summary>
        /// Unlike most records here, these fields use PascalCase names, which must match exactly
        /// wherever they are set by name.
        /// </summary>
        public string BGMusic;
        public string BGImage;
        public string RoleTpye;
        public string RoleName;
        public string RoleImage;
        public string RolePos;
        public string Body;
        public string IsHide;
        public string Sound;
        public string DisplayShock;
        public string DisplayShockTime;
        public string RolePShock;
        public string RolePShockPos;
        public string RolePShockTime;
        public string Effect;
        public string EffectPos;
    }


    /// <summary>
    /// 用户升级等级属性
    /// </summary>
    public struct UserLevelProperty
    {
        /// <summary>
        /// Level and UpgradeNeedExp are kept as strings, like the other level data.
        /// </summary>
        public string Level;
        public string MaxEnergy;
        public string MaxLeadership;
		public string UpgradeNeedExp;
    }

    /// <summary>
    /// VIP类型
    /// </summary>
    public struct VIP
    {
        /// <summary>
        /// Every per-level VIP limit and bonus is stored as text.
        /// </summary>
        public string VIPLevel;
        public string rmb_cost;
        public string buy_arena_times;
        public string buy_coin_times;
        public string buy_energy_times;
        public string stage_raids_times;
        public string stage_exp_get_addition;
        public string stage_coin_get_addition;
        public string black_market_level;
        public string warship_number;
        public string pet_level_up_exp_addition;
        public string black_refresh_times;
        public string vip_award_tools;
        public string free_lottery_tickets;
    }

    /// <summary>
    /// 地图世界类型
    /// </summary>
    public struct World
    {
        /// <summary>
        /// All fields are strings except isHightlight, so a freshly created World starts with
        /// isHightlight false and every string null.
        /// </summary>
        public string map_id;
        public string map_type;
        public string map_name;
        public string pre_map;
        public string bonus_amount;
        public string times_limit;
        public string open_date;
        public string open_time;
        public string time_duration;
        public string open_daily;
        public string is_loop;
        public string world_id;
        public string world_name;
        /// <summary>
        /// isNeedShow reads like a flag but is stored as a string.
        /// </summary>
        public string isNeedShow; // 是否是每日开启的地图状态 
        public bool isHightlight;   // 高亮
    }

    /// <summary>
    /// 地图世界通关礼包类型
    /// </summary>
    public struct WorldBonus
    {
        /// <summary>
        /// Only a single bonus slot is declared, named with the prefix bonus_1_.
        /// </summary>
        public string bonus_1_star;
        public string bonus_1_item;
        public string bonus_1_amount;
    }

    /// <summary>
    /// 天气
    /// </summary>
    public struct Weather
    {
        public string weather_id;
        public string weather_effect_type;
        public string weather_param;
    }



    /// <summary>
    /// 战舰状态类型
    /// </summary>
    public struct WarshipStatus
    {
        /// <summary>
        /// Count-like fields such as count, fetch and fail are stored as strings.
        /// </summary>
        public string warship_id;
        public string team;
        public string count;
        public string fetch;
		public string fail;
    }

    /// <summary>
    /// 战舰
    /// </summary>
    public struct Warship
    {
        /// <summary>
        /// The two state slots and five part slots are spread out as numbered fields instead of a
        /// list. Adding a slot therefore means adding new fields, and code has to reach each slot
        /// by its own name.
        /// </summary>
        public string warship_id;
        public string warship_name;
        public string warship_desc;
        public string warship_res;
        public string open_vip_level;
        public string state_1_id;
        public string state_1_unlock_item;
        public string state_1_unlock_amount;
        public string state_2_id;
        public string state_2_unlock_item;
        public string state_2_unlock_amount;
        public string part_1_type;
        public string part_1_unlock_item;
        public string part_1_unlock_amount;
        public string part_2_type;
        public string part_2_unlock_item;
        public string part_2_unlock_amount;
        public string part_3_type;
        public string part_3_unlock_item;
        public string part_3_unlock_amount;
        public string part_4_type;
        public string part_4_unlock_item;
        public string part_4_unlock_amount;
        public string part_5_type;
        public string part_5_unlock_item;
        public string part_5_unlock_amount;
    }

    /// <summary>
    /// 配件
    /// </summary>
    public struct RefitParts
    {
        /// <summary>
        /// A part points to an additional property and a state through fields named like those on
        /// PropertyAddition and StateProperty.
        /// </summary>
        public string part_id;
        public string part_type;
        public string refit_target;
        public string target_pet_id;
        public string additional_property_id;
        public string state_id;
    }

    /// <summary>
    /// 新闻
    /// </summary>
    public struct News
    {
        public string news_id;
        public string news_type;
        public string title;
        public string content;
        public string remarks;
        public string roll_show;
    }

    /// <summary>
    /// 充值
    /// </summary>
    public struct Recharge
    {
        /// <summary>
        /// Price and amount fields are strings.
        /// </summary>
        public string product_id;
        public string product_name;
        public string product_desc;
        public string item_id;
        public string item_amount;
        public string item_price;
        public string amount_limit;
        public string recommend_state;
        public string icon;
    }

    /// <summary>
    /// 服务器列表
    /// </summary>
    public struct ServerList
    {
        /// <summary>
        /// Sid, Index and State are text, like the other fields.
        /// </summary>
        public string Sid;
        public string Index;
        public string Name;
        public string Host;
        public string State;
    }

    /// <summary>
    /// 配置
    /// </summary>
    public struct Config
    {
        /// <summary>
        /// This is the only record made entirely of ints, so a default Config has every value 0 and
        /// nothing needs parsing.
        /// </summary>
        public int init_coins;  // 初始金币
        public int init_diamond;    // 初始钻石
        public int bag_space;    // 背包空间
        public int buy_bag_space_onece_add; // 购买一次背包新增格数
        public int energy_auto_add_times; // 体力自动恢复点
        public int OpenWarshipLevel; // 开启战舰获得玩家的等级
    }

    /// <summary>
    /// 碎片合成
    /// </summary>
    public struct Compose
    {
        /// <summary>
        /// One row links a finished item to the fragment id and the fragment amount.
        /// </summary>
        public string item_id;
        public string frag_id;
        public string frag_amount;
    }

    /// <summary>
    /// 宝箱
    /// </summary>
    public struct Box
    {
        /// <summary>
        /// A box row names the key item and how many keys are needed.
        /// </summary>
        public string box_id;
        public string key_id;
        public string key_amount;
    }

    /// <summary>
    /// 资源类型
    /// </summary>
    public struct ResourceType
    {
        /// <summary>
        /// Order is a string, so sorting by it compares text unless it is parsed first.
        /// </summary>
        public string ResID;
        public string Name;
        public string Type;
        public string Star;
        public string Price;
        public string Icon;
        public string Desc;
        public string Dropdesc;
        public string Order;
    }

    /// <summary>
    /// 记录
    /// </summary>
    public struct Record
    {
        public string record_id;
        public string record_type;
        public string type_value;
    }

    /// <summary>
    /// 多重次数购买（活动）
    /// </summary>
    public struct Charges
    {
        /// <summary>
        /// One string per purchasable action.
        /// </summary>
        public string BagExpansion;
        public string Energy;
        public string Qiandao;
        public string BlackShopRefresh;
        public string PveClearCD;
        public string PveBuyTimes;
    }

    /// <summary>
    /// 战舰类型
    /// </summary>
    public struct ZhanJianIcon
    {
        public string WarShipId;
        public string WarShipPos;
        public string IconId;
    }


    /// <summary>
    /// 天天奖励
    /// </summary>
    public struct PVEAward
    {
        /// <summary>
        /// AwardQuJian, AwardId and AwardAmount are all strings.
        /// </summary>
        public string AwardQuJian;
        public string AwardId;
        public string AwardAmount;
    }

    /// <summary>
    /// PVE手动闯关获得的奖励
    /// </summary>
    public struct ChaiJieGet
    {
        /// <summary>
        /// ItemTypes is text even though the comment describes coded kinds.
        /// </summary>
        public string PetId;    // 对应闯关宠物的id
        public string ItemId;   // 获得物品的id
        public string ItemNums; // 获得物品的数量
        public string ItemTypes; // 物品类型 1金币宠物道具
    }

    /// <summary>
    /// 怪物类型
    /// </summary>
    public struct Monster
    {
        /// <summary>
        /// The field spellings main_proprety, secondery_property and speed_move_drection are the
        /// real names and differ from the matching fields on Pet.
        /// </summary>
        public string monster_id;   // 怪物ID
        public string monster_name; // 怪物名称
        public string monster_type; // 怪物类型
        public string monster_size; // 怪物型号
        public string main_proprety; // 怪物主属性
        public string secondery_property; // 怪物次属性
        public string move_direction; // 怪物主移动方向
        public string speed_move_drection; // 怪物次移动方向
        public string is_flyer; // 怪物是否是飞行状态
		public string attack_times;	// 每回合执行攻击次数
        public string monster_atk;  // 怪物攻击力
        public string monster_hp;   // 怪物生命值
        public string monster_defense;  // 怪物的防御力
        public string crit_rate;    // 怪物暴击率
        public string dodge_rate;   // 怪物闪避率
        public string coins_value;  // 怪物金币价值
        public string exp_value;    // 怪物经验值
        public string monster_ai_id;    // 怪物AIID
        public string monster_model;
        public string is_def;
		/// <summary>
		/// An untyped ArrayList holds its elements as object, so readers must cast each one. A
		/// copied Monster shares this list.
		/// </summary>
		public System.Collections.ArrayList self_buffs;
    }

    /// <summary>
    /// 怪物AI
    /// </summary>
    public struct MonsterAI
    {
        /// <summary>
        /// skill_times is a string.
        /// </summary>
        public string monster_ai_id;
        public string skill_times;
    }

    /// <summary>
    /// 怪物AI事件
    /// </summary>
    public struct MonsterAIEvent
    {
        /// <summary>
        /// event_rate and event_times are strings, so they must be parsed before use.
        /// </summary>
        public string monster_ai_id;
        public string skill_event_type;
        public string event_param;
        public string event_rate;
        public string event_times;
        public string event_param_adt;
    }

    /// <summary>
    /// stage
    /// </summary>
    public struct Stage
    {
        /// <summary>
        /// stage_areas and weather_effects are each held as one string, not as a list.
        /// </summary>
        public string stage_id;
        public string map_id;
        public string stage_name;
        public string invite_enable;
        public string stage_cate;
        public string pre_stage;
        public string energy;
        public string stage_areas;
        public string weather_effects;
        public string stage_desc;   // 关卡介绍
        public string stage_order;  // 关卡顺序
    }

    /// <summary>
    /// StageArea
    /// </summary>
    public struct StageArea
    {
        public string area_pos; // 关卡区域
        public string is_boss_area; // 是否是boss区
        public string is_init;  // 是否是初始区域
        public string special_events;   // 特殊事件表
        public string res;  // 资源id
        /// <summary>
        /// pet_pos_limit is a single string, while the next field holds a list.
        /// </summary>
        public string pet_pos_limit;    // 出怪卡怪
        /// <summary>
        /// ArrayList （type：SystemStruct.StageAreaSepicalEventsPosLimit）
        /// </summary>
        public System.Collections.ArrayList special_event_pos_limit;
    }

    /// <summary>
    /// StageArea 中的特殊事件表
    /// </summary>
    public struct SpecialEvent
    {
        /// <summary>
        /// Every field of an event row is a string.
        /// </summary>
        public string ID;   // ID号
        public string Type; // 类型
        public string Property; // 属性
        public string Resource; // 资源
        public string Character_Hint;  // 字符提示
    }

    /// <summary>
    /// StageAreaMonsterAndDropItem
    /// </summary>
    public struct StageAreaMonsterAndDropItem
    {
        /// <summary>
        /// Item amounts and position limits are strings.
        /// </summary>
        public string monster_id;   // 怪物ID
        public string item_id;  // 物品ID
        public string item_amount;  // 物品数量
        public string monster_pos_limit;   // 怪物位置
    }



    /// <summary>
    /// PveHistory(天地会)
    /// </summary>
    public struct PveHistory
    {
        /// <summary>
        /// Iswin and IsHaveLuxiang are strings, not bools.
        /// </summary>
        public string pveid;	// mypveid
        public string enemyName;    // 敌方姓名
        public string enemyLevel;    // 敌方等级
        public string enemyLeaderPetId;	// 敌方队长ID
        public string enemyLeaderPetLevel; // 敌方队长等级
        public string Iswin;    // 是否胜利
        public string ChangeNums;   // 改变的排名
        public string HappenTimes;  // 发生时间
        public string IsHaveLuxiang; // 是否有录像
    }

    /// <summary>
    /// PveRank（天地会）
    /// </summary>
    public struct PveRank
    {
        /// <summary>
        /// Rank, counts and power value are strings.
        /// </summary>
        public string Rank; // 排名
        public string AllTimes; // 总次数
        public string WinTimes; // 胜利次数
        public string TeamId;   // 防御队伍
        public string ZhanDouLi;    // 战斗力
        public string LeaderPetId;  // LeaderPetId
        public string LeaderPetLevel;   // LeaderPetLevel
        public string UserId;   // UserId
        public string UserName; // UserName
        public string UserLevel;    // UserLevel
    }

    /// <summary>
    /// 我的天地会排名
    /// </summary>
    public struct MyPveRank
    {
        /// <summary>
        /// All counts are strings.
        /// </summary>
        public string RankNum;
        public string AllTimes;
        public string WinTimes;
        public string TeamId;
        public string BestPaiMIng;
    }

    /// <summary>
    /// 录像类型
    /// </summary>
    public struct LuXiangVideo
    {
        /// <summary>
        /// FirstTime is a string.
        /// </summary>
        public string recordId;
        public string recordType;
        public string TypeValue;
        public string playerName;
        public string playerLevel;
        public string PlayerSex;
        public string FirstTime;
    }

    /// <summary>
    /// 世界BOSS伤害
    /// </summary>
    public struct Damage
    {
        /// <summary>
        /// This is the only record that uses UnityEngine's Vector3. In a new value the flags are
        /// false, the ints 0 and pos is the zero vector.
        /// </summary>
        public bool isCrit; // 是否暴击
        public bool isMiss; // 是否miss
        public bool isSurmount;  // 是否角色克制角色
        public bool isSelfSurmount;     // 是否角色克制自己
        public int attackerProperty;    // 角色属性
        public int damageValue; // 伤害值
        public Vector3 pos;
    }

    /// <summary>
    /// 竞技场pvp等级称号列表
    /// 竞技场排行类型
    /// </summary>
    public struct PvpLevel
    {
        /// <summary>
        /// The leaderboard row appends level to "009_duanwei" to form a sprite name, so level 3
        /// selects "009_duanwei3". The row also shows name as the title text.
        /// </summary>
        public string name;
        public string level;
        public string limit; // 上限
    }

    /// <summary>
    /// 竞技场pvp排名类型
    /// </summary>
    public struct PvpRank
    {
        /// <summary>
        /// For the top_score list the leaderboard row runs score through int.Parse, so a null,
        /// empty or non-numeric score throws there. rate is shown with "%" appended, value fills
        /// the plain value label, and captainPetID and level set up the captain icon.
        /// </summary>
        public string nickname;
        public string value;
        public string captainPetID;
        public string level;

        public string rate;
        public string score;
    }

    public struct StageMapConfig
    {
        /// <summary>
        /// stageindex and type are ints and x, y are floats, so this record needs no string
        /// parsing.
        /// </summary>
        public int stageindex;  // 主线关卡或者非主线关卡
        public float x;
        public float y;
        public string useimage; // 使用那个界面
        public int type;    //1,第一章后面有射线的。2，新章节开始第一个关卡的。3.单一子的， 4,新章节开始非第一个关卡，5 第一章有射线并加背景图的 6.删除该条记录
    }

    /// <summary>
    /// 关卡星级配置表
    /// </summary>
    public struct StageStar
    {
        /// <summary>
        /// The three star conditions are spread into numbered desc/type/param fields rather than a
        /// list.
        /// </summary>
        public string stage_id;
        public string star_1_desc;
        public string star_1_type;
        public string star_1_param;
        public string star_2_desc;
        public string star_2_type;
        public string star_2_param;
        public string star_3_desc;
        public string star_3_type;
        public string star_3_param;
    }
}
