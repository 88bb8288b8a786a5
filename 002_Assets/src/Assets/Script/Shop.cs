/*
 * Builds the shop screen: it wires each tab to ShowPage, opens the first page, and creates one gem
 * item per RechargeList entry. Each item is named by its product_id so that Pay can find the entry
 * again from the clicked object. Pay hands the purchase to the Android activity's sdkPay. InitVip
 * refreshes the VIP page only if it is currently found.
 */
using UnityEngine;

// 商店界面：钻石页（系统表 Shop 的商品，即 SystemConfig.RechargeList，每个一个 ShopGemScript）和 VIP 页（ShopVip）。
// 买钻石交给安卓的支付 SDK；付款后 SDK 回调 MusicController.sdkChargeCallback，由它向服务器查询充值结果（sdkCharge）。
public class Shop : MonoBehaviour {

	public UIEventListener[] tabs;	// [0] 钻石页，[1] VIP页
	public GameObject[] pages;
	public GameObject gemGrid;
	public GameObject gemPrefab;

	void Start()
	{
		for (int i = 0; i < tabs.Length; i++)
			tabs[i].onClick = ShowPage;
		// ShowPage also plays the button sound, so opening the shop plays it once.
		ShowPage(tabs[0].gameObject);
		for (int i = 0; i < SystemConfig.RechargeList.Count; i++)
		{
			SystemStruct.Recharge r = SystemConfig.RechargeList[i];
			GameObject go = NGUITools.AddChild(gemGrid, gemPrefab);
			go.name = r.product_id;
			// Items sit in four columns 200 apart starting at x -300, with rows 220 apart starting
			// at y 100; for example, i=5 lands at (-100, -120).
			go.transform.localPosition = new Vector3(-300 + 200 * (i % 4), 100 - 220 * (i / 4), 0);
			ShopStructData.Gem gem;
			gem.Label_baoshiCount = r.item_amount;
			gem.Label_info = r.product_desc;
			gem.Label_price = r.item_price;
			gem.is_TuiJian = r.recommend_state == "1";
			go.GetComponent<ShopGemScript>().setgemInfo(gem);
			UIEventListener.Get(go).onClick = Pay;
		}
	}

	void ShowPage(GameObject tab)
	{
		MusicCtrl.PlayEffect("button");
		for (int i = 0; i < pages.Length; i++)
			NGUITools.SetActive(pages[i], tabs[i].gameObject == tab);
	}

	// 买一个商品：交给支付 SDK（用户，商品，名称，价格）
	void Pay(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// If two entries share a product_id, the first one is always bought.
		SystemStruct.Recharge r = SystemConfig.RechargeList.Find(x => x.product_id == go.name);
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("sdkPay", PlayerConfig.UserID, r.product_id, r.product_name, r.item_price);
	}

	// 充值后VIP等级变了：打开着的VIP页改为显示玩家现在的等级（没打开的VIP页打开时自己读）
	public void InitVip()
	{
		// GetComponentInChildren searches only active children here, so a hidden VIP page is left
		// to read the level itself.
		ShopVip vip = GetComponentInChildren<ShopVip>();
		if (vip == null)
			return;
		vip.level = int.Parse(PlayerConfig.UserBasic.vip_level);
		vip.RefreshBonusLabel();
	}
}
