/*
 * Shows a paged catalogue of pets built from the resource table, 15 icons per page in a 5-by-3
 * grid, with left and right arrows, page tabs and a row of group markers. ReSetThings rebuilds the
 * list and returns to page 0. The arrow and marker handlers move Now_YeShu (page) and Now_YeQian
 * (tab) together, then redraw through SwithYeQian, SwithYeShu, ResetXiaoBiao and ShowPetList. Each
 * marker covers three pages, which is 45 pets. Clicking an icon opens a preview property panel for
 * that pet.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetIconPanelControlls:MonoBehaviour{
	public UIEventListener Btn_Quit;

	public UIEventListener btn_left;

	public UIEventListener btn_right;

	public GameObject PetList;

	public UISprite[] YeqianNum;

	public UIEventListener[] YeCengShu;

	PetIconPanelControlls Instance;

	public UISprite[] Xiaobiao;

	/// <summary>
	/// Filled and sorted by GetAllPet; ShowPetList reads it in slices of 15, so a slot's entry is
	/// page*15 + slot.
	/// </summary>
	List<PlayerStruct.ZenlalioPet> allPetIconList=new List<PlayerStruct.ZenlalioPet>();

	/// <summary>
	/// Highlighted tab, 0 to 2; the arrows keep it equal to the page modulo 3, and marker clicks
	/// reset it to 0.
	/// </summary>
	int Now_YeQian;

	/// <summary>
	/// Current page, 0 to 14.
	/// </summary>
	int Now_YeShu;
	static Dictionary<string,int> mc;
	/// <summary>
	/// The left arrow starts hidden because the panel opens on page 0; each YeCengShu object's name
	/// picks its group in ChangeYeCengNum.
	/// </summary>
	void Start(){
		Instance=this;
		btn_left.gameObject.SetActive(false);
		btn_right.gameObject.SetActive(true);
		Btn_Quit.onClick=Quit;
		btn_left.onClick=ChangeLeft;
		btn_right.onClick=ChangeRight;
		foreach(UIEventListener go in YeCengShu){
			go.onClick=ChangeYeCengNum;
		}
	}


	public void ReSetThings(){
		GetAllPet();
		btn_left.gameObject.SetActive(false);
		btn_right.gameObject.SetActive(true);
		Now_YeQian=0;
		Now_YeShu=0;
		SwithYeQian();
		SwithYeShu();
		ShowPetList();
		// ResetXiaoBiao overwrites the highlight that SwithYeShu just set, so marker 0 is
		// highlighted again on the next line.
		ResetXiaoBiao();
		Xiaobiao[0].spriteName="004_anniu19";
	}

	void GetAllPet(){
		allPetIconList.Clear ();
		foreach(SystemStruct.ResourceType mode in (SystemConfig.ResTable.Values)){
			// Only resources of Type "1" with a positive Desc become pets; a Desc that is not an
			// integer makes int.Parse throw.
			if(mode.Type=="1"&&int.Parse(mode.Desc)>0){
				PlayerStruct.Pet _Pet=new PlayerStruct.Pet();
				_Pet.AutoPetID=mode.Desc;
				_Pet.PetID=mode.ResID;
				_Pet.Level="1";
				_Pet.Exp="0";
				PlayerStruct.ZenlalioPet CurrentZenlalio=GlobalPetsController.GetCurrentPetDetail(_Pet);
				allPetIconList.Add(CurrentZenlalio);
			}
		}

		GlobalPetsController.sortCurrentPetList(7,allPetIconList);
	}

	void Quit(GameObject go){
		NGUITools.SetActive(gameObject,false);
	}

	void SwithYeQian(){
		foreach(UISprite go in YeqianNum){
			go.spriteName="004_yeqian05";
		}
		YeqianNum[Now_YeQian].spriteName="004_yeqian01";
	}

	void ResetXiaoBiao(){
		for(int i=0;i<Xiaobiao.Length;i++){
			Xiaobiao[i].spriteName="004_anniu22";
			if(i==0){

				Xiaobiao[0].spriteName="004_anniu20";
			}else if(i==Xiaobiao.Length-1){
				Xiaobiao[Xiaobiao.Length-1].spriteName="004_anniu25";
			}else if(((i*45)+1>allPetIconList.Count))
			{
				if(i!=Xiaobiao.Length-1){
					Xiaobiao[i].spriteName="004_anniu24";
				}

			}
		}
	}

	void SwithYeShu(){
		// Three pages per marker, so pages 6 to 8 map to marker 2; markers 0 and 4 use a different
		// highlight sprite from the middle ones.
		int _Now_YeShu=Now_YeShu/3;
		if(_Now_YeShu==0||_Now_YeShu==4){
			Xiaobiao[_Now_YeShu].spriteName="004_anniu19";
		}else{
			Xiaobiao[_Now_YeShu].spriteName="004_anniu21";
		}
	}
	void ChangeYeCengNum(GameObject go){
		ResetXiaoBiao();
		Now_YeQian=0;
		NGUITools.SetActive(btn_right.gameObject,true);
		// The listener's name selects the first page of a group (group*3), matching the tab reset
		// to 0.
		switch(go.name){
			case "0":
				Now_YeShu=0;
				NGUITools.SetActive(btn_left.gameObject,false);
				break;
			case "1":
				Now_YeShu=3;
				NGUITools.SetActive(btn_left.gameObject,true);
				break;
			case "2":
				Now_YeShu=6;
				NGUITools.SetActive(btn_left.gameObject,true);
				break;
			case "3":
				Now_YeShu=9;
				NGUITools.SetActive(btn_left.gameObject,true);
				break;
			case "4":
				Now_YeShu=12;
				NGUITools.SetActive(btn_left.gameObject,true);
				break;
		}
		SwithYeQian();
		SwithYeShu();
		ShowPetList();
	}

	void ChangeLeft(GameObject go){
		Now_YeQian--;
		Now_YeShu--;
		NGUITools.SetActive(btn_right.gameObject,true);
		if(Now_YeQian<0){
			Now_YeQian=2;
		}
		SwithYeQian();
		if(Now_YeShu<=0){
			NGUITools.SetActive(btn_left.gameObject,false);
		}
		// True only when stepping back across a group boundary, for example from page 3 to page 2,
		// so the markers are redrawn.
		if((Now_YeShu+1)%3==0){
			ResetXiaoBiao();
			SwithYeShu();
		}
		ShowPetList();
	}

	void ChangeRight(GameObject go){
		Now_YeQian++;
		Now_YeShu++;
		NGUITools.SetActive(btn_left.gameObject,true);

		if(Now_YeQian>2){
			Now_YeQian=0;
		}
		SwithYeQian();
		// Page 14 is the last page the arrows can reach.
		if(Now_YeShu>=14){
			NGUITools.SetActive(btn_right.gameObject,false);
		}
		// Markers are redrawn only on entering a new group, for example from page 2 to page 3.
		if(Now_YeShu%3==0){
			ResetXiaoBiao();
			SwithYeShu();
		}
		ShowPetList();
	}

	void ShowPetList(){
		// Destroy is deferred to the end of the frame, so childCount does not change while this
		// loop runs.
		for(int i=0;i<PetList.transform.childCount;i++){
			GameObject ChildObj=PetList.transform.GetChild(i).gameObject;
			Destroy(ChildObj);
		}
		// Full pages show 15 icons, page Count/15 shows the remainder, and later pages show none;
		// with 37 pets the pages show 15, 15, 7, then 0 from page 3.
		int CurrentYeShu=allPetIconList.Count/15;
		int CurrentYeShuFlag=allPetIconList.Count%15;
		int ReFlag=15;
		if(Now_YeShu==CurrentYeShu){
			ReFlag=CurrentYeShuFlag;
		}else if(Now_YeShu>CurrentYeShu){
			ReFlag=0;
		}
		for(int i=0;i<ReFlag;i++){
			PlayerStruct.ZenlalioPet CurrentPet=allPetIconList[(Now_YeShu*15)+i];
			GameObject go=NGUITools.AddChild(PetList,NetworkResources.GetInstance().UIBundle.Load("PetIconOnly") as GameObject);
			// Five columns 160 apart and rows 170 apart; slot 7 lands at (60, -15).
			go.transform.localPosition=new Vector3(-260+((i%5)*160),155+(-170*(i/5)),0);
			UIPetIconOnly iconOnlyPanelContrller=go.GetComponent<UIPetIconOnly>();
			go.GetComponent<UIPetIconOnly>().PetNums.text="No . "+((Now_YeShu*15)+i+1);
			// Only the PetID comes from the list entry; AutoPetID, Level and Exp are fixed values.
			PlayerStruct.Pet _pet=new PlayerStruct.Pet();
			_pet.AutoPetID="0";
			_pet.PetID=CurrentPet.PetID;
			_pet.Level="1";
			_pet.Exp="0";
			iconOnlyPanelContrller.PetIcon.Pet=_pet;
			iconOnlyPanelContrller.PetIcon.SetPetInfo();
			// IsEverHavePets is switched on for any ID that is not in PlayerConfig.PetCountList.
			if(!PlayerConfig.PetCountList.Contains(iconOnlyPanelContrller.PetIcon.Pet.PetID)){
				iconOnlyPanelContrller.IsEverHavePets.gameObject.SetActive(true);
			}
			// The inner icon's collider is turned off, which leaves clicks to the item's own
			// UIEventListener.
			iconOnlyPanelContrller.PetIcon.collider.enabled=false;
			go.GetComponent<UIEventListener>().onClick=showCurrentPetsDetail;
		}

	}

	void showCurrentPetsDetail(GameObject go){
		// Skipped while two or more touches are active.
		if(Input.touchCount<2)
		{
			string currentPetID=go.GetComponent<UIPetIconOnly>().PetIcon.Pet.PetID;
			// The panel is parented to the object tagged UIParent and is given only the pet ID and
			// the preview flag.
			GameObject petDetailPropertyPanelObj=NGUITools.AddChild(GameObject.FindWithTag("UIParent"),NetworkResources.GetInstance().UIBundle.Load("PetPropertyPanel") as GameObject);

			petDetailPropertyPanelObj.GetComponent<PetPropertyController>().PetID=currentPetID;
			petDetailPropertyPanelObj.GetComponent<PetPropertyController>().IsPreview=true;
		}
	}


}
