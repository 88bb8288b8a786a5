/// <summary>
/// 游戏文字表：ChineseConfig.表名[UIClass.LanguangType][序号]
/// 只有一种语言（0 = 中文）。没有界面读取的序号为空字符串。
/// 带 {0} 的文字由调用处用 string.Format 填入，占位符个数与调用处传入的参数个数一致。
/// </summary>
public class ChineseConfig
{
	// 关卡活动：[0]..[2] 活动倒计时（UIActTimeShow），[3] 使用挑战券的确认（券数），[4] 开放日期（星期几），[5]..[11] 星期一..星期日（open_daily 1..7）
	public static string[][] ActivityTips = new string[][] {
		new string[] {
			"{0}后开启",
			"{0}后结束",
			"已结束",
			"今日挑战次数已用完，是否使用挑战券？（剩余{0}张）",
			"每{0} ",
			"周一",
			"周二",
			"周三",
			"周四",
			"周五",
			"周六",
			"周日",
		},
	};

	// 出战前的提示：[0] 体力不足，[2] 领导力超出上限，[4] 背包已满（扩充所需钻石）
	public static string[][] AlertInfo = new string[][] {
		new string[] {
			"体力不足，是否购买体力？",
			"",
			"队伍领导力超出上限，请调整队伍后再出战",
			"",
			"背包已满，是否花费{0}钻石扩充背包？",
		},
	};

	// 网络：[1] 请求失败的弹窗，[2] 等待中的提示
	public static string[][] AlertNetWorkError = new string[][] {
		new string[] {
			"",
			"网络连接失败，请检查网络后重试",
			"正在连接网络，请稍候...",
		},
	};

	// 单按钮提示框
	public static string[][] AlertOneBtn = new string[][] {
		new string[] {
			"",
			"",
			"",
			"",
			"",
			"",
			"进化后队伍领导力将超出上限，无法进化",
			"",
			"购买成功",
			"首充奖励领取成功",
			"金币不足",
			"钻石碎片不足",
			"该商品已购买",
			"服务器繁忙，请稍后再试",
			"游戏版本过低，请更新到最新版本",
			"刷新卡不足",
			"金币不足",
			"宠物未达到满级，无法进化",
			"进化材料不足，无法进化",
		},
	};

	// 新手引导说明框的标题（图片名，交给 ChangeLanguageTypeSp01.UispName）
	public static string[][] AlertTitle = new string[][] {
		new string[] {
			"",
			"",
			"",
			"",
			"002_wenzi_tishi",
			"002_wenzi_duizhangjineng",
			"",
			"002_wenzi_shengji",
			"",
			"002_wenzi_niudan",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"002_wenzi_duiwu",
			"002_wenzi_lingdaoli",
		},
	};

	// 双按钮确认框
	// [1] 购买体力（体力，钻石，VIP等级，剩余次数），[6] 购买金币（金币，钻石，VIP等级，剩余次数）
	// [8] 扫荡次数用完（VIP等级，次数，下一VIP等级，次数），[9] 购买次数用完（同上）
	public static string[][] AlertTwoBtn = new string[][] {
		new string[] {
			"",
			"是否花费{1}钻石购买{0}点体力？\n（VIP{2}今日还可购买{3}次）",
			"钻石不足，是否前往充值？",
			"",
			"",
			"",
			"是否花费{1}钻石购买{0}金币？\n（VIP{2}今日还可购买{3}次）",
			"",
			"VIP{0}每日可扫荡{1}次，今日次数已用完。\n提升到VIP{2}每日可扫荡{3}次，是否前往充值？",
			"VIP{0}每日可购买{1}次，今日次数已用完。\n提升到VIP{2}每日可购买{3}次，是否前往充值？",
			"您还没有首充，是否前往充值？",
			"是否使用1张刷新卡刷新商品？（剩余{0}张）",
			"",
			"是否花费{0}钻石购买该商品？",
			"是否花费{0}金币购买该商品？",
			"是否花费{0}钻石碎片购买该商品？",
			"钻石不足，需要{0}钻石，是否前往充值？",
			"钻石不足，扩充背包需要{0}钻石，是否前往充值？",
			"确定要装备这个改装部件吗？",
			"材料中有4星及以上的宠物，确定要用来升级吗？",
			"金币不足，是否购买金币？",
		},
	};

