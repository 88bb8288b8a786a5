/*
 * Keeps one snapshot of all pets of a PetManager and puts them back later. memo replaces the
 * previous snapshot. restore repositions surviving pets or recreates missing ones, reassigns their
 * attributes and buff icons, then moves the pet manager on to the data recovery phase.
 */
using System.Collections.Generic;
using UnityEngine;

public class Memo :ApplicationBase
{
	private List<Memopet> memoPets = new List<Memopet>();
	
	public Memo ()
	{
	}

	public static Memo instance = new Memo();

	public void memo(PetManager manager,bool doubleClick=false)
	{
		memoPets.Clear ();
		foreach(Pet pet in manager.getAll())
		{
			Memopet memopet = Memopet.pet2memo (pet);
			memoPets.Add(memopet);
		}
	}

	public void restore(PetManager manager)
	{
		Debug.LogError("   -------------------  restore ---------------------  ");

		foreach(Memopet memo in memoPets)
		{
			Pet pet = null;
			// A snapshot whose attribute still points at a pet is matched to that pet and moved
			// back to its saved grid; otherwise a new pet is created.
			if(memo.attribute.pet!=null)
			{
				pet = searchPet(memo);

				pet.cacheTransform.localPosition = ApplicationBase.GetGrid(memo.petGrid).mAttribute.position;
				GameController.instance.gameManager.updatePetGridTable(ApplicationBase.GetGrid(memo.petGrid),pet,EDirection.none);
			}
			else
			{
				pet = revivePet(memo);
			}
			Debug.Log(pet.name);

			pet.mAttribute = memo.attribute;

			pet.restoreBuffShowing(memo.stateIDs);

			pet.visible();
		}
		
		ApplicationBase.GetPetManager().moveToNextProcedure(null);
		ApplicationBase.GetPetManager().moveToNextProcedure(ProcedureDefines.PROCEDURE_dataRecoveryPhase);
	}

	private Pet searchPet(Memopet memo)
	{
		foreach(Pet pet in ApplicationBase.GetPetManager().getAll())
		{
			if(memo.attribute.pet==pet)
			{
				return pet;
			}
		}
		return ApplicationBase.GetGrid(memo.petGrid).pet;
	}

	private Pet revivePet(Memopet memopet)
	{
		return ApplicationBase.GetPetManager().createPet(Memopet.convert2config(memopet));
	}
}
