using System.Collections.Generic;

// 宠物身上的一个状态：剩下的回合、触发的效果、对宠物的影响（记在这只宠物的 BuffInformation 里）
//   stateResult（state_effect）          BuffController.StateEffect：0到4生效时 BuffInformation.buffEffect[stateResult] 加一，
//                                        消失时减一；隐身记在 BuffInformation.stateInvisible 上
//   duration（state_duration）            剩下的回合，在宠物自己的回合开始时减一，减到0消失；-1 一直在；0 效果触发一次就消失
//   cycle（time_gap）                     触发几次出一次效果（0、1 每次都出）
//   iEvent_trigger（event_trigger）       效果触发的时机，EStateTriggerType 的数值；iEvent_trigger_param 最少的连击数
//   iEvenBuffKind（effect_result）        效果：1 固定血量 2 最大血量的千分比 3 再得一个状态 4 放一个技能 5 属性加成；
//                                        iEvenBuffKindValue（result_param）是数值（正数回血，负数扣血）或ID
//   iDisappear（disappear_type）          不为0时，这个时机（EStateTriggerType 的数值）一到状态就消失
//   actOnAttribute（effect_target）       对哪些属性的宠物有用（1火 2木 4水 8超，可以相加），0 全部
public class MachineBuff {
	public int duration;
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
		if (isEffecting || !actOn(attribute)) {
			return false;
		}
		isEffecting = true;
		int index = buffStruct.stateResult;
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
		if (evenKind == buffStruct.iEvent_trigger && buffStruct.iEvenBuffKind != 0
			&& combo >= buffStruct.iEvent_trigger_param && actOn(attribute)) {
			triggerCount++;
			if (cycle <= 1 || triggerCount % cycle == 0) {
				list.Add(result());
				if (duration == 0) {
					information.onetimeStateID.Add(buffStruct.iID);
					isDelete = true;
				}
			}
		}
		if (evenKind == (int)EStateTriggerType.Normal && duration > 0) {
			duration--;
			if (duration == 0) {
				isDelete = true;
			}
		}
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
