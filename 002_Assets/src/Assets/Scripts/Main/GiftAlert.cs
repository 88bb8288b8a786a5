/*
 * Shows a gift popup that lays out one item icon per bonus entry. It closes on the OK button
 * unless LotteryShow is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftAlert : MonoBehaviour 
{
	public UISprite sptitle;					//标题
	public UIEventListener btnOK;				//确定按钮
	public bool LotteryShow;					//如果是抽奖就不注册按钮消息
	public CloseDelegate closeMethod;

	void Start () 
	{
		if(LotteryShow == false)
		{
			btnOK.onClick = (UIEventListener.VoidDelegate)Close;
		}
	}

	/// <summary>
	/// 绑定提示值
	/// </summary>
	/// <param name="getBouns">礼包信息</param>
	public void Bind(List<string[]> getBouns)
	{
		// Each entry holds an item ID at index 0 and a count at index 1.
		for(int i = 0;i < getBouns.Count;i++)
		{
			string[] tmp = getBouns[i];
			GameObject go = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
			// Centres the row with 100-unit spacing, so for 3 entries x is -100, 0 and 100.
			go.transform.localPosition = new Vector3(0 - 50 * (getBouns.Count - 1) + 100 * i, 0, 0);
			Destroy(go.GetComponent<UIPanel>());
			go.GetComponent<TipItem>().BindIcon(tmp[0], int.Parse(tmp[1]));
			go.GetComponent<TipItem>().spIcon.depth = 2;
		}
	}

	/// <summary>
	/// 关闭页面
	/// </summary>
	/// <param name="go">触发对象</param>
	public void Close(GameObject go = null)
	{
		MusicCtrl.PlayEffect("button");
		// The optional callback runs before the pet panel reset and before the popup is destroyed.
		if(closeMethod != null)
		{
			closeMethod();
		}
		if (MainSceneContoller.Instance != null && MainSceneContoller.Instance.currentPanel == null)
		{
			MainSceneContoller.Instance.resetPetPanelPos();
		}
		Destroy(gameObject);
	}
}
