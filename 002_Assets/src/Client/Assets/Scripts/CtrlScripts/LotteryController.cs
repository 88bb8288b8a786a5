/*
 * Runs a three-page lottery screen with coin, diamond and GaiZhuang draws. It switches or scrolls
 * between the pages and sends draws to a server. Start wires the click handlers and launches
 * LotteryServer, which turns per-type cooldown seconds into end times and starts the once-a-second
 * Daojishi countdown that sets the free flags and labels. Each draw handler sets lotteryType,
 * lotteryTime and NeedThing, checks the balance or ticket count, and then calls LotteryActionEvent
 * to run LotteryDropServer. That coroutine reloads player data, collects newly owned pets and
 * shows award panels or the draw animation. The actionEvent flag is cleared when a draw click is
 * accepted and set again by CanCleTK, by a null server reply, or by the refused tutorial ten-draw.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class LotteryController : MonoBehaviour {
	public UIEventListener[] GetGaiZhaungHandle;
	public List<UIEventListener> CoinsEventHandle;
	public List<UIEventListener> DimondEventHandle;
	public List<GameObject> LotteryPanel;
	public List<UISprite> LotteryBranch;
	public UIEventListener ScrollPanelEvent;
	public bool NewPetShowDone;
	/// <summary>
	/// Draw count as a string, "1" or "10"; it is sent as the times parameter and later parsed for
	/// the animation.
	/// </summary>
	string lotteryTime = string.Empty;
	/// <summary>
	/// Draw kind as set by the handlers: "1" is diamond, "2" is coin and "3" is GaiZhuang; it is
	/// sent as the type parameter.
	/// </summary>
	public string lotteryType=string.Empty;
	/// <summary>
	/// Assigned in Start, so it points to the most recently started controller.
	/// </summary>
	public static LotteryController Instance;
	
	public UILabel DimondDaoJiShi;
	public GameObject DimondFree;
	/// <summary>
	/// Local time at which the diamond cooldown ends, computed in LotteryServer as now plus the
	/// server's remaining seconds.
	/// </summary>
	System.DateTime NeedTime_Dimond;
	
	public UILabel GaiZhuangDaoJiShi;
	public GameObject GaiZhuangFree;
	System.DateTime NeedTime_GaiZhuang;
	
	public UILabel CoinDaoJiShi;
	System.DateTime NeedTime_Coin;
	/// <summary>
	/// True when the server lists no diamond cooldown or the countdown has reached "0"; it makes a
	/// single diamond draw cost 0.
	/// </summary>
	bool IsFreeDomind;
	bool IsFreeGaiZhuang;
	/// <summary>
	/// Panel moved by the scroll tweens; it only switches to the new page in CallFinifh, after both
	/// tweens finish.
	/// </summary>
	GameObject currentShowPanel;
	int currentShowPanelIndex;
	/// <summary>
	/// Price of the pending draw, compared against the coin or diamond balance.
	/// </summary>
	int NeedThing;
	GameObject awardPanel;
	public Vector3 clickDowPosition=Vector3.zero;
	Vector3 clickUpPostion=Vector3.zero;
	float scrollGap=-50.0f;
	/// <summary>
	/// Highest page index; ScrollPanelEventFunction wraps from this back to 0.
	/// </summary>
	int maxPage=2;
	/// <summary>
	/// Most recent confirmation popup, closed by CanCleTK, confirmBuyCoins or ShowUseJuan.
	/// </summary>
	GameObject AllTk;
	NewbieHandController TutorialAncle;
	/// <summary>
	/// True while the diamond tutorial hand is shown; it blocks page scrolling, selects the
	/// analytics event name and is cleared when the draw animation starts.
	/// </summary>
	bool tutorialShow=false;
	/// <summary>
	/// Creates the tutorial hand with newplayer as its callback; of the tutorial states, only
	/// DiamondSingel positions and shows it.
	/// </summary>
	public void LottoerTutorialStepShow(SystemStruct.NewbieState tutorialState) {
		TutorialAncle=AlertController.NewbieHand (Vector3.zero,false,false,null,newplayer);
		switch(tutorialState) {
		case SystemStruct.NewbieState.DiamondSingel:
			showDimondTutorial();
			break;
		}
	}
	/// <summary>
	/// Requires TutorialAncle from LottoerTutorialStepShow; it reparents the hand under the first
	/// diamond button's parent and places it on that button.
	/// </summary>
	void showDimondTutorial() {
		tutorialShow=true;
		TutorialAncle.gameObject.SetActive(true);
		TutorialAncle.transform.parent=DimondEventHandle[0].transform.parent;
		TutorialAncle.HandPos.position=DimondEventHandle[0].transform.position;
	}

	/// <summary>
	/// Gate for all draw and scroll clicks, so that a second draw cannot start while a popup or
	/// request is pending.
	/// </summary>
	public bool actionEvent=true;
	/// <summary>
	/// When true, the drop request adds tickets=1. Only ShowUseJuan sets it to true.
	/// </summary>
	public bool useTicket=false;
	public UIEventListener[] Btn_Change;
	public UILabel[] Freelbl;
	public UILabel[] GetLbl;
	public GameObject LeftPic;
	GameObject NiuDanAnimationBG;
	GameObject ShowNiuDanAnimation;
	// Use this for initialization
	void Start () {
		// Free labels use text entry 0; the two GetLbl labels format entry 1 with entry 2 and with
		// entry 3 respectively.
		for(int i=0;i<Freelbl.Length;i++) {
			Freelbl[i].text=ChineseConfig.LotteryLbl[UIClass.LanguangType][0];
		}
		GetLbl[0].text=string.Format(ChineseConfig.LotteryLbl[UIClass.LanguangType][1],ChineseConfig.LotteryLbl[UIClass.LanguangType][2]);
		GetLbl[1].text=string.Format(ChineseConfig.LotteryLbl[UIClass.LanguangType][1],ChineseConfig.LotteryLbl[UIClass.LanguangType][3]);
		Instance=this;
		// Page 1 starts as the panel that scrolling moves.
		currentShowPanel=LotteryPanel[1];
		for(int i=0;i<CoinsEventHandle.Count;i++) {
			CoinsEventHandle[i].onClick=CoinsEventScrollFunction;
		}
		for(int i=0;i<DimondEventHandle.Count;i++) {
			DimondEventHandle[i].onClick=DimondEventScrollFunction;
		}
		for(int i=0;i<Btn_Change.Length;i++){
			Btn_Change[i].onClick=ChangeType;
		}
		ScrollPanelEvent.onClick=ScrollPanelEventFunction;
		for(int i=0;i<GetGaiZhaungHandle.Length;i++) {
			GetGaiZhaungHandle[i].onClick=GaizhaungEventScrollFunction;
		}
		// Started by name so DaoJiTio can restart it the same way after a draw.
		StartCoroutine("LotteryServer");
	}


	/// <summary>
	/// Tab click. It resets every tab to its unselected sprites (text sprite with suffix "_1"),
	/// hides all pages, selects an index by button name and highlights that tab. For example,
	/// Btn_Med gives index 1 and text sprite "007_wenzi22". An unrecognised name keeps the previous
	/// index.
	/// </summary>
	void ChangeType(GameObject go){
		MusicCtrl.PlayEffect ("button");
		//左右图片
		for(int i=0;i<Btn_Change.Length;i++){
			Btn_Change[i].gameObject.GetComponent<UISprite>().spriteName="004_anniu2";
			Btn_Change[i].gameObject.GetComponent<UISprite>().MakePixelPerfect();

			Btn_Change[i].gameObject.transform.GetChild(0).GetChild(0).GetComponent<UISprite>().spriteName="007_wenzi2"+(i+1)+"_1";
			Btn_Change[i].gameObject.transform.GetChild(0).GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
		}

		//翻页面
		foreach(GameObject item in LotteryPanel){
			item.SetActive(false);
		}
		switch(go.name){
		case "Btn_Gold":
			currentShowPanelIndex=0;
			LeftPic.transform.GetChild(0).GetComponent<UISprite>().spriteName="007_tu3_1";
			break;
		case "Btn_Med":
			currentShowPanelIndex=1;
			LeftPic.transform.GetChild(0).GetComponent<UISprite>().spriteName="007_tu1_1";
			break;
		case "Btn_GaiZhuang":
			currentShowPanelIndex=2;
			LeftPic.transform.GetChild(0).GetComponent<UISprite>().spriteName="007_tu2_1";
			break;
		}
		// The left picture is resized to a fixed 340x510 after its sprite is swapped.
		LeftPic.transform.GetChild(0).GetComponent<UISprite>().width=340;
		LeftPic.transform.GetChild(0).GetComponent<UISprite>().height=510;
		
		Btn_Change[currentShowPanelIndex].gameObject.GetComponent<UISprite>().spriteName="004_anniu1";
		Btn_Change[currentShowPanelIndex].gameObject.GetComponent<UISprite>().MakePixelPerfect();
		Btn_Change[currentShowPanelIndex].gameObject.transform.GetChild(0).GetChild(0).GetComponent<UISprite>().spriteName="007_wenzi2"+(currentShowPanelIndex+1);
		Btn_Change[currentShowPanelIndex].gameObject.transform.GetChild(0).GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
		LotteryPanel[currentShowPanelIndex].SetActive(true);
		currentShowPanel=LotteryPanel[currentShowPanelIndex];
	}

	/// <summary>
	/// Advances one page with wrap-around: from index 2, the increment gives 3, which exceeds
	/// maxPage, so the index becomes 0. The collider stays disabled until CallFinifh or the newbie
	/// early exit in ScrollCurrentPanel re-enables it.
	/// </summary>
	void ScrollPanelEventFunction(GameObject pt) {
		MusicCtrl.PlayEffect ("button");
		if(actionEvent && Input.touchCount<2 && !tutorialShow) {
			ScrollPanelEvent.gameObject.collider.enabled=false;
			currentShowPanelIndex++;
			if(currentShowPanelIndex>maxPage) {
				currentShowPanelIndex=0;
			}
			ScrollCurrentPanel(currentShowPanelIndex);
		}
	}
	/// <summary>
	/// The button named "1w" is a single draw for 10000 coins; any other button is a ten-draw for
	/// 90000. If coins are short, a buy popup opens and actionEvent stays false until CanCleTK
	/// runs.
	/// </summary>
	void CoinsEventScrollFunction(GameObject pt) {
		MusicCtrl.PlayEffect ("button");
		if(actionEvent && Input.touchCount<2) {
			actionEvent=false;
			if(pt.gameObject.name=="1w") {
				lotteryTime="1";
				NeedThing=10000;

			}
			else {
				lotteryTime="10";
				NeedThing=90000;
			}
			lotteryType="2";
			UIClass.Yululu("lottery drop : "+lotteryType+">>>>>>>>>"+lotteryTime);
			if (int.Parse (PlayerConfig.UserBasic.user_coins) >= NeedThing) {
				LotteryActionEvent ();
			}else{
				AllTk=AlertController.ErrorTwoBtn(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][20],confirmBuyCoins,CanCleTK);
			}
		}	
	}
	/// <summary>
	/// Replaces the shortage popup with the coin purchase confirmation, which is stored in
	/// UIClass.AlertObj so that CanCleTK can close it.
	/// </summary>
	void confirmBuyCoins(GameObject go){
		if (AllTk != null) {
			NGUITools.Destroy (AllTk);
		}
		UIClass.AlertObj=AlertController.BuyEventConfirm("coin",MusicController.Instance.BuyCoin,MainSceneContoller.Instance.openshop,CanCleTK);
	}


	/// <summary>
	/// Callback of the tutorial hand; it acts as a click on the first diamond button.
	/// </summary>
	public void newplayer(){
		DimondEventScrollFunction (DimondEventHandle[0].gameObject);
	}
	/// <summary>
	/// Checks in order. For a single draw, the free flag gives a price of 0. Otherwise an owned
	/// 50008 ticket with amount above 0 opens a use-ticket prompt and returns with actionEvent
	/// still false. Otherwise the price is 288. A ten-draw checks ticket 50009 and otherwise costs
	/// 2590.
	/// </summary>
	void DimondEventScrollFunction(GameObject pt) {
		MusicCtrl.PlayEffect ("button");
		if(actionEvent && Input.touchCount<2) {
			lotteryType="1";
			
			actionEvent=false;
			if(pt.gameObject.name=="1dimond") {
				lotteryTime="1";
				if(IsFreeDomind){
					NeedThing=0;
				}else if(PlayerConfig.UserItemList.ContainsKey("50008")) {
					PlayerStruct.Item currentItem=(PlayerStruct.Item)PlayerConfig.UserItemList["50008"];
					Debug.Log(currentItem.Amount);
					if(int.Parse(currentItem.Amount)>0) {
						AllTk=AlertController.ErrorTwoBtn(string.Format(ChineseConfig.LotteryVar[UIClass.LanguangType][1],currentItem.Amount),ShowUseJuan,CanCleTK);
						return;
					}        
					else{
						useTicket=false;
						NeedThing=288;
					}
				}
				else{
					useTicket=false;
					NeedThing=288;
				}
				// Sends "MOSHI1" during the tutorial and "MOSHI1-T" otherwise.
				if(tutorialShow) {
					Umeng.Analytics.Event ("btn_click", "MOSHI1");
				}else{
					Umeng.Analytics.Event ("btn_click", "MOSHI1-T");
				}
			}
			else {
				lotteryTime="10";
				if(PlayerConfig.UserItemList.ContainsKey("50009")) {
					PlayerStruct.Item currentItem=(PlayerStruct.Item)PlayerConfig.UserItemList["50009"];
					if(int.Parse(currentItem.Amount)>0) {
						AllTk=AlertController.ErrorTwoBtn(string.Format(ChineseConfig.LotteryVar[UIClass.LanguangType][2],currentItem.Amount),ShowUseJuan,CanCleTK);
						return;
					}
					else{
						useTicket=false;
						NeedThing=2590;
					}
				}
				else{
					useTicket=false;
					NeedThing=2590;
				}
				// During the tutorial, the ten-draw is refused and the click gate is reopened.
				if(tutorialShow) {
					actionEvent=true;
					return;
				}
				    Umeng.Analytics.Event ("btn_click", "MOSHI10");
			}
			UIClass.Yululu("lottery drop : "+lotteryType+">>>>>>>>>"+lotteryTime);
			// The balance check is skipped whenever a NewbieController instance exists.
			if (int.Parse (PlayerConfig.UserBasic.user_diamond) >= NeedThing || NewbieController.Instance != null) {
				LotteryActionEvent ();
			}else{
				AllTk=AlertController.ErrorTwoBtn(string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][16],NeedThing),WentToShop,CanCleTK);
			}
		}
	} 
	/// <summary>
	/// Hands the shortage popup to the shop and records it as UIClass.AlertObj.
	/// </summary>
	void WentToShop(GameObject go){
		UIClass.AlertObj = AllTk;
		MainSceneContoller.Instance.openshop (AllTk);
	}
	/// <summary>
	/// Shared cancel handler. It destroys AllTk if set, otherwise UIClass.AlertObj, and always
	/// reopens the click gate.
	/// </summary>
	void CanCleTK(GameObject go){
		if (AllTk != null) {
			NGUITools.Destroy(AllTk);
		}else if(UIClass.AlertObj != null){
			NGUITools.Destroy(UIClass.AlertObj);
		}
		actionEvent=true;
	}
	/// <summary>
	/// Uses the same "1dimond" button name as the diamond page. A single draw costs 198, or 0 when
	/// free, and a ten-draw costs 1800. The shortage popup is stored in UIClass.AlertObj, not
	/// AllTk.
	/// </summary>
	void GaizhaungEventScrollFunction(GameObject pt) {
		MusicCtrl.PlayEffect ("button");
		if(actionEvent && Input.touchCount<2) {
			actionEvent=false;
			if(pt.gameObject.name=="1dimond") {
				lotteryTime="1";
				if(IsFreeGaiZhuang){
					NeedThing=0;
				}
				else{
					NeedThing=198;
				}
			}
			else {
				lotteryTime="10";
				NeedThing=1800;
			}
			lotteryType="3";
			UIClass.Yululu("lottery drop : "+lotteryType+">>>>>>>>>"+lotteryTime);
			if (int.Parse (PlayerConfig.UserBasic.user_diamond) >= NeedThing || NewbieController.Instance != null) {
				LotteryActionEvent ();
			}else{
				UIClass.AlertObj =AlertController.ErrorTwoBtn(string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][16],NeedThing),MainSceneContoller.Instance.openshop,CanCleTK);
			}
		}
	}

	/// <summary>
	/// Confirms ticket use and draws at once without checking NeedThing.
	/// </summary>
	void ShowUseJuan(GameObject go){
		useTicket=true;
		Destroy (AllTk);
		LotteryActionEvent ();
	}

	/// <summary>
	/// Under the newbie controller, it skips the animation and only re-enables the collider.
	/// Otherwise it marks the target dot and slides the current panel out to x=950, with MoveChange
	/// called on finish.
	/// </summary>
	void ScrollCurrentPanel(int index) {
		if(NewbieController.Instance != null) {
			ScrollPanelEvent.gameObject.collider.enabled=true;
			return;
		}
		for(int i=0;i<LotteryBranch.Count;i++) {
			if(i==index) {
				LotteryBranch[i].spriteName="007_dian2";
			}
			else{
				LotteryBranch[i].spriteName="007_dian1";
			}
		}
		TweenPosition.Begin(currentShowPanel,UIClass.PageScrollDuration,new Vector3(950,-45,0));
		currentShowPanel.GetComponent<TweenPosition>().eventReceiver = this.gameObject;
		currentShowPanel.GetComponent<TweenPosition>().callWhenFinished = "MoveChange";
	}
	/// <summary>
	/// Gives the target page the top depth of 19 before the old panel slides back to x=145 beneath
	/// it. For example, with index 0, page 0 gets 19, page 1 gets 18 and page 2 gets 17.
	/// </summary>
	void MoveChange() {
		Debug.Log("move");
		if(currentShowPanelIndex==maxPage) {
			LotteryPanel[1].GetComponent<UIPanel>().depth=17;
			LotteryPanel[0].GetComponent<UIPanel>().depth=18;
			LotteryPanel[2].GetComponent<UIPanel>().depth=19;
		}
		else if(currentShowPanelIndex==0) {
			LotteryPanel[2].GetComponent<UIPanel>().depth=17;
			LotteryPanel[1].GetComponent<UIPanel>().depth=18;
			LotteryPanel[0].GetComponent<UIPanel>().depth=19;
		}
		else {
			LotteryPanel[0].GetComponent<UIPanel>().depth=17;
			LotteryPanel[2].GetComponent<UIPanel>().depth=18;
			LotteryPanel[1].GetComponent<UIPanel>().depth=19;
		}
		TweenPosition.Begin(currentShowPanel,UIClass.PageScrollDuration,new Vector3(145,-45,0));
		currentShowPanel.GetComponent<TweenPosition>().eventReceiver = this.gameObject;
		currentShowPanel.GetComponent<TweenPosition>().callWhenFinished = "CallFinifh";
	}
	/// <summary>
	/// Only here does the shown page become the target, and scrolling becomes possible again.
	/// </summary>
	void CallFinifh() {
		currentShowPanel=LotteryPanel[currentShowPanelIndex];
		ScrollPanelEvent.gameObject.collider.enabled=true;
	}

	/// <summary>
	/// Returns the currency sprite, the full price and the draw count. For example, type "2" with
	/// time "10" gives ["002_chongzhijinbi","90000","10"]. Any type other than "1" or "2" is
	/// treated as type 3, and the price ignores free draws and tickets.
	/// </summary>
	public List<string> GetCurrentLotteryType() {
		List<string> isget=new List<string>();
		if(lotteryType=="1") {
			isget.Add("002_chongzhizuanshi");
			if(lotteryTime=="1") {
				isget.Add("288");
				isget.Add("1");
			}
			else{
				isget.Add("2590");
				isget.Add("10");
			}
		}
		else if(lotteryType=="2") {
			isget.Add("002_chongzhijinbi");
			if(lotteryTime=="1") {
				isget.Add("10000");
				isget.Add("1");
			}
			else{
				isget.Add("90000");
				isget.Add("10");
			}
		}
		else {
			isget.Add("002_chongzhizuanshi");
			if(lotteryTime=="1") {
				isget.Add("198");
				isget.Add("1");
			}
			else{
				isget.Add("1800");
				isget.Add("10");
			}
		}
		return isget;

	}

	public void LotteryActionEvent() {
		StartCoroutine("LotteryDropServer");
	}

	/// <summary>
	/// Posts the user id to /info and stops if WebReturnDelegate returns null. Keys "1", "2" and
	/// "3" in "list" hold the remaining cooldown seconds for each type. For example, "1":"3600"
	/// sets the diamond end time to now plus one hour and clears IsFreeDomind. A missing diamond or
	/// GaiZhuang key marks that type free.
	/// </summary>
	IEnumerator LotteryServer() {
		string postString="userid="+PlayerConfig.UserID;
		string[] HttpParame=HttpClass.FilterPostString(BasicConfig.ClientLotteryApi+"/info",postString);
		string requsetText=string.Empty;
        yield return StartCoroutine (WebAsync.CheckForMissingURL(HttpParame[0],(string value)=>requsetText=value,HttpParame[1],true));
		Debug.Log("lottery/drop >>>>>>>>> "+requsetText);
		JSONObject getBackJson=HttpClass.WebReturnDelegate(requsetText,this,"LotteryServer");
		if(getBackJson==null) {
			yield break;
		}
        Debug.Log("sss");
		if(getBackJson.ContainsKey("list") && getBackJson.GetObject("list") != null){
            Debug.Log("this not null" + getBackJson.GetObject("list"));
			JSONObject list=getBackJson.GetObject("list");
			if(list.ContainsKey("1")){
				int DaoJiShi_Dimond=int.Parse(list["1"].Str);
				NeedTime_Dimond=System.DateTime.Now.AddSeconds(DaoJiShi_Dimond);
				IsFreeDomind=false;
			}
			else {
				IsFreeDomind=true;
			}
			if(list.ContainsKey("2")) {
				int DaoJiShi_Coin=int.Parse(list["2"].Str);
				NeedTime_Coin=System.DateTime.Now.AddSeconds(DaoJiShi_Coin);
			}
			if(list.ContainsKey("3")) {
				int DaoJiShi_GaiZhuang=int.Parse(list["3"].Str);
				NeedTime_GaiZhuang=System.DateTime.Now.AddSeconds(DaoJiShi_GaiZhuang);
				IsFreeGaiZhuang=false;
			}
			else {
				IsFreeGaiZhuang=true;
			}
			// Ticks immediately and then every second. DaoJiTio cancels it before restarting this
			// coroutine.
			InvokeRepeating("Daojishi",0,1.0f);
		}
		else{
			DimondDaoJiShi.gameObject.SetActive(false);
			DimondFree.SetActive(true);
			GaiZhuangDaoJiShi.gameObject.SetActive(false);
			GaiZhuangFree.SetActive(true);
			IsFreeGaiZhuang=true;
			IsFreeDomind=true;
		}
	}
	/// <summary>
	/// A DaoJiTime result of "0" marks the cooldown as finished: it shows the free marker and sets
	/// the free flag. The coin page only shows "00:00:00" and has no free flag.
	/// </summary>
	void Daojishi() {
		string dimondTime=MusicController.Instance.DaoJiTime(NeedTime_Dimond);
		string coinTime=MusicController.Instance.DaoJiTime(NeedTime_Coin);
		string gaizhaungTime=MusicController.Instance.DaoJiTime(NeedTime_GaiZhuang);
		if(dimondTime=="0") {
			DimondDaoJiShi.gameObject.SetActive(false);
			DimondFree.SetActive(true);
			IsFreeDomind=true;
		}else{
			DimondDaoJiShi.gameObject.SetActive(true);
			DimondFree.SetActive(false);
			DimondDaoJiShi.text=dimondTime+ChineseConfig.LotteryLbl[UIClass.LanguangType][4];
		}
		if(coinTime=="0") {
			CoinDaoJiShi.text="00:00:00";
		}
		else{
			CoinDaoJiShi.text=coinTime+ChineseConfig.LotteryLbl[UIClass.LanguangType][4];
		}
		if(gaizhaungTime=="0") {
			GaiZhuangDaoJiShi.gameObject.SetActive(false);
			GaiZhuangFree.SetActive(true);
			IsFreeGaiZhuang=true;
		}
		else{
			GaiZhuangDaoJiShi.gameObject.SetActive(true);
			GaiZhuangDaoJiShi.text=gaizhaungTime+ChineseConfig.LotteryLbl[UIClass.LanguangType][4];
			GaiZhuangFree.SetActive(false);
		}
	}




	/// <summary>
	/// UIClass item and pet lists are cleared before the request, so newPetList is built only from
	/// the pets that this reply reloads.
	/// </summary>
	IEnumerator LotteryDropServer() {
		UIClass.itemList.Clear();
		UIClass.petList.Clear();
		string postString;
			if(!useTicket){
				postString= "userid=" + PlayerConfig.UserID + "&type="+lotteryType+"&times="+lotteryTime; 
			}
			else{
			   postString= "userid=" + PlayerConfig.UserID + "&type="+lotteryType+"&times="+lotteryTime+"&tickets=1"; 
			}
		string[] HttpParame=HttpClass.FilterPostString(BasicConfig.ClientLotteryApi+"/drop",postString);
		string requsetText=string.Empty;
        yield return StartCoroutine (WebAsync.CheckForMissingURL(HttpParame[0],(string value)=>requsetText=value,HttpParame[1],true));
		UIClass.Yululu("lottery/drop >>>>>>>>> "+requsetText);
		JSONObject getBackJson=HttpClass.WebReturnDelegate(requsetText,this,"LotteryDropServer");
		if(getBackJson==null) {
			actionEvent=true;
			yield break;
		}
		// An error value of 0 means success; any other value shows the server's msg text.
		if(getBackJson["error"].Number==0){
			LoadData.LoadBasic(getBackJson["basic"].Array);//user
			MainSceneContoller.Instance.BindPlayerInfo();
			if(getBackJson.ContainsKey("pet") && getBackJson.GetArray("pet") != null){
				LoadData.ReLoadPetList(getBackJson["pet"].Array,true);//宠物信息
			}
			if(getBackJson.ContainsKey("item") && getBackJson.GetArray("item") != null){
				LoadData.ReLoadItemList(getBackJson["item"].Array,false);
			}
			if(getBackJson.ContainsKey("item_get") && getBackJson.GetArray("item_get") != null) {
				UIClass.shilianchouGetList.Clear();
				foreach(JSONValue itemId in getBackJson.GetArray("item_get")){
					UIClass.shilianchouGetList.Add(itemId.Str);
				}
			}

			// A pet counts as new if its id is not already in PlayerConfig.PetCountList.
			newPetList.Clear();
			foreach(PlayerStruct.Pet currentPet in UIClass.petList) {
				if(!PlayerConfig.PetCountList.Contains(currentPet.PetID)){
					newPetList.Add(currentPet);
				}
			}
			// With exp_pet, the award panel's OK button starts the animation; without it, a
			// diamond draw shows the animation directly. exp_item works the same way for
			// GaiZhuang.
			if(getBackJson.ContainsKey("exp_pet") && getBackJson.GetArray("exp_pet") != null){
				LoadData.ReLoadPetList(getBackJson["exp_pet"].Array,false);//宠物信息
				showLotteryAward(getBackJson["exp_pet"].Array);
			}
			else if(lotteryType=="1") {
				ShowLotteryAnimationEvent(null);
			}
			if(getBackJson.ContainsKey("exp_item") && getBackJson.GetArray("exp_item") != null){
				LoadData.ReLoadItemList(getBackJson["exp_item"].Array,false);
				showItemAward(getBackJson["exp_item"].Array);
			}
			else if(lotteryType=="3") {
				ShowLotteryAnimationEvent(null);
			}

			DaoJiTio();
			// The server's ticket use is mirrored locally. The key is present because the ticket
			// prompt is only offered when that key exists.
			if(useTicket)
			{				
				if(lotteryTime == "1"){
					PlayerStruct.Item currentItem=(PlayerStruct.Item)PlayerConfig.UserItemList["50008"];
					var newcount=int.Parse(currentItem.Amount)-1;
					currentItem.Amount = newcount.ToString();
					Debug.Log(currentItem.Amount);
					PlayerConfig.UserItemList["50008"]=currentItem;
				}
				if(lotteryTime == "10"){
					PlayerStruct.Item currentItem=(PlayerStruct.Item)PlayerConfig.UserItemList["50009"];
					var newcount=int.Parse(currentItem.Amount)-1;
					currentItem.Amount = newcount.ToString();
					PlayerConfig.UserItemList["50009"]=currentItem;
				}			
			}
		}
		else{
			AlertController.ErrorBtn(getBackJson["msg"].Str);
		}

	}
	/// <summary>
	/// Runs after a successful draw. If either free flag was set, the free draw may now be used, so
	/// the countdown stops and cooldowns are fetched again without leaving two repeaters running.
	/// </summary>
	void DaoJiTio() {
		if(IsFreeGaiZhuang || IsFreeDomind) {
			CancelInvoke("Daojishi");
			StartCoroutine("LotteryServer");
		}
	}
	/// <summary>
	/// Each entry is parsed as an array; element 1 becomes the id, paired with flag "0", for the
	/// GiftPlane panel.
	/// </summary>
	void showLotteryAward(JSONArray award) {
		Debug.Log("111111111");
		List<string[]> newbies=new List<string[]>();
		foreach(JSONValue v in award) {
			string[] isold=new string[2];
			JSONArray temp=JSONArray.Parse(v.ToString());
			isold[0]=temp[1].Str;
			isold[1]="0";
			newbies.Add(isold);
		}

			awardPanel=UIClass.GenerateCurrentObj("GiftPlane",transform);
			GiftAlert currentGiftAlert=awardPanel.GetComponent<GiftAlert>();
			currentGiftAlert.Bind(newbies);
			currentGiftAlert.LotteryShow=true;
			currentGiftAlert.btnOK.onClick=ShowLotteryAnimationEvent;

	}
	/// <summary>
	/// Each entry's element 0 becomes the id, with flag "2" for a ten-draw and "1" for a single
	/// draw.
	/// </summary>
	void showItemAward(JSONArray award) {
		List<string[]> newbies=new List<string[]>();
		foreach(JSONValue v in award) {
			string[] isold=new string[2];
			JSONArray temp=JSONArray.Parse(v.ToString());
			isold[0]=temp[0].Str;
			if(lotteryTime=="10"){
				isold[1]="2";
			}
			else{
				isold[1]="1";
			}
			newbies.Add(isold);
		}

			awardPanel=UIClass.GenerateCurrentObj("GiftPlane",transform);
			GiftAlert currentGiftAlert=awardPanel.GetComponent<GiftAlert>();
			currentGiftAlert.Bind(newbies);
			currentGiftAlert.LotteryShow=true;
			currentGiftAlert.btnOK.onClick=ShowLotteryAnimationEvent;
	}
	
	/// <summary>
	/// Closes any award panel and starts the animation with the parsed type and count; for example,
	/// "1" and "10" give ShowAnimation(1,10). It also ends the tutorial state.
	/// </summary>
	public void ShowLotteryAnimationEvent(GameObject go) {
        if (awardPanel != null) {
            Destroy(awardPanel);
        }
		GameObject NiuDanAnimationPanel=UIClass.GenerateCurrentObj("LotteryAnimationPanel",transform);
		NiuDanAnimationPanel.GetComponent<LotteryAnimationController>().ShowAnimation(int.Parse(lotteryType),int.Parse(lotteryTime));
		if(tutorialShow) {
			tutorialShow=false;
		}
	}
	/// <summary>
	/// Pets received by the last draw that were not owned before it.
	/// </summary>
	List<PlayerStruct.Pet> newPetList=new List<PlayerStruct.Pet>();
	List<PlayerStruct.Item> newitemlist=new List<PlayerStruct.Item>();
	/// <summary>
	/// Reads UIClass.CurrentLotteryPetIndex as a cursor into newPetList without advancing it. Past
	/// the end, it sets NewPetShowDone; otherwise it opens the detail panel after 0.1 seconds.
	/// </summary>
	public void ShowCurrentNewPetDetail() {
        Debug.Log("nono7");
		if(UIClass.CurrentLotteryPetIndex>=newPetList.Count) {
			NewPetShowDone=true;
			return;
		}
		Invoke("showNewProption",0.1f);
	}
	void showNewProption() {
        Debug.Log("nono8");
        // This local shadows the currentShowPanel field, which stays unchanged.
        GameObject currentShowPanel=UIClass.GenerateCurrentObj("LotteryNewShowPanel",transform);
		currentShowPanel.GetComponent<LotteryNewShowController>().SetCurrentNewPetDetail(newPetList[UIClass.CurrentLotteryPetIndex].PetID);
	}
}
