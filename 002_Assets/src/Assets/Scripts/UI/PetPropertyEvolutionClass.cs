/*
 * At Start, looks ItemID up in ResTable to fill the name and icon, then shifts the row right by
 * Xgap once. ItemID must be set before Start.
 */
using UnityEngine;

// 进化材料的一行（EvolutionItem、EvolutionShowItem）：材料的图标、名字，和拥有数/需要数
public class PetPropertyEvolutionClass : MonoBehaviour
{
	public UISprite Icon;
	public UILabel Name;
	public UILabel Num;

	public string ItemID;	//材料的道具id或宠物id
	public int Xgap;		//在列表里的横向偏移（进化展示面板的列表用-103）

	void Start()
	{
		SetIcon();
	}

	void SetIcon()
	{
		SystemStruct.ResourceType mres = (SystemStruct.ResourceType)SystemConfig.ResTable[ItemID];
		Name.text = mres.Name;
		Icon.spriteName = mres.Icon;
		transform.localPosition += new Vector3(Xgap, 0, 0);
	}
}
