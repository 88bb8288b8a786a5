/*
 * Fills one store grid cell from a two-element descriptor (type code, item ID): it sets the icon
 * and owned amount through GlobalPetsController lookups, or reads the tables directly for other
 * types. It also sets a frame by star for type "10" and a badge by resource type.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
/// <summary>
/// 商店详情控制
/// </summary>
public class StoreDetails : MonoBehaviour {
	public UISprite Icon;
	public UILabel Amount;
	public ChangeLanguageTypeSp01 ItemType;
	public int itemType;
	public string[] Array;
	/// <summary>
	/// 背景
	/// </summary>
	public UISprite BG;
	// Use this for initialization
	void Start () {
	
	}
	/// <summary>
	/// Array keeps the descriptor so other code can pass it on when the cell is selected.
	/// </summary>
	public void Bind(string[] array){
		Array=array;
		if(array[0] == "2" || array[0]=="6" || array[0] =="9"){
			PlayerStruct.ZenlalioItem currentDemo=new PlayerStruct.ZenlalioItem();
			currentDemo=GlobalPetsController.GetCurrentItemDetail(array[1]);
			Icon.spriteName=currentDemo.Icon;
			Amount.text=currentDemo.Amount;
			itemType=int.Parse(array[0]);
		}else if(array[0] == "3"){
			
			PlayerStruct.ZenlalioRefitParts currentDemo=new PlayerStruct.ZenlalioRefitParts();
			currentDemo=GlobalPetsController.GetCurrentReftPartDetail(array[1]);
			Icon.spriteName=currentDemo.Icon;
			Amount.text=currentDemo.Amount;
			itemType=int.Parse(array[0]);
		}else{
			SystemStruct.ResourceType currentResType=(SystemStruct.ResourceType)SystemConfig.ResTable[array[1]];
			PlayerStruct.Item currentDemo=(PlayerStruct.Item)PlayerConfig.UserItemList[array[1]];
			
			Icon.spriteName=currentResType.Icon;
			Amount.text=currentDemo.Amount;
			itemType=int.Parse(array[0]);
			if(array[0]=="10"){
				BG.spriteName="013_kuang"+currentResType.Star;
			}
		}
		// Type-"9" icons whose sprite names are not all digits are resized to 76x76.
		Regex reg = new Regex("^[0-9]*$"); 
		if(array[0] == "9" && !reg.IsMatch(Icon.spriteName)){
				Icon.width=76;
				Icon.height=76;
		}
		// The badge follows the resource's own type in ResTable: "3" and "9" each show a badge
		// sprite, and every other type hides it.
		if(((SystemStruct.ResourceType)SystemConfig.ResTable[array[1]]).Type == "3"){
			ItemType.UispName="004_gaizhuang15";
			NGUITools.SetActive(ItemType.gameObject,true);
		}else if(((SystemStruct.ResourceType)SystemConfig.ResTable[array[1]]).Type == "9"){
			ItemType.UispName="004_suipianlei";
			NGUITools.SetActive(ItemType.gameObject,true);
		}else{
			NGUITools.SetActive(ItemType.gameObject,false);
		}
	}
	
}
