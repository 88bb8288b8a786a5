// 宠物在一个回合里的状态：none（0）为还没有开始
public enum ERoundState {
	/// <summary>
	/// Members keep declaration order, from none at 0 through roundFinish at 11.
	/// </summary>
	none,
	roundStart,
	moveStart,
	moveEnd,
	prepareAttack,
	attack,
	beAttacked,
	skill,
	idle,
	death,
	win,
	roundFinish
}
