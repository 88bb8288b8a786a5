/*
 * Spawns NGUI popups under the object tagged "UIParent": one shared wait overlay, one- and
 * two-button alerts, named description tips, newbie-guide hands, purchase confirmations and a
 * reward panel. Each popup is instantiated from a prefab and placed at z -1500. Its UIAlertClass
 * buttons get the caller's delegate, or the panel's own ClosePanel when none is given.
 * ErrorThreeBtn, ErrorTwoBtn, ErrorBtn, WebErrorPop, WebErrorAutoConnect and GiftPop call
 * CancelWaiting first, so they remove the overlay. The purchase flow shares the static
 * UIClass.AlertObj: TempPopup stores the confirmation there, and the instance handlers destroy it
 * and run server coroutines, so an AlertController must have run Start before TempPopup is called.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;
using System.Collections.Generic;

public class AlertController : MonoBehaviour {

	/// <summary>
	/// Set in Start and used by TempPopup to bind its button delegates; it stays null until some
	/// AlertController's Start has run, and the last one to start wins.
	/// </summary>
	public static AlertController instance;

	/// <summary>
	/// 等待界面实例 
	/// </summary>
	static GameObject WaitPop;

    /// <summary>
    /// 动画位置
    /// </summary>
    static Dictionary<string, int> ih, ii;

	// Use this for initialization
	void Start () {

		instance = this;
        
	}

	#region 等待界面设置

	/// <summary>
	/// Creates at most one wait overlay: it does nothing while WaitPop already exists or while the
	/// "Login" scene is loaded.
	/// </summary>
	public  static void Waiting(){

		if(WaitPop != null || (Application.loadedLevelName == "Login")){
			return;
		}
		GameObject guiRootObject=GameObject.FindWithTag ("UIParent");

		// The overlay prefab comes from the network UI bundle, so NetworkResources must already
		// hold a loaded UIBundle.
		WaitPop = NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("UIIntermit") as GameObject);

		UIAlertClass CWaiting=WaitPop.GetComponent<UIAlertClass>();
		// The text is entry 2 of AlertNetWorkError for the current UIClass.LanguangType;
		// WebErrorPop uses entry 1 of the same table.
		CWaiting.lblInfo.text = ChineseConfig.AlertNetWorkError[UIClass.LanguangType][2];
		WaitPop.transform.localPosition = new Vector3(0,0,-1500);
	}

	/// <summary>
	/// Safe to call when no overlay exists. Clearing WaitPop after Destroy is what lets the next
	/// Waiting create a fresh overlay instead of returning early.
	/// </summary>
	public static void CancelWaiting(){
		if (WaitPop != null) {
			Destroy(WaitPop);
			WaitPop=null;
		}
	}
	#endregion

	#region 弹出警告提示框

	/// <summary>
	/// 点击确定关闭
	/// </summary>
	/// <param name="content">Content.</param>
	/// <param name="confirm">Confirm.</param>
	public static void ErrorThreeBtn(string content,UIEventListener.VoidDelegate confirm = null){
		// Builds the single-button "Prefabs/Alert/one_btn" prefab from Resources, not from the
		// bundle, and returns nothing, so the caller cannot keep a handle to it.
		CancelWaiting();
		GameObject guiRootObject=GameObject.FindWithTag ("UIParent");
		GameObject ThreeBtn=NGUITools.AddChild(guiRootObject, Resources.Load("Prefabs/Alert/one_btn") as GameObject);
		UIAlertClass OneBtn = ThreeBtn.GetComponent<UIAlertClass>();
		OneBtn.lblInfo.text = content;
		ThreeBtn.transform.localPosition = new Vector3(0,0,-1500);
		// A supplied confirm replaces ClosePanel on button 0, so closing the panel is then left to
		// that delegate.
		if (confirm!=null) {
			UIEventListener.Get(OneBtn.spBtn[0]).onClick=confirm;
		}else{
			UIEventListener.Get(OneBtn.spBtn[0]).onClick=OneBtn.ClosePanel;
		}

	}

	/// <summary>
	/// 有两个按钮
	/// </summary>
	/// <param name="content">Content.</param>
	/// <param name="confirm">Confirm.</param>
	/// <param name="cancel">Cancel.</param>
	public static GameObject ErrorTwoBtn(string content,UIEventListener.VoidDelegate confirm,UIEventListener.VoidDelegate cancel=null, string confirmText= null, string cancelText = null){
		// Button roles in the "two_btn" prefab: spBtn[1] confirms, and spBtn[0] and spBtn[2] both
		// cancel.
		CancelWaiting();
		GameObject guiRootObject=GameObject.FindWithTag ("UIParent");
		GameObject TwoBtn=NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("two_btn") as GameObject);
		UIAlertClass ThreeBtn = TwoBtn.GetComponent<UIAlertClass>();
		ThreeBtn.lblInfo.text = content;
		TwoBtn.transform.localPosition = new Vector3(0,0,-1500);
		// With a null confirm, spBtn[1] gets no handler here and keeps whatever the prefab wires.
		if(confirm!=null){
			UIEventListener.Get(ThreeBtn.spBtn[1]).onClick=confirm;
			
		}
		// The label texts change the sprite name through ChangeLanguageTypeSp01.UispName rather
		// than a text label.
		if(confirmText != null){
			ThreeBtn.spBtn[1].GetComponent<ChangeLanguageTypeSp01>().UispName = confirmText;
		}
		if(cancelText != null){
			ThreeBtn.spBtn[0].GetComponent<ChangeLanguageTypeSp01>().UispName = cancelText;
		}
		// Both cancel buttons always share one handler, either the caller's cancel or ClosePanel.
		if(cancel!=null){
			UIEventListener.Get(ThreeBtn.spBtn[0]).onClick=cancel;
			UIEventListener.Get(ThreeBtn.spBtn[2]).onClick=cancel;
		}else{
			UIEventListener.Get(ThreeBtn.spBtn[0]).onClick=ThreeBtn.ClosePanel;
			UIEventListener.Get(ThreeBtn.spBtn[2]).onClick=ThreeBtn.ClosePanel;
		}

		// Returned so callers can keep it, as BuyBag does by storing it in UIClass.AlertObj for
		// later Destroy.
		return TwoBtn;
	}

	/// <summary>
	/// 有一个按钮
	/// </summary>
	/// <param name="content">Content.</param>
	/// <param name="confirm">Confirm.</param>
	public static GameObject ErrorBtn(string content,UIEventListener.VoidDelegate confirm=null){
		// Same build as ErrorThreeBtn, but returns the created popup.
		CancelWaiting();
		GameObject guiRootObject=GameObject.FindWithTag ("UIParent");
		GameObject OneBtn=NGUITools.AddChild(guiRootObject, Resources.Load("Prefabs/Alert/one_btn") as GameObject);
		UIAlertClass OneBtnClass = OneBtn.GetComponent<UIAlertClass>();
		OneBtnClass.lblInfo.text = content;
		OneBtn.transform.localPosition = new Vector3(0,0,-1500);
		if(confirm!=null){
			UIEventListener.Get(OneBtnClass.spBtn[0]).onClick=confirm;
		}else{
			UIEventListener.Get(OneBtnClass.spBtn[0]).onClick=OneBtnClass.ClosePanel;
		}
		return OneBtn;
	}

	/// <summary>
	/// 请求出错直接重新请求
	/// </summary>
	/// <param name="mono">Mono.</param>
	/// <param name="method_name">Method_name.</param>
	public static void WebErrorPop(MonoBehaviour mono,string method_name){
		CancelWaiting();
		GameObject guiRootObject=GameObject.FindWithTag ("UIParent");
		// Shows the "UIIntermitUnkown" prompt with its info and input texts from the network-error
		// tables for the current language.
		GameObject TipPop=NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("UIIntermitUnkown") as GameObject);
		UIAlertClass TipPopClass=TipPop.GetComponent<UIAlertClass>();
		TipPopClass.lblInfo.text = ChineseConfig.AlertNetWorkError[UIClass.LanguangType][1];
		TipPopClass.InPutThing.text = ChineseConfig.NetInfo[UIClass.LanguangType][1];
		TipPop.transform.localPosition = new Vector3(0,0,-1500);
		// The WebError component receives the MonoBehaviour and method name to call again, plus
		// the listener of button 0 as its click source.
		WebError connect=TipPop.AddComponent<WebError>();
		connect.WebRequestObject=mono;
		connect.WebRequestMethod = method_name;
		connect.clickEvent=UIEventListener.Get( TipPopClass.spBtn[0]);
	}

	/// <summary>
	/// 网络请求出错，自动再请求
	/// </summary>
	/// <param name="mono">Mono.</param>
	/// <param name="method_name">Method_name.</param>
	public static void WebErrorAutoConnect(MonoBehaviour mono,string method_name){
		// No popup here: a WebError is attached to the object tagged "UIGlobleController" with
		// autoDelegate set.
		CancelWaiting();
		GameObject guiRootObject=GameObject.FindWithTag ("UIGlobleController");

		// Replaces any earlier WebError there so only the newest request is repeated; Unity's
		// Destroy is deferred to the end of the frame, so both components coexist until then.
		WebError OldWebError= guiRootObject.GetComponent<WebError>();
		if(OldWebError!=null){
			Destroy(OldWebError);
		}
		WebError AutoConnect=guiRootObject.AddComponent<WebError>();
		AutoConnect.WebRequestObject=mono;
		AutoConnect.WebRequestMethod = method_name;
		AutoConnect.autoDelegate=true;
	}
	#endregion

	/// <summary>
	/// 提示弹窗
	/// </summary>
	/// <param name="name">prefab名字</param> 
	/// <param name="confirm">点击事件</param> 
	public static GameObject Tips(string name, UIEventListener.VoidDelegate confirm = null,string title = null,string content = null)
	{
		// Unlike the error alerts, Tips does not call CancelWaiting, so a wait overlay stays up
		// beside it.
		GameObject guiRootObject=GameObject.FindWithTag ("UIParent");
		GameObject obj= null;
		// Each known name loads the bundle prefab of that name and sets its title from
		// ChineseConfig.DesLbl; MoveDesc, MoveDesc2 and MoveAreaDesc all use title index 2.
		switch (name)
		{
			case "WordsDesc": // 词语说明 
                obj = NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("WordDesc") as GameObject);
                obj.GetComponent<UIAlertClass>().TiTleLbl.text = ChineseConfig.DesLbl[UIClass.LanguangType][11];
				break;

			case "PropertyDesc": // 属性说明
                obj = NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("PropertyDesc") as GameObject);
                obj.GetComponent<UIAlertClass>().TiTleLbl.text = ChineseConfig.DesLbl[UIClass.LanguangType][0];
				break;

            case "ObstacleDesc": // 地形说明

                    obj = NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("ObstacleDesc") as GameObject);
                    obj.GetComponent<UIAlertClass>().TiTleLbl.text = ChineseConfig.DesLbl[UIClass.LanguangType][1];
                    break;
			case "MoveDesc": // 移动规则说明
                obj = NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("MoveDesc") as GameObject);
                obj.GetComponent<UIAlertClass>().TiTleLbl.text = ChineseConfig.DesLbl[UIClass.LanguangType][2];
				break;
			case "MoveDesc2": // 移动规则说明
                obj = NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("MoveDesc2") as GameObject);
                obj.GetComponent<UIAlertClass>().TiTleLbl.text = ChineseConfig.DesLbl[UIClass.LanguangType][2];
				break;
			case "EvolutionDesc": // 进化说明
                obj = NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("EvolutionDesc") as GameObject);
                obj.GetComponent<UIAlertClass>().TiTleLbl.text = ChineseConfig.DesLbl[UIClass.LanguangType][3];
				break;
			// NewbieOver sets no title.
			case "NewbieOver": // 完成新手页面
				
					obj=NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("NewbieOver") as GameObject);
				break;
			case "MoveAreaDesc":
                obj = NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("MoveAreaDesc") as GameObject);
                obj.GetComponent<UIAlertClass>().TiTleLbl.text = ChineseConfig.DesLbl[UIClass.LanguangType][2];
				break;
			case "TeamDesc":
                obj = NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("TeamDesc") as GameObject);
                obj.GetComponent<UIAlertClass>().TiTleLbl.text = ChineseConfig.DesLbl[UIClass.LanguangType][4];
				break;
			case "CaptainDesc":
                obj = NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("CaptainDesc") as GameObject);
                obj.GetComponent<UIAlertClass>().TiTleLbl.text = ChineseConfig.DesLbl[UIClass.LanguangType][5];
				break;
			case "MoshiDesc":
                obj = NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("MoshiDesc") as GameObject);
                obj.GetComponent<UIAlertClass>().TiTleLbl.text = ChineseConfig.DesLbl[UIClass.LanguangType][6];
				break;
			// VideoDesc loads the NewbieOver prefab and sets no title.
			case "VideoDesc":

                    obj = NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("NewbieOver") as GameObject);
				break;
			case "PVEDesc":
                obj = NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("PVEDesc") as GameObject);
                obj.GetComponent<UIAlertClass>().TiTleLbl.text = ChineseConfig.DesLbl[UIClass.LanguangType][7];
				break;
			case "XingYunDesc":
                obj = NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("XingYunDesc") as GameObject);
                obj.GetComponent<UIAlertClass>().TiTleLbl.text = ChineseConfig.DesLbl[UIClass.LanguangType][8];
				break;	
			case "BossDesc":
                obj = NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("BossDesc") as GameObject);
                obj.GetComponent<UIAlertClass>().TiTleLbl.text = ChineseConfig.DesLbl[UIClass.LanguangType][9];
				break;
			case "FightETDesc":
                obj = NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("FightETDesc") as GameObject);
                obj.GetComponent<UIAlertClass>().TiTleLbl.text = ChineseConfig.DesLbl[UIClass.LanguangType][10];
                break;
			default: // 没找到的话直接弹窗
					// Any other name is loaded directly as a prefab name from the bundle.
					obj=NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load(string.Empty + name) as GameObject);
				break;
		}
		if (obj != null)
		{
			obj.transform.localPosition = new Vector3(0,0,-1500);
			
			UIAlertClass info = obj.GetComponent<UIAlertClass>();
			// A title is applied as the sprite name of button 1, and only when the prefab has at
			// least two buttons.
			if(!string.IsNullOrEmpty (title) && info.spBtn.Length >= 2){
				ChangeLanguageTypeSp01 comp = info.spBtn[1].GetComponent<ChangeLanguageTypeSp01>();
				comp.UispName = title;
			}
			
			// Content, when not empty, replaces the label text set by the prefab.
			if(!string.IsNullOrEmpty(content))
			{
				info.lblInfo.text = content;
			}
			
			// Button 0 gets confirm or, without one, ClosePanel.
			if (confirm!=null) {
				UIEventListener.Get(info.spBtn [0]).onClick = confirm;
			}else{
				UIEventListener.Get(info.spBtn[0]).onClick=info.ClosePanel;
			}
		}
		return obj;
	}
	



	/// <summary>
	/// 新手引导弹窗
	/// </summary>
	/// <param name="hand_pos">手放置的位置</param>
	/// <param name="showPress">是否显示PRESS</param> 
	/// <param name="showMove">是否移动</param>  
	/// <param name="parent">父亲节点</param>  
	/// <param name="vd">回调函数</param>  
	public static NewbieHandController NewbieHand(Vector3 hand_pos,bool showPress = false,bool showMove = false,GameObject parent = null,NewbieHandController.NewbieDelegate vd = null)
	{

		// Without a parent, the guide hand goes under the UIParent object like the other popups.
		if(parent == null)
		{
			parent = GameObject.FindWithTag ("UIParent");
		}

		
		GameObject obj=NGUITools.AddChild(parent, NetworkResources.GetInstance().UIBundle.Load("NewbieClick") as GameObject);
		
		obj.transform.localPosition = new Vector3(0,0,-1500);
		
		NewbieHandController newbie_class = obj.GetComponent<NewbieHandController>();

		newbie_class.ShowPress = showPress;
		newbie_class.ShowMove = showMove;
		
		// Vector3.zero means "keep the prefab's hand position", so a hand at the exact world
		// origin cannot be requested.
		if(hand_pos != Vector3.zero)
			newbie_class.HandPos.position = hand_pos;
		
		// The callback is replaced only when one is given; otherwise the prefab's NewbieExecuteFN
		// is kept.
		if(vd != null)
			newbie_class.NewbieExecuteFN = vd;

		return newbie_class;
	}
	#region 专用弹窗
	public static GameObject BuyEventConfirm(string type, UIEventListener.VoidDelegate buy, UIEventListener.VoidDelegate recharge,UIEventListener.VoidDelegate cancel = null )
	{

		// Button 1 runs buy or recharge depending on the case, while buttons 0 and 2 cancel.
		// Unlike ErrorTwoBtn, this does not call CancelWaiting first.
		GameObject guiRootObject=GameObject.FindWithTag ("UIParent");

		GameObject BuyTwo=NGUITools.AddChild(guiRootObject,  NetworkResources.GetInstance().UIBundle.Load("two_btn") as GameObject);
		
		UIAlertClass OneBtnClass = BuyTwo.GetComponent<UIAlertClass>();

		// The title is also a sprite, chosen by setting UispName.
		ChangeLanguageTypeSp01 title = OneBtnClass.lblTitle.GetComponent<ChangeLanguageTypeSp01>();

		BuyTwo.transform.localPosition = new Vector3(0,0,-1500);


		switch (type)
		{
		case "energy":
            // Reads the VIP row for the player's current VIP level; the level and limits are
            // stored as strings and parsed each time.
            SystemStruct.VIP current_vip = (SystemStruct.VIP)SystemConfig.VipTable[int.Parse(PlayerConfig.UserBasic.vip_level)];
            Debua.TORVEFEN("vip.buy_energy_times   " + current_vip.buy_energy_times);
			// A purchase is allowed while the times bought are below the VIP limit, or when the
			// limit is -1 (unlimited). Example: with limit "3", 2 purchases are allowed and 3 go
			// to the else branch.
			if (PlayerConfig.UserBasic.buy_energy_times < int.Parse(current_vip.buy_energy_times) || int.Parse(current_vip.buy_energy_times) == -1)
			{
				// The energy price is a fixed charge from SystemConfig.ChargesInfo.Energy,
				// compared with the player's diamonds.
				if (int.Parse(PlayerConfig.UserBasic.user_diamond) >= int.Parse(SystemConfig.ChargesInfo.Energy))
				{
                       // The amount shown is the MaxEnergy of the player's level row.
                       string come_value = ((SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level]).MaxEnergy;
					title.UispName = "002_wenzi44";
                    int buy_time_limit = int.Parse(((SystemStruct.VIP)SystemConfig.VipTable[int.Parse(PlayerConfig.UserBasic.vip_level)]).buy_energy_times);
                    // A negative limit shows VipDesc entry 10 instead of a count; otherwise the
                    // remaining count is limit minus bought, for example 3 - 1 = 2.
                    string restTimes = buy_time_limit < 0 ? ChineseConfig.VipDesc[UIClass.LanguangType][10] : (buy_time_limit - PlayerConfig.UserBasic.buy_energy_times).ToString();
                    OneBtnClass.lblInfo.text = string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][1],
                    come_value,
                   SystemConfig.ChargesInfo.Energy,
                   PlayerConfig.UserBasic.vip_level,
                   restTimes);
                    
                
					if (buy!=null) {
						
						UIEventListener.Get(OneBtnClass.spBtn[1]).onClick=buy;
					}
				
				}else{
					// Not enough diamonds: the recharge prompt appears and button 1 calls
					// recharge, keeping its prefab label.
					title.UispName = "002_wenzi45";
					OneBtnClass.lblInfo.text = ChineseConfig.AlertTwoBtn[UIClass.LanguangType][2];
					if (recharge!=null) {
						
						UIEventListener.Get(OneBtnClass.spBtn[1]).onClick= recharge;
					}
					
					
				}	
			}else{
				// Daily limit reached: the text compares the current VIP limit with the next VIP
				// level's limit, and button 1 is relabelled to lead to recharge.
				title.UispName = "002_wenzi44";
                // Reads the row for VIP level + 1.
                int buy_time_limit = int.Parse(((SystemStruct.VIP)SystemConfig.VipTable[int.Parse(PlayerConfig.UserBasic.vip_level) + 1]).buy_energy_times);
						string restTimes = buy_time_limit < 0 ? ChineseConfig.VipDesc[UIClass.LanguangType][10] : buy_time_limit.ToString();
                        Debua.TORVEFEN("times    " + restTimes);
						OneBtnClass.lblInfo.text = string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][9], 
                            PlayerConfig.UserBasic.vip_level, ((SystemStruct.VIP)SystemConfig.VipTable[int.Parse(PlayerConfig.UserBasic.vip_level)]).buy_energy_times, 
                            int.Parse(PlayerConfig.UserBasic.vip_level) + 1, restTimes);
				OneBtnClass.spBtn[1].GetComponent<ChangeLanguageTypeSp01>().UispName= ChineseConfig.ErrorBtnName[UIClass.LanguangType][5];


				if (recharge!=null) {
					
					UIEventListener.Get(OneBtnClass.spBtn[1]).onClick= recharge;
				}
				
			}	
			break;
			
		case "coin":
            SystemStruct.VIP current_vip2 = (SystemStruct.VIP)SystemConfig.VipTable[int.Parse(PlayerConfig.UserBasic.vip_level)];
            if (PlayerConfig.UserBasic.buy_coin_times < int.Parse(current_vip2.buy_coin_times) || int.Parse(current_vip2.buy_coin_times) == -1)
			{
				// Price and amount grow linearly with the times already bought, n: diamonds = 50 +
				// (n-1)*5 and coins = 10000 + (n-1)*2000, so n = 3 gives 60 diamonds for 14000
				// coins.
				int needDiamonds =  50 + (PlayerConfig.UserBasic.buy_coin_times - 1) * 5;
    			int buyCoinNum = 10000 + (PlayerConfig.UserBasic.buy_coin_times - 1) * 2000;
				// Unlike energy, the coin price is this computed needDiamonds, not a fixed charge.
				if (int.Parse(PlayerConfig.UserBasic.user_diamond) >= needDiamonds)
				{
					title.UispName = "002_wenzi46";
                    // 获取当前等级玩家可以一天里购买金币次数
                    int buy_time_limit = int.Parse(((SystemStruct.VIP)SystemConfig.VipTable[int.Parse(PlayerConfig.UserBasic.vip_level)]).buy_coin_times);
                    // Remaining coin purchases for the day, for example a limit of 10 with 4
                    // bought shows 6.
                    string restTimes = buy_time_limit < 0 ? ChineseConfig.VipDesc[UIClass.LanguangType][10] : (buy_time_limit - PlayerConfig.UserBasic.buy_coin_times).ToString();
                    OneBtnClass.lblInfo.text = string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][6],
                        buyCoinNum,
                       needDiamonds,
                       PlayerConfig.UserBasic.vip_level,
                       restTimes);
                    
                
					if (buy!=null) {
						
						UIEventListener.Get(OneBtnClass.spBtn[1]).onClick=buy;
					}
				
				}else{
					title.UispName = "002_wenzi45";
					OneBtnClass.lblInfo.text = ChineseConfig.AlertTwoBtn[UIClass.LanguangType][2];
					if (recharge!=null) {
						
						UIEventListener.Get(OneBtnClass.spBtn[1]).onClick= recharge;
					}
					
					
				}	
			}else{
				// Coin limit reached: this mirrors the energy branch, showing the next VIP level's
				// coin limit and relabelling button 1 for recharge.
				title.UispName = "002_wenzi46";
                int buy_time_limit = int.Parse(((SystemStruct.VIP)SystemConfig.VipTable[int.Parse(PlayerConfig.UserBasic.vip_level) + 1]).buy_coin_times);
						string restTimes = buy_time_limit < 0 ? ChineseConfig.VipDesc[UIClass.LanguangType][10] : buy_time_limit.ToString();
                        Debua.TORVEFEN("times    " + restTimes);
						OneBtnClass.lblInfo.text = string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][9], 
                            PlayerConfig.UserBasic.vip_level, ((SystemStruct.VIP)SystemConfig.VipTable[int.Parse(PlayerConfig.UserBasic.vip_level)]).buy_coin_times, 
                            int.Parse(PlayerConfig.UserBasic.vip_level) + 1, restTimes);
				
				if (recharge!=null) {
					
					UIEventListener.Get(OneBtnClass.spBtn[1]).onClick= recharge;
				}
				OneBtnClass.spBtn[1].GetComponent<ChangeLanguageTypeSp01>().UispName = ChineseConfig.ErrorBtnName[UIClass.LanguangType][5];
				
			}
			break;
		// Raids always show the upgrade prompt with the next VIP level's stage_raids_times; the
		// buy delegate is never used here.
		case  "raids": // 扫荡

                title.UispName = "002_wenzi47";
                int buy_limit = int.Parse(((SystemStruct.VIP)SystemConfig.VipTable[int.Parse(PlayerConfig.UserBasic.vip_level) + 1]).stage_raids_times);
				string restTime = buy_limit < 0 ? ChineseConfig.VipDesc[UIClass.LanguangType][10] : buy_limit.ToString();
				OneBtnClass.lblInfo.text = string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][8], 
					PlayerConfig.UserBasic.vip_level, ((SystemStruct.VIP)SystemConfig.VipTable[int.Parse(PlayerConfig.UserBasic.vip_level)]).stage_raids_times, 
					int.Parse(PlayerConfig.UserBasic.vip_level) + 1, restTime);
				
				if (recharge!=null) {
					
					UIEventListener.Get(OneBtnClass.spBtn[1]).onClick= recharge;
				}
				OneBtnClass.spBtn[1].GetComponent<ChangeLanguageTypeSp01>().UispName = ChineseConfig.ErrorBtnName[UIClass.LanguangType][5];
			
			break;
		// Any other type, including "diamond", shows the plain recharge prompt.
		default: // diamond
			title.UispName = "002_wenzi45";
			OneBtnClass.lblInfo.text = ChineseConfig.AlertTwoBtn[UIClass.LanguangType][2];
			if (recharge!=null) {
				
				UIEventListener.Get(OneBtnClass.spBtn[1]).onClick= recharge;
			}	
			OneBtnClass.spBtn[1].GetComponent<ChangeLanguageTypeSp01>().UispName = ChineseConfig.ErrorBtnName[UIClass.LanguangType][5];
			break;
		}

		// Cancel handling is shared by every type and set after the switch.
		if (cancel!=null) {
			UIEventListener.Get(OneBtnClass.spBtn[0]).onClick=cancel;
			UIEventListener.Get(OneBtnClass.spBtn[2]).onClick=cancel;
		}else{
			UIEventListener.Get(OneBtnClass.spBtn[0]).onClick=OneBtnClass.ClosePanel;
			UIEventListener.Get(OneBtnClass.spBtn[2]).onClick=OneBtnClass.ClosePanel;
		}
		return BuyTwo;
	}

    public static GameObject GiftPop(List<string[]> getBouns,CloseDelegate confirm = null)
    {
        // Removes the wait overlay, then builds the "GiftPlane" panel and passes the reward list
        // to GiftAlert.Bind.
        CancelWaiting();
        GameObject guiRootObject = GameObject.FindWithTag("UIParent");
        GameObject LoginBtnGiftPop =null;

		LoginBtnGiftPop =  NGUITools.AddChild(guiRootObject, NetworkResources.GetInstance().UIBundle.Load("GiftPlane") as GameObject);
			GiftAlert info = LoginBtnGiftPop.GetComponent<GiftAlert>();
			
			info.Bind(getBouns);
			
			LoginBtnGiftPop.transform.localPosition = new Vector3(0, 0, -1500);
			// A confirm callback becomes the panel's closeMethod; otherwise GiftAlert keeps its
			// own.
			if (confirm != null)
			{
				info.closeMethod=confirm;
			}

        return LoginBtnGiftPop;
    }

	#endregion	
	/// <summary>
	/// "coin" binds the buy button to BuyCoin, and every other type binds it to TempDelete, which
	/// buys energy. The popup is kept in UIClass.AlertObj, and each handler below destroys it.
	/// </summary>
	public static void TempPopup(string str="" ){
		if(str=="coin"){
			UIClass.AlertObj= BuyEventConfirm(str, 
				new UIEventListener.VoidDelegate(instance.BuyCoin), 
				new UIEventListener.VoidDelegate(instance.openShopPopWindow),new UIEventListener.VoidDelegate(instance.tempCancel) );
		}else{
		UIClass.AlertObj= BuyEventConfirm(str, 
			new UIEventListener.VoidDelegate(instance.TempDelete), 
			new UIEventListener.VoidDelegate(instance.openShopPopWindow),new UIEventListener.VoidDelegate(instance.tempCancel) );
		}
	}

	/// <summary>
	/// The coroutine is started by its string name, and the same name is passed to
	/// WebReturnDelegate, so renaming BuyBuyCoinServer means changing both strings.
	/// </summary>
	public void BuyCoin(GameObject go){

		StartCoroutine("BuyBuyCoinServer");
	}
	IEnumerator BuyBuyCoinServer(){

		// Element 0 of FilterPostString's result is used as the request URL and element 1 goes
		// along with it.
		string postString="userid=" + PlayerConfig.UserID;
		string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientShopApi  + "/coin",postString,false);
		string requsetText = string.Empty;
		// Yielding on the nested coroutine waits until the callback has stored the response text.
		yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],delegate(string value) {
			requsetText = value;
		},HttpParame[1]));
		
		JSONObject getBackJson=HttpClass.WebReturnDelegate(requsetText,this,"BuyBuyCoinServer");
		Debug.Log("BuyBuyCoinServer >>>>>> " + requsetText);
		// The object cast makes this a plain reference test, bypassing any == overload on
		// JSONObject; a null result stops here, leaving player data and the popup unchanged.
		if( ( object ) getBackJson == null ) {
			yield break;
		}
					// Player data is refreshed from "basic" first, then the coin purchase counter
					// is taken from the server's string field.
					LoadData.LoadBasic( getBackJson["basic"].Array);
                    PlayerConfig.UserBasic.buy_coin_times = int.Parse(getBackJson["buy_coin_times"].Str);
			// The confirmation is destroyed only after a successful reply, unlike TempDelete,
			// which destroys it before the request.
			Destroy(UIClass.AlertObj);
    		ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][8]);
	}
	

	/// <summary>
	/// Closes the confirmation first, then starts the energy request by name; the name must match
	/// buyEnergy and the string passed to WebReturnDelegate.
	/// </summary>
	public void TempDelete(GameObject o)
	{
		Destroy(UIClass.AlertObj);

		StartCoroutine("buyEnergy");
	}

	IEnumerator buyEnergy(){
		
		string postString="userid=" + PlayerConfig.UserID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientShopApi + "/energy",postString,false);
		string requestString = string.Empty;

		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],delegate(string value) {
			requestString = value;
		},httpString[1]));

		Debua.TORVEFEN(requestString);

		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"buyEnergy");
		if( ( object ) json == null ) {
			yield break;
		}

		
		// Same update order as the coin purchase: basic data first, then buy_energy_times from its
		// string field.
		LoadData.LoadBasic(json["basic"].Array);

		PlayerConfig.UserBasic.buy_energy_times = int.Parse(json["buy_energy_times"].Str);
		
		ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][8]);
	}

	/// <summary>
	/// Used as the cancel handler for every TempPopup confirmation.
	/// </summary>
	public void tempCancel(GameObject o)
	{
		Destroy(UIClass.AlertObj);
	}
	
	public void openShopPopWindow(GameObject o)
	{


		Destroy(UIClass.AlertObj);
		// Outside the "Main" scene it loads Main and sets UIClass.needOpenShow; inside Main it
		// opens the shop directly.
		if (Application.loadedLevelName != "Main")
		{
            // needOpenShow is false only for a player at exactly level 10 without the
            // user-id-prefixed "isOpenedJJC" key, or at exactly level 20 without "isOpenedYZ". For
            // example, level 10 with no JJC key gives false, and level 11 gives true.
            if ((!PlayerPrefs.HasKey(PlayerConfig.UserBasic.user_id + "isOpenedJJC") && int.Parse(PlayerConfig.UserBasic.user_level) == 10) || (!PlayerPrefs.HasKey(PlayerConfig.UserBasic.user_id + "isOpenedYZ") && int.Parse(PlayerConfig.UserBasic.user_level) == 20))
			{  
				UIClass.needOpenShow = false;
			}
			else
			{
				UIClass.needOpenShow = true;
			}	
			
			Application.LoadLevel("Main");
		}
		else
		{
			MainSceneContoller.Instance.showShop();
		}	
	}
	
	public  void BuyBag(GameObject go)
	{
		Destroy(UIClass.AlertObj);
		// The diamond check happens on the client before any request; if it fails, a recharge
		// prompt whose confirm opens the shop replaces UIClass.AlertObj.
		if (int.Parse(PlayerConfig.UserBasic.user_diamond) >= int.Parse(SystemConfig.ChargesInfo.BagExpansion))
		{
			StartCoroutine("BuyBagServer");
		}
		else
		{
			UIClass.AlertObj= ErrorTwoBtn(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][2],new UIEventListener.VoidDelegate(openShopPopWindow));
		}	
	}

	IEnumerator BuyBagServer()
	{
		string postString="userid=" + PlayerConfig.UserID;
        // Posts only the user id to the bag API's "/buy" path.
        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientBagApi + "/buy", postString, false);
        string requsetText = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], delegate(string value)
        {
            requsetText = value;
        }, HttpParame[1]));
		
		JSONObject getBackJson=HttpClass.WebReturnDelegate(requsetText,this,"BuyBagServer");
		UIClass.Nornetro("Enlarge >>>>>> " + requsetText);
		if( ( object ) getBackJson == null ) {
			yield break;
		}
		
		// Besides a non-null reply, success requires "error" to be 0; otherwise the server's "msg"
		// text is shown in a one-button alert.
		if (getBackJson["error"].Number==0) {
			LoadData.LoadBasic( getBackJson["basic"].Array);
			ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][8]);
		}else{
			ErrorBtn(getBackJson["msg"].Str);
		}
		
	

	}
}
