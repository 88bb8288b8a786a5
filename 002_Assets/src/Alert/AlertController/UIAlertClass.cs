/*
 * Holds an alert's labels, title sprite and buttons for its creator to fill. ClosePanel destroys
 * the whole alert and ignores its argument.
 */
using UnityEngine;

// 提示框上的控件：AlertController创建提示框后填文字、给按钮绑定点击
public class UIAlertClass : MonoBehaviour {

	// 提示的内容
	public UILabel lblInfo;

	// 说明框的标题
	public UILabel TiTleLbl;

	// 标题图片（用ChangeLanguageTypeSp01换图）
	public UISprite lblTitle;

	// 输入框显示的文字
	public UILabel InPutThing;

	// 按钮：两个按钮的框[0]取消、[1]确定、[2]关闭
	public GameObject[] spBtn;

	public bool isTwo;

	// 关闭提示框
	public void ClosePanel(GameObject go = null)
	{
		Destroy(gameObject);
	}
}
