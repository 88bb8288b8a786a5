/*
 * Invite-friend panel. On start it fetches the player's code, invited count, claimed tiers and any
 * inviter code, then builds one UIInviteItem row per bonus tier in ascending order. The claimed
 * state lives in isCanGetItem as "0" or a comma list, and its entry count indexes both AwardPeo,
 * for the next threshold, and allInvi, for the next row to claim. Claiming posts that row's
 * condition, then marks the row and extends the list locally without refetching. Entering a code
 * posts it and swaps the input for the accepted code.
 */
using Boomlagoon.JSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIInvitePanel : MonoBehaviour
{
	public UILabel lblyaoqingma;
	
	public UILabel lblbeiyaoqingshuru;
	
	public UILabel lblyichenggongyaoqing;
	
	public UILabel lblInputPlzEnterCode;
	
	public UIEventListener btnClose;
	
	public UIEventListener btnInvite;
	
	public UIEventListener btnCopy;
	
	public UILabel lblCode;
	
	public UILabel lblInvitedCount;
	
	public UIInput inputCode;
	
	public GameObject Grid;
	
	public UIEventListener Btn_getAward;
	
	public GameObject alreadyInviteGo;
	
	public UILabel alreadyInviteLabel;
	
	/// <summary>
	/// Claimed list from the server: "0" when no tier is claimed, else comma-separated tier counts
	/// such as "1,5". GetInviteJL extends it after each claim.
	/// </summary>
	private string isCanGetItem;
	
	/// <summary>
	/// Tier key sent by GetInviteJL. GetInviteBouns sets it just before starting that coroutine.
	/// </summary>
	private string condition;
	
	/// <summary>
	/// Rows in build order, ascending by tier, so index k is the (k+1)-th tier to claim.
	/// </summary>
	private List<UIInviteItem> allInvi = new List<UIInviteItem>();
	
	/// <summary>
	/// Invite counts needed for successive tiers. Entry n is the threshold once n tiers are
	/// claimed.
	/// </summary>
	private string[] AwardPeo = new string[]
	{
		"1",
		"5",
		"10",
		"20"
	};

	
	private void Start()
	{
		this.lblyaoqingma.text = ChineseConfig.Invite[(int)UIClass.LanguangType][1];
		this.lblbeiyaoqingshuru.text = ChineseConfig.Invite[(int)UIClass.LanguangType][2];
		this.lblyichenggongyaoqing.text = ChineseConfig.Invite[(int)UIClass.LanguangType][3];
		this.lblInputPlzEnterCode.text = ChineseConfig.Invite[(int)UIClass.LanguangType][4];
		this.btnClose.onClick = new UIEventListener.VoidDelegate(this.Close);
		this.btnInvite.onClick = new UIEventListener.VoidDelegate(this.OnClickInvite);
		this.Btn_getAward.onClick = new UIEventListener.VoidDelegate(this.GetInviteBouns);
		this.GetInfo();
	}
	
	private void GetInviteBouns(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		if (this.isCanGetItem == "0")
		{
			this.condition = this.allInvi[0].condition;
		}
		else
		{
			string[] array = this.isCanGetItem.Split(new char[]
			{
				','
			});
			// With "1,5" claimed, the split has two entries, so row 2, the third tier, is the one
			// claimed next.
			this.condition = this.allInvi[array.Length].condition;
		}
		base.StartCoroutine("GetInviteJL");
	}
	
	private void GetInfo()
	{
		base.StartCoroutine("GetInviteCode");
	}
	
	public IEnumerator GetInviteCode()
	{
	
		
		string postString = "userid=" + PlayerConfig.UserID + "&act=list";
		string[] HttpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/invite", postString, false);
		string RequestString = string.Empty;
		yield return base.StartCoroutine(WebAsync.CheckForMissingURL(HttpString[0], delegate(string value)
		{
			RequestString = value;

		}, HttpString[1], true, null));
		Debua.TORVEFEN(RequestString, null);
		// A null result ends the coroutine before any label or row is touched.
		JSONObject json = HttpClass.WebReturnDelegate(RequestString, this, "GetInviteCode");
		if (json == null)
		{
			yield break;
		}
		if (json.ContainsKey("list") && json.GetArray("list") != null)
		{
			JSONArray jSONArray = json.GetArray("list");
			// The list array is positional: code, invited count, claimed list, then the inviter's
			// code.
			this.lblCode.text = jSONArray[0].Str;
			this.lblInvitedCount.text = jSONArray[1].Str;
			this.isCanGetItem = jSONArray[2].Str;
			// A non-null fourth entry means this player already entered someone's code, so the
			// input and invite button are hidden and that code is shown instead.
			if (jSONArray[3].Str != null)
			{
				this.alreadyInviteLabel.text = jSONArray[3].Str;
				NGUITools.SetActive(this.alreadyInviteGo, true);
				NGUITools.SetActive(this.inputCode.gameObject, false);
				NGUITools.SetActive(this.btnInvite.gameObject, false);
			}
		}
		int num = 1;
		if (this.isCanGetItem != "0")
		{
			string[] array = this.isCanGetItem.Split(new char[]
			{
				','
			});
			// Example: claimed "1,5" gives threshold AwardPeo[2] = 10. Four claimed entries run
			// past the table and give int.MaxValue, which keeps the button hidden.
			num = (array.Length < this.AwardPeo.Length) ? int.Parse(this.AwardPeo[array.Length]) : int.MaxValue;
		}
		// The unclaimed state uses the first threshold of 1, so a single successful invite shows
		// the claim button.
		if (int.Parse(this.lblInvitedCount.text) >= num)
		{
			this.Btn_getAward.gameObject.SetActive(true);
		}
		else
		{
			this.Btn_getAward.gameObject.SetActive(false);
		}
		if (json.ContainsKey("bonus") && json.GetArray("bonus") != null)
		{
			JSONArray jSONArray = json.GetArray("bonus");
			LoadData.LoadInviteBonus(jSONArray);
		}
		int num2 = 0;
		List<int> list = new List<int>();
		// Keys are parsed and sorted as numbers, so "10" follows "5" instead of following "1" as a
		// string sort would put it.
		foreach (string text in PlayerConfig.UserInviteBonusList.Keys)
		{
			list.Add(int.Parse(text));
		}
		list.Sort();
		this.allInvi.Clear();
		
		foreach (int current in list)
		{
			UnityEngine.Debug.LogError(current);
			List<PlayerStruct.InviteBonus> item = (List<PlayerStruct.InviteBonus>)PlayerConfig.UserInviteBonusList[current.ToString()];
			GameObject gameObject = NGUITools.AddChild(this.Grid, NetworkResources.GetInstance().UIBundle.Load("InviteItem") as GameObject);
			// Rows stack downward 160 units apart, and each row is named by its index.
			gameObject.transform.localPosition = new Vector3(0f, (float)(0 - 160 * num2), 0f);
			gameObject.GetComponent<UIInviteItem>().Bind(item, this.isCanGetItem, this.lblInvitedCount.text);
			gameObject.name = num2.ToString();
			this.allInvi.Add(gameObject.GetComponent<UIInviteItem>());
			num2++;
		}
		yield break;
	}
	
	private void Close(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		NGUITools.Destroy(base.gameObject);
	}
	
	private void OnClickInvite(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		if (this.inputCode.value.Length > 0)
		{
			base.StartCoroutine("Invite");
		}
	}
	
	public IEnumerator Invite()
	{
	
		string postString = "userid=" + PlayerConfig.UserID + "&act=use&id=" + this.inputCode.value;
		string[] HttpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/invite", postString, false);
		string RequestString = string.Empty;
		yield return base.StartCoroutine(WebAsync.CheckForMissingURL(HttpString[0], delegate(string value)
		{

			RequestString = value;

		}, HttpString[1], true, null));
		Debua.TORVEFEN(RequestString, null);
		JSONObject json = HttpClass.WebReturnDelegate(RequestString, this, "Invite");
		if (json == null)
		{
			yield break;
		}
		// Only an error value of 0 counts as acceptance. Any other reply leaves the input and
		// invite button visible.
		if (json.ContainsKey("error") && json.GetNumber("error") == 0.0)
		{
			this.alreadyInviteLabel.text = this.inputCode.value;
			NGUITools.SetActive(this.alreadyInviteGo, true);
			NGUITools.SetActive(this.inputCode.gameObject, false);
			NGUITools.SetActive(this.btnInvite.gameObject, false);
			if (json.ContainsKey("msg"))
			{
				AlertController.ErrorBtn(json["msg"].Str, null);
			}
		}
		yield break;
	}
	
	public IEnumerator GetInviteJL()
	{
	
		
		// condition must already hold the tier key chosen by GetInviteBouns.
		string postString = "userid=" + PlayerConfig.UserID + "&aid=3&condition=" + this.condition;
		string[] HttpString = HttpClass.FilterPostString(BasicConfig.ClientActivityApi + "/bonus", postString, false);
		string RequestString = string.Empty;
		yield return base.StartCoroutine(WebAsync.CheckForMissingURL(HttpString[0], delegate(string value)
		{
			RequestString = value;

		}, HttpString[1], true, null));
		Debua.TORVEFEN(RequestString, null);
		JSONObject json = HttpClass.WebReturnDelegate(RequestString, this, "GetInviteJL");
		if (json == null)
		{
		
			yield break;
		}
		JSONArray jSONArray = json.GetArray("basic");
	
		if (json.ContainsKey("basic") && json.GetArray("basic") != null)
		{
			LoadData.LoadBasic(jSONArray);
		}
		if (json.ContainsKey("pet") && json.GetArray("pet") != null)
		{
			LoadData.ReLoadPetList(json.GetArray("pet"), true);
		}
		else
		{
			// When the reply lacks a pet or item array, the cached list is emptied rather than
			// kept.
			UIClass.petList.Clear();
		}
		if (json.ContainsKey("item") && json.GetArray("item") != null)
		{
			LoadData.ReLoadItemList(json.GetArray("item"), true);
		}
		else
		{
			UIClass.itemList.Clear();
		}
		// Local update that follows the claim: the claimed row's badge is shown and its threshold
		// appended. For example, "1" becomes "1,5", so the threshold computed below becomes 10.
		if (this.isCanGetItem == "0")
		{
			this.allInvi[0].spalreadyGet.gameObject.SetActive(true);
			this.isCanGetItem = this.AwardPeo[0];
		}
		else
		{
			string[] array = this.isCanGetItem.Split(new char[]
			{
				','
			});
			this.allInvi[array.Length].spalreadyGet.SetActive(true);
			this.isCanGetItem = this.isCanGetItem + "," + this.AwardPeo[array.Length];
		}
		int num = 1;
		if (this.isCanGetItem != "0")
		{
			string[] array = this.isCanGetItem.Split(new char[]
			{
				','
			});
			num = (array.Length < this.AwardPeo.Length) ? int.Parse(this.AwardPeo[array.Length]) : int.MaxValue;
		}
		if (int.Parse(this.lblInvitedCount.text) >= num)
		{
			this.Btn_getAward.gameObject.SetActive(true);
		}
		else
		{
			this.Btn_getAward.gameObject.SetActive(false);
		}
		yield break;
	}
	
	private void CopyToMemory(GameObject go)
	{
		
	}
	
	private void GetItem(GameObject go)
	{
	
		
	}
}
