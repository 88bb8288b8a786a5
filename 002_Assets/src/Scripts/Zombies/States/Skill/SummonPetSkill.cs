// 召唤宠物（守护）：在目标格子上召唤技能 effect_param_1 的角色，和放技能的宠物同一方
// 怪物召唤的是怪物表里的怪物，我方宠物召唤的是宠物表里的宠物，等级和放技能的宠物一样
public class SummonPetSkill : Skill {
	private Pet summoned;

	public override void Effect()
	{
		Pet skiller = skillInfo.skiller;
		string id = skillInfo.skillProperty.effect_param_1;
		PetInformation info;
		// PetType 2 marks monsters, which get a monster-table entry; other summoners build a
		// pet-table entry with their own PetType.
		if (skiller.mAttribute.PetType == 2) {
			info = new Converter().getMonsterInfo(id);
		} else {
			info = new PetInformation();
			info.PetType = skiller.mAttribute.PetType;
			info.staticAttribute.petTable = HashCenter.pet(id);
		}
		info.Level = skiller.mAttribute.Level;
		info.isSummoned = true;
		info.SummonedStation = targetGrid.gridNum;
		summoned = GameController.instance.gameManager.CreatePet(info);
		//等新宠物Start之后再入场
		Invoke("admission", 0.1f);
		release();
	}

	void admission()
	{
		if (summoned != null) {
			summoned.changeState(new PetAdmissionState());
		}
	}
}
