// 按ID从SystemConfig的表里取配置
public class HashCenter {

	public static SystemStruct.Pet pet(string petID)
	{
		// Expects petID to be present in PetTable; the lookup is not checked first.
		return (SystemStruct.Pet)SystemConfig.PetTable[petID];
	}

	public static SystemStruct.Monster monster(string monsterID)
	{
		// Reads SystemConfig.Monster, keyed by monster id; the lookup is not checked first.
		return (SystemStruct.Monster)SystemConfig.Monster[monsterID];
	}

	public static SystemStruct.SkillProperty skill(string skillID)
	{
		// Used by the monster AI only after SkillTable.ContainsKey, but here the lookup is not
		// checked.
		return (SystemStruct.SkillProperty)SystemConfig.SkillTable[skillID];
	}

	public static SystemStruct.StateProperty state(string stateID)
	{
		return (SystemStruct.StateProperty)SystemConfig.StateTable[stateID];
	}

	public static SystemStruct.ResourceType resource(string resID)
	{
		return (SystemStruct.ResourceType)SystemConfig.ResTable[resID];
	}

	public static SystemStruct.RefitParts refitPart(string partID)
	{
		// Expects partID to be present in RefitPartsTable; the lookup is not checked first.
		return (SystemStruct.RefitParts)SystemConfig.RefitPartsTable[partID];
	}

	public static SystemStruct.PropertyAddition additionalProperty(string additionID)
	{
		return (SystemStruct.PropertyAddition)SystemConfig.AdditionalPropertyTable[additionID];
	}
}
