/*
 * Fills one refit-part row from config tables keyed by ItemID. ItemID and HasRefit must be set
 * before Start calls SetIcon.
 */
using UnityEngine;

public class PetPropertyRefitPartClass : MonoBehaviour {

	public UILabel Name;
	public UILabel Prop;
	public GameObject SelectBtn;
	public UISprite Icon;
	public GameObject Allready;
	public GameObject Arrow;
	
	public bool HasRefit;

	public string ItemID;//自己的ItemID

	void Start () {
		
		
		SetIcon();
	}

	void SetIcon()
	{
		SystemStruct.ResourceType mres = (SystemStruct.ResourceType)SystemConfig.ResTable[ItemID];
		SystemStruct.RefitParts mRefit = (SystemStruct.RefitParts)SystemConfig.RefitPartsTable[ItemID];

		Name.text = mres.Name;
		Icon.spriteName = mres.Icon;
		if(HasRefit)
		{
			NGUITools.SetActive(Allready,true);
			NGUITools.SetActive(Arrow,true);	
			NGUITools.SetActive(SelectBtn,false);
		}
		
		// A positive additional_property_id gives an added-property description; zero or less
		// falls back to the state name for state_id.
		if(int.Parse(mRefit.additional_property_id) > 0)
		{
			Prop.text = GlobalPetsController.GetAddPropertyDes(mRefit.additional_property_id);
		}
		else
		{
            Prop.text = ((SystemStruct.StateProperty)SystemConfig.StateTable[mRefit.state_id]).state_name;
		}

	}


}
