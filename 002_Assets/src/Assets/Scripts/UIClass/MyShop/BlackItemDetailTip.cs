/*
 * Shows the detail popup for one black-market offer and runs its purchase.
 * SetCurrentStoreDetailTips fills the labels and icons from the offer and colours the price by the
 * player's balance. The buy button compares the price with the currency named by Buy_type and
 * opens either a notice or a confirmation alert. Confirming starts _buyItem, which posts the
 * purchase, reloads player data and tells BlackShopController.Instance to mark the offer sold. The
 * panel then tweens out and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Boomlagoon.JSON;

public class BlackItemDetailTip : MonoBehaviour {
	public GameObject UIPanelDetail;
	public UISprite Frame;
	public UISprite Icon;
	public UIPetIcon petIcon;
	public UILabel Name;
	public UILabel Property;
	public UILabel ItemNum;
	public GameObject UsefulProp;
	public UILabel PetPropIndex;
	public UILabel PetProp;
	public UILabel PetLimitIndex;
	public UILabel PetLimit;
	public UILabel AddPropIndex;
	public UILabel AddProp;
	public UILabel DescriptionIndex;
	public UILabel Description;
	
	public UILabel PriceLabel;
	public UILabel BuyNumLabel;
	public UISprite buyTypeIcon;

	public List<GameObject> ItemDetailObj;

	public UIEventListener buyBtn;
	public UIEventListener exitBtn;

	private bool eventAction = true;

	/// <summary>
	/// Parsed from Item_amount each time the tip is filled, then shown as the "× n" count and in
	/// the buy-number text.
	/// </summary>
	private int totalAmount;
	/// <summary>
	/// Count of property icons placed so far; each new icon sits 28 units further left.
	/// </summary>
	private int properyIndex;

	/// <summary>
	/// Most recent alert opened by this panel, closed by openShop or buyItem before they act.
	/// </summary>
	private GameObject popWindow;

	private PlayerStruct.BlackItemInfo _info;
	
	public UILabel ChangeLbl;

	/// <summary>
	/// Cleared while _buyItem's request is running and restored when it ends, including when the
	/// response is null.
	/// </summary>
	private bool canBuy = true;

	void Start () {
		ChangeLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][3];
		buyBtn.onClick = onBuyHdl;
		exitBtn.onClick = exit;
	}

	void Update () {

	}

	private void exit(GameObject o)
	{
		exitCurrentPanel();
	}

	/// <summary>
	/// Buy_type "1" checks coins, "2" diamonds and "3" diamond debris; any other value opens no
	/// alert. For example, price "120" against 100 coins gives a one-button notice. Lacking
	/// diamonds instead offers a confirm that opens the shop rather than buying.
	/// </summary>
	private void onBuyHdl(GameObject o)
	{
		MusicCtrl.PlayEffect("button");
		switch(_info.Buy_type)
		{
		case "1":
			if(int.Parse(_info.Item_price) > int.Parse(PlayerConfig.UserBasic.user_coins))
			{
				popWindow = AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][10],null);
			}
			else
			{
				popWindow = AlertController.ErrorTwoBtn(string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][14],_info.Item_price),buyItem,null,ChineseConfig.ErrorBtnName[UIClass.LanguangType][1],null);
			}
			break;
		case "2":
			if(int.Parse(_info.Item_price) > int.Parse(PlayerConfig.UserBasic.user_diamond))
			{
				popWindow = AlertController.ErrorTwoBtn(string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][16],_info.Item_price),openShop,null,ChineseConfig.ErrorBtnName[UIClass.LanguangType][1],null);
			}
			else
			{
				popWindow = AlertController.ErrorTwoBtn(string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][13],_info.Item_price),buyItem,null,ChineseConfig.ErrorBtnName[UIClass.LanguangType][1],null);
			}
			break;
		case "3":
			if(int.Parse(_info.Item_price) > int.Parse(PlayerConfig.UserBasic.user_diamond_debris))
			{
				popWindow = AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][11],null);
			}
			else
			{
				popWindow = AlertController.ErrorTwoBtn(string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][15],_info.Item_price),buyItem,null,ChineseConfig.ErrorBtnName[UIClass.LanguangType][1],null);
			}
			break;
		}
	}

	/// <summary>
	/// Closes the pending alert first so it does not stay over the shop that opens next.
	/// </summary>
	void openShop(GameObject o)
	{
		if (popWindow != null) {
			popWindow.GetComponent<UIAlertClass> ().ClosePanel (o);
		}
		MainSceneContoller.Instance.openshop (null);
	}

	/// <summary>
	/// The coroutine is started by name, so it can be found by that name later.
	/// </summary>
	void buyItem(GameObject o)
	{
		if (popWindow != null) {
			popWindow.GetComponent<UIAlertClass> ().ClosePanel (o);
		}
		StartCoroutine ("_buyItem");
	}

	/// <summary>
	/// Posts userid and the offer's Black_id to the shop API. A null parsed response restores
	/// canBuy and stops. Only error "0" applies the result; any other error leaves the panel open
	/// and the shop unchanged.
	/// </summary>
	IEnumerator _buyItem(){
		canBuy = false;
		string postString 		= "userid="+PlayerConfig.UserID+"&bid="+_info.Black_id;
		string[] httpString 	= HttpClass.FilterPostString(BasicConfig.ClientShopApi+"/black", postString, true);
		string requestString	= string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL (httpString[0], (string value) => {
			requestString = value;
		}, httpString[1], true));
		
		Debua.TORVEFEN(requestString);
		
		JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "_buyItem");
		if(json == null)
		{
			canBuy = true;
			yield break;
		}
		
		if(json["error"].Str == "0"){
			LoadData.LoadBasic(json["basic"].Array);

			// The pet and item arrays are optional in the reply; each list is reloaded only when
			// present.
			if(json.ContainsKey("pet") && json.GetArray("pet") != null){
				LoadData.ReLoadPetList(json.GetArray("pet"));
			}

			if(json.ContainsKey("item") && json.GetArray("item") != null){
				LoadData.ReLoadItemList(json.GetArray("item"));
			}

			// The gift popup takes pairs of [item id, amount]; here it shows a single pair for the
			// bought offer.
			List<string[]> getBouns = new List<string[]> ();
			string[] itemInfo = new string[2];
			itemInfo [0] = _info.Item_id;
			itemInfo [1] = _info.Item_amount;
			getBouns.Add (itemInfo);
			AlertController.GiftPop(getBouns);

			// Marks the offer sold in the shop's object and list, refreshes the debris label (the
			// purchase may have spent debris) and rebinds the player header before the panel
			// closes.
			BlackShopController.Instance.refreshSingleItem(_info);
			BlackShopController.Instance.UpdateSuipian();
			MainSceneContoller.Instance.BindPlayerInfo();

			exitCurrentPanel();
		}

		canBuy = true;
	}

	/// <summary>
	/// Called once right after the panel is created (see MoveEnter). Pets (ItemType -1) show
	/// leadership and hp and attack computed for the pet's level; other offers show their icon
	/// sprite. ItemType 0 (resource types "2" and "6") hides the ItemDetailObj rows. Every other
	/// ItemType, pets and refit parts included, shows those rows.
	/// </summary>
	public void SetCurrentStoreDetailTips(PlayerStruct.BlackItemInfo info)
	{
		_info = info;
		clearPropertyIcons ();
		enableDesc (!_info.isPet);
		switchPropStyle (_info.isPet);
		if(_info.isPet){
			Icon.gameObject.SetActive(false);
			petIcon.gameObject.SetActive(true);
			petIcon.Pet = _info.pet;
			petIcon.SetPetInfo();
			SystemStruct.Pet currentPet = (SystemStruct.Pet)SystemConfig.PetTable[_info.pet.PetID];
			PetProp.text = currentPet.leadership;
			PetLimit.text = PlayerConfig.CaculateValue(currentPet.hp_factor_a,currentPet.hp_factor_b,currentPet.hp_factor_c,_info.pet.Level).ToString();
			AddProp.text = PlayerConfig.CaculateValue(currentPet.attack_factor_a,currentPet.attack_factor_b,currentPet.attack_factor_c,_info.pet.Level).ToString();
		}else{
			Icon.gameObject.SetActive(true);
			petIcon.gameObject.SetActive(false);
			Icon.spriteName = _info.Item_icon;
		}
		
		if(_info.ItemType == 0)
		{
			disactiveItemDetailPanel();
			PlayerStruct.ZenlalioItem currentItem = _info.Item;
			Name.text = _info.Item_name;
			Description.text = _info.Item_desc;
			
			totalAmount = int.Parse(_info.Item_amount);
			ItemNum.text = "× "+totalAmount.ToString();
			Property.text = string.Empty;
			PriceLabel.text = _info.Item_price;
			BuyNumLabel.text = string.Format(ChineseConfig.ItemPluseTips[UIClass.LanguangType][26], totalAmount.ToString());
			setPriceLabelState();
		}
		else
		{
			activeItemDetailPanel();
			if(_info.resType == "3")
			{
				PetLimit.text = string.Empty;
				PlayerStruct.ZenlalioRefitParts currentItem = _info.RefitItem;
				// refit_target is a bit mask, and each of bits 1, 2, 4 and 8 that is set adds one
				// icon. For example "5" sets 1 and 4, so two icons go to x=0 and x=-28.
				int _selectedPort = int.Parse(currentItem.refit_target);
				properyIndex = 0;
				setCurrentPropertyIcon(_selectedPort,1);
				setCurrentPropertyIcon(_selectedPort,2);
				setCurrentPropertyIcon(_selectedPort,4);
				setCurrentPropertyIcon(_selectedPort,8);
				
				// "0" means no target pet, so PetLimit stays empty from the line above.
				if(currentItem.target_pet_id != "0")
				{
					SystemStruct.Pet currentPet = (SystemStruct.Pet)SystemConfig.PetTable[currentItem.target_pet_id];
					PetLimit.text = currentPet.pet_name;
				}
				
				// An additional property takes precedence over StationID. When both are "0",
				// AddPropIndex keeps the text switchPropStyle gave it and AddProp is left
				// untouched.
				if(currentItem.additional_property_id != "0")
				{
					UIClass.YululuError("currentItem.additional_property_id : "+currentItem.additional_property_id);
					AddPropIndex.text = ChineseConfig.ItemPluseTips[UIClass.LanguangType][24];
					AddProp.text = GlobalPetsController.GetAddPropertyDes (currentItem.additional_property_id);
				}
				else if(currentItem.StationID != "0")
				{
					SystemStruct.StateProperty currentPet  = (SystemStruct.StateProperty)SystemConfig.StateTable[currentItem.StationID];
					AddPropIndex.text = ChineseConfig.ItemPluseTips[UIClass.LanguangType][25];
					AddProp.text = currentPet.state_name;
				}
				
				Description.text = currentItem.Desc;
				
				// 设置部件类型
				Property.text = GlobalPetsController.GetRefitTypeProperty(_info.ItemType);
			}
			else if(_info.isPet)
			{
				Property.text = string.Empty;
				Description.text = string.Empty;
			}

			Name.text = _info.Item_name;
			totalAmount = int.Parse(_info.Item_amount);
			ItemNum.text = "× "+totalAmount.ToString();
			PriceLabel.text = _info.Item_price;
			BuyNumLabel.text = string.Format(ChineseConfig.ItemPluseTips[UIClass.LanguangType][26], totalAmount.ToString());
			setPriceLabelState();
		}
	}

	private void enableDesc(bool isEnable){
		DescriptionIndex.gameObject.SetActive (isEnable);
		Description.gameObject.SetActive (isEnable);
	}

	/// <summary>
	/// Relabels the three property rows for pets or items. For items PetProp is blanked, because
	/// the item branches never write it.
	/// </summary>
	private void switchPropStyle(bool isPet){
		if (isPet) {
			PetPropIndex.text = ChineseConfig.ItemPluseTips[UIClass.LanguangType][30];
			PetLimitIndex.text = ChineseConfig.ItemPluseTips[UIClass.LanguangType][31];
			AddPropIndex.text = ChineseConfig.ItemPluseTips[UIClass.LanguangType][32];
		} else {
			PetProp.text = string.Empty;
			PetPropIndex.text = ChineseConfig.ItemPluseTips[UIClass.LanguangType][27];
			PetLimitIndex.text = ChineseConfig.ItemPluseTips[UIClass.LanguangType][28];
			AddPropIndex.text = ChineseConfig.ItemPluseTips[UIClass.LanguangType][29];
		}
	}

	/// <summary>
	/// Repeats onBuyHdl's balance check so the price turns red when the player cannot afford it and
	/// white otherwise. It also picks the currency icon. An unknown Buy_type keeps the current icon
	/// and shows white.
	/// </summary>
	private void setPriceLabelState()
	{
		bool isLack = false;
		switch(_info.Buy_type)
		{
		case "1":
			buyTypeIcon.spriteName = "010_icon1";
			if(int.Parse(_info.Item_price) > int.Parse(PlayerConfig.UserBasic.user_coins)){
				isLack = true;
			}
			break;
		case "2":
			buyTypeIcon.spriteName = "002_chongzhizuanshi"; 
			if(int.Parse(_info.Item_price) > int.Parse(PlayerConfig.UserBasic.user_diamond))
			{
				isLack = true;
			}
			break;
		case "3":
			buyTypeIcon.spriteName = "010_icon5"; 
			if(int.Parse(_info.Item_price) > int.Parse(PlayerConfig.UserBasic.user_diamond_debris))
			{
				isLack = true;
			}
			break;
		}
		
		if(isLack)
		{
			PriceLabel.color = Color.red;
		}
		else
		{
			PriceLabel.color = Color.white;
		}
	}
	
	/// <summary>
	/// Removes property icons left from an earlier fill. Destroy takes effect at the end of the
	/// frame, and properyIndex is reset separately before new icons are placed.
	/// </summary>
	private void clearPropertyIcons()
	{
		
		foreach(Transform child in UsefulProp.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
	}
	
	/// <summary>
	/// Adds an icon only when propertyValue's bit is set in currentPropery, with its sprite looked
	/// up from that bit value.
	/// </summary>
	private void setCurrentPropertyIcon(int currentPropery,int propertyValue)
	{
		int state = currentPropery&propertyValue;
		if(state > 0)
		{
			GameObject current = UIClass.GenerateCurrentObj("StorePropertyIcon",UsefulProp.transform);
			current.GetComponent<UISprite>().spriteName = GlobalPetsController.GetCurrentMainPropName(propertyValue.ToString());
			current.transform.localPosition = new Vector3((-properyIndex)*28,0f,0f);
			properyIndex++;
		}
	}

	private void activeItemDetailPanel()
	{
		for(int i=0;i<ItemDetailObj.Count;i++)
		{
			ItemDetailObj[i].gameObject.SetActive(true);
		}
	}

	private void disactiveItemDetailPanel()
	{
		for(int i=0;i<ItemDetailObj.Count;i++)
		{
			ItemDetailObj[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Starts the slide-out tween and destroys the panel after the same duration, so it disappears
	/// only once it is off screen.
	/// </summary>
	private void exitCurrentPanel()
	{
		TweenPosition.Begin(UIPanelDetail, UIClass.PageScrollDuration, UIClass.ScrollOutPosition);
		Invoke("discurrentPanel",UIClass.PageScrollDuration);
	}
	
	private void discurrentPanel()
	{
		// Frees assets that nothing references any more before the panel object itself is
		// destroyed.
		Resources.UnloadUnusedAssets();
		Destroy(this.gameObject);
	}
}
