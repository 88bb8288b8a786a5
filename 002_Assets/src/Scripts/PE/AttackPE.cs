/*
 * Plays a pet's normal attack effect unless the pet is invisible or has no attackPE.
 */
using UnityEngine;

public class AttackPE : PE
{
	public AttackPE ()
	{
	}

	public override void show (Pet pet)
	{
		base.show (pet);

        if (pet.mAttribute.isStateInvisible)
            return;

		if(pet.attackPE==null)
		{
			return;
		}
		
		// Each effect is hidden, then shown again: after 0.2 s for LGun, after 0.1 s for Pao, and
		// at once, together with the right-hand effect, for other non-LSword pets. When a
		// right-hand effect exists, both are hidden 1 s later.
		if(pet.isLGun())
		{
			sim.disable(pet.attackPE);
			sim.safeGetCompontent<BoxingPEMono>(pet.attackPE).enable(0.2f);
		}
		else if(pet.isPao())
		{
			sim.disable(pet.attackPE);
			sim.safeGetCompontent<BoxingPEMono>(pet.attackPE).enable(0.1f);
		}
		else if(!pet.isLSword())
		{
			sim.disable(pet.attackPE);
			sim.enable(pet.attackPE);

			sim.disable(pet.attackRightPE);
			sim.enable(pet.attackRightPE);
		}

		if(pet.attackRightPE!=null)
		{
			sim.safeGetCompontent<BoxingPEMono>(pet.attackPE).disable(1.0f);
			sim.safeGetCompontent<BoxingPEMono>(pet.attackRightPE).disable(1.0f);
		}
	}
}
