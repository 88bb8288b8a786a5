/*
 * One invite reward row. Bind adds one reward icon per entry of a tier, laid side by side, and
 * titles the row with the tier's invite count. It shows the claimed badge when that count appears
 * in the server's comma-separated claimed list.
 */
using Boomlagoon.JSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIInviteItem : MonoBehaviour
{

	public UILabel lblTitle;

	public GameObject spalreadyGet;

	/// <summary>
	/// Invite-count key of the bound tier. UIInvitePanel reads it to choose which tier to claim.
	/// </summary>
	public string condition;

	

	private void Start()
	{
	}
	
	public void Bind(List<PlayerStruct.InviteBonus> list, string isgetlist, string invitedcount)
	{
		for (int i = 0; i < list.Count; i++)
		{
			PlayerStruct.InviteBonus inviteBonus = list[i];
			GameObject gameObject = NGUITools.AddChild(base.gameObject, NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
			gameObject.GetComponent<TipItem>().BindIcon(inviteBonus.ItemID, int.Parse(inviteBonus.ItemCount));
			gameObject.GetComponent<TipItem>().spIcon.depth = 1;
			// Icons step 100 units right from x = -100, so three rewards sit at -100, 0 and 100.
			gameObject.transform.localPosition = new Vector3((float)(-100 + 100 * i), -15f, 0f);
			UnityEngine.Object.Destroy(gameObject.GetComponent<UIPanel>());
		}
		this.condition = list[0].BID;
		this.lblTitle.text = string.Format(ChineseConfig.Invite[(int)UIClass.LanguangType][0], list[0].BID);
		int invitedCount = int.Parse(invitedcount);
		int bonusCondition = int.Parse(list[0].BID);
		
		// "0" means no tier is claimed yet, so the badge is hidden; otherwise the badge is turned
		// on only when this tier's key matches an entry.
		if (isgetlist == "0")
		{
			NGUITools.SetActive(this.spalreadyGet.gameObject, false);
		}
		else
		{
			string[] array = isgetlist.Split(new char[]
			{
				','
			});
			for (int j = 0; j < array.Length; j++)
			{
				UnityEngine.Debug.LogError("-----");
				if (array[j] == list[0].BID)
				{
					NGUITools.SetActive(this.spalreadyGet, true);
				}
			}
		}
	}
}
