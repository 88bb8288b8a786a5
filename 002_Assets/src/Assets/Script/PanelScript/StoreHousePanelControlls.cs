/// <summary>
/// Store house panel controlls.
/// </summary>
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using Spine;

/// <summary>
/// Builds the storehouse grid from PlayerConfig.UserItemList. While the player scrolls, it keeps
/// only the current page and its neighbours as live cells. It lights QuickRed when something can be
/// composed, and opens boxes through a server request, a Spine animation and a result panel.
/// </summary>
public class StoreHousePanelControlls : MonoBehaviour {

	public UIEventListener QuickHeCheng;
	public GameObject PetListGird;

	public GameObject QuickRed;

	/// <summary>
	/// Set in Start; UIStoreSaleDetail calls DataInitialFunction through it to rebuild the grid
	/// after a sale.
	/// </summary>
	public static StoreHousePanelControlls Instance;
	List <PlayerStruct.ZenlalioRefitParts> currentRefitpartsList = new List<PlayerStruct.ZenlalioRefitParts>();
	List <PlayerStruct.ZenlalioItem> currentItemList = new List<PlayerStruct.ZenlalioItem>();
	/// <summary>
	/// One entry per shown resource, laid out as [type, resource id, order, star], in display order
	/// after DataInitialFunction sorts it.
	/// </summary>
	List<string[]> AllThings = new List<string[]>();
	/// <summary>
	/// [item id, amount] pairs for type "9" resources, kept so IsCanHeCHeng can check them against
	/// ComposeTable.
	/// </summary>
	List<string[]> SuiPIan=new List<string[]>();
	List<PlayerStruct.Item> QuickItemList = new List<PlayerStruct.Item>();
	/// <summary>
	/// Sent as num in the treasure request: 1 for a single open, or the count picked in
	/// UseLotsBoxPanel.
	/// </summary>
	int BoxAmount;
	/// <summary>
	/// True on the one-box path; SHowOpenBox uses it to choose between the single-reward panel and
	/// the many-reward panel.
	/// </summary>
	bool IsAmazy;
	string BoxId = string.Empty;
	GameObject OpenLotsBox;
	List<string[]> BoxAward=new List<string[]>();
	GameObject BoxAnimation;
	GameObject BoxAnimationBG;
	/// <summary>
	/// Maps a page number, as a string, to the cells created for that page, so a page can be
	/// destroyed when it scrolls out of the window.
	/// </summary>
	Hashtable AllItem = new Hashtable ();
	public GameObject JianTou;
	/// <summary>
	/// 1-based page index; each page is 21 cells, three rows of seven, and 420 units tall.
	/// </summary>
	int PageNums = 1;
	Vector3 FinilPos;
	Vector3 StartPos;
	/// <summary>
	/// Base panel offset; the spring target's y is 12 + 420*(PageNums-1), so page 3 lands at 852.
	/// </summary>
	Vector3 NowPos = new Vector3 (0, 12, 0);
	Vector2 Offsets= new Vector2(0,-12);
	UIScrollView mScrollView;

