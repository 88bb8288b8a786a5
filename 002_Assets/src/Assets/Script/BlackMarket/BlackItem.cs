/*
 * Displays one black market item, and everything is driven by assigning Data. The setter shows
 * either the pet icon or the item icon and adds a badge for resType 3 or 9. It also fills the
 * labels, colours the price against the player's matching currency and masks the item when
 * Buy_status is not 0.
 */
using UnityEngine;

public class BlackItem : MonoBehaviour {
	
	public UISprite DisableBg; //物品不可获取时显示的icon背景
	public UISprite NormalBg;  //物品可获取时显示的icon背景
	public UISprite Mask; //物品不可获取时显示的遮罩
	public GameObject OutIcon; //物品不可获取时的那个数字“0”
	public UISprite ItemIcon;   //物品icon
	public UIPetIcon petIcon;   //宠物icon
	public UISprite RefitIcon; //物品的改装图标
	public UISprite buyTypeIcon; //多个类型用精灵来显示
	public UILabel ItemNumLabel;   //物品数量
	public UILabel ItemNameLabel;  //物品名字
	public UILabel ItemPriceLabel; //物品价格
	
	PlayerStruct.BlackItemInfo _data; //数据
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Passing true hides the mask and the "0" marker, and passing false shows both.
	/// </summary>
	void enableItem(bool isEnable)
	{
		if(isEnable == true)
		{
			Mask.gameObject.SetActive(false);
			OutIcon.gameObject.SetActive(false);
		}else{
			Mask.gameObject.SetActive(true);
			OutIcon.gameObject.SetActive(true);
		}
	}
	/// <summary>
	/// Buy_type "1" compares the price with coins, "2" with diamonds and "3" with diamond debris.
	/// For example, price "500" against 300 coins turns the price red. Any other type keeps the
	/// current icon and leaves the price white.
	/// </summary>
	void setPriceLabelState()
	{
		bool isRed = false; //默认不是红色
		
		switch(_data.Buy_type)
		{
		case "1":
			buyTypeIcon.spriteName = "010_icon1";
			if(int.Parse(_data.Item_price) > int.Parse(PlayerConfig.UserBasic.user_coins))
			{
				
				//红色
				isRed = true;
			}
			break;
		case "2":
			buyTypeIcon.spriteName = "002_chongzhizuanshi";
			if(int.Parse(_data.Item_price) > int.Parse(PlayerConfig.UserBasic.user_diamond))
			{
				//红色
				isRed = true;
			}
			break;
		case "3":
			buyTypeIcon.spriteName = "010_icon5";
			if(int.Parse(_data.Item_price) > int.Parse(PlayerConfig.UserBasic.user_diamond_debris))
			{
				//红色
				isRed = true;
			}
			break;
		}
		
		buyTypeIcon.MakePixelPerfect();
		
		if(isRed == true)
		{
			ItemPriceLabel.color = Color.red;
		}else{
			ItemPriceLabel.color = Color.white;
		}
		
	}
	
	/// <summary>
	/// Setting this refreshes every widget at once, so the referenced UI fields must be assigned
	/// first.
	/// </summary>
	public PlayerStruct.BlackItemInfo Data
	{
		get{return _data;}
		set{
			_data = value;
			if(_data.isPet){
				ItemIcon.gameObject.SetActive(false);
				petIcon.gameObject.SetActive(true);
				petIcon.Pet = _data.pet;
				petIcon.SetPetInfo();
			}else{
				ItemIcon.gameObject.SetActive(true);
				petIcon.gameObject.SetActive(false);
				ItemIcon.spriteName = _data.Item_icon;
			}
			ItemNameLabel.text = _data.Item_name;
			if(_data.resType == "3"){//改装芯片
				RefitIcon.spriteName = "004_gaizhuang15";
				RefitIcon.gameObject.SetActive(true);
			}else if(_data.resType == "9"){//宠物碎片
				RefitIcon.spriteName = "004_suipianlei";
				RefitIcon.gameObject.SetActive(true);
			}else{
				RefitIcon.gameObject.SetActive(false);
			}
			ItemNumLabel.text = _data.Item_amount;
			ItemPriceLabel.text = _data.Item_price;
			setPriceLabelState(); //设置物品价格文字状态
			// 0 means buyable, and any other parsed value masks the item.
			if(int.Parse(_data.Buy_status) == 0){//可买状态
				enableItem(true);
			}else{
				enableItem(false);//不可买状态
			}
		}
	}
}
