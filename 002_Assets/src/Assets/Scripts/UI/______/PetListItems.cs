/*
 * Binds a ZenlalioPet to one list row's UIPetIcon and redraws the icon.
 */
using UnityEngine;

public class PetListItems:MonoBehaviour{	
	public UIPetIcon PetIcon;
	
	public GameObject ZZ;
	
	public UISprite ChaiJieNum;

	public GameObject IsHave;

	public int NowInListNum;

	public PlayerStruct.ZenlalioPet ZenlalioPet;
	public bool IsChaijie;
	void Start () {
		IsChaijie=false;
	}

	/// <summary>
	/// Copies the item's PetID, AutoPetID and Level onto the icon's Pet before SetPetInfo redraws;
	/// SortType changes only for a non-zero Index, so the default keeps the icon's current value.
	/// </summary>
	public void Bind(PlayerStruct.ZenlalioPet item,int Index=0){
		ZenlalioPet=item;
		PetIcon.Pet=item.Pet;
		PetIcon.Pet.PetID=item.PetID;
		PetIcon.Pet.AutoPetID=item.AutoPetID;
		PetIcon.Pet.Level=item.Level;
		if(Index!=0){
			PetIcon.SortType=Index;
		}

		PetIcon.SetPetInfo();
	}
}
