/*
 * Fills one refit-part row with its name, its amount as "x" plus the count, its icon sprite and
 * one property text, and keeps the part for later use.
 */
using UnityEngine;

public class UIModuleDetail:MonoBehaviour{
	public UILabel Name;

	public UILabel PropertyIndex;

	public UILabel PropertyValue;

	public UISprite Icon;

	public UISprite Frame;

	public PlayerStruct.ZenlalioRefitParts CurrentRefitDetail; 

	public UIEventListener go;

	public UILabel PetAmount;


	public void SetCurrentModuleDetail(PlayerStruct.ZenlalioRefitParts currentRefit){
		CurrentRefitDetail=currentRefit;
		Name.text=CurrentRefitDetail.Name;
		PropertyIndex.gameObject.SetActive(false);
		PetAmount.text="x"+CurrentRefitDetail.Amount;
		// An additional property takes precedence over StationID; when both are "0", PropertyValue
		// keeps its previous text.
		if(CurrentRefitDetail.additional_property_id!="0"){
			PropertyValue.text=GlobalPetsController.GetAddPropertyDes(CurrentRefitDetail.additional_property_id);
		}else if(CurrentRefitDetail.StationID!="0"){
			SystemStruct.StateProperty currentState=(SystemStruct.StateProperty)SystemConfig.StateTable[CurrentRefitDetail.StationID];
			PropertyValue.text=currentState.state_name;
		}
		Icon.spriteName=CurrentRefitDetail.Icon;
	}
}
