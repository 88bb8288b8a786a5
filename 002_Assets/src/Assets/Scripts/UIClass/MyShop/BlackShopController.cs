/*
 * Runs the black-market shop screen. It shows up to three tabs, with how many depends on the level
 * the server returns. On start, and again on a paid refresh, it fetches the offer list and parses
 * each row into a BlackItemInfo. It then sorts the offers into three lists by Black_type and lays
 * out the active tab's list with pooled item objects, two per column, one per frame. Clicking an
 * unsold offer opens BlackItemDetailTip, which calls back through the static Instance after a
 * purchase to mark the offer sold and update the debris label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Boomlagoon.JSON;

public class BlackShopController : MonoBehaviour {
	private const float moveTime = 0.5f;

	/// <summary>
	/// Grid layout: column = index/2 and row = index%2. For example, index 3 lands at x = -324 +
	/// 284 = -40 and y = 42 - 187 = -145.
	/// </summary>
	private const int initX = -324;
	private const int initY = 42;
	private const int hGap = 284;
	private const int vGap = 187;

	/// <summary>
	/// Set in Start; the detail tip reaches the shop through it after a purchase.
	/// </summary>
	public static BlackShopController Instance;

	public GameObject title;
	public UILabel lbl_suipian;
	public UILabel leftTimeLabel;
	public List<UIEventListener> EventListeners;
	public UIEventListener refreshBtn;

	/// <summary>
	/// Name of the active tab's button; a click on the same name is ignored.
	/// </summary>
	private string currentShowButtonName = string.Empty;

	private GameObject popWindow;

	/// <summary>
	/// 0, 1 or 2; selects both the highlighted entry of EventListeners and which of the three lists
	/// is shown.
	/// </summary>
	private int currentShowType = 0;
	private int showLevel = 1;			//1:市场,2:商人,3:黑市
	/// <summary>
	/// Taken from the server's "times" field and increased by one after each successful refresh.
	/// </summary>
	private int refreshTimes = 0;

	/// <summary>
	/// Cleared while a refresh request is running, so refresh taps are ignored until it ends.
	/// </summary>
	private bool canRefresh = true;

	public UILabel ShowShuaLbl;
	public UILabel SHowSHuaXinLbl;

	private List<PlayerStruct.BlackItemInfo> marketList = new List<PlayerStruct.BlackItemInfo>();
	private List<PlayerStruct.BlackItemInfo> shangrenList = new List<PlayerStruct.BlackItemInfo>();
	private List<PlayerStruct.BlackItemInfo> dalaoList = new List<PlayerStruct.BlackItemInfo>();
	
	/// <summary>
	/// Inactive item objects waiting for reuse; currentItemList holds the ones on screen.
	/// </summary>
	private List<GameObject> itemPool = new List<GameObject> ();
	private List<GameObject> currentItemList = new List<GameObject>();
	/// <summary>
	/// Highlights tab 0 and shows tabs for showLevel 1 until the server reports the real level.
	/// releaseToPool does nothing here because nothing is shown yet.
	/// </summary>
	void Start () {
		ShowShuaLbl.text = ChineseConfig.BlackShop[UIClass.LanguangType][0];
		SHowSHuaXinLbl.text = ChineseConfig.BlackShop[UIClass.LanguangType][1];
		
		Instance = this;
		lbl_suipian.text = PlayerConfig.UserBasic.user_diamond_debris;
		currentShowButtonName = "market_btn";
		currentShowType = 0;
		for(int i=0;i<EventListeners.Count;i++)
		{
			if(currentShowType == i)
			{
				setCurrentButton(i,true);
			}else{
				setCurrentButton(i,false);
			}
		}

		initTabBtns ();

		releaseToPool ();
		for(int i=0;i<EventListeners.Count;i++)
		{
			EventListeners[i].onClick = eventHandler;
		}
		refreshBtn.onClick = onRefreshHdl;

		StartCoroutine ("getBlackItemList");
	}

	/// <summary>
	/// A null parsed response leaves the screen as it is. Otherwise the lists are cleared and
	/// rebuilt from "list", whose rows hold seven fields in a fixed order. Rows whose Black_type is
	/// not 1 to 3 go into no list.
	/// </summary>
	IEnumerator getBlackItemList(){
		string postString 		= "userid="+PlayerConfig.UserID;
		string[] httpString 	= HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/black", postString, false);
		string requestString	= string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL (httpString[0], (string value) => {
			requestString = value;
		}, httpString[1], true));
		
		Debua.TORVEFEN(requestString);

		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"getBlackItemList");
		if(json != null){
			refreshTimes = int.Parse(json["times"].Str);
			clearList();

			showLevel = int.Parse(json["level"].Str);
			initTabBtns ();

			JSONArray item_arr = json["list"].Array;
			foreach(JSONValue item in item_arr){
				JSONArray item_info = item.Array;
				PlayerStruct.BlackItemInfo itemInfo = new PlayerStruct.BlackItemInfo();
				itemInfo.Black_id = item_info[0].Str;
				itemInfo.Black_type = item_info[1].Str;
				itemInfo.Buy_type = item_info[2].Str;
				itemInfo.Item_id = item_info[3].Str;
				itemInfo.Item_amount = item_info[4].Str;
				// Keeps only the text before the first dot, so "150.00" becomes "150" and later
				// int.Parse calls accept it.
				itemInfo.Item_price = item_info[5].Str.Split('.')[0];
				itemInfo.Buy_status = item_info[6].Str;

				SystemStruct.ResourceType resDetail = ((SystemStruct.ResourceType)SystemConfig.ResTable[itemInfo.Item_id]);
				itemInfo.Item_name = resDetail.Name;
				itemInfo.Item_icon = resDetail.Icon;
				itemInfo.Item_desc = resDetail.Desc;
				itemInfo.resType = resDetail.Type;

				// Resource type "1" is a pet and gets ItemType -1 and a level-0 pet for the detail
				// tip. Types "2" and "6" get ItemType 0. Type "3" takes ItemType from the refit
				// part's own Type. Other types keep the default ItemType.
				itemInfo.isPet = resDetail.Type=="1"?true:false;
				if(itemInfo.isPet)
				{
					itemInfo.ItemType = -1;
					PlayerStruct.Pet newPet = new PlayerStruct.Pet();
					newPet.AutoPetID = "0";
					newPet.PetID = itemInfo.Item_id;
					newPet.Level = "0";
                    newPet.Exp = "0";
					newPet.Fight = "0";
					itemInfo.pet = newPet;
				}
				
				if(resDetail.Type == "2" || resDetail.Type == "6")
				{
					itemInfo.ItemType = 0;
					PlayerStruct.ZenlalioItem newItem = new PlayerStruct.ZenlalioItem();
					newItem = GlobalPetsController.GetCurrentItemDetail(itemInfo.Item_id);
					itemInfo.Item = newItem;
				}else if(resDetail.Type == "3"){
					PlayerStruct.ZenlalioRefitParts newRefit = new PlayerStruct.ZenlalioRefitParts();
					newRefit = GlobalPetsController.GetCurrentReftPartDetail(itemInfo.Item_id);
					itemInfo.ItemType = int.Parse (newRefit.Type);
					itemInfo.RefitItem = newRefit;
				}

				switch(itemInfo.Black_type)
				{
				case "1":
					marketList.Add(itemInfo);
					break;
				case "2":
					shangrenList.Add(itemInfo);
					break;
				case "3":
					dalaoList.Add(itemInfo);
					break;
				}
			}
			
			showCurrentSaleList();
		}
	}

	public void UpdateSuipian(){
		lbl_suipian.text = PlayerConfig.UserBasic.user_diamond_debris;
	}
	
	/// <summary>
	/// Reads the first three EventListeners, so the list needs at least three. Level 1 shows one
	/// tab, level 2 two and level 3 all three; any other value hides all of them.
	/// </summary>
	void initTabBtns(){
		Transform t1 = EventListeners [0].gameObject.transform;
		Transform t2 = EventListeners [1].gameObject.transform;
		Transform t3 = EventListeners [2].gameObject.transform;
		t1.gameObject.SetActive (false);
		t2.gameObject.SetActive (false);
		t3.gameObject.SetActive (false);
		switch (showLevel) {
		case 1:
			t1.gameObject.SetActive(true);
			break;
		case 2:
			t1.gameObject.SetActive(true);
			t2.gameObject.SetActive(true);
			t3.gameObject.SetActive(false);
			break;
		case 3:
			t1.gameObject.SetActive(true);
			t2.gameObject.SetActive(true);
			t3.gameObject.SetActive(true);
			break;
		}
	}
	
	/// <summary>
	/// 显示出售怪列表
	/// </summary>
	private void showCurrentSaleList()
	{
		StartCoroutine("_showSalePetList");
	}
	
	/// <summary>
	/// Does nothing if no child named "grid" is found. It yields after each item, so offers appear
	/// one per frame; eventHandler stops it by name when the tab changes mid-layout.
	/// </summary>
	IEnumerator _showSalePetList()
	{
		Transform grid = getTsByName("grid");
		if(grid == null)
			yield break;
		
		List<PlayerStruct.BlackItemInfo> currentList = new List<PlayerStruct.BlackItemInfo>();
		switch(currentShowType)
		{
		case 0:
			currentList = marketList;
			break;
		case 1:
			currentList = shangrenList;
			break;
		case 2:
			currentList = dalaoList;
			break;
		}
		currentItemList.Clear ();

		int index = 0;
		foreach(PlayerStruct.BlackItemInfo info in currentList){
			GameObject item = getItemFromPool ();
			item.transform.parent = grid;
			item.transform.localScale = new Vector3(1f,1f,1f);
			item.transform.localPosition = new Vector3(initX + hGap * (index/2),initY- vGap*(index%2),0f);
			item.SetActive(true);
			item.GetComponent<BlackItem>().Data = info;
			item.GetComponent<UIEventListener>().onClick = onItemClick;
			currentItemList.Add(item);
			index++;
			yield return item;
		}
	}

	/// <summary>
	/// Buy_status 0 means the offer can still be bought and opens the detail tip. Any other value
	/// only shows a one-button notice.
	/// </summary>
	private void onItemClick(GameObject o){
		PlayerStruct.BlackItemInfo itemInfo = o.GetComponent<BlackItem> ().Data;
		if (int.Parse (itemInfo.Buy_status) == 0) {
			MoveEnter (itemInfo);
		} else {
			AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][12],null);
		}
	}

	/// <summary>
	/// Reuses the last pooled object when there is one; otherwise a new one is created with no
	/// parent and the caller reparents it.
	/// </summary>
	private GameObject getItemFromPool(){
		GameObject item = null;
		if (itemPool.Count > 0) {
			item = itemPool[itemPool.Count-1];
			itemPool.RemoveAt(itemPool.Count-1);
		} else {
			item = UIClass.GenerateCurrentObj("BlackItem",null);
		}
		return item;
	}
	
	/// <summary>
	/// Detaches and deactivates every shown object, then moves it to the pool.
	/// </summary>
	private void releaseToPool(){
		for (int i =0;i<currentItemList.Count;i++) {
			currentItemList[i].transform.parent = null;
			currentItemList[i].SetActive(false);
			itemPool.Add(currentItemList[i]);
		}
		currentItemList.Clear ();
	}
		
	/// <summary>
	/// Expects the grid's parent to carry the UIScrollView; does nothing without a grid.
	/// </summary>
	private void resetPosition()
	{
		Transform _grid = getTsByName("grid");
		if(_grid == null)
			return;
		
		_grid.parent.GetComponent<UIScrollView>().ResetPosition();
	}
	
	/// <summary>
	/// Returns the first object with the given name among this object and its active descendants in
	/// hierarchy order, or null if none matches.
	/// </summary>
	private Transform getTsByName(string tsName)
	{
		Transform ts = null;
		foreach(Transform childs in transform.GetComponentsInChildren<Transform>())
		{
			if(childs.name == tsName)
			{
				ts = childs;
				break;
			}
		}
		return ts;
	}
	
	/// <summary>
	/// Switching tabs resets the scroll and updates the highlight and title. It then cancels any
	/// pending or running layout before pooling the shown items, so the old list cannot keep adding
	/// objects. The new layout starts after UIClass.GenrateGap. An unknown button name leaves
	/// currentShowType unchanged.
	/// </summary>
	private void eventHandler(GameObject ob)
	{
		MusicCtrl.PlayEffect("button");
		string currentButtonName = ob.gameObject.name;
		if(currentButtonName != currentShowButtonName)
		{
			resetPosition();
			currentShowButtonName = currentButtonName;
			switch(currentShowButtonName)
			{
			case "market_btn":
				currentShowType = 0;
				break;
			case "shangren_btn":
				currentShowType = 1;
				break;
			case "dalao_btn":
				currentShowType = 2;
				break;
			}
			setCurrentButtonStation();
			CancelInvoke("showCurrentSaleList");
			StopCoroutine("_showSalePetList");
			releaseToPool ();
			Invoke("showCurrentSaleList",UIClass.GenrateGap);
		}
	}
	
	/// <summary>
	/// Also swaps the sprite on the title's first child and resizes it to that sprite with
	/// MakePixelPerfect.
	/// </summary>
	private void setCurrentButtonStation()
	{
		for(int i=0;i<EventListeners.Count;i++)
		{
			if(currentShowType == i)
			{
				setCurrentButton(i,true);
			}else{
				setCurrentButton(i,false);
			}
		}

		switch(currentShowType)
		{
		case 0:
			title.transform.GetChild (0).GetComponent<UISprite> ().spriteName = "015_wenzi1";
			break;
		case 1:
			title.transform.GetChild (0).GetComponent<UISprite> ().spriteName = "015_wenzi5";
			break;
		case 2:
			title.transform.GetChild (0).GetComponent<UISprite> ().spriteName = "015_wenzi4";
			break;
		}
		title.transform.GetChild (0).GetComponent<UISprite> ().MakePixelPerfect ();
	}
	
	/// <summary>
	/// Each tab button needs a child named "highlight"; its active state marks the selected tab.
	/// </summary>
	private void setCurrentButton(int index,bool isHighlight)
	{
		GameObject button = EventListeners[index].transform.FindChild("highlight").gameObject;
		button.SetActive(isHighlight);
	}

	private void refreshTime(){

	}

	/// <summary>
	/// Reads the player's count of item "50007", treating a missing entry as 0. With none left it
	/// shows a notice; otherwise it asks for confirmation and shows the count.
	/// </summary>
	private void onRefreshHdl(GameObject o){
		if (canRefresh) {
			MusicCtrl.PlayEffect ("button");
			int cardNum;
			if (PlayerConfig.UserItemList.ContainsKey ("50007")) {
				cardNum = int.Parse (((PlayerStruct.Item)PlayerConfig.UserItemList ["50007"]).Amount);
			} else {
				cardNum = 0;
			}
			if (cardNum <= 0) {
				popWindow = AlertController.ErrorBtn (ChineseConfig.AlertOneBtn [UIClass.LanguangType] [15], null);
			} else {
				popWindow = AlertController.ErrorTwoBtn (string.Format (ChineseConfig.AlertTwoBtn [UIClass.LanguangType] [11], cardNum.ToString ()), refreshList, null, ChineseConfig.ErrorBtnName [UIClass.LanguangType] [6], null);
			}
		}
	}

	void openShop(GameObject o)
	{
		if (popWindow != null) {
			popWindow.GetComponent<UIAlertClass> ().ClosePanel (o);
		}
		MainSceneContoller.Instance.openshop (null);
	}

	void refreshList(GameObject pt)
	{
		if (popWindow != null) {
			popWindow.GetComponent<UIAlertClass> ().ClosePanel (pt);
		}
		StartCoroutine ("_refreshBlackItemList");
	}

	/// <summary>
	/// Only error "0" applies the result. It takes one off the local count of item "50007" (for
	/// example "3" becomes "2") and writes the entry back into the dictionary. It then reloads
	/// basic data and rebuilds the three lists the same way as getBlackItemList, without rereading
	/// level or times. Finally it pools the old objects before showing the new ones. canRefresh is
	/// restored on every path.
	/// </summary>
	IEnumerator _refreshBlackItemList(){
		canRefresh = false;
		string postString 		= "userid="+PlayerConfig.UserID;
		string[] httpString 	= HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/blackrefresh", postString, false);
		string requestString	= string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL (httpString[0], (string value) => {
			requestString = value;
		}, httpString[1], true));
		
		Debua.TORVEFEN(requestString);
		
		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"_refreshBlackItemList");
		if(json != null){
			if(json["error"].Str == "0"){
				PlayerStruct.Item card = (PlayerStruct.Item)PlayerConfig.UserItemList["50007"];
				card.Amount = (int.Parse (card.Amount) - 1).ToString();
				PlayerConfig.UserItemList["50007"] = card;
				
				refreshTimes ++;
				LoadData.LoadBasic(json["basic"].Array);

				clearList();
				JSONArray item_arr = json["list"].Array;
				foreach(JSONValue item in item_arr){
					JSONArray item_info = item.Array;
					PlayerStruct.BlackItemInfo itemInfo = new PlayerStruct.BlackItemInfo();
					itemInfo.Black_id = item_info[0].Str;
					itemInfo.Black_type = item_info[1].Str;
					itemInfo.Buy_type = item_info[2].Str;
					itemInfo.Item_id = item_info[3].Str;
					itemInfo.Item_amount = item_info[4].Str;
					itemInfo.Item_price = item_info[5].Str.Split('.')[0];
					itemInfo.Buy_status = item_info[6].Str;
					
					SystemStruct.ResourceType resDetail = ((SystemStruct.ResourceType)SystemConfig.ResTable[itemInfo.Item_id]);
					itemInfo.Item_name = resDetail.Name;
					itemInfo.Item_icon = resDetail.Icon;
					itemInfo.Item_desc = resDetail.Desc;
					itemInfo.resType = resDetail.Type;
					
					itemInfo.isPet = resDetail.Type=="1"?true:false;
					if(itemInfo.isPet)
					{
						itemInfo.ItemType = -1;
						PlayerStruct.Pet newPet = new PlayerStruct.Pet();
						newPet.AutoPetID = "0";
						newPet.PetID = itemInfo.Item_id;
						newPet.Level = "0";
                        newPet.Exp = "0";
						newPet.Fight = "0";
						itemInfo.pet = newPet;
					}
					
					if(resDetail.Type == "2" || resDetail.Type == "6")
					{
						itemInfo.ItemType = 0;
						PlayerStruct.ZenlalioItem newItem = new PlayerStruct.ZenlalioItem();
						newItem = GlobalPetsController.GetCurrentItemDetail(itemInfo.Item_id);
						itemInfo.Item = newItem;
					}else if(resDetail.Type == "3"){
						PlayerStruct.ZenlalioRefitParts newRefit = new PlayerStruct.ZenlalioRefitParts();
						newRefit = GlobalPetsController.GetCurrentReftPartDetail(itemInfo.Item_id);
						itemInfo.ItemType = int.Parse (newRefit.Type);
						itemInfo.RefitItem = newRefit;
					}
					
					switch(itemInfo.Black_type)
					{
					case "1":
						marketList.Add(itemInfo);
						break;
					case "2":
						shangrenList.Add(itemInfo);
						break;
					case "3":
						dalaoList.Add(itemInfo);
						break;
					}
				}
				releaseToPool();
				showCurrentSaleList();
			}
		}
		canRefresh = true;
	}

	/// <summary>
	/// Sets Buy_status to "1" on the first shown object with a matching Black_id and on the
	/// matching entry in the active tab's list only. Each entry is written back into the list after
	/// it is changed.
	/// </summary>
	public void refreshSingleItem(PlayerStruct.BlackItemInfo info){
		foreach(GameObject o in currentItemList){
			PlayerStruct.BlackItemInfo temp = o.GetComponent<BlackItem>().Data;
			if(temp.Black_id == info.Black_id){
				info.Buy_status = "1";
				o.GetComponent<BlackItem>().Data = info;
				break;
			}
		}
		
		List<PlayerStruct.BlackItemInfo> currentList = new List<PlayerStruct.BlackItemInfo>();
		switch(currentShowType)
		{
		case 0:
			currentList = marketList;
			break;
		case 1:
			currentList = shangrenList;
			break;
		case 2:
			currentList = dalaoList;
			break;
		}
		for(int i=0;i<currentList.Count;i++){
			PlayerStruct.BlackItemInfo temp = currentList[i];
			if(temp.Black_id == info.Black_id){
				temp.Buy_status = "1";
				currentList[i] = temp;
				break;
			}
		}
	}

	private void clearList(){
		marketList.Clear ();
		shangrenList.Clear ();
		dalaoList.Clear ();
	}

	/// <summary>
	/// Creates the detail panel under this screen at its local origin and fills it right away.
	/// </summary>
	void MoveEnter(PlayerStruct.BlackItemInfo info){
		GameObject go = UIClass.GenerateCurrentObj( "BlackDetail", transform);
		go.transform.localPosition = Vector3.zero;
		go.transform.GetComponent<BlackItemDetailTip>().SetCurrentStoreDetailTips(info);
	}
}
