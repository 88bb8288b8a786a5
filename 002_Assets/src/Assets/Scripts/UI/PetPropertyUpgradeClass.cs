/*
 * Shows one material pet and caches its values as a material. SetInfo runs only while IsFreash is
 * true. It reads the pet's system-table row for the type, the main property and the level-scaled
 * experience, then refreshes the icon.
 */
using UnityEngine;

// 宠物升级、强化面板右边的材料宠物图标（UpgradePet）：显示宠物，并给出它作为材料的类型、主属性和经验
public class PetPropertyUpgradeClass : MonoBehaviour
{
	public UIPetIcon Icon;
	public GameObject Number;	//选中后显示的序号，子物体Sprite是序号图

	public PlayerStruct.Pet Pet;
	public bool IsFreash = true;	//换了宠物，要重新显示

	public string Pet_type;		//宠物类型：3加攻击、4加血量的强化材料
	public string Prop_val;		//主属性，和被升级的宠物相同时经验多两成
	public float Exp_val;		//作为材料给的经验（强化材料为加的攻击或血量）

	void Start()
	{
		SetInfo();
	}

	public void SetInfo()
	{
		if (!IsFreash)
		{
			return;
		}
		IsFreash = false;

		SystemStruct.Pet sysPet = (SystemStruct.Pet)SystemConfig.PetTable[Pet.PetID];
		Pet_type = sysPet.pet_type;
		Prop_val = sysPet.main_property;
		// Example: exp_value 1.5 at level 4 gives 6.
		Exp_val = float.Parse(sysPet.exp_value, System.Globalization.CultureInfo.InvariantCulture) * int.Parse(Pet.Level);

		Icon.Pet = Pet;
		Icon.SetPetInfo();
	}
}
