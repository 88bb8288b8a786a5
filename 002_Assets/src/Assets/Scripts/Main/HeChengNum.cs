/*
 * A quantity picker for composing fragments into an item. SetComposeInfo reads the compose table
 * to find how many items the held fragments allow, and the add, subtract and max buttons keep
 * nowNums within that range. Confirming posts the fragment ID and quantity to the bag compose API
 * and reloads player data from the reply. It then replaces this panel with a HeChengGetPanel under
 * the same parent.
 */
using UnityEngine;
using System.Collections;

public class HeChengNum : MonoBehaviour 
{
	public UIEventListener Hecheng;
	public UIEventListener addNum;
	public UIEventListener decletNum;
	public UIEventListener maxNum;
	public UISprite icon;
	public UILabel lblItemName;
	public UILabel heChengNum;
	public UIEventListener Bg;
	private int nowNums = 0;
	private int maxNums = 10;
	public UILabel HavNum;
	public UISprite SuiPianIcon;
	private string getItemID;
	private string fid;
	/// <summary>
	/// True only when at least one item can be composed; it raises the lower bound of nowNums from
	/// 0 to 1.
	/// </summary>
	private bool IsCanHeCheng= false;
	public UILabel ChooseNumLbl;
	void Start () 
	{
		ChooseNumLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][4];
		Bg.onClick = (UIEventListener.VoidDelegate)CloseKuang;
		addNum.onClick = (UIEventListener.VoidDelegate)AddNum;
		decletNum.onClick = (UIEventListener.VoidDelegate)JianNum;
		maxNum.onClick = (UIEventListener.VoidDelegate)MaxNumcoo;
		Hecheng.onClick = (UIEventListener.VoidDelegate)HeChengOk;
	}

	public void SetComposeInfo(string ItemID,int count)
	{
		IsCanHeCheng = false;
		PlayerStruct.ZenlalioItem tmp = GlobalPetsController.GetCurrentItemDetail(ItemID);
		SuiPianIcon.spriteName = tmp.Icon;
		fid = ItemID;
		Debug.LogError(count);
		SystemStruct.Compose tmp2 = (SystemStruct.Compose)SystemConfig.ComposeTable[ItemID];
		// Integer division: 25 fragments with frag_amount 10 give maxNums 2, shown as 1/2 with
		// nowNums 1. Fewer than 10 fragments give 0 and leave nowNums unchanged.
		maxNums = count / int.Parse(tmp2.frag_amount);
		HavNum.text = count+"/"+tmp2.frag_amount;
		if(maxNums >0)
		{
			nowNums = 1;
			IsCanHeCheng = true;
		}
		heChengNum.text = nowNums+"/"+maxNums;
		getItemID = tmp2.item_id;
		SystemStruct.ResourceType item =(SystemStruct.ResourceType)SystemConfig.ResTable[tmp2.item_id];
		icon.spriteName = item.Icon;
		lblItemName.text = item.Name;
	}

	private void CloseKuang(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		Destroy(gameObject);
	}

	private void AddNum(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		nowNums ++;
		// Clamps at maxNums, so with maxNums 0 the count stays at 0.
		if(nowNums >= maxNums)
		{
			nowNums = maxNums;
		}
		heChengNum.text = nowNums+"/"+maxNums;
	}

	private void JianNum(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		nowNums--;

		// A composable panel never goes below 1; any other panel never goes below 0.
		if(nowNums <= 1 && IsCanHeCheng)
		{
			nowNums = 1;
		}else if(nowNums <= 0 && !IsCanHeCheng)
		{
			nowNums = 0;
		}
		heChengNum.text = nowNums+"/"+maxNums;
	}

	private void MaxNumcoo(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		nowNums = maxNums;
		heChengNum.text = nowNums+"/"+maxNums;
	}

	private void HeChengOk(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// A zero quantity shows an error alert instead of sending a request.
		if(nowNums > 0)
		{
			StartCoroutine ("ComposeItems");
		}
		else
		{
			AlertController.ErrorBtn(ChineseConfig.StoreType[UIClass.LanguangType][2], null);
		}
	}


	private IEnumerator ComposeItems ()
	{
		// fids is the fragment ID, an underscore and the chosen quantity, so two items end the
		// value with _2.
		string postString = "userid=" + PlayerConfig.UserID + "&fids=" + fid+ "_" +nowNums;
		string[] httpString = HttpClass.FilterPostString (BasicConfig.ClientBagApi + "/compose", postString, false);
		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL (httpString [0], (string value) => 
		{
			requestString = value;
		},	httpString [1], true, null));
		Debua.TORVEFEN (requestString, null);
		Boomlagoon.JSON.JSONObject json = HttpClass.WebReturnDelegate (requestString, this, "ComposeItems");
		// An unusable reply stops here, and the panel stays open.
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
		
		// The result panel is added under the parent because this panel is destroyed right after;
		// it shows nowNums as the item count.
		GameObject GetObj = NGUITools.AddChild(gameObject.transform.parent.gameObject,NetworkResources.GetInstance().UIBundle.Load("HeChengGetPanel") as GameObject);
		HeChengGetPanel hechengget = GetObj.GetComponent<HeChengGetPanel>();
		hechengget.BindGetItem(getItemID,nowNums);
		Destroy(gameObject);
	}
}
