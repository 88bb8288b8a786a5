/*
 * Copies the three text fields of a ShopStructData.Gem into a shop entry's labels. It then shows
 * or hides the is_TuiJian object according to the struct's flag.
 */
using UnityEngine;

public class ShopGemScript : MonoBehaviour {

	public UILabel Label_baoshiCount;
	public UILabel Label_info;
	public UILabel Label_price;
	public GameObject is_TuiJian;

	public void setgemInfo(ShopStructData.Gem gem)
	{
		Label_baoshiCount.text = gem.Label_baoshiCount;
		Label_info.text = gem.Label_info;
		Label_price.text = gem.Label_price;
		NGUITools.SetActive(is_TuiJian, gem.is_TuiJian);
	}
}
public class ShopStructData
{

    public struct Gem
    {
        public string Label_baoshiCount; //Gem
        public string Label_info; //Txt
        public string Label_price;//Money
        public bool is_TuiJian;//是否是推荐商品
    }
}
