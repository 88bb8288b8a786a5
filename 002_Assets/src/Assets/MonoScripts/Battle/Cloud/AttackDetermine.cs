/*
 * Rebuilds every pet's attack and cross-attack lists from scratch in three passes over the pet
 * manager's list. The first pass clears the per-pet lists. The second pass records one
 * AttackStruct for each living attacker and each distinct living enemy in the grids that the
 * analysis reports as reachable, and adds it to both pets. The third pass skips bosses on either
 * side and marks a living same-side pet standing one step beyond the target as cross-attacked. The
 * results reflect positions only as they were when this was called.
 */
using System.Collections.Generic;

// 按现在的站位算出谁能打谁：每只宠物攻击方向上的格子里站着对方的宠物，就能打它(AttackStruct)；
// 被打的宠物身后（同一方向再过去一格）站着它的同伴，同伴也挨这一下交叉攻击（伤害减半，boss不算交叉）
public class AttackDetermine
{
	private static DirectionClass DC = new DirectionClass();

	public static void UpdateAttackInfo()
	{
		List<Pet> pets = ApplicationBase.GetPetManager().getAll();
		foreach (Pet pet in pets)
		{
			pet.attackList = new List<AttackStruct>();
			pet.petStructCanAttack = new List<AttackStruct>();
			pet.petsCanAttack = new List<Pet>();
			pet.petsCanCross = new List<Pet>();
			pet.crossAttacker = null;
		}

		foreach (Pet attacker in pets)
		{
			if (attacker.mAttribute.HP <= 0)
				continue;
			foreach (int gridNum in ApplicationBase.analysis.gridsCanAttack(attacker, attacker.grid.gridNum))
			{
				Pet target = ApplicationBase.GetGrid(gridNum).pet;
				if (target == null || target.mAttribute.PetType == attacker.mAttribute.PetType || target.mAttribute.HP <= 0)
					continue;
				// boss占四格
				if (attacker.petsCanAttack.Contains(target))
					continue;
				AttackStruct attack = new AttackStruct();
				attack.attacker = attacker;
				attack.beAttacker = target;
				attack.direction = DC.directionOfTwoPets(attacker, target);
				attacker.petStructCanAttack.Add(attack);
				attacker.petsCanAttack.Add(target);
				target.attackList.Add(attack);
			}
		}

		foreach (Pet attacker in pets)
		{
			if (attacker.isBoss())
				continue;
			foreach (AttackStruct attack in attacker.petStructCanAttack)
			{
				Pet target = attack.beAttacker;
				if (target.isBoss())
					continue;
				// Stepping from the target in the attack direction gives the grid behind it; a
				// null grid means there is no grid there.
				Grid behind = target.grid.searchGrid(DC.directionToGridCoordinate(attack.direction));
				if (behind == null)
					continue;
				Pet friend = behind.pet;
				if (friend == null || friend == target || friend.mAttribute.PetType != target.mAttribute.PetType || friend.mAttribute.HP <= 0)
					continue;
				// A friend takes at most one cross attack, from the first attacker in list order
				// that reaches it. It takes none from an attacker that already hits it directly.
				if (friend.crossAttacker != null || attacker.petsCanAttack.Contains(friend))
					continue;
				friend.crossAttacker = attacker;
				target.petsCanCross.Add(friend);
			}
		}
	}
}
