/*
 * Both overloads build the dialog through AlertController.ErrorTwoBtn. The longer one then sets
 * each button's background sprite by name.
 */
using UnityEngine;

// 战斗里的两个按钮的提示框，通过AlertController创建，返回提示框
public class GameUIAlert {

	public static GameObject show(string content, UIEventListener.VoidDelegate confirm, UIEventListener.VoidDelegate cancel)
	{
		return AlertController.ErrorTwoBtn(content, confirm, cancel);
	}

	// confirmText、cancelText：按钮上文字的图片名；confirmBg、cancelBg：按钮的底图
	public static GameObject show(string content, UIEventListener.VoidDelegate confirm, UIEventListener.VoidDelegate cancel,
		string confirmText, string cancelText, string confirmBg, string cancelBg)
	{
		GameObject alert = AlertController.ErrorTwoBtn(content, confirm, cancel, confirmText, cancelText);
		UIAlertClass info = alert.GetComponent<UIAlertClass>();
		// Index 1 is the confirm button and index 0 the cancel one. The alert needs a UIAlertClass
		// that has both.
		info.spBtn[1].GetComponent<UISprite>().spriteName = confirmBg;
		info.spBtn[0].GetComponent<UISprite>().spriteName = cancelBg;
		return alert;
	}
}
