// 天梯排行玩家队伍里的一只宠物：[自增id, 宠物id, 等级, 出手顺序, 是否队长, 战斗力]
public struct LadderTeamPetStruct
{
	public string AutoID;
	public string PetID;
	public string Level;
	public string AtkOrder;
	public string Isleader;
	public string Fight;
	public string Exp;
}