	// 排行榜：[0] 积分榜，[1] 连胜榜，[2] 胜场榜，[3] 总战力，[4] 队伍战力，[5] 宠物总星数，[6] 没有天梯数据
	public static string[][] AllListBang = new string[][] {
		new string[] {
			"天梯积分榜",
			"天梯连胜榜",
			"天梯胜场榜",
			"总战力",
			"队伍战力",
			"宠物总星数",
			"暂无天梯排行数据",
		},
	};

	// 按返回键退出游戏的确认
	public static string[][] AndroidTips = new string[][] {
		new string[] {
			"确定要退出游戏吗？",
		},
	};

	// 任务奖励条目
	public static string[][] Award = new string[][] {
		new string[] {
			"获得奖励",
		},
	};

	// 黑市：[0] 刷新时间，[1] 刷新卡刷新
	public static string[][] BlackShop = new string[][] {
		new string[] {
			"距离下次刷新：",
			"使用刷新卡可立即刷新",
		},
	};

	// 世界Boss战斗界面：[8] 伤害排行
	public static string[][] BossLbl = new string[][] {
		new string[] {
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"伤害排行",
		},
	};

	// 开启队伍阵位：[0] 须按顺序开启，[1] 花费钻石开启
	public static string[][] BuyPos = new string[][] {
		new string[] {
			"请先开启前面的阵位",
			"是否花费{0}钻石开启该阵位？",
		},
	};

	// 拆解宠物：[2] 已选数量，[3] 含4星，[6] 含4星和5星，[7] 含5星，[8] 没有可拆的宠物，[9] 未选择宠物
	public static string[][] Chaijie = new string[][] {
		new string[] {
			"",
			"",
			"已选择{0}只宠物",
			"{0}是4星宠物，确定要拆解吗？",
			"",
			"",
			"{0}是4星宠物，{1}是5星宠物，确定要拆解吗？",
			"{0}是5星宠物，确定要拆解吗？",
			"没有可以拆解的宠物",
			"请先选择要拆解的宠物",
		},
	};

	// 公会按钮
	public static string[][] Clans = new string[][] {
		new string[] {
			"公会功能暂未开放，敬请期待",
		},
	};

	// 天梯赛季：[0] 没有赛季，[1] 赛季时间（开始，结束），[2] 未完成定级赛
	public static string[][] CompeteBeginTime = new string[][] {
		new string[] {
			"暂无赛季信息",
			"赛季时间：{0} 至 {1}",
			"未定级",
		},
	};

	// 说明弹窗的标题
	public static string[][] DesLbl = new string[][] {
		new string[] {
			"属性说明",
			"地形说明",
			"移动规则说明",
			"进化说明",
			"队伍说明",
			"队长说明",
			"模式说明",
			"竞技场说明",
			"星云说明",
			"Boss说明",
			"战斗说明",
			"词语说明",
		},
	};

	// 提示框按钮上的文字（图片名，交给 ChangeLanguageTypeSp01.UispName）
	// [0] 取消，[1] 确定，[5] 充值，[6] 刷新，[8] 退出，[9] 重播
	public static string[][] ErrorBtnName = new string[][] {
		new string[] {
			"002_wenzi_quxiao",
			"002_wenzi_queding",
			"",
			"",
			"",
			"002_wenzi_chongzhi",
			"002_wenzi_shuaxin",
			"",
			"002_wenzi_tuichu",
			"002_wenzi_chongbo",
		},
	};

