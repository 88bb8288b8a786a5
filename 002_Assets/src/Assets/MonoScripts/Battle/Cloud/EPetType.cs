// 宠物的阵营，值和PetInformation.PetType一样：1为己方宠物，2为怪物（对手）
public enum EPetType {
	/// <summary>
	/// Values start at 1, so default(EPetType) is 0, which matches neither member.
	/// </summary>
	pet     = 1,
	monster = 2
}
