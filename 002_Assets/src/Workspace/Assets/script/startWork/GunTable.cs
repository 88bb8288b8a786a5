// 宠物用的武器，从模型名的最后一段读出（YZ_ZD_001_GJ）：
// GJ光剑 STD实体刀 GSQ光束枪 GSJJQ光束狙击枪 SD实弹枪 GSP光束炮 QT拳套
public class GunTable {
	/// <summary>
	/// Takes the text after the last underscore, so YZ_ZD_001_GJ gives GJ. A name with no
	/// underscore comes back whole.
	/// </summary>
	private static string weapon(string modelName) {
		string[] parts = modelName.Split('_');
		return parts[parts.Length - 1];
	}

	// 光剑
	public static bool isUsingLSword(string modelName) {
		return weapon(modelName) == "GJ";
	}

	// 实体刀
	public static bool isUsingESword(string modelName) {
		return weapon(modelName) == "STD";
	}

	// 光束枪
	public static bool isUsingLGun(string modelName) {
		string w = weapon(modelName);
		// Both codes count here, so isUsingGun is true for either.
		return w == "GSQ" || w == "GSJJQ";
	}

	// 实弹枪
	public static bool isUsingEGun(string modelName) {
		return weapon(modelName) == "SD";
	}

	// 枪：站在原地往后退一点开枪
	public static bool isUsingGun(string modelName) {
		// Swords, cannons and fist weapons return false here.
		return isUsingLGun(modelName) || isUsingEGun(modelName);
	}

	/// <summary>
	/// The model name comes from PetStaticAttribute.pet_model, so monsters use their monster_model.
	/// </summary>
	public static bool isUsingGun(Pet pet) {
		return isUsingGun(pet.mAttribute.staticAttribute.pet_model);
	}

	// 炮
	public static bool isUsingPao(string modelName) {
		return weapon(modelName) == "GSP";
	}

	// 拳套
	public static bool isUsingQT(string modelName) {
		return weapon(modelName) == "QT";
	}
}
