/*
 * Switches a storage screen between team, pet list and store house panels through a row of tab
 * buttons, with an icon panel that opens over them. Start publishes the component through the
 * static Instance and shows only the team panel. It then either wires the tabs and back button or,
 * when NewbieController.Instance exists, calls its Callback instead. Each tab click redraws every
 * tab as unselected, switches panels by the clicked object's name, then redraws the tab at PalNum
 * as selected.
 */
using UnityEngine;

public class WargnerLibraryPanelControlls : MonoBehaviour {

	public static WargnerLibraryPanelControlls Instance = null;

	public UIEventListener[] btn_biaoqian;
	public UIEventListener Btn_back;
	public GameObject titleName;
	public GameObject[] biaoqian_Name;
	public UISprite[] biaoqian_BG;

	public GameObject PetIconPal;
	public GameObject TeamPetPal;
	public GameObject PetListPal;
	public GameObject StroeHousePal;
	private int PalNum;

	void Start () {
		Instance = this;
		NGUITools.SetActive (TeamPetPal, true);
		NGUITools.SetActive (PetIconPal, false);
		NGUITools.SetActive (PetListPal, false);
		NGUITools.SetActive (StroeHousePal, false);
		// With a NewbieController present, this Start sets no handlers on the tabs or the back
		// button.
		if (NewbieController.Instance == null) {
			foreach(UIEventListener ev in btn_biaoqian){
				ev.onClick = ChangeBiaoQian;
			}
			Btn_back.onClick = BackToMainControlls; 
		} else {
			NewbieController.Instance.Callback();
		}
	}

	public void BackToMainControlls(GameObject go){
		MainSceneContoller.Instance.ChangeModel ();
		MainSceneContoller.Instance.MainReturn ();
	}

	public void ChangeBiaoQian(GameObject go){
		Btn_back.onClick = BackToMainControlls;
		for (int i = 0; i < biaoqian_BG.Length; i++) {
			biaoqian_BG[i].spriteName = "004_anniu2";
			biaoqian_BG[i].MakePixelPerfect();
		}
		for (int m = 0; m < biaoqian_Name.Length; m++) {
			// Unselected name sprites use index m+5 and selected ones use PalNum+1, so tab 1 gets
			// 004_wenzi6 here and 004_wenzi2 once selected.
			biaoqian_Name[m].transform.GetChild(0).GetComponent<UISprite>().spriteName = "004_wenzi"+(m+5).ToString();
			biaoqian_Name[m].transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
		}

		// A name not listed here changes no panel and leaves PalNum as it was, but the tab and
		// title redraw below still runs.
		switch(go.name){
		case "depot_btn":
			PalNum = 2;
			NGUITools.SetActive(TeamPetPal,false);
			NGUITools.SetActive(PetListPal,false);
			NGUITools.SetActive(StroeHousePal,true);
			StroeHousePal.GetComponent<StoreHousePanelControlls>().DataInitialFunction();
			titleName.transform.GetChild(0).GetComponent<UISprite>().spriteName = "004_wenzi27";
			break;
		// icon_btn leaves PalNum and the title unchanged, so the previously selected tab, or tab 0
		// at first, is redrawn as selected.
		case "icon_btn":
			NGUITools.SetActive(PetIconPal,true);
			PetIconPal.GetComponent<PetIconPanelControlls>().ReSetThings();
			PetListPal.GetComponent<UIPetListPanelControlls>().Reset();
			StroeHousePal.GetComponent<StoreHousePanelControlls>().DataInitialFunction();
			TeamPetPal.transform.parent.GetComponent<UIPetTeamControlls>().Reset();
			break;
		case "pet_btn":
			PalNum = 1;
			titleName.transform.GetChild(0).GetComponent<UISprite>().spriteName = "004_wenzi24";
			NGUITools.SetActive(TeamPetPal,false);
			NGUITools.SetActive(PetListPal,true);
			PetListPal.GetComponent<UIPetListPanelControlls>().Reset();
			if(NewbieController.Instance!=null){
				// Removes the NewbieClick(Clone) child of the UIParent-tagged object before
				// advancing NewbieController through Callback.
				Destroy(UnityEngine.GameObject.FindWithTag("UIParent").transform.FindChild("NewbieClick(Clone)").gameObject);
				NewbieController.Instance.Callback();
			}
			NGUITools.SetActive(StroeHousePal,false);
			break;
		case "team_btn":
			PalNum = 0;
			titleName.transform.GetChild(0).GetComponent<UISprite>().spriteName = "004_wenzi23";
			NGUITools.SetActive(TeamPetPal,true);
			TeamPetPal.transform.parent.GetComponent<UIPetTeamControlls>().Reset();
			if(NewbieController.Instance!=null){
				Destroy(UnityEngine.GameObject.FindWithTag("UIParent").transform.FindChild("NewbieClick(Clone)").gameObject);
				NewbieController.Instance.Callback();
			}
			NGUITools.SetActive(PetListPal,false);
			NGUITools.SetActive(StroeHousePal,false);
			break;
		}

		titleName.transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
		biaoqian_BG [PalNum].spriteName = "004_anniu1";
		biaoqian_BG [PalNum].MakePixelPerfect();
		biaoqian_Name [PalNum].transform.GetChild (0).GetComponent<UISprite> ().spriteName = "004_wenzi" + (PalNum + 1).ToString();
		biaoqian_Name [PalNum].transform.GetChild (0).GetComponent<UISprite> ().MakePixelPerfect();
	}
}
