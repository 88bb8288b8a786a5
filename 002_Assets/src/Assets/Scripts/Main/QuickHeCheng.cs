/*
 * Lists every fragment stack passed to Bind alongside the item it composes into, then submits all
 * of them in one compose request. Bind builds the rows and the fids string. The confirm button
 * posts that string, reloads player data and lets StoreHousePanelControlls refresh and show the
 * success view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuickHeCheng: MonoBehaviour 
{
	public UIEventListener SureHecheng;
	public UIEventListener BreakKuang;
	public GameObject list;
	public UIEventListener Btn_Cha;
	/// <summary>
	/// Built by Bind as ID_count pairs joined by |; Bind appends to any value already here.
	/// </summary>
	public string fids = string.Empty;

	void Start () 
	{
		BreakKuang.onClick = (UIEventListener.VoidDelegate)BackKuang;
		SureHecheng.onClick = (UIEventListener.VoidDelegate)SubmitHC;
		Btn_Cha.onClick = (UIEventListener.VoidDelegate)BackKuang;

	}

	private void BackKuang(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		Destroy(gameObject);
	}

	public void Bind(List<PlayerStruct.Item> itemList)
	{

		for(int i = 0;i < itemList.Count;i++)
		{
			GameObject go = NGUITools.AddChild(list, NetworkResources.GetInstance().UIBundle.Load("HeChengItem") as GameObject);
			// Two-column grid: x is -160 or 160 and each row sits 100 units lower, so i = 3 lands
			// at (160, 20).
			go.transform.localPosition = new Vector3(-160+ i % 2 * 320, 120 - 100 * (i / 2),0);
			PlayerStruct.Item tmp = itemList[i];
			SystemStruct.ResourceType itemBefore = (SystemStruct.ResourceType)SystemConfig.ResTable[tmp.ItemID];
			SystemStruct.Compose composeInfo = (SystemStruct.Compose)SystemConfig.ComposeTable[tmp.ItemID];
			QuickHeChengItem qhcItem = go.GetComponent<QuickHeChengItem>();
			qhcItem.spBefore.spriteName = itemBefore.Icon;
			qhcItem.lblBefore.text = tmp.Amount + "/" + composeInfo.frag_amount;
			SystemStruct.ResourceType itemAfter = (SystemStruct.ResourceType)SystemConfig.ResTable[composeInfo.item_id];
			qhcItem.spAfter.spriteName = itemAfter.Icon;
			// Integer division of held fragments by frag_amount, so 25 and 10 give 2; this text is
			// also the count sent in fids.
			qhcItem.lblAfter.text = (int.Parse(tmp.Amount)/int.Parse(composeInfo.frag_amount)).ToString();
			fids = fids+tmp.ItemID +"_" +qhcItem.lblAfter.text+"|";
		}

		// Removes the trailing |. An empty list leaves fids empty, and Substring then throws
		// ArgumentOutOfRangeException, so at least one item is expected.
		fids = fids.Substring(0,fids.Length-1);

	}

	private void SubmitHC(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		StartCoroutine ("ComposeItems");
	}

	private IEnumerator ComposeItems ()
	{
		string postString = "userid=" + PlayerConfig.UserID + "&fids=" + fids;
		string[] httpString = HttpClass.FilterPostString (BasicConfig.ClientBagApi + "/compose", postString, false);
		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL (httpString [0], (string value) => 
		{
			requestString = value;
		},	httpString [1], true, null));
		Debua.TORVEFEN (requestString, null);
		Boomlagoon.JSON.JSONObject json = HttpClass.WebReturnDelegate (requestString, this, "ComposeItems");
		if (json == null)
			yield break;
		LoadData.LoadBasic (json.GetArray ("basic"));
		if (json.ContainsKey ("pet")) {
			if (json.GetArray ("pet") != null)
				LoadData.ReLoadPetList (json.GetArray ("pet"), true);
		}
		if (json.ContainsKey ("item")) {
			if (json.GetArray ("item") != null)
				LoadData.ReLoadItemList (json.GetArray ("item"), true);
		}
		// Unlike HeChengNum, this panel is not destroyed here.
		StoreHousePanelControlls.Instance.DataInitialFunction();
		StoreHousePanelControlls.Instance.ShowComposeSucceed(SureHecheng.gameObject);
		
	}
}
