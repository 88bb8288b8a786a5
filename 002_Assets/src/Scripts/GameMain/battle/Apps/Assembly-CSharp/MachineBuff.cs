/*
 * Tracks one state on one pet and mirrors it into that pet's shared BuffInformation. canEffect
 * applies the state's counters and movement fields once, and DeleteEffect undoes them. RoundADD
 * runs at each trigger moment: it adds BuffResult entries to the caller's list and decides whether
 * the state should be removed. setBuffInformation must run before canEffect, which writes into
 * that object. isEffecting keeps apply and undo paired.
 */
using System.Collections.Generic;

// 宠物身上的一个状态：剩下的回合、触发的效果、对宠物的影响（记在这只宠物的 BuffInformation 里）。状态表的一行
// （InitSystemData.JsonDataParseState 的24列）由 BuffFunction.convert2Buff 转成 StructBuff；各列的意思按读它们的代码定下：
//   stateResult（state_effect）       BuffController.StateEffect：0 没有；1到4生效时 BuffInformation.buffEffect[stateResult]
//                                     加一、消失时减一（4 免疫：BuffState 不再加负面状态，清掉身上的）；5 隐身记在 stateInvisible 上
//   StateType（state_type）            1 正面 2 负面（免疫挡住的是负面的）
//   iGroup、iLevel（state_group、state_priority）  同组里优先级不低的新状态顶掉旧的（BuffState.canReplace），0 不分组
//   duration（state_duration）         剩下的回合，在宠物自己一方的回合开始时减一，减到0消失；-1 一直在；0 效果触发一次就消失；
//                                      在对方的回合里加上的多一回合（StaticClass.AddBuff）
//   cycle（time_gap）                  触发几次出一次效果（0、1 每次都出）
//   iEvent_trigger（event_trigger）    效果触发的时机，EStateTriggerType 的数值（0 自己一方的回合开始 1 移动 2 攻击 3 被攻击
//                                      4 死亡）；iEvent_trigger_param 最少的连击数
//   iEvenBuffKind（effect_result）     效果（BaseBuff）：0 没有；1 固定血量 2 最大血量的千分比 3 再得一个状态 4 放一个技能
//                                      （NumericalAnalysis.canBuffTriggerSkill）5 属性加成；iEvenBuffKindValue（result_param）
//                                      是血量（正数回血，负数扣血）或状态、技能的ID
//   iDisappear（disappear_type）       不为0时，这个时机（EStateTriggerType 的数值）一到状态就消失
//   actOnAttribute（effect_target）    对哪些主属性的宠物有用（1火 2木 4水 8超，可以相加），0 全部；队长技能只加给主属性在里面
//                                      的宠物（PetManager.addLeaderSkill，0 谁都不加）
//   stateMoveDirection、stateSpeedMoveDirection（no_harm_property、not_harm_rate）  在身上时换成的移动方向（AbstractPet，-1 不能动）
//   iMoveMode（change_move_type）      不为0时重看会不会飞；additionalPropertyId（additional_property_id）在身上时的属性加成
// 队长技能是一直在的光环：state_effect 0、effect_result 0、state_duration -1，加成在 additional_property_id
public class MachineBuff {
	/// <summary>
	/// Remaining rounds; -1 never reaches zero because RoundADD only counts down positive values.
	/// </summary>
	public int duration;
	/// <summary>
	/// Trigger interval: with cycle 3, the 3rd, 6th and 9th triggers emit a result; 0 or 1 emits on
	/// every trigger.
	/// </summary>
	public int cycle;
	public StructBuff buffStruct;

	private const int invisible = (int)BuffController.StateEffect.Invisible;
	private const int immunity = (int)BuffController.StateEffect.Immunity;

	private BuffInformation information;
	private bool isEffecting;
	private int triggerCount;

	public void setBuffInformation(BuffInformation bi)
	{
		information = bi;
	}

