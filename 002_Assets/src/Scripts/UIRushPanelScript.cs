/*
 * Shows the results of a rush: money, experience and level labels, plus icons for the pets and
 * items in the UIClass lists. The icons are laid out ten per page, in a 5×2 grid, on the itemTag
 * strip. The left and right buttons tween that strip 588 units per page. Start sets the title, the
 * close handler and which arrows show, and BindRushData creates the icons.
 */
using System;
using UnityEngine;

public class UIRushPanelScript : MonoBehaviour
{
	public UILabel lblRushGet;

	public UIEventListener btnClose;

	private GameObject rushPrefab;

	public UILabel lblGetMoney;

	public UILabel lblGetEXP;

	public UILabel lblCurrenLV;

	public GameObject itemTag;

	public GameObject spRushSuccess;

	public UIEventListener btn_left;

	public UIEventListener btn_right;

	private int getAllCount;

	/// <summary>
	/// Current page index, starting at 0.
	/// </summary>
	private int NowWeizh;

	private void Start()
	{
		lblRushGet.text = ChineseConfig.StageLbl[UIClass.LanguangType][3];
		btnClose.onClick = ClosePanel;
		getAllCount = UIClass.petList.Count + UIClass.rushGetitemList.Count;
		// Ten or fewer results fit on one page, so both arrows are hidden; otherwise only the
		// right arrow shows at first.
		if (getAllCount <= 10)
		{
			btn_right.gameObject.SetActive(false);
			btn_left.gameObject.SetActive(false);
		}
		else
		{
			btn_right.gameObject.SetActive(true);
			btn_left.gameObject.SetActive(false);
		}
		btn_right.onClick = ChangeRight;
		btn_left.onClick = ChangeLeft;
	}

	private void ClosePanel(GameObject go)
	{
		if (UIClass.MusicActive == 1)
		{
			MusicCtrl.PlayEffect("button");
		}
		NGUITools.Destroy(base.gameObject);
	}

	private void ChangeRight(GameObject go)
	{
		NowWeizh++;
		btn_left.gameObject.SetActive(true);
		// Moves the strip so the page at NowWeizh is visible: x = -588 · page.
		TweenPosition.Begin(itemTag, 0.3f, new Vector3(-588 * NowWeizh, 50f, 0f));
		// The last page index is (count − 1)/10; for example 23 results give 2, so the right arrow
		// hides on the third page.
		if (NowWeizh == (getAllCount - 1)/10)
		{
			btn_right.gameObject.SetActive(false);
		}
	}

	private void ChangeLeft(GameObject go)
	{
		NowWeizh--;
		btn_right.gameObject.SetActive(true);
		TweenPosition.Begin(itemTag, 0.3f, new Vector3(-588 * NowWeizh, 50f, 0f));
		if (NowWeizh == 0)
		{
			btn_left.gameObject.SetActive(false);
		}
	}

	public void BindRushData(string money, string exp)
	{
		lblGetMoney.text = "+" + money;
		lblGetEXP.text = "+" + exp;
		lblCurrenLV.text = PlayerConfig.UserBasic.user_level;
		int i = 0;
		if (UIClass.petList.Count > 0)
		{
			foreach (PlayerStruct.Pet pet in UIClass.petList)
			{
				GameObject gameObject = NGUITools.AddChild(itemTag, NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
				// Five columns 105 apart and two rows 115 apart, with each ten-slot page shifted
				// 588 right; for example i = 7 gives (0, -115) and i = 12 gives (588, 0).
				gameObject.transform.localPosition = new Vector3(-210 + 105 * (i % 5)+(i/10)*588, 0 - 115 * (i % 10/5), 0f);
				UnityEngine.Object.Destroy(gameObject.GetComponent<UIPanel>());
				gameObject.GetComponent<TipItem>().BindIcon(pet.PetID, 0);
				i++;
			}
		}
		// Items continue numbering after the pets because they share i.
		if (UIClass.rushGetitemList.Count <= 0)
		{
			return;
		}
		foreach (PlayerStruct.Item item in UIClass.rushGetitemList)
		{
			GameObject gameObject2 = NGUITools.AddChild(itemTag, NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
			gameObject2.transform.localPosition = new Vector3(-210 + 105 * (i % 5) + (i / 10) * 588, 0 - 115 * (i % 10 / 5), 0f);
			UnityEngine.Object.Destroy(gameObject2.GetComponent<UIPanel>());
			// Pets bind with amount 0; items bind with their parsed Amount.
			gameObject2.GetComponent<TipItem>().BindIcon(item.ItemID, int.Parse(item.Amount));
			i++;
		}
	}
}