	// 战斗中：[0] 退出战斗的确认，[4] 录像播放完毕
	public static string[][] ExitConfirm = new string[][] {
		new string[] {
			"确定要退出战斗吗？退出将视为失败",
			"",
			"",
			"",
			"录像播放完毕，返回主界面还是重新播放？",
		},
	};

	// 战斗回合数
	public static string[][] Fight = new string[][] {
		new string[] {
			"第{0}回合",
		},
	};

	// 战斗胜利界面的星级条件说明
	public static string[][] FightWin = new string[][] {
		new string[] {
			"达成以下条件可获得星级评价",
		},
	};

	// 新手选择队长的标题
	public static string[][] FourPic = new string[][] {
		new string[] {
			"请选择你的伙伴",
		},
	};

	// 宠物与物品界面上的标签（TipItem 从 [10] 起按顺序读）
	public static string[][] GeNaKuLbl = new string[][] {
		new string[] {
			"主动技能",
			"队长技能",
			"队伍领导力",
			"物品信息",
			"请选择合成数量",
			"请选择出售数量",
			"出售单价",
			"可获得",
			"经验",
			"突破",
			"领导力",
			"攻击",
			"生命",
			"消耗金币",
			"攻击次数",
		},
	};

	// 邀请好友：[0] 奖励条件（人数），[1]..[4] 面板标签
	public static string[][] Invite = new string[][] {
		new string[] {
			"成功邀请{0}位好友可领取",
			"我的邀请码",
			"输入好友的邀请码",
			"已成功邀请",
			"请输入邀请码",
		},
	};

	// 附加属性 [0]..[23]：属性编号 param_1 - 1，带 % 的数值显示为 千分比/10；[24]..[32] 黑市物品详情的标签
	public static string[][] ItemPluseTips = new string[][] {
		new string[] {
			"攻击+{0}",
			"攻击+{0}%",
			"攻击次数+{0}",
			"生命+{0}",
			"生命+{0}%",
			"防御+{0}",
			"暴击率+{0}%",
			"闪避率+{0}%",
			"吸血+{0}%",
			"技能冷却-{0}回合",
			"受到伤害-{0}%",
			"防御+{0}%",
			"无视防御+{0}",
			"生命越低，攻击越高（最多+{0}）",
			"生命越高，攻击越高（最多+{0}）",
			"生命越低，攻击越高（最多+{0}%）",
			"生命越高，攻击越高（最多+{0}%）",
			"敌方生命越低，攻击越高（最多+{0}）",
			"敌方生命越高，攻击越高（最多+{0}）",
			"暴击伤害+{0}%",
			"受到火属性伤害-{0}%",
			"受到木属性伤害-{0}%",
			"受到水属性伤害-{0}%",
			"受到超能属性伤害-{0}%",
			"附加属性：",
			"附加技能：",
			"购买数量：{0}",
			"部件类型：",
			"专属宠物：",
			"附加属性：",
			"领导力：",
			"生命：",
			"攻击：",
		},
	};

	// 天梯段位名称（段位 1..8 读 [段位 - 1]）
	public static string[][] LadderLevelVar = new string[][] {
		new string[] {
			"青铜",
			"白银",
			"黄金",
			"白金",
			"钻石",
			"大师",
			"宗师",
			"王者",
		},
	};

	// 天梯战报：[0] 一场比赛（时间，对手，胜负，积分变化），[1] 胜利，[2] 失败，[3] 晋级，[4] 降级，[5] 退出匹配，[6] 定级结果
	public static string[][] LadderVar = new string[][] {
		new string[] {
			"{0}，你与{1}的比赛{2}，积分{3}",
			"胜利",
			"失败",
			"恭喜你晋级到{0}",
			"很遗憾，你降级到了{0}",
			"确定要退出匹配吗？",
			"定级赛结束，你的段位是{0}",
		},
	};

