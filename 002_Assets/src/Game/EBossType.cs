// 值和PetInformation.BossType一样：1为占一格的普通怪，2为占四格的boss
public enum EBossType {
	/// <summary>
	/// No member is 0, so a default EBossType matches neither kind.
	/// </summary>
	normal = 1,
	boss   = 2
}