	// Use this for initialization
	void Start () {
		Instance = this;
		// Paging depends on both drag callbacks: MoveBefor records where a drag starts and
		// MoveEveryThree compares that with where it ends.
		QuickHeCheng.onClick = QuickHC;
		mScrollView = PetListGird.GetComponent<UIScrollView>();
		mScrollView.onDragFinished = MoveEveryThree;
		mScrollView.onDragStarted = MoveBefor;
	}
	public void DataInitialFunction(){
		PageNums = 1;
		AllItem.Clear();
		AllThings.Clear();
		QuickItemList.Clear();
		currentItemList.Clear();
		currentRefitpartsList.Clear();
		SuiPIan.Clear();
		PetListGird.GetComponent<UIScrollView>().ResetPosition();
		foreach(PlayerStruct.Item currentitem in PlayerConfig.UserItemList.Values){
			string ResId = currentitem.ItemID;
			// Each owned item's id must have an entry in SystemConfig.ResTable; its type decides
			// whether and how the item is listed.
			SystemStruct.ResourceType resourcetype = (SystemStruct.ResourceType)SystemConfig.ResTable[ResId];
			string[] ar = new string[4];
			ar[0] = resourcetype.Type;
			ar[1] = ResId;
			ar[2] = resourcetype.Order;
			ar[3] = resourcetype.Star;
			// Boxes use the amount stored on the user item itself.
			if(resourcetype.Type == "10"){
				//Boxes
				if(int.Parse(currentitem.Amount) > 0){
					AllThings.Add(ar);
				}
			}
			else if(resourcetype.Type == "2"){

				// Type "2" takes its amount from the GlobalPetsController detail, and the detail
				// is also kept for the compose check.
				PlayerStruct.ZenlalioItem currentitemdetail = new PlayerStruct.ZenlalioItem();
				currentitemdetail = GlobalPetsController.GetCurrentItemDetail(ResId);
				if(int.Parse(currentitemdetail.Amount) > 0){
					currentItemList.Add(currentitemdetail);
					AllThings.Add(ar);
				}

			}
			else if(resourcetype.Type == "9"){
				//item
				string[] ars = new string[2];
				if(int.Parse(currentitem.Amount) > 0){
					ars[0] = currentitem.ItemID;
					ars[1] = currentitem.Amount;
					SuiPIan.Add(ars);
					AllThings.Add(ar);
				}

			}

			else if(resourcetype.Type == "3"){
				// Refit parts are handled like type "2", with their details collected in
				// currentRefitpartsList.
				PlayerStruct.ZenlalioRefitParts currentitemdetail = new PlayerStruct.ZenlalioRefitParts();
				currentitemdetail = GlobalPetsController.GetCurrentReftPartDetail(ResId);
				if(int.Parse(currentitemdetail.Amount) > 0){
					
					currentRefitpartsList.Add(currentitemdetail);
					AllThings.Add(ar);
					
				}
			}
			else if(int.Parse(resourcetype.Type) >= 12 && int.Parse(resourcetype.Type) <= 20 && int.Parse(currentitem.Amount) > 0){
				AllThings.Add(ar);
			}
			
		}
		// Sorts by Order ascending and, within equal Order strings, by Star descending. For
		// example, two entries with order "2" and stars "3" and "5" put the star-5 entry first.
		AllThings.Sort (delegate(string[] val1, string[] val2) { 
			if(val1[2]==val2[2])
			{
				return  int.Parse(val2[3]).CompareTo(int.Parse(val1[3])); 
			}
			return int.Parse(val1[2]).CompareTo(int.Parse(val2[2]));
		});
		
		
		ResetPetList();
	}
	
	
	/// <summary>
	/// Drag start position, read back by MoveEveryThree.
	/// </summary>
	void  MoveBefor(){
		StartPos = mScrollView.transform.localPosition;
		
	}


