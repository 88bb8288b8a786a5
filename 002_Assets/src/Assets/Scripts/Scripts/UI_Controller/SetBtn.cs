/*
 * Swaps the button's own sprite and, through ChangeLanguageTypeSp01, its text sprite, which lands
 * on the first child if there is one.
 */
using UnityEngine;

// 设置界面的开关按钮（音乐）：开和关用不同的底图和文字
public class SetBtn : MonoBehaviour {

	public void setEnable(bool enable)
	{
		if (enable) {
			GetComponent<UISprite>().spriteName = "004_anniu10";
			GetComponent<ChangeLanguageTypeSp01>().UispName = "008_wenzikaiqi";
		} else {
			GetComponent<UISprite>().spriteName = "004_anniu26";
			GetComponent<ChangeLanguageTypeSp01>().UispName = "008_wenziguanbi";
		}
	}
}