	// 登录时的加载进度：[0] 下载资源（第几步，百分比），[1] 读取配置（百分比）
	public static string[][] LoadingStr = new string[][] {
		new string[] {
			"正在下载资源（{0}/4）：{1}",
			"正在读取游戏配置：{0}",
		},
	};

	// 本地推送（标题，内容）：[0][1] 天梯，[2][3] 12点体力，[4][5] 18点体力，[6][7] 世界Boss，[9] 活动关卡，[10][11] 体力回满
	public static string[][] LocalNotificationInfo = new string[][] {
		new string[] {
			"天梯赛开启",
			"天梯赛已经开启，快来挑战吧！",
			"午间体力",
			"中午的体力大餐已经准备好了，快来领取吧！",
			"晚间体力",
			"晚上的体力大餐已经准备好了，快来领取吧！",
			"世界Boss",
			"世界Boss已经出现，快来挑战吧！",
			"",
			"活动关卡已经开启，快来挑战吧！",
			"体力已回满",
			"你的体力已经回满了，快回来继续冒险吧！",
		},
	};

	// 登录与注册：[1] 用户名为空，[2] 密码为空，[5] 用户名少于4个字符，[6] 密码少于6个字符，[7] 回合，[8] 重新获取验证码的倒计时，[9] 昵称为空
	public static string[][] Login = new string[][] {
		new string[] {
			"",
			"请输入用户名",
			"请输入密码",
			"",
			"",
			"用户名不能少于4个字符",
			"密码不能少于6个字符",
			"回合",
			"重新获取(",
			"请输入昵称",
		},
	};

	// 登录界面：[0] 记住密码，[2] 账号输入框提示，[3] 密码输入框提示
	public static string[][] LoginLbl = new string[][] {
		new string[] {
			"记住密码",
			"",
			"请输入账号",
			"请输入密码",
		},
	};

	// 扭蛋：[0] 免费，[1] 十连必得（[2] 或 [3]），[4] 倒计时后缀
	public static string[][] LotteryLbl = new string[][] {
		new string[] {
			"免费",
			"十连抽必得{0}",
			"4星宠物",
			"高级改装部件",
			"后免费",
		},
	};

	// 扭蛋券：[1] 单抽券（张数），[2] 十连抽券（张数）
	public static string[][] LotteryVar = new string[][] {
		new string[] {
			"",
			"你有{0}张单抽券，是否使用？",
			"你有{0}张十连抽券，是否使用？",
		},
	};

	// 关卡录像：[0]..[2] 录像类型，[3] 通关时间，[4] 队伍战力，[5] 通关回合
	public static string[][] LuXiang = new string[][] {
		new string[] {
			"首次通关",
			"最低战力通关",
			"最少回合通关",
			"通关时间：",
			"队伍战力：",
			"通关回合：",
		},
	};

	// 邮件：[0] 发件人，[1] 附件，[2] 删除确认
	public static string[][] MailLbl = new string[][] {
		new string[] {
			"发件人：",
			"附件",
			"确定要删除这封邮件吗？",
		},
	};

	// 网络请求失败弹窗：[1] 重新连接
	public static string[][] NetInfo = new string[][] {
		new string[] {
			"",
			"重新连接",
		},
	};

	// 新手引导的说明文字
	public static string[][] NewbieInfo = new string[][] {
		new string[] {
			"",
			"地图上有障碍物，合理利用地形可以更轻松地击败敌人",
			"",
			"",
			"队长技能可以在战斗中为全队提供加成，点击队长头像即可查看",
			"",
			"在扭蛋机可以获得新的宠物，快去试一试吧！",
			"",
			"选择其他宠物作为材料，就可以为宠物升级",
			"",
			"双击宠物可以让它原地待命，结束本次移动",
			"",
			"拖动宠物，与队友把敌人夹在中间，就可以发动攻击",
			"技能准备好后，点击宠物头像就可以释放主动技能",
			"在格纳库可以编辑出战的队伍",
			"出战宠物的领导力总和不能超过战队的领导力上限",
			"活动关卡开放了，在这里可以获得大量的进化材料",
			"宠物可以通过吞噬其他宠物获得经验，提升等级",
			"哈鲁是经验宠物，用作升级材料可以获得大量经验",
			"宠物达到满级后就可以进化了",
			"升级成功！宠物的攻击和生命都提升了",
			"宠物达到满级并集齐进化材料后，就可以进化成更强的形态",
			"进化成功！宠物的能力大幅提升了",
		},
	};

