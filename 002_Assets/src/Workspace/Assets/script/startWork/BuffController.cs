// 状态的效果
public class BuffController {
	// 状态表的state_effect。0到4也是BuffInformation.buffEffect的下标（那种效果的状态有几个），
	// 隐身记在BuffInformation.stateInvisible上
	public enum StateEffect {
		Normal    = 0,
		Palsy     = 1,	// 麻痹：不能攻击
		Hold      = 2,	// 定身：不能移动
		Closure   = 3,	// 封印：不能放技能
		Immunity  = 4,	// 免疫负面状态
		Invisible = 5	// 隐身
	}
}
