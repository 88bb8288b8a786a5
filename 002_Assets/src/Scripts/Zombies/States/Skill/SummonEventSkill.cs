// 召唤事件：在目标格子上放下技能 effect_param_1 的特殊事件（石头、心、炸弹……）
public class SummonEventSkill : Skill {

	public override void Effect()
	{
		SystemStruct.SpecialEvent row = (SystemStruct.SpecialEvent)SystemConfig.SpecialEventTable[skillInfo.skillProperty.effect_param_1];
		EventAttribute attribute = new Converter().convert2EventAttribute(row);
		// effect_param_1 is the SpecialEventTable key. The event is placed on the target cell and
		// admitted immediately, unlike summoned pets.
		attribute.SummonedStation = targetGrid.gridNum;
		AbstractSpecialEvent summoned = GameController.instance.gameManager.SummonEvent(attribute);
		summoned.admission();
		release();
	}
}