	/// <summary>
	/// A drag of more than 80 units up moves one page forward, and more than 80 down moves one page
	/// back; anything less just springs back to the current page. Moving forward to page p destroys
	/// page p-2 (from p=3 on) and builds page p+1. Moving back to p destroys page p+2 and builds
	/// page p-1 (from p=2 on). This keeps at most three pages alive.
	/// </summary>
	void MoveEveryThree(){
		FinilPos = mScrollView.transform.localPosition;
		if(FinilPos.y - StartPos.y > 80){
			// With 100 entries the limit is 100/21+1 = 5. Going from page 2 to 3 destroys page 1
			// and builds indices 63..83 as page 4.
			if(PageNums < AllThings.Count/21+1){
				PageNums++;
				if(PageNums >= 3){
					Debug.Log(PageNums);
					if(AllItem.ContainsKey((PageNums - 2).ToString()))
					{
						List<GameObject> SameList = (List<GameObject>)AllItem[(PageNums-2).ToString()];
						Debug.Log((PageNums-2)+"Jian:"+SameList.Count);
						foreach(GameObject go in SameList){
							Destroy(go);
						}
						AllItem.Remove((PageNums-2).ToString());
					}
				}

				if(PageNums >= 2 && PageNums < AllThings.Count/21+1 ){
					int NumsTemp= 0;
					// The last page may be partial; NumsTemp caps the loop at the list size, so
					// with 100 entries page 5 holds indices 84..99.
					if(AllThings.Count < (PageNums + 1) * 21 ){
						NumsTemp = AllThings.Count;
					}
					else{
						NumsTemp = (PageNums + 1)*21;
					}
					List<GameObject> Next = new List<GameObject>();
					for(int i = PageNums *21; i < NumsTemp ;i++){
						string[] temp = AllThings[i];
						GameObject go =  UIClass.GenerateCurrentObj("StoreDetail",PetListGird.transform);
						int NumX = i%7;
						int NumY = i/7;
						go.gameObject.name = i.ToString();
						// Cell index i sits at column i%7 and row i/7. For example, i=23 is column
						// 2, row 3, placed at (-102, -280). One row is 140 units, so a page of
						// three rows matches the 420-unit scroll step.
						go.transform.localPosition = new Vector3(-335+ 116.5f *NumX,140-NumY*140,0);
						go.GetComponent<StoreDetails>().Bind(temp);
						if(temp[0] == "10"){
							go.GetComponent<UIEventListener>().onClick = PanDunBoxType;
						}
						else{
							go.GetComponent<UIEventListener>().onClick = ShowItemMassage;
						}
						Next.Add(go);
					}
					Debug.Log("Add:"+Next.Count);
					// Hashtable.Add throws if the key is already present, so the page key must
					// have been removed or never built.
					AllItem.Add((PageNums+1).ToString(),Next);
				}

			}
		}
		else if(FinilPos.y - StartPos.y < -80){
			if(PageNums > 1){
				PageNums--;
				if(PageNums >= 1){
					if(AllItem.ContainsKey((PageNums + 2).ToString()))
					{
						Debug.Log("Delet Pet="+PageNums);
						List<GameObject> SameList = (List<GameObject>)AllItem[(PageNums+2).ToString()];
						Debug.Log("Jian:"+SameList.Count);
						foreach(GameObject go in SameList){
							Destroy(go);
						}
						AllItem.Remove((PageNums+2).ToString());
					}
				}
				if(PageNums >= 2 ){
					int NumsTemp= 0;
					// Going back to page p rebuilds indices (p-2)*21 to (p-1)*21-1. For example,
					// moving from 3 to 2 rebuilds 0..20 as page 1.
					if(AllThings.Count < (PageNums -1)*21 ){
						NumsTemp = AllThings.Count;
					}
					else{
						NumsTemp = (PageNums - 1)*21;
					}
					List<GameObject> Next = new List<GameObject>();
					for(int i = (PageNums - 2)*21; i < NumsTemp ;i++){
						string[] temp = AllThings[i];
						GameObject go =  UIClass.GenerateCurrentObj("StoreDetail",PetListGird.transform);
						int NumX = i%7;
						int NumY = i/7;
						go.gameObject.name = i.ToString();
						go.transform.localPosition = new Vector3(-335+ 116.5f *NumX,140-NumY*140,0);
						go.GetComponent<StoreDetails>().Bind(temp);
						if(temp[0] == "10"){
							go.GetComponent<UIEventListener>().onClick = PanDunBoxType;
						}
						else{
							go.GetComponent<UIEventListener>().onClick = ShowItemMassage;
						}
						Next.Add(go);
					}
					Debug.Log("Add:"+Next.Count);
					AllItem.Add((PageNums-1).ToString(),Next);
				}
				
			}
		}
		// The arrow hides on the last page, (Count-1)/21+1; with 50 entries that is page 3.
		if(PageNums == (AllThings.Count - 1)/21+1){
			JianTou.SetActive(false);
		}
		else{
			JianTou.SetActive(true);
		}
		// Runs after every drag, so a short drag snaps the panel back to the current page's
		// offset.
		SpringPanel.Begin(PetListGird.GetComponent<UIScrollView>().panel.cachedGameObject,new Vector3(NowPos.x,NowPos.y +420*(PageNums-1),0),8f);
	}
	/// <summary>
	/// Resets the pet list.
	/// </summary>
	void ResetPetList(){
		// The arrow is only needed when the entries spill past one page.
		if(AllThings.Count <= 21){
			JianTou.SetActive(false);
		}else{
			JianTou.SetActive(true);
		}
		// Clears every existing cell; Unity's Destroy takes effect at the end of the frame.
		for(int i = 0;i<PetListGird.transform.childCount;i++){
			GameObject childrenGo = PetListGird.transform.GetChild(i).gameObject;
			Destroy(childrenGo);
		}
		int  NumsTemp= 0;
		// Only the first two pages, at most 42 cells, are built up front; MoveEveryThree builds
		// later pages on demand.
		if(AllThings.Count > 42){
			NumsTemp = 42;
		}
		else{
			NumsTemp = AllThings.Count;
		} 
		List<GameObject> First = new List<GameObject>();
		List<GameObject> Next = new List<GameObject>();
		for(int i =0;i < NumsTemp;i++){
			string[] temp = AllThings[i];
			GameObject go =  UIClass.GenerateCurrentObj("StoreDetail",PetListGird.transform);
			int NumX = i%7;
			int NumY = i/7;
			go.gameObject.name = i.ToString();
			go.transform.localPosition = new Vector3(-335+ 116.5f *NumX,140-NumY*140,0);
			go.GetComponent<StoreDetails>().Bind(temp);
			if(temp[0] == "10"){
				go.GetComponent<UIEventListener>().onClick = PanDunBoxType;
			}
			else{
				go.GetComponent<UIEventListener>().onClick = ShowItemMassage;
			}
			if(i < 21){
				First.Add(go);
			}
			else{
				Next.Add(go);
			}
			
		}
		Debug.Log(PageNums);
		// DataInitialFunction clears AllItem and resets PageNums to 1 first, so these land under
		// keys "1" and "2". Page 2 may be an empty list.
		AllItem.Add(PageNums.ToString(),First);
		AllItem.Add((PageNums+1).ToString(),Next);
		PetListGird.GetComponent<UIScrollView>().ResetPosition();

		// Rechecks composition because the lists it reads were just rebuilt.
		IsCanHeCHeng();
	}
	//The judge if the user is getting box to open
	void PanDunBoxType(GameObject go){
		// Boxes missing from BoxTable open one at a time right away. Boxes listed there open a
		// panel to choose a count, and its OK button leads to OpenLotsOfBox.
		if(!SystemConfig.BoxTable.ContainsKey(go.GetComponent<StoreDetails>().Array[1])){
			IsAmazy = true;
			BoxAmount = 1;
			BoxId = go.GetComponent<StoreDetails>().Array[1];
			StartCoroutine("OpenBox");
		}
		else{
			IsAmazy = false;
			OpenLotsBox = NGUITools.AddChild(GameObject.FindWithTag("UIParent"),NetworkResources.GetInstance().UIBundle.Load("UseLotsBoxPanel") as GameObject);
			Debug.Log(go.GetComponent<StoreDetails>().Array[1]);
			OpenLotsBox.GetComponent<UseLotsOfBoxControlls>().Bind(go.GetComponent<StoreDetails>().Array[1]);
			OpenLotsBox.GetComponent<UseLotsOfBoxControlls>().Btn_ok.onClick = OpenLotsOfBox;
		}
	}
	/// <summary>
	/// Shows the item massage.
	/// </summary>
	/// <param name="go">Go.</param>
	void ShowItemMassage(GameObject go){
		
		// The tip is parented to WargnerLibraryPanelControlls.Instance and receives the cell's
		// full [type, id, order, star] array.
		GameObject go2 =  UIClass.GenerateCurrentObj("StoreDetailTipes",WargnerLibraryPanelControlls.Instance.transform);
		go2.transform.localPosition = Vector3.zero;
		go2.GetComponent<StoreDetailTipes>().Bind(go.GetComponent<StoreDetails>().Array);


        
	}

