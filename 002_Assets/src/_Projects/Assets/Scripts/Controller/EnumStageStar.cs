// 关卡的星级结果（玩家关卡记录的stage_star）：三个星级条件各占一位，
// 1、2、4得一颗星，3、5、6得两颗星，7得三颗星
public enum EnumStageStar {
	/// <summary>
	/// Later members count up from lose = 1, so allwin is 7.
	/// </summary>
	lose = 1,
	win,
	countwin,
	win2,
	countwin2,
	countwin3,
	allwin
}
