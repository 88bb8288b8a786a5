using UnityEngine;

// 商店界面
public class Shop : MonoBehaviour {

	// 充值后VIP等级变了：打开着的VIP页改为显示玩家现在的等级（没打开的VIP页打开时自己读）
	public void InitVip()
	{
		ShopVip vip = GetComponentInChildren<ShopVip>();
		if (vip == null)
			return;
		vip.level = int.Parse(PlayerConfig.UserBasic.vip_level);
		vip.RefreshBonusLabel();
	}
}