	/// <summary>
	/// Ises the can he CHeng.
	/// </summary>
	void IsCanHeCHeng(){
		// An entry qualifies when ComposeTable has its id and the owned amount is at least
		// frag_amount. For example, 12 owned against frag_amount "10" qualifies. Types "2", "3"
		// and "9" are checked in turn.
		QuickItemList.Clear();
		foreach(PlayerStruct.ZenlalioItem currentitem in currentItemList){
			if(SystemConfig.ComposeTable.ContainsKey(currentitem.ID)){
				SystemStruct.Compose currentsystemcompose = (SystemStruct.Compose)SystemConfig.ComposeTable[currentitem.ID];
				if(int.Parse(currentitem.Amount) >= int.Parse(currentsystemcompose.frag_amount)){
					PlayerStruct.Item TempItem = new PlayerStruct.Item();
					TempItem.ItemID = currentitem.ID;
					TempItem.Amount = currentitem.Amount;
					QuickItemList.Add(TempItem);
				}
			}
		}
		foreach(PlayerStruct.ZenlalioRefitParts currentitem in currentRefitpartsList){
			if(SystemConfig.ComposeTable.ContainsKey(currentitem.ID)){
				SystemStruct.Compose currentsystemcompose = (SystemStruct.Compose)SystemConfig.ComposeTable[currentitem.ID];
				if(int.Parse(currentitem.Amount) >= int.Parse(currentsystemcompose.frag_amount)){
					PlayerStruct.Item TempItem = new PlayerStruct.Item();
					TempItem.ItemID = currentitem.ID;
					TempItem.Amount = currentitem.Amount;
					QuickItemList.Add(TempItem);
				}
				
			}
		}
		foreach(string[] ar in SuiPIan){
			if(SystemConfig.ComposeTable.ContainsKey(ar[0])){
				SystemStruct.Compose currentsystemcompose = (SystemStruct.Compose)SystemConfig.ComposeTable[ar[0]];
				if(int.Parse(ar[1]) >= int.Parse(currentsystemcompose.frag_amount)){
					PlayerStruct.Item TempItem = new PlayerStruct.Item();
					TempItem.ItemID = ar[0];
					TempItem.Amount = ar[1];
					QuickItemList.Add(TempItem);
				}
				
			}
		}



		if(QuickItemList.Count > 0){
			NGUITools.SetActive(QuickRed,true);
		}
		else{
			NGUITools.SetActive(QuickRed,false);
		}
	}

