/*
 * Lets the player choose how many of one stored resource to sell and sends the sale.
 * SetCurrentStoreDetailTips loads the unit price and owned count. The minus, plus and max buttons
 * keep the chosen count between zero and the owned amount, and the sell button posts it to the
 * server. Clicks are throttled through eventAction, which is cleared on each accepted click and
 * restored after UIClass.EventGap seconds. Every way of closing rebuilds the storehouse grid
 * through StoreHousePanelControlls.Instance and then destroys this panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIStoreSaleDetail : MonoBehaviour {
	public UISprite Frame;
	public UISprite Icon;
	public UILabel Name;
	public UILabel Property;
	public UILabel ItemNum;
	public List<UIEventListener> EventHandle;
	public List<UIEventListener> SaleNumEventHandle;
	public UILabel SaleSinglePirce;
	public UILabel SaleNum;
	public UILabel SaleAllCoins;

	public UILabel ChooseSaleLbl;
	public UILabel SaleCoinLbl;
	public UILabel SaleGetLbl;

	/// <summary>
	/// Chosen sale count, kept between 0 and totalAmount by the buttons.
	/// </summary>
	int currentSaleNum;
	int totalAmount;
	int singleValue;
	string itemSaleInfo = string.Empty;
	bool eventAction = true;
	void Start () {
		ChooseSaleLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][5];
		SaleCoinLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][6];
		SaleGetLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][7];
		for(int i = 0;i < EventHandle.Count;i++){
			EventHandle[i].onClick = EventHandleFunction;
		}
		for(int i =0 ; i < SaleNumEventHandle.Count;i++){
			SaleNumEventHandle[i].onClick = SaleNumEventHandleFunction;
		}

	}
	void SaleNumEventHandleFunction(GameObject pt){
		MusicCtrl.PlayEffect("button");
		// Clicks are accepted only when not throttled and when fewer than two touches are down.
		if(eventAction && Input.touchCount< 2){
		eventAction = false;
		Invoke("_activeEventAction",UIClass.EventGap);
				switch (pt.gameObject.name) {
				case "mins_btn":
					if(currentSaleNum > 0){
						currentSaleNum --;
						}
						break;
				case "plus_btn":
						if(currentSaleNum < totalAmount){
							currentSaleNum ++;
						}
						break;
				case "max_btn":currentSaleNum = totalAmount;break;
				default:break;
				}
				updateCurrentSaleDetail();
		}
	}
	void EventHandleFunction(GameObject pt){
		MusicCtrl.PlayEffect("button");
		if(eventAction&& Input.touchCount< 2){
		eventAction = false;
		Invoke("_activeEventAction",UIClass.EventGap);
				switch (pt.gameObject.name) {
				case"cancle_btn":discurrentPanel();break;
				case "sale_btn":
						// A zero count closes the panel without sending a request.
						if(currentSaleNum != 0){
							StartCoroutine("SaleSameThings");
							}
						else{
							discurrentPanel();
							}
						break;
				default:break;
				}
		}
	}

	void _activeEventAction(){
		eventAction = true;
	}
	public void SetCurrentStoreDetailTips(string[] Array){
		itemSaleInfo = Array[1];
		// Types "2", "6" and "9" read name, price and amount from the item detail. Type "3" also
		// fills Property from the refit type. Any other type uses the ResTable price and the
		// UserItemList amount.
		if(Array[0] == "2" || Array[0] == "6" || Array[0] == "9"){
			PlayerStruct.ZenlalioItem currentitem = GlobalPetsController.GetCurrentItemDetail(Array[1]);
			Icon.spriteName = currentitem.Icon;
			Name.text = currentitem.Name;
			singleValue = int.Parse(currentitem.SellPrice);
			totalAmount = int.Parse(currentitem.Amount);
			ItemNum.text = "× "+ totalAmount;
			Property.text = string.Empty;
		}
		else if(Array[0] == "3"){
			PlayerStruct.ZenlalioRefitParts currentreftparts = GlobalPetsController.GetCurrentReftPartDetail(Array[1]);
			Icon.spriteName = currentreftparts.Icon;
			Name.text = currentreftparts.Name;
			singleValue = int.Parse(currentreftparts.SellPrice);
			totalAmount = int.Parse(currentreftparts.Amount);
			ItemNum.text = "× "+ totalAmount;
			Property.text = GlobalPetsController.GetRefitTypeProperty(int.Parse(currentreftparts.Type));
		}
		else{
			SystemStruct.ResourceType currentRes = (SystemStruct.ResourceType)SystemConfig.ResTable[Array[1]];
			PlayerStruct.Item currentitem = (PlayerStruct.Item)PlayerConfig.UserItemList[Array[1]];
			Icon.spriteName = currentRes.Icon;
			Name.text = currentRes.Name;
			singleValue = int.Parse(currentRes.Price);
			totalAmount = int.Parse(currentitem.Amount);
			ItemNum.text = "× "+ totalAmount;
			Property.text = string.Empty;
		}
		
		SaleSinglePirce.text = singleValue.ToString();
		SaleAllCoins.text = "0";
		SaleNum.text = "0";
	}



	public IEnumerator SaleSameThings () {
		string itemSaleID = string.Empty;

		// The items parameter is "id|count", so selling 3 gives itemSaleInfo + "|3".
		string itemSaleInfos = itemSaleInfo +"|"+ currentSaleNum.ToString();

		string postString = "userid="+PlayerConfig.UserID+"&type="+2+"&items="+itemSaleInfos;
		string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientBagApi+"/sell", postString, false);
		string requsetText = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],(string value)=>{requsetText = value;},HttpParame[1]));
		Debug.Log("ladder data >>>>>>>>> "+requsetText);
		JSONObject getBackJson  = HttpClass.WebReturnDelegate(requsetText,this,"SaleSameThings");
			if(getBackJson==null){
				yield break;
			}
			// On error 0, the basic data is reloaded and the remaining count is passed on; for
			// example, 10 owned with 4 sold passes "6".
			if(getBackJson["error"].Number == 0){
				LoadData.LoadBasic(getBackJson["basic"].Array);
				LoadData.RemoveResFromItemList(itemSaleInfo,(totalAmount-currentSaleNum).ToString());
			}
			else{
				AlertController.ErrorBtn(getBackJson["msg"].Str,null);
			}
			// The panel closes after both success and server error.
			discurrentPanel();
			
	}
	void discurrentPanel(){
		Resources.UnloadUnusedAssets();
		StoreHousePanelControlls.Instance.DataInitialFunction();
		Destroy(gameObject);
	}
	void updateCurrentSaleDetail(){
		SaleNum.text = currentSaleNum.ToString();
		// Total coins equal count times unit price, for example 4 × 25 = 100.
		SaleAllCoins.text = (currentSaleNum * singleValue).ToString();
	}
}
