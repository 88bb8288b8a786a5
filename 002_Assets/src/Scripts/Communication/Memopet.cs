/*
 * Snapshot record of one pet, built by pet2memo: grid number, numeric pet ID, HP, skill cooldown,
 * displayed state IDs and the attribute object.
 */
using System.Collections.Generic;

public class Memopet
{
	public int petID;

	public int petGrid;

	public int HP;

	public int SkillCD;

	public PetAttribute attribute;

    public List<int> stateIDs;
	
	public Memopet()
	{
	}

	/// <summary>
	/// petID comes from int.Parse of pet_id, so a non-numeric ID throws FormatException.
	/// </summary>
	public static Memopet pet2memo(Pet pet)
	{
		return new Memopet()
		{
			petGrid=pet.grid.gridNum,
            attribute = pet.mAttribute,
            HP = pet.mAttribute.HP, 
            SkillCD = pet.mAttribute.SkillCD, 
            petID=int.Parse(pet.mAttribute.staticAttribute.pet_id),
            stateIDs = pet.StatesShowing
		};
	}
	
	public static Pet memo2pet(Memopet memo)
	{
		return null;
	}

	public static PetInformation convert2config(Memopet memo)
	{
		PetInformation info = new PetInformation();

		return info;
	}
}