	/// <summary>
	/// Quicks the H.
	/// </summary>
	/// <param name="go">Go.</param>
	void QuickHC(GameObject go){
		MusicCtrl.PlayEffect("button");
		// The panel opens only when something is composable; an empty list makes the button do
		// nothing beyond the sound.
		if(QuickItemList.Count > 0){
			GameObject OpenQuick = NGUITools.AddChild(gameObject,NetworkResources.GetInstance().UIBundle.Load("QuickHeChengPanel") as GameObject);
			OpenQuick.GetComponent<QuickHeCheng>().Bind(QuickItemList);
		}
		else{
			
			
		}
	}
	public void ShowComposeSucceed(GameObject go){
		GameObject OpenSucceed = NGUITools.AddChild(gameObject,NetworkResources.GetInstance().UIBundle.Load("HeChengOkPanel") as GameObject);
		// Removes the panel two levels above the clicked object.
		Destroy(go.transform.parent.transform.parent.gameObject);
	}

	void OpenLotsOfBox(GameObject go){
		// Amount and id are read from the chooser before it is destroyed.
		BoxAmount = OpenLotsBox.GetComponent<UseLotsOfBoxControlls>().UseBoxAmount;
		BoxId = OpenLotsBox.GetComponent<UseLotsOfBoxControlls>().BOxId;
		Destroy(OpenLotsBox);
		StartCoroutine("OpenBox");
	}
	void OpenNext(GameObject go){
		// The grid is rebuilt first so that UserItemList reflects the last opening before the next
		// one is checked.
		DataInitialFunction();
		Destroy(go.transform.parent.parent.gameObject);
		// Another box is opened only while the owned count for BoxId stays above zero; otherwise
		// an error is shown.
		if(int.Parse((((PlayerStruct.Item)PlayerConfig.UserItemList[BoxId]).Amount))>0){
			IsAmazy = true;
			BoxAmount = 1;
			StartCoroutine("OpenBox");
		}
		else{
			AlertController.ErrorBtn(ChineseConfig.OpenBox[UIClass.LanguangType][3],null);
		}

	}
	IEnumerator OpenBox () {
		// Posts userid, boxid and num to the treasure endpoint. A null result from
		// WebReturnDelegate stops the flow before any animation.
		string postString = "userid="+PlayerConfig.UserID+"&boxid="+(BoxId)+"&num="+(BoxAmount);
		string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientBagApi+"/treasure", postString, false);
		string requsetText = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],(string value)=>{requsetText = value;},HttpParame[1]));
		Debug.Log("ladder data >>>>>>>>> "+requsetText);
		JSONObject getBackJson  = HttpClass.WebReturnDelegate(requsetText,this,"OpenBox");
		if(getBackJson==null){
			yield break;
		}
					
		// Pet, basic and item data are reloaded only for keys present with array values.
		if(getBackJson.ContainsKey("pet") && getBackJson.GetArray("pet") != null){
			LoadData.ReLoadPetList(getBackJson["pet"].Array,true);
		}
		if(getBackJson.ContainsKey("basic") && getBackJson.GetArray("basic") != null){
			LoadData.LoadBasic(getBackJson.GetArray("basic"));
		}
		if(getBackJson.ContainsKey("item") && getBackJson.GetArray("item") != null){
			LoadData.ReLoadItemList(getBackJson["item"].Array,false);
		}

		BoxAward.Clear();
		if(getBackJson.ContainsKey("item_get") && getBackJson.GetArray("item_get") != null){
			foreach(JSONValue ar in getBackJson.GetArray("item_get")){
				// Each item_get element is re-parsed as an array, and its first two values become
				// an [id, amount] reward.
				JSONArray Ar= JSONArray.Parse(ar.ToString());
				string[] list = new string[2];
				list[0] = Ar[0].Str;
				list[1] = Ar[1].Str;
				BoxAward.Add(list);
			}
		}

		ShowBoxAnimation();
			
	}

	void ShowBoxAnimation(){
		SystemStruct.ResourceType sourceboxid = (SystemStruct.ResourceType)SystemConfig.ResTable[BoxId];
		// One specific box id uses the _LB animation. Otherwise star 3 or less gives the plain
		// animation, 4–5 gives _M, and anything above gives _H, all from a folder keyed by
		// language type.
		if(sourceboxid.ResID == "26000"){
				
				BoxAnimation = NGUITools.AddChild(MusicController.Instance.gameObject,
				                                  Resources.Load("Spine2D"+UIClass.LanguangType+"/baoxiang_LB") as GameObject);
		}
		else if(int.Parse(sourceboxid.Star) <= 3){
			BoxAnimation = NGUITools.AddChild(MusicController.Instance.gameObject,
				                                  Resources.Load("Spine2D"+UIClass.LanguangType+"/baoxiang") as GameObject);
		}
		else if(int.Parse(sourceboxid.Star) <= 5){
			BoxAnimation = NGUITools.AddChild(MusicController.Instance.gameObject,
				                                  Resources.Load("Spine2D"+UIClass.LanguangType+"/baoxiang_M") as GameObject);
		}
		else{
			BoxAnimation = NGUITools.AddChild(MusicController.Instance.gameObject,
				                                  Resources.Load("Spine2D"+UIClass.LanguangType+"/baoxiang_H") as GameObject);
		}
		BoxAnimation.transform.localPosition = new Vector3(1500,0,0);
		

		BoxAnimationBG = NGUITools.AddChild(GameObject.FindWithTag("UIParent"),NetworkResources.GetInstance().UIBundle.Load("OpenBoxBg") as GameObject);
		BoxAnimationBG.transform.localPosition = Vector3.zero;

		// The result panel waits for the Spine state's End event on the first child's skeleton.
		BoxAnimation.transform.GetChild(0).GetComponent<SkeletonAnimation>().state.End += delegate(Spine.AnimationState state, int trackIndex) {
			SHowOpenBox();
		};
	}
	void SHowOpenBox(){
		 
		// Removes the animation and its background before the results appear.
		Destroy(BoxAnimation);
		Destroy(BoxAnimationBG);
		if(IsAmazy){
			GameObject ShowInfo = NGUITools.AddChild(GameObject.FindWithTag("UIParent"),NetworkResources.GetInstance().UIBundle.Load("OpenBoxGetPanel") as GameObject);
			// The single path shows only the first reward, and its next button chains into
			// OpenNext.
			ShowInfo.GetComponent<UseBoxGetItemshow>().Bind(BoxAward[0]);
			ShowInfo.GetComponent<UseBoxGetItemshow>().Btn_nextOne.onClick = OpenNext;
		}
		else{
			GameObject ShowInfo = NGUITools.AddChild(GameObject.FindWithTag("UIParent"),NetworkResources.GetInstance().UIBundle.Load("OpenBoxGetLotsPanel") as GameObject);
			ShowInfo.GetComponent<UseLotsOfBoxShow>().Bind(BoxAward);
		}
		// Refreshes the grid with post-opening amounts.
		DataInitialFunction();

	}



}
