// 状态（buff）触发的时机，按战斗的先后：回合开始、移动、攻击、被攻击、死亡
public enum EStateTriggerType {
	/// <summary>
	/// Values are implicit, counting from 0 in this order, so reordering the members changes their
	/// numbers.
	/// </summary>
	Normal,
	Move,
	Attack,
	BeAtttack,
	Death
}
