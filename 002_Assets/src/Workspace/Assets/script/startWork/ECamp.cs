// 阵营，和PetInformation.PetType比较：1为己方
public enum ECamp {
	/// <summary>
	/// Only Friend is named; any other PetType value is not Friend.
	/// </summary>
	Friend = 1
}
