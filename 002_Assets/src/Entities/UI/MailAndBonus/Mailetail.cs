/*
 * Mail detail panel. MailItem sets mi and calls Bind, which shows title and body and, for type "2"
 * mails, lays out attachment icons below the body from PlayerConfig.MailBonusList. Opening an
 * unread mail reports it as viewed. Collecting posts the bonus request, reloads items, pets and
 * basic data, refreshes UIMailPanel, and closes the panel. Close restores UIClass.CanOpenMail so
 * another mail can be opened.
 */
using Boomlagoon.JSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Mailetail : MonoBehaviour
{
	public UIEventListener bg;
	
	public UIEventListener btnGet;
	
	public PlayerStruct.MailItem mi;
	
	public UILabel lblTitle;
	
	public UILabel lblBody;
	
	public GameObject line;
	
	public UILabel lblFJ;
	
	public GameObject bodytag;

	private void Start()
	{
		this.bg.onClick = new UIEventListener.VoidDelegate(this.Close);
		this.btnGet.onClick = new UIEventListener.VoidDelegate(this.GetBonus);
	}
	
	public void Bind()
	{
		this.lblTitle.text = this.mi.Title.Trim();
		this.lblBody.text = this.mi.Body;
		if (this.mi.Type == "2")
		{
			this.lblFJ.text = ChineseConfig.MailLbl[(int)UIClass.LanguangType][1];
			// The separator sits 10 units below the body's bottom edge and the attachment label 10
			// below that, so a long body pushes both down.
			this.line.transform.localPosition = new Vector3(0f, this.lblBody.transform.localPosition.y - (float)this.lblBody.height - 10f, 0f);
			this.lblFJ.gameObject.transform.localPosition = new Vector3(0f, this.line.transform.localPosition.y - 10f, 0f);
			List<PlayerStruct.MailBonus> list = (List<PlayerStruct.MailBonus>)PlayerConfig.MailBonusList[this.mi.MessageID];
			if (list != null && list.Count > 0)
			{
				for (int i = 0; i < list.Count; i++)
				{
					PlayerStruct.MailBonus mailBonus = list[i];
					GameObject gameObject = NGUITools.AddChild(this.bodytag, NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
					gameObject.GetComponent<TipItem>().BindIcon(mailBonus.ItemID, int.Parse(mailBonus.Count));
					// Three icons per row at x = -120, 0 and 120, each row 100 lower, starting 80
					// under the label. For example, i = 4 lands at x = 0, y = label y - 180.
					gameObject.transform.localPosition = new Vector3((float)(-120 + 120 * (i % 3)), this.lblFJ.transform.localPosition.y - 80f - (float)(100 * (i / 3)), 0f);
				}
			}
			// IsRead "2" is the state in which the collect button is removed; MailItem offers
			// deletion for type "2" mails in that same state.
			if (this.mi.IsRead == "2")
			{
				NGUITools.Destroy(this.btnGet.gameObject);
			}
		}
		else
		{
			// Mails of other types have no attachment area or collect button.
			NGUITools.Destroy(this.line);
			NGUITools.Destroy(this.lblFJ);
			NGUITools.Destroy(this.btnGet.gameObject);
		}
		// Only unread mails trigger the view request.
		if (this.mi.IsRead == "0")
		{
			this.SendIsRead();
		}
	}
	
	private void SendIsRead()
	{
	
		base.StartCoroutine("SendRead");
	}
	
	public IEnumerator SendRead()
	{
	
		
		string postString = "userid=" + PlayerConfig.UserID + "&act=view&msgid=" + this.mi.MessageID;
		string[] HttpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/mail", postString, false);
		string RequestString = string.Empty;
		yield return base.StartCoroutine(WebAsync.CheckForMissingURL(HttpString[0], delegate(string value)
		{
			RequestString = value;

		}, HttpString[1], true, null));
		Debua.TORVEFEN(RequestString, null);
		JSONObject json = HttpClass.WebReturnDelegate(RequestString, this, "SendRead");
		if (json == null)
		{
		
			yield break;
		}
		if (json.ContainsKey("error") && json.GetNumber("error") > 0.0)
		{
			yield break;
		}
		// A successful view report makes UIMailPanel reload this message. The flag is false here,
		// while GetMailBonus passes true.
		UIMailPanel.Instance.ReloadMailList(this.mi.MessageID, false);
		yield break;
	}
	
	private void GetBonus(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		base.StartCoroutine("GetMailBonus");
	}

	public IEnumerator GetMailBonus()
	{
	
		
		string postString = "userid=" + PlayerConfig.UserID + "&act=bonus&msgid=" + this.mi.MessageID;
		string[] HttpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/mail", postString, false);
		string RequestString = string.Empty;
		yield return base.StartCoroutine(WebAsync.CheckForMissingURL(HttpString[0], delegate(string value)
		{
			RequestString = value;

		}, HttpString[1], true, null));
		Debua.TORVEFEN(RequestString, null);
		JSONObject json = HttpClass.WebReturnDelegate(RequestString, this, "GetMailBonus");
		if (json == null)
		{
			yield break;
		}
		if (json.ContainsKey("error") && json.GetNumber("error") > 0.0)
		{
			yield break;
		}
		if (json.ContainsKey("item") && json.GetArray("item") != null)
		{
			LoadData.ReLoadItemList(json["item"].Array, false);
		}
		if (json.ContainsKey("pet") && json.GetArray("pet") != null)
		{
			LoadData.ReLoadPetList(json["pet"].Array, false);
			LoadData.LoadPetCount(json["pet"].Array, true);
		}
		if (json.ContainsKey("basic") && json.GetArray("basic") != null)
		{
			LoadData.LoadBasic(json["basic"].Array);
		}
		// After a successful collect, the button is removed, the list is reloaded, and the panel
		// is closed, which also resets CanOpenMail.
		NGUITools.Destroy(this.btnGet.gameObject);
		UIMailPanel.Instance.ReloadMailList(this.mi.MessageID, true);
		this.Close(this.btnGet.gameObject);
		yield break;
	}
	
	private void Close(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// Must be reset here, because MailItem.OpenMail refuses to open another mail while it is
		// false.
		UIClass.CanOpenMail = true;
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