	// 开宝箱：[0] 拥有数量（宝箱，数量），[1] 需要钥匙（宝箱，钥匙数），[2] 可能开出（宝箱），[3] 钥匙不足，[4] 开启1个，[5] 全部开启
	public static string[][] OpenBox = new string[][] {
		new string[] {
			"拥有{0}：{1}个",
			"每开启1个{0}需要{1}把钥匙",
			"{0}中可能开出以下物品",
			"钥匙不足，无法开启宝箱",
			"开启1个",
			"全部开启",
		},
	};

	// 排行榜面板：[0]..[9] 分类标签，[10] 积分，[11] 通关关卡
	public static string[][] Panhangbang = new string[][] {
		new string[] {
			"竞技场",
			"天梯",
			"战力",
			"副本",
			"远征",
			"积分榜",
			"连胜榜",
			"胜场榜",
			"总战力",
			"队伍战力",
			"积分",
			"通关关卡",
		},
	};

	// 宠物详情：[3] 不能进化，[9] 没有技能，[11] 升级材料已足够到满级，[12] 没有获取途径
	public static string[][] PetPropertyVar = new string[][] {
		new string[] {
			"",
			"",
			"",
			"该宠物无法进化",
			"",
			"",
			"",
			"",
			"",
			"无",
			"",
			"宠物即将达到等级上限，不能再选择材料",
			"暂无获取途径",
		},
	};

	// 竞技场：[0] 清除冷却，[1] 换一批，[2] 花钻石清除冷却，[3] 花钻石购买次数，[6] 购买次数已达上限
	// [7]..[10] 战报时间（秒，分，时，天），[11] 等级不足
	public static string[][] PveChangeEnemy = new string[][] {
		new string[] {
			"清除冷却",
			"换一批",
			"是否花费{0}钻石清除挑战冷却时间？",
			"今日免费挑战次数已用完，是否花费{0}钻石购买一次挑战？",
			"",
			"",
			"今日购买次数已达上限，提升VIP等级可以增加购买次数",
			"{0}秒前",
			"{0}分钟前",
			"{0}小时前",
			"{0}天前",
			"战队等级达到10级开启竞技场",
		},
	};

	// 竞技场与排行榜标签：[0] 我的排名，[1] 剩余挑战次数，[8] 排名，[9] 战斗力，[10] 可再次挑战，[11] 冷却倒计时后缀
	public static string[][] PveLbl = new string[][] {
		new string[] {
			"我的排名",
			"剩余挑战次数",
			"",
			"",
			"",
			"",
			"",
			"",
			"排名",
			"战斗力",
			"可再次挑战",
			" 后",
		},
	};

	// 天梯：[0]..[10] 天梯说明面板的文字，[11] 匹配中
	public static string[][] PvpLbl = new string[][] {
		new string[] {
			"天梯规则",
			"1. 天梯赛在每天的开放时间内进行，系统会为你匹配实力相近的对手",
			"2. 比赛胜利可以获得积分，失败会扣除积分",
			"3. 前10场为定级赛，定级赛结束后确定你的段位",
			"4. 积分达到要求即可晋级，积分不足会降级",
			"5. 比赛中途逃跑视为失败，并扣除积分",
			"6. 赛季结束时按照段位发放奖励",
			"7. 连胜次数越多，排行榜上的名次越高",
			"段位",
			"积分",
			"奖励",
			"正在匹配对手...",
		},
	};