	// 状态加到宠物身上后生效；是免疫负面状态的话返回true，身上已有的负面状态清掉
	public bool canEffect(int[] attribute)
	{
		// A second call, or a pet whose attributes don't match, changes nothing and reports no
		// immunity.
		if (isEffecting || !actOn(attribute)) {
			return false;
		}
		isEffecting = true;
		int index = buffStruct.stateResult;
		// Codes beyond the counter array are not counted, so only codes within range are
		// incremented here and decremented in DeleteEffect.
		if (index < information.buffEffect.Length) {
			information.buffEffect[index]++;
		}
		if (buffStruct.stateResult == invisible) {
			information.stateInvisible = 1;
		}
		if (buffStruct.iMoveMode != 0) {
			information.moveState = buffStruct.iMoveMode;
		}
		if (buffStruct.stateMoveDirection != 0) {
			information.stateMoveDirection = buffStruct.stateMoveDirection;
		}
		if (buffStruct.stateSpeedMoveDirection != 0) {
			information.stateSpeedMoveDirection = buffStruct.stateSpeedMoveDirection;
		}
		if (buffStruct.additionalPropertyId != 0) {
			information.additionalPropertyIds.Add(buffStruct.additionalPropertyId);
		}
		return buffStruct.stateResult == immunity;
	}

	// 一个时机到了：该出效果就加进list；返回true时状态消失
	public bool RoundADD(List<BuffResult> list, int evenKind, int combo, int[] attribute)
	{
		bool isDelete = false;
		// A trigger counts only when the moment matches, an effect kind is set, the combo reaches
		// the threshold and the attributes match.
		if (evenKind == buffStruct.iEvent_trigger && buffStruct.iEvenBuffKind != 0
			&& combo >= buffStruct.iEvent_trigger_param && actOn(attribute)) {
			triggerCount++;
			if (cycle <= 1 || triggerCount % cycle == 0) {
				list.Add(result());
				// Duration 0 marks a one-shot state: its ID goes into onetimeStateID and it is
				// removed after its first emitted result.
				if (duration == 0) {
					information.onetimeStateID.Add(buffStruct.iID);
					isDelete = true;
				}
			}
		}
		// Countdown happens only on the Normal moment and only for positive durations; 2 becomes
		// 1, then 0, and the state is removed.
		if (evenKind == (int)EStateTriggerType.Normal && duration > 0) {
			duration--;
			if (duration == 0) {
				isDelete = true;
			}
		}
		// A nonzero disappear moment removes the state when it occurs, even if this same call just
		// emitted a result.
		if (buffStruct.iDisappear != 0 && evenKind == buffStruct.iDisappear) {
			isDelete = true;
		}
		return isDelete;
	}

	// 状态消失：撤掉对宠物的影响
	public void DeleteEffect()
	{
		if (!isEffecting) {
			return;
		}
		isEffecting = false;
		int index = buffStruct.stateResult;
		if (index < information.buffEffect.Length) {
			information.buffEffect[index]--;
		}
		if (buffStruct.stateResult == invisible) {
			information.stateInvisible = 0;
		}
		// These fields are reset to 0, not to an earlier value, whichever state set them.
		if (buffStruct.iMoveMode != 0) {
			information.moveState = 0;
		}
		if (buffStruct.stateMoveDirection != 0) {
			information.stateMoveDirection = 0;
		}
		if (buffStruct.stateSpeedMoveDirection != 0) {
			information.stateSpeedMoveDirection = 0;
		}
		if (buffStruct.additionalPropertyId != 0) {
			information.additionalPropertyIds.Remove(buffStruct.additionalPropertyId);
		}
	}

	private bool actOn(int[] attribute)
	{
		if (buffStruct.actOnAttribute == 0) {
			return true;
		}
		foreach (int property in attribute) {
			// Attributes are bit flags: with actOnAttribute 3, an attribute of 2 matches (2 & 3 =
			// 2) and 4 does not.
			if ((property & buffStruct.actOnAttribute) > 0) {
				return true;
			}
		}
		return false;
	}

	private BuffResult result()
	{
		BuffResult result = new BuffResult();
		result.id = buffStruct.iID;
		result.value = buffStruct.iEvenBuffKindValue;
		// Kinds 1 to 4 map directly; any other kind becomes addition. RoundADD never calls this
		// with kind 0.
		switch (buffStruct.iEvenBuffKind) {
		case 1:
			result.type = EBuffResult.hp;
			break;
		case 2:
			result.type = EBuffResult.hp_p;
			break;
		case 3:
			result.type = EBuffResult.state;
			break;
		case 4:
			result.type = EBuffResult.skill;
			break;
		default:
			result.type = EBuffResult.addition;
			break;
		}
		return result;
	}
}
