// 一次攻击：攻击者、被攻击者，和从攻击者看被攻击者的方向号
public struct AttackStruct {
	public Pet attacker;
	/// <summary>
	/// Both pets must be set, since CreateSword reads their cacheTransform positions.
	/// </summary>
	public Pet beAttacker;
	public int direction;
}