	// 天梯排行：[2] 还需几场定级赛
	public static string[][] PVPResult = new string[][] {
		new string[] {
			"",
			"",
			"再进行{0}场比赛即可定级",
		},
	};

	// 每月签到：[0] 已签到天数，[1] 第几天，[2] 标题
	public static string[][] QianDaoDes = new string[][] {
		new string[] {
			"本月已签到{0}天",
			"第{0}天",
			"每月签到",
		},
	};

	// 七日签到说明
	public static string[][] QiandaoLbl = new string[][] {
		new string[] {
			"连续登录7天，每天都可以领取丰厚奖励",
		},
	};

	// 第三方登录：[1] 登录被取消
	public static string[][] SdkInterface = new string[][] {
		new string[] {
			"",
			"登录已取消，是否重新登录？",
		},
	};

	// 服务器错误 3002：账号在别处登录
	public static string[][] ServerReturnErrorInfo = new string[][] {
		new string[] {
			"您的账号已在其他设备登录，请重新登录",
		},
	};

	// 服务器状态：[0]..[5] 服务器列表上的状态（state 0..5），[6] 维护中，[7] 已满，[8] 未开放
	public static string[][] ServerState = new string[][] {
		new string[] {
			"流畅",
			"维护",
			"新服",
			"繁忙",
			"爆满",
			"未开放",
			"服务器正在维护，请稍后再试",
			"服务器人数已满，请选择其他服务器",
			"服务器尚未开放，请选择其他服务器",
		},
	};

	// 设置面板与战斗暂停面板的标签（按顺序读）
	public static string[][] SetLbl = new string[][] {
		new string[] {
			"音乐",
			"高清画质",
			"战斗加速",
			"兑换码",
			"帮助",
			"退出游戏",
		},
	};

	// 补签：[1] 花钻石补签
	public static string[][] SignVar = new string[][] {
		new string[] {
			"",
			"是否花费{0}钻石补签一次？",
		},
	};

	// 技能还没准备好：[0] + 冷却回合 + [1]
	public static string[][] SkillNotReady = new string[][] {
		new string[] {
			"技能还需",
			"回合才能使用",
		},
	};

	// 关卡信息：[1] 不限次数，[3] 没有扫荡券，[4] 不需要扫荡券，[5] 剩余扫荡券（张数），[7] 无限扫荡
	public static string[][] StageInfo = new string[][] {
		new string[] {
			"",
			"不限次数",
			"",
			"扫荡券不足，今日免费扫荡次数也已用完",
			"VIP9及以上扫荡不需要扫荡券",
			"剩余扫荡券：{0}张",
			"",
			"无限扫荡",
		},
	};

	// 关卡面板：[0] 剧情，[1] 消耗体力，[2] 可能掉落，[3] 扫荡获得，[4] 选择扫荡次数，[5] 免费扫荡次数
	// [6] 未三星通关不能扫荡，[7] 星级条件（序号），[8] 关卡介绍
	public static string[][] StageLbl = new string[][] {
		new string[] {
			"剧情",
			"消耗体力",
			"可能掉落",
			"扫荡获得",
			"选择扫荡次数",
			"免费扫荡次数：{0}",
			"三星通关后才能扫荡",
			"条件{0}",
			"关卡介绍",
		},
	};

	// 体力恢复：[2] 已回满
	public static string[][] StaminaRefresh = new string[][] {
		new string[] {
			"",
			"",
			"已回满",
		},
	};

	// 改装部件类型 [类型 - 1]：1..3 宠物改装位，4..6 战舰改装
	public static string[][] StoreProperty = new string[][] {
		new string[] {
			"一号改装位",
			"二号改装位",
			"三号改装位",
			"高级战舰改装",
			"中级战舰改装",
			"低级战舰改装",
		},
	};

	// [1] 兑换码输入框的提示（与输入内容比较），[2] 合成数量为0
	public static string[][] StoreType = new string[][] {
		new string[] {
			"",
			"请输入兑换码",
			"请选择合成数量",
		},
	};

