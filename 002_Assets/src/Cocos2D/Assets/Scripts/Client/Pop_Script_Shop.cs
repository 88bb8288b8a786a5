using UnityEngine;

public class ShopGemScript : MonoBehaviour {



	public void setgemInfo(ShopStructData.Gem gem) { }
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
