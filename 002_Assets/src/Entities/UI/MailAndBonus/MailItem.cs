/*
 * One mail row. MailDataBind styles it from the read state ("0" is unread), shows title, sender
 * and date, and decides on the red marker and delete button. Clicking opens a Mailetail detail
 * panel, guarded by UIClass.CanOpenMail so that only one opens until it closes. Delete asks for
 * confirmation, posts the delete, and asks UIMailPanel to rebuild its list.
 */
using Boomlagoon.JSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MailItem : MonoBehaviour
{
	public UISprite spbg;
	
	public UILabel lblMailTitle;
	
	public UILabel lblMailFJR;
	
	public UILabel lblDate;
	
	public UISprite spIcon;
	
	public UIEventListener btnBG;
	
	public PlayerStruct.MailItem mi;
	
	public GameObject red;
	
	public UIEventListener btnDelete;
	
	public UILabel SendLbl;
	
	/// <summary>
	/// Confirmation dialog returned by AlertController, destroyed once the player confirms.
	/// </summary>
	private GameObject TkBeSure;

	
	private void Start()
	{
		this.SendLbl.text = ChineseConfig.MailLbl[(int)UIClass.LanguangType][0];
		this.btnBG.onClick = new UIEventListener.VoidDelegate(this.OpenMail);
		this.btnDelete.onClick = new UIEventListener.VoidDelegate(this.BeSureDelet);
	}
	
	public void MailDataBind(PlayerStruct.MailItem mail)
	{
		this.mi = mail;
		if (this.mi.IsRead == "0")
		{
			this.spbg.spriteName = "006_di1";
			this.spIcon.spriteName = "002_icon11";
		}
		else
		{
			this.spbg.spriteName = "006_di2";
			this.spIcon.spriteName = "002_icon12";
		}
		this.lblMailTitle.text = this.mi.Title.Trim();
		// A null sender falls back to a localized default label.
		if (this.mi.Addresser == null)
		{
			this.lblMailFJR.text = ChineseConfig.StoreProperty[(int)UIClass.LanguangType][2];
		}
		else
		{
			this.lblMailFJR.text = this.mi.Addresser;
		}
		// Only the part before the first space is shown, so "A B" displays "A".
		string[] array = this.mi.Date.Split(new char[]
		{
			' '
		});
		this.lblDate.text = array[0];
		// Type "2" mails carry attachments that Mailetail lists. For them, IsRead "1" shows the
		// red marker, while "2" hides it and allows deletion. Other mails can be deleted once
		// IsRead is "1".
		if (this.mi.Type == "2")
		{
			if (this.mi.IsRead == "1")
			{
				NGUITools.SetActive(this.red, true);
			}
			else if (this.mi.IsRead == "2")
			{
				NGUITools.SetActive(this.red, false);
				NGUITools.SetActive(this.btnDelete.gameObject, true);
			}
		}
		else if (this.mi.IsRead == "1")
		{
			NGUITools.SetActive(this.btnDelete.gameObject, true);
		}
	}
	
	private void OpenMail(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		if (!UIClass.CanOpenMail)
		{
			return;
		}
		// Cleared here and set back to true only by Mailetail.Close, so further clicks are ignored
		// while a detail panel is open.
		UIClass.CanOpenMail = false;
		GameObject gameObject = GameObject.FindWithTag("UIParent");
	
		GameObject gameObject2 = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("MailetailPanel") as GameObject);
		Mailetail component = gameObject2.GetComponent<Mailetail>();
		// mi must be assigned before Bind, which reads it immediately.
		component.mi = this.mi;
		component.Bind();
	}
	
	private void BeSureDelet(GameObject go)
	{
		this.TkBeSure = AlertController.ErrorTwoBtn(ChineseConfig.MailLbl[(int)UIClass.LanguangType][2], new UIEventListener.VoidDelegate(this.DletetMail), null, null, null);
	}
	

	private void DletetMail(GameObject go)
	{
		UnityEngine.Object.Destroy(this.TkBeSure);
		MusicCtrl.PlayEffect("button");
		base.StartCoroutine("DeleteMailByID");
	}
	
	public IEnumerator DeleteMailByID()
	{
	
		
		string postString = "userid=" + PlayerConfig.UserID + "&act=del&msgid=" + this.mi.MessageID;
		string[] HttpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/mail", postString, false);
		string RequestString = string.Empty;
		yield return base.StartCoroutine(WebAsync.CheckForMissingURL(HttpString[0], delegate(string value)
		{
			RequestString = value;

		}, HttpString[1], true, null));
		Debua.TORVEFEN(RequestString, null);
		JSONObject json = HttpClass.WebReturnDelegate(RequestString, this, "DeleteMailByID");
		if (json == null)
		{
			yield break;
		}
		// A positive error code stops here, leaving the row and list unchanged.
		if (json.ContainsKey("error") && json.GetNumber("error") > 0.0)
		{
			yield break;
		}
		UIMailPanel.Instance.ReLoadMailListAfterDelete(this.mi.MessageID);
		yield break;
	}
}