	// 剧情：[0] 还没有昵称时主角的名字
	public static string[][] Story = new string[][] {
		new string[] {
			"我",
		},
	};

	// 时间后缀：秒前，分钟前，小时前，天前
	public static string[][] TimeVar = new string[][] {
		new string[] {
			"秒前",
			"分钟前",
			"小时前",
			"天前",
		},
	};

	// 战队升级面板的标签（按顺序读）
	public static string[][] UpdateLbl = new string[][] {
		new string[] {
			"战队等级",
			"体力上限",
			"领导力上限",
			"恭喜升级",
		},
	};

	// VIP特权说明（[10] 无限制，也作为次数参数），[14] 达到该等级需要充值的金额
	public static string[][] VipDesc = new string[][] {
		new string[] {
			"竞技场每日可购买次数：{0}",
			"金币每日可兑换次数：{0}",
			"体力每日可购买次数：{0}",
			"精英关卡每日扫荡上限：{0}",
			"精英关卡经验+{0}%",
			"精英关卡金币+{0}%",
			"开启{0}级黑市",
			"可拥有战舰数量：{0}",
			"宠物升级经验+{0}%",
			"",
			"无限制",
			"黑市每日刷新次数：{0}",
			"附赠道具：{0}",
			"每日赠送抽奖券：{0}",
			"累计充值{0}元即可成为该VIP等级",
		},
	};

	// VIP特权图标（图片名）
	public static string[] VipIcon = new string[] {
		"005_vip_heishi",
		"005_vip_chongwujingyan",
		"005_vip_guanqiajingyan",
		"005_vip_guanqiajinbi",
		"005_vip_choujiangquan",
		"005_vip_saodang",
		"005_vip_tili",
		"005_vip_daoju",
		"005_vip_zhanjian",
		"005_vip_heishishuaxin",
		"005_vip_jinbi",
		"005_vip_jingjichang",
	};

	// 战舰：[0] 解锁需要（数量，物品），[1] 远征中不能切换，[3] 另一艘战舰的远征未完成（战舰名）
	// [4] [5] 第二、三艘战舰未开放，[6] 开放等级，[7] 没有可更换的改装部件
	public static string[][] WarShip = new string[][] {
		new string[] {
			"解锁需要消耗{0}个{1}，是否解锁？",
			"远征进行中，不能切换战舰",
			"",
			"{0}的远征还没有完成，请先完成该远征",
			"第二艘战舰尚未开放",
			"第三艘战舰尚未开放",
			"战队等级达到{0}级开启远征",
			"没有可以更换的改装部件",
		},
	};

	// 战舰与排行榜标签：[0] 战舰技能，[1] 已解锁，[2] 未解锁，[3] 复活次数，[4].. 排行榜表头（按顺序读），[7] 玩家，[8] 等级
	public static string[][] WarshipLbl = new string[][] {
		new string[] {
			"战舰技能",
			"已解锁",
			"未解锁",
			"复活次数",
			"排名",
			"玩家名称",
			"战队等级",
			"玩家",
			"等级",
		},
	};

	// 战斗中的环境提示，按 EHintType 的数值读：None, AppearLightning, AppearFog, SummonBomb
	public static string[][] WeatherHint = new string[][] {
		new string[] {
			"",
			"雷电来袭！站在雷云下的宠物会受到伤害",
			"大雾弥漫！宠物的视野受到了影响",
			"敌人召唤了炸弹，小心爆炸！",
		},
	};

	// 宠物列表：[11] 扩充背包（钻石），[12] 技能冷却回合后缀，[13] 领导力超出上限
	public static string[][] ZenlalioTipsVar = new string[][] {
		new string[] {
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"",
			"是否花费{0}钻石扩充背包？",
			"回合",
			"队伍领导力超出上限，无法替换",
		},
	};
}
