/*
 * Shows the benefits of one VIP tier at a time and lets the player page through tiers. Start reads
 * the player's level, raising 0 to 1, and hooks the two arrows. RefreshBonusLabel returns the old
 * rows to a pool, builds parallel lists of benefit text and icon names from
 * SystemConfig.VipTable[level], and starts refreshList to place one pooled row per line. Arrow
 * clicks change level under a half-second lockout, and RefreshButton hides the arrow that would
 * leave the range minLevel..maxLevel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ShopVip : MonoBehaviour {
	public  GameObject vip_lastBtn;
	public  GameObject vip_nextBtn;
	public UILabel levelLabel;
	public GameObject itemParent;
	public ChangeLanguageTypeSp01 GuangGaoTu;
	
	private int minLevel = 1;//玩家最低VIP
	/// <summary>
	/// Last index of SystemConfig.VipTable, read when the component is created; level indexes that
	/// table directly, so this is the highest tier that can be shown.
	/// </summary>
	private int maxLevel = SystemConfig.VipTable.Count - 1;
	public int level;
	/// <summary>
	/// Benefit lines for the shown tier; each Add is paired with one to VipIconName, so index i of
	/// both lists describes the same row.
	/// </summary>
	private List<string> vipInfoList = new List<string>();
	private List<string> VipIconName = new List<string>();
	private float initX = -60;//item初始坐标
	private float initY = 12;
	private float hGap = 175;
	private float vGap = 210;
	private float xianVGap = 70;
	private List<GameObject> itemPool = new List<GameObject>();
	private List<GameObject> currentItemList = new List<GameObject>();
	private List<GameObject> xianPool = new List<GameObject>();
	private List<GameObject> xianList = new List<GameObject>();
	public UILabel NeedMoney;
	/// <summary>
	/// Cleared by an arrow click and set again by CHangePress 0.5 seconds later, so at most one
	/// tier change is taken per half second.
	/// </summary>
	private bool CanPress=true;
	// Use this for initialization
	void Start () {
		level=int.Parse(PlayerConfig.UserBasic.vip_level);
		InitVIP();
		CanPress=true;
		RefreshButton();
	}
	/// <summary>
	/// 刷新方法
	/// </summary>
	void InitVIP()
	{
		if(level==0)
		{
			level=1;
		}
	    UIEventListener.Get(vip_lastBtn).onClick=lastVip;
        UIEventListener.Get(vip_nextBtn).onClick=nextVip;
		RefreshBonusLabel();
	}
	public void RefreshBonusLabel()
	{	
		itemParent.GetComponent<UIScrollView>().ResetPosition();
		RefreshButton();
		levelLabel.text=level.ToString();
		// The banner sprite name is the prefix plus the level, e.g. level 3 gives "005tupian3";
		// the first child, when present, gets the same name.
		GuangGaoTu.UispName="005tupian"+level.ToString();
		if(GuangGaoTu.transform.childCount!=0)
		{
		GuangGaoTu.transform.GetChild(0).GetComponent<UISprite>().spriteName="005tupian"+level.ToString();
		}
		
		// Old rows are pooled before the lists are cleared, so each rebuild reuses them instead of
		// creating new ones.
		releaseToPool();
		vipInfoList.Clear();
		VipIconName.Clear();
		SystemStruct.VIP ShopVipInfo = (SystemStruct.VIP) SystemConfig.VipTable[level];
		
		
		int tempMoney= int.Parse(ShopVipInfo.rmb_cost);
		NeedMoney.text=string.Format(ChineseConfig.VipDesc[UIClass.LanguangType][14],tempMoney.ToString());
		
		vipInfoList.Add(string.Format(ChineseConfig.VipDesc[UIClass.LanguangType][0],ShopVipInfo.buy_arena_times));//竞技场购买次数增加
		VipIconName.Add(ChineseConfig.VipIcon[11]);
		// A value of "-1" is replaced by slot 10 of the same language table; any other value is
		// inserted as it is.
		vipInfoList.Add(string.Format(ChineseConfig.VipDesc[UIClass.LanguangType][1],
			ShopVipInfo.buy_coin_times == "-1"? ChineseConfig.VipDesc[UIClass.LanguangType][10] : ShopVipInfo.buy_coin_times));//金币兑换次数
		VipIconName.Add(ChineseConfig.VipIcon[10]);
		vipInfoList.Add(string.Format(ChineseConfig.VipDesc[UIClass.LanguangType][2],
			ShopVipInfo.buy_energy_times == "-1" ? ChineseConfig.VipDesc[UIClass.LanguangType][10] : ShopVipInfo.buy_energy_times));//体力兑换次数
		VipIconName.Add(ChineseConfig.VipIcon[6]);
		// This test is numeric, so any negative count, not only "-1", gets the slot 10 text.
		if (int.Parse(ShopVipInfo.stage_raids_times) < 0) {
			vipInfoList.Add(string.Format(ChineseConfig.VipDesc[UIClass.LanguangType][3], ChineseConfig.VipDesc[UIClass.LanguangType][10]));//精英关卡扫荡上限 无限制
			VipIconName.Add(ChineseConfig.VipIcon[5]);
		} else {
			vipInfoList.Add(string.Format(ChineseConfig.VipDesc[UIClass.LanguangType][3],ShopVipInfo.stage_raids_times));//精英关卡扫荡上限
			VipIconName.Add(ChineseConfig.VipIcon[5]);
		}
		// Stored as a fraction and shown as a percent: "0.25" becomes 25; InvariantCulture keeps
		// "." as the decimal point whatever the device locale.
		vipInfoList.Add(string.Format(ChineseConfig.VipDesc[UIClass.LanguangType][4],(float.Parse(ShopVipInfo.stage_exp_get_addition, System.Globalization.CultureInfo.InvariantCulture) * 100).ToString()));//精英关卡经验*
		VipIconName.Add(ChineseConfig.VipIcon[2]);
		vipInfoList.Add(string.Format(ChineseConfig.VipDesc[UIClass.LanguangType][5],(float.Parse(ShopVipInfo.stage_coin_get_addition, System.Globalization.CultureInfo.InvariantCulture) * 100).ToString()));//精英关卡金币*
		VipIconName.Add(ChineseConfig.VipIcon[3]);
		vipInfoList.Add(string.Format(ChineseConfig.VipDesc[UIClass.LanguangType][6],ShopVipInfo.black_market_level));
		VipIconName.Add(ChineseConfig.VipIcon[0]);
		// Only counts above 1 add this row, and a skipped row moves every later row up one place.
		if(int.Parse(ShopVipInfo.warship_number)>1)
		{
			vipInfoList.Add(string.Format(ChineseConfig.VipDesc[UIClass.LanguangType][7],ShopVipInfo.warship_number));
			VipIconName.Add(ChineseConfig.VipIcon[8]);
		}
		vipInfoList.Add(string.Format(ChineseConfig.VipDesc[UIClass.LanguangType][8],
			(float.Parse(ShopVipInfo.pet_level_up_exp_addition, System.Globalization.CultureInfo.InvariantCulture) * 100).ToString()));//宠物升级经验*
		VipIconName.Add(ChineseConfig.VipIcon[1]);
        if(ShopVipInfo.vip_award_tools!=string.Empty)
		{	
		  vipInfoList.Add(string.Format(ChineseConfig.VipDesc[UIClass.LanguangType][12],ShopVipInfo.vip_award_tools));//附赠道具 
		  VipIconName.Add(ChineseConfig.VipIcon[7]);	
		}
		vipInfoList.Add(string.Format(ChineseConfig.VipDesc[UIClass.LanguangType][11], ShopVipInfo.black_refresh_times));//黑市刷新次数
		VipIconName.Add(ChineseConfig.VipIcon[9]);
		
		// Strings made only of digits, or empty ones, match and add no row; a value with any other
		// character is shown through slot 13.
		System.Text.RegularExpressions.Regex reg=new System.Text.RegularExpressions.Regex("^[0-9]*$");
		if(reg.IsMatch(ShopVipInfo.free_lottery_tickets))
		{

		}
		else
		{
			vipInfoList.Add(string.Format(ChineseConfig.VipDesc[UIClass.LanguangType][13], ShopVipInfo.free_lottery_tickets));//赠送良田券
			VipIconName.Add(ChineseConfig.VipIcon[4]);
		}
		StartCoroutine("refreshList");
	}
	
	/// <summary>
	/// 刷新Item
	/// </summary>
	/// <returns></returns>
	IEnumerator refreshList()
	{
		currentItemList.Clear();
		int count = vipInfoList.Count;
		for (int i = 0; i < count; i++) {
			int col = i % 3;//3表示3列
			int row = i / 3;
			string info = vipInfoList[i];
			GameObject item = getItemFromPool();
			item.transform.parent = itemParent.transform;
			item.transform.localScale = new Vector3(1, 1, 1);
			item.GetComponent<ShopVipItem>().setInfo(info,VipIconName[i]);
			item.SetActive(true);
			// Rows stack in one column at x 105, 50 units apart: row 0 at y 65, row 1 at 15, row 3
			// at -85. Yielding after each row places one row per frame.
			item.transform.localPosition = new Vector3( 105, 65-i*50, 0);
			currentItemList.Add(item);
			yield return item;
		}
	}
	
	/// <summary>
	/// 点击前一级别VIP的事件方法
	/// </summary>
	/// <param name="o"></param>
	void lastVip(GameObject o)
	{
		MusicCtrl.PlayEffect("button");	
		if(!CanPress){ return ; }
		CanPress=false;
		Invoke("CHangePress",0.5f);
		// No bound check here; the range holds because RefreshButton hides the previous arrow at
		// minLevel and the next arrow at maxLevel.
		level --;
		RefreshBonusLabel();
	}
	/// <summary>
	/// 点击后一级别VIP的事件方法
	/// </summary>
	/// <param name="o"></param>
	void nextVip(GameObject o)
	{
		MusicCtrl.PlayEffect("button");		
		if(!CanPress){ return ; }
		CanPress=false;
		Invoke("CHangePress",0.5f);
		level ++;
		RefreshBonusLabel();
	}
	/// <summary>
	/// 刷新按钮
	/// </summary>
	void RefreshButton()
	{
		if (level == minLevel) {
			NGUITools.SetActive(vip_lastBtn, false);
			NGUITools.SetActive(vip_nextBtn, true);
		} else if (level == maxLevel) {
			NGUITools.SetActive(vip_nextBtn, false);
			NGUITools.SetActive(vip_lastBtn, true);
		} else {
			NGUITools.SetActive(vip_lastBtn, true);
			NGUITools.SetActive(vip_nextBtn, true);
		}
	}
	/// <summary>
	/// Takes the last pooled row, removing it from the end of the list, or asks
	/// UIClass.GenerateCurrentObj for a "ShopVipItem" when the pool is empty.
	/// </summary>
	GameObject getItemFromPool()
	{
		GameObject item;
		if (itemPool.Count > 0) {
			item = itemPool[itemPool.Count - 1];
			itemPool.RemoveAt(itemPool.Count -1);
		} else {
		    item= UIClass.GenerateCurrentObj("ShopVipItem", null);
		}
		return item;
	}
	void releaseToPool()
	{
		for (int i = 0; i < currentItemList.Count; i++) {
			currentItemList[i].SetActive(false);
			itemPool.Add(currentItemList[i]);
		}
		currentItemList.Clear();
	}
	
	GameObject getXianFromPool()
	{
		GameObject xian;
		if (xianPool.Count > 0) {
			xian = xianPool[xianPool.Count - 1];
			xianPool.RemoveAt(xianPool.Count -1);
		} else {
		    xian= UIClass.GenerateCurrentObj("VipXian", null);
		}
		return xian;
	}

	void CHangePress()
	{
		CanPress=true;
	}
}
