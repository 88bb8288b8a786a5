/*
 * Shows a reward panel whose icons come from PlayerConfig.UserBasic.FirstBlood and are laid out by
 * GetItems on Start. Claiming requires UserBasic.TotleRMB above zero. If it is, GetShouChongItems
 * posts a bonus request and reloads basic, pet and item data from the reply. If not, a two-button
 * alert offers the shop through AlertToStore. Each exit goes through Close, which refreshes the
 * red-dot icons on MainSceneContoller before destroying the panel.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

public class UIShouChongPanel : MonoBehaviour {
	
	public UIEventListener btnClose;
	public UIEventListener btnLJCZ;
	public UIEventListener btnGetAllItems;
	
	public GameObject itemTag;
	
	/// <summary>
	/// Kept so that AlertToStore can destroy the alert whose button it handles.
	/// </summary>
	private GameObject alert;
	// Use this for initialization
	void Start () {
		btnClose.onClick = Close;
		btnLJCZ.onClick = LJCZ;
		btnGetAllItems.onClick = GetAllItems;
		GetItems();
	}
	
	private void LJCZ(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		MainSceneContoller.Instance.openshop(null);
		Close(null);
	}
	
	private void GetAllItems(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		if(int.Parse(PlayerConfig.UserBasic.TotleRMB) > 0)
		{
			StartCoroutine("GetShouChongItems");
		}
		else
		{
			alert = AlertController.ErrorTwoBtn(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][10], AlertToStore, null, null, null);
		}
	}
	
	private void AlertToStore(GameObject go)
	{
		Destroy(alert);
		MainSceneContoller.Instance.openshop(null);
		Close(null);
	}
	
	//获得物品
	private void GetItems()
	{
		int num = 0;
		Debug.LogError(PlayerConfig.UserBasic.FirstBlood.Count);
		foreach(string[] strTemp in PlayerConfig.UserBasic.FirstBlood)
		{
			GameObject tip = NGUITools.AddChild(itemTag, NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);	
			// Icons sit 100 units apart starting at x = -140, so the third entry (num 2) lands at
			// x = 60.
			tip.transform.localPosition = new Vector3(-140 + 100 * num, 0);
			// Each entry holds an icon id at index 0 and an integer count at index 1.
			tip.GetComponent<TipItem>().BindIcon(strTemp[0], int.Parse(strTemp[1]));
			
			tip.GetComponent<UIPanel>().depth = 53;
			
			num++;
		}
	}
	
	private IEnumerator GetShouChongItems()
	{
		string postString = "userid=" + PlayerConfig.UserID + "&aid=14&condition=0";
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientActivityApi + "/bonus", postString, false);	

		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],
		(string value) => {
			requestString = value;
		},
		httpString[1]));
		
		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "GetShouChongItems");
		if(json == null) {
			yield break;
		}
		LoadData.LoadBasic(json.GetArray("basic"));
		if (json.ContainsKey("pet") && json.GetArray("pet") != null) {
			LoadData.ReLoadPetList(json.GetArray("pet"), false);
		}
		
		if (json.ContainsKey("item") && json.GetArray("item") != null) {
			LoadData.ReLoadItemList(json.GetArray("item"), false);
		}
		// Cleared once the server has granted the rewards, so the claimed list is not offered
		// again.
		PlayerConfig.UserBasic.FirstBlood = null;
		
		AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][9], null);
		Close(null);
		
	}
	
	
	private void Close (GameObject go) {
		MusicCtrl.PlayEffect("button");
		// The pet panel position is reset only when no other main-scene panel is open.
		if(MainSceneContoller.Instance.currentPanel == null)
		{
			MainSceneContoller.Instance.resetPetPanelPos();
		}
		MainSceneContoller.Instance.CheckRedIcon();
		Destroy(gameObject);
	}
}
