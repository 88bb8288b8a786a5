// 和PetInformation.PetType比较：召唤出来的地精，不是宠物（1）也不是怪物（2）
public enum ECharacterType {
	/// <summary>
	/// This is the only member, so values 1 and 2 have no names here.
	/// </summary>
	summonGnome = 3
}
