/*
 * Shows a leaderboard panel with ten ranking categories. It downloads the data once per day key
 * and otherwise reuses what PlayerConfig has cached. Start fills in the labels, wires the buttons,
 * and then either starts the DownListMessage coroutine or binds the cached data straight away. The
 * two click handlers only toggle menu visuals and set the shared type code (1 to 10), then call
 * Bind. Bind has SortListAsType reorder AllList and switch the header for that code, then rebuilds
 * up to 50 rows and fills the player's own row. AllList and MyAllList point at PlayerConfig's
 * collections, so sorting here also reorders the cached list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class AllPaiHangBangControlls : MonoBehaviour
{
	/// <summary>
	/// Row for the current player. Start marks it with IsYourself, and Bind either fills it from
	/// MyInfo or hides it when MyInfo has no name.
	/// </summary>
	public AllPaiHangBangItems YourSelf;

	//TopControls //
	public GameObject Top_Pve;
	public GameObject Top_Pvp;
	public GameObject Top_Zhandouli;
	public GameObject Top_FuBen;
	public GameObject Top_Yuanzheng;
	/// <summary>
	/// Lists the grid.
	/// </summary>
	public GameObject ListGird;

	/// <summary>
	/// Entries to rank. After Start or a download this is the same List instance as
	/// PlayerConfig.AllPaiHang, so every sort here reorders the cached list too.
	/// </summary>
	private List<PlayerStruct.ListBangInfo> AllList = new List<PlayerStruct.ListBangInfo>();
	private PlayerStruct.ListBangInfo MyInfo = new PlayerStruct.ListBangInfo();//玩家信息
	/// <summary>
	/// The player's own rank in each category, in the order DownListMessage fills it from
	/// self_rank: arena_rank, pvp_win_streak, pvp_win_times, pvp_top_score, pet_atk, team_atk,
	/// pet_star, fetch_stage_num, stage_star_num, warship_stage_num. Bind maps type to an index of
	/// this array.
	/// </summary>
	private int[] MyAllList = new int[10];//自己排行
	/// <summary>
	/// Current category code from 1 to 10; it picks the sort key, the header and the MyAllList
	/// slot. The sort keys are: 1 PveListnums, 2 PvpJiFen, 3 PvpLiansheng, 4 PvpWinTimes, 5
	/// AllPetZhanli, 6 TeamPetZhanli, 7 AllPetStars, 8 NormalGuanqiaNums, 9 NormalStarsNums, 10
	/// YuanZGuanQiaNums.
	/// </summary>
	private int type = 1;
	//LeftControl//
	public GameObject Left_pve;
	public GameObject Left_pvp;
	public GameObject Left_Zhandouli;
	public GameObject Left_FuBen;
	public GameObject Left_Yuanzheng;
	/// <summary>
	/// Group toggle buttons routed to LeftBtnMessage. The sprite name on each one doubles as its
	/// open or closed state.
	/// </summary>
	public UIEventListener[] LeftBtn;
	/// <summary>
	/// Category buttons routed to BtnMessage. Each needs a child named Label, and LeftBtnMessage
	/// expects the button for type t at index t − 1, for example index 8 for type 9.
	/// </summary>
	public UIEventListener[] Btn_ShowMessage;

	//Label//

	public UILabel PveChangeThings;//排行榜分类
	public UILabel[] ChangeLbl;
	/// <summary>
	/// Filled from WarshipLbl starting at entry 4, so label i shows entry i + 4.
	/// </summary>
	public UILabel[] ShowLbl;
	/// <summary>
	/// Start writes indices 0 through 8 directly, so this array needs at least nine labels.
	/// </summary>
	public UILabel[] ChangeLbl01;
    // Use this for initialization
    void Start() 
	{
		for(int i = 0;i<ShowLbl.Length;i++)
		{
			ShowLbl[i].text = ChineseConfig.WarshipLbl[UIClass.LanguangType][i+4];
		}

		// Label i takes Panhangbang entry i for the current language.
		for(int i = 0;i<ChangeLbl.Length;i++)
		{
			ChangeLbl[i].text = ChineseConfig.Panhangbang[UIClass.LanguangType][i];
		}

		// Fixed table entries per label. Some entries are reused: PveLbl 8 for labels 0 and 2,
		// WarshipLbl 7 for labels 4 and 7, and WarshipLbl 8 for labels 6 and 8.
		ChangeLbl01[0].text =ChineseConfig.PveLbl[UIClass.LanguangType][8];
		ChangeLbl01[1].text = ChineseConfig.PveLbl[UIClass.LanguangType][9];
		ChangeLbl01[2].text = ChineseConfig.PveLbl[UIClass.LanguangType][8];
		ChangeLbl01[3].text = ChineseConfig.Panhangbang[UIClass.LanguangType][10];
		ChangeLbl01[4].text = ChineseConfig.WarshipLbl[UIClass.LanguangType][7];
		ChangeLbl01[6].text = ChineseConfig.WarshipLbl[UIClass.LanguangType][8];
		ChangeLbl01[5].text = ChineseConfig.Panhangbang[UIClass.LanguangType][11];
		ChangeLbl01[7].text = ChineseConfig.WarshipLbl[UIClass.LanguangType][7];
		ChangeLbl01[8].text = ChineseConfig.WarshipLbl[UIClass.LanguangType][8];
       
        // The panel opens on type 1, so the first Bind sorts by PveListnums.
        type = 1;
		YourSelf.IsYourself = true;
		// onClick is assigned with =, which replaces any earlier delegate, so these handlers
		// become the only ones on those listeners.
		foreach(UIEventListener HandlerLevelsBtn in Btn_ShowMessage)
		{
            HandlerLevelsBtn.onClick = BtnMessage;
        }

		foreach(UIEventListener HandlerLevelsBtn in LeftBtn)
		{
            HandlerLevelsBtn.onClick = LeftBtnMessage;
		}

        // The key is the integer sum of year, month and day turned into a string, not a formatted
        // date. The first Start that finds the key missing records it and downloads; later ones
        // reuse PlayerConfig's data.
        string nowTimes = (DateTime.Now.Year + DateTime.Now.Month + DateTime.Now.Day).ToString();
        if (!PlayerConfig.IsNeedSelect.ContainsKey(nowTimes))
        {
            // The key is stored before the download runs. If the request returns nothing usable, a
            // later Start with the same key binds whatever PlayerConfig already holds instead of
            // downloading again.
            PlayerConfig.IsNeedSelect.Add(nowTimes, "1");
            StartCoroutine("DownListMessage");
        }
        else
        {
            // These take references to PlayerConfig's list and array, so later sorts and reads
            // share them with the cache.
            AllList = PlayerConfig.AllPaiHang;
            MyInfo = PlayerConfig.MyPaiHangInfo;
            MyAllList = PlayerConfig.MyAllPaiHangList;
            Bind();
        }
    }
	/// <summary>
	/// Lefts the BTN message.
	/// </summary>
	/// <param name="go">Go.</param>
	void LeftBtnMessage(GameObject go)
	{
		// Opening the PVP group is refused when no entry has a PVP win. Sorting by PvpWinTimes
		// descending puts the largest count first, so a top value of "0" means every entry has
		// zero; an alert is then shown and nothing else changes. With an empty list the check is
		// skipped and the group opens.
		if(go.name == "Btn_PVP")
		{
			if(AllList.Count != 0)
			{
				AllList.Sort(delegate(PlayerStruct.ListBangInfo x, PlayerStruct.ListBangInfo y) 
				             { 
						int xN = int.Parse(x.PvpWinTimes);
						int yN = int.Parse(y.PvpWinTimes);
						return yN.CompareTo(xN);
					});
				
				if(AllList[0].PvpWinTimes == "0")
				{
					AlertController.ErrorBtn(ChineseConfig.AllListBang[UIClass.LanguangType][6],null);
					return;
				}
			}
		}
		// Clears every category highlight before the branch. The closing branches re-highlight
		// nothing and keep type, so the list stays as it was with no label marked.
		foreach(UIEventListener HandlerLevelsBtn in Btn_ShowMessage)
		{
			HandlerLevelsBtn.transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
		}
		switch(go.name)
		{
		case "Btn_PVE":
			// Sprite "004_anniu13" marks a closed group. Opening sets every toggle to closed,
			// marks this one "004_anniu10", shows only this group's sub-buttons and moves the
			// groups after it down. Otherwise the group closes and all groups return to y = 0.
			if(go.GetComponent<UISprite>().spriteName == "004_anniu13")
			{
				foreach(UIEventListener HandlerLevelsBtn in LeftBtn)
				{
					HandlerLevelsBtn.GetComponent<UISprite>().spriteName = "004_anniu13";
				}
				go.GetComponent<UISprite>().spriteName = "004_anniu10";

				Left_pve.transform.FindChild("GameObject").gameObject.SetActive(true);
				Left_pvp.transform.FindChild("GameObject").gameObject.SetActive(false);
				Left_Zhandouli.transform.FindChild("GameObject").gameObject.SetActive(false);
				Left_Yuanzheng.transform.FindChild("GameObject").gameObject.SetActive(false);
                Left_FuBen.transform.FindChild("GameObject").gameObject.SetActive(false);

				// With the PVE group open, the four other groups move to y = -35.
				Left_pvp.transform.localPosition = new Vector3(0,-35,0);
				Left_Zhandouli.transform.localPosition = new Vector3(0,-35,0);
				Left_Yuanzheng.transform.localPosition = new Vector3(0,-35,0);
				Left_FuBen.transform.localPosition = new Vector3(0,-35,0);
				type = 1;
				Btn_ShowMessage[0].transform.FindChild("Label").GetComponent<UILabel>().color = Color.green;
				
				Bind();
			}
			else
			{
				// Closing leaves type and the list untouched. It only hides the sub-buttons and
				// lines the groups up at y = 0.
				go.GetComponent<UISprite>().spriteName = "004_anniu13";
				Left_pve.transform.FindChild("GameObject").gameObject.SetActive(false);
				Left_pvp.transform.localPosition = Vector3.zero;
				Left_Zhandouli.transform.localPosition = Vector3.zero;
				Left_Yuanzheng.transform.localPosition = Vector3.zero;
				Left_FuBen.transform.localPosition = Vector3.zero;
			}
			break;
		case "Btn_PVP":
			if(go.GetComponent<UISprite>().spriteName == "004_anniu13")
			{
				foreach(UIEventListener HandlerLevelsBtn in LeftBtn)
				{
					HandlerLevelsBtn.GetComponent<UISprite>().spriteName = "004_anniu13";
				}
				go.GetComponent<UISprite>().spriteName = "004_anniu10";
				
				Left_pve.transform.FindChild("GameObject").gameObject.SetActive(false);
				Left_pvp.transform.FindChild("GameObject").gameObject.SetActive(true);			
				Left_Zhandouli.transform.FindChild("GameObject").gameObject.SetActive(false);
				Left_Yuanzheng.transform.FindChild("GameObject").gameObject.SetActive(false);
                Left_FuBen.transform.FindChild("GameObject").gameObject.SetActive(false);
				
				// PVP stays at 0 while the groups after it drop to -110, leaving room for its
				// sub-buttons.
				Left_pvp.transform.localPosition = new Vector3(0,0,0);
				Left_Zhandouli.transform.localPosition = new Vector3(0,-110,0);
				Left_Yuanzheng.transform.localPosition = new Vector3(0,-110,0);
				Left_FuBen.transform.localPosition = new Vector3(0,-110,0);
				// Opening a group selects its first category, here 2, and highlights
				// Btn_ShowMessage[1] to match, which is index type − 1.
				type = 2;
	
				Btn_ShowMessage[1].transform.FindChild("Label").GetComponent<UILabel>().color = Color.green;
				Bind();
			}
			else
			{
				go.GetComponent<UISprite>().spriteName = "004_anniu13";
				Left_pvp.transform.FindChild("GameObject").gameObject.SetActive(false);
				Left_pvp.transform.localPosition = Vector3.zero;
				Left_Zhandouli.transform.localPosition = Vector3.zero;
				Left_Yuanzheng.transform.localPosition = Vector3.zero;
				Left_FuBen.transform.localPosition = Vector3.zero;
			}
			break;
		case "Btn_ZhanDouLi":
			if(go.GetComponent<UISprite>().spriteName == "004_anniu13")
			{
				foreach(UIEventListener HandlerLevelsBtn in LeftBtn)
				{
					HandlerLevelsBtn.GetComponent<UISprite>().spriteName = "004_anniu13";
				}
				go.GetComponent<UISprite>().spriteName = "004_anniu10";
				
                Left_pve.transform.FindChild("GameObject").gameObject.SetActive(false);
                Left_pvp.transform.FindChild("GameObject").gameObject.SetActive(false);
                Left_Zhandouli.transform.FindChild("GameObject").gameObject.SetActive(true);
                Left_Yuanzheng.transform.FindChild("GameObject").gameObject.SetActive(false);
                Left_FuBen.transform.FindChild("GameObject").gameObject.SetActive(false);			
				
				// Only Yuanzheng and FuBen move, both to -110, because PVP and this group stay at
				// 0.
				Left_pvp.transform.localPosition = new Vector3(0,0,0);
				Left_Zhandouli.transform.localPosition = new Vector3(0,0,0);
				Left_Yuanzheng.transform.localPosition = new Vector3(0,-110,0);
				Left_FuBen.transform.localPosition = new Vector3(0,-110,0);
				type = 5;
				
				Btn_ShowMessage[4].transform.FindChild("Label").GetComponent<UILabel>().color = Color.green;
				Bind();
			}
			else
			{
				go.GetComponent<UISprite>().spriteName = "004_anniu13";
				Left_Zhandouli.transform.FindChild("GameObject").gameObject.SetActive(false);
				Left_pvp.transform.localPosition = Vector3.zero;
				Left_Zhandouli.transform.localPosition = Vector3.zero;
				Left_Yuanzheng.transform.localPosition = Vector3.zero;
				Left_FuBen.transform.localPosition = Vector3.zero;
			}
			break;
        case "Btn_FuBen":
            if (go.GetComponent<UISprite>().spriteName == "004_anniu13")
            {
                foreach (UIEventListener HandlerLevelsBtn in LeftBtn)
                {
                    HandlerLevelsBtn.GetComponent<UISprite>().spriteName = "004_anniu13";
                }
                go.GetComponent<UISprite>().spriteName = "004_anniu10";

                Left_pve.transform.FindChild("GameObject").gameObject.SetActive(false);
                Left_pvp.transform.FindChild("GameObject").gameObject.SetActive(false);
                Left_Zhandouli.transform.FindChild("GameObject").gameObject.SetActive(false);
                Left_Yuanzheng.transform.FindChild("GameObject").gameObject.SetActive(false);
                Left_FuBen.transform.FindChild("GameObject").gameObject.SetActive(true);

                // Opening FuBen selects type 9, the NormalStarsNums ranking, and highlights index
                // 8. Only Yuanzheng is moved, to -70.
                Btn_ShowMessage[8].transform.FindChild("Label").GetComponent<UILabel>().color = Color.green;

                Left_pvp.transform.localPosition = new Vector3(0, 0, 0);
                Left_Zhandouli.transform.localPosition = new Vector3(0, 0, 0);
                Left_Yuanzheng.transform.localPosition = new Vector3(0, -70, 0);
                Left_FuBen.transform.localPosition = new Vector3(0, 0, 0);
                type = 9;
                Bind();
            }
            else
            {
                go.GetComponent<UISprite>().spriteName = "004_anniu13";
                Left_FuBen.transform.FindChild("GameObject").gameObject.SetActive(false);
                Left_pvp.transform.localPosition = Vector3.zero;
                Left_Zhandouli.transform.localPosition = Vector3.zero;
                Left_Yuanzheng.transform.localPosition = Vector3.zero;
                Left_FuBen.transform.localPosition = Vector3.zero;
            }
            break;
        case "Btn_Yuanzheng":
            if (go.GetComponent<UISprite>().spriteName == "004_anniu13")
            {
                foreach (UIEventListener HandlerLevelsBtn in LeftBtn)
                {
                    HandlerLevelsBtn.GetComponent<UISprite>().spriteName = "004_anniu13";
                }
                go.GetComponent<UISprite>().spriteName = "004_anniu10";

                Left_pve.transform.FindChild("GameObject").gameObject.SetActive(false);
                Left_pvp.transform.FindChild("GameObject").gameObject.SetActive(false);
                Left_Zhandouli.transform.FindChild("GameObject").gameObject.SetActive(false);
                Left_Yuanzheng.transform.FindChild("GameObject").gameObject.SetActive(true);
                Left_FuBen.transform.FindChild("GameObject").gameObject.SetActive(false);

                Btn_ShowMessage[9].transform.FindChild("Label").GetComponent<UILabel>().color = Color.green;

                // Opening Yuanzheng moves no group, so every position returns to zero.
                Left_pvp.transform.localPosition = Vector3.zero;
                Left_Zhandouli.transform.localPosition = Vector3.zero;
                Left_Yuanzheng.transform.localPosition = Vector3.zero;
                Left_FuBen.transform.localPosition = Vector3.zero;
                type = 10;
                Bind();
            }
            else
            {
                go.GetComponent<UISprite>().spriteName = "004_anniu13";
                Left_Yuanzheng.transform.FindChild("GameObject").gameObject.SetActive(false);
                Left_pvp.transform.localPosition = Vector3.zero;
                Left_Zhandouli.transform.localPosition = Vector3.zero;
                Left_Yuanzheng.transform.localPosition = Vector3.zero;
                Left_FuBen.transform.localPosition = Vector3.zero;
            }
            break;
        }
	}
	/// <summary>
	/// Bind this instance.
	/// </summary>
	void Bind()
	{
		// Sorting comes first so the rows, ranks and header all match the current type before
		// anything is built.
		SortListAsType();
		// Destroy takes effect after the current frame update, so childCount stays fixed while
		// this loop walks the children by index.
		for(int i = 0;i<ListGird.transform.childCount;i++)
		{
			GameObject Jewelerys = ListGird.transform.GetChild(i).gameObject;
			
			Destroy(Jewelerys);
		}
		
		// At most 50 rows are built; a list of 30 entries gives 30 rows.
		int Nums = 50;

		if( AllList.Count  < 50 )
		{
			Nums  = AllList.Count;
		}
		
		// A null Name means no self_data has been loaded, so the own-row is hidden.
		if(MyInfo.Name != null)
		{
			// Maps type to a MyAllList slot. Type 2 uses slot 3, types 3 and 4 use slots 1 and 2,
			// and every other type uses type − 1. So type 1 reads slot 0 (arena_rank) and type 10
			// reads slot 9 (warship_stage_num).
			YourSelf.Bind(MyInfo,MyAllList[type == 2 ? 3 : (type == 3 || type == 4) ? type - 2 : type - 1],type);
		}
		else
		{
			YourSelf.gameObject.SetActive(false);
		}
		
		// Resets the scroll view's position before the new rows are added.
		ListGird.GetComponent<UIScrollView>().ResetPosition();
		for(int i = 0;i < Nums; i++)
		{
			// Each row is loaded by name from the UI bundle and parented to the grid through
			// NGUITools.AddChild.
			GameObject Grid = NGUITools.AddChild(ListGird,NetworkResources.GetInstance().UIBundle.Load("AllBangListItem") as GameObject);
			
			// Rows are stacked 85 units apart starting at y = 125: row 0 at 125, row 1 at 40, row
			// 2 at -45.
			Grid.transform.localPosition = new Vector3(112,125-85*i,0);
			// The displayed rank is the list position plus one, so it reflects the sort just done.
			Grid.GetComponent<AllPaiHangBangItems>().Bind(AllList[i],i+1,type);
		}
			
	}
	
	/// <summary>
	/// Bindings the message.
	/// </summary>
	/// <param name="go">Go.</param>
	void BtnMessage(GameObject go)
	{
		// Only the clicked label ends up green. An unrecognised button name leaves type unchanged
		// but still rebinds.
		foreach(UIEventListener HandlerLevelsBtn in Btn_ShowMessage)
		{
			HandlerLevelsBtn.transform.FindChild("Label").GetComponent<UILabel>().color = Color.white;
		}
		go.transform.FindChild("Label").GetComponent<UILabel>().color = Color.green;
		switch(go.name)
		{
		case "Btn_Hero":
			type = 1;
			break;
		case "Btn_duanwei":
			type = 2;
			break;
		case "Btn_liansheng":
			type =3;
			break;
		case "Btn_shengchang":
			type = 4;
			break;
		case "Btn_allpet":
			type = 5;
			break;
		case "Btn_team":
			type = 6;
			break;
		case "Btn_allstar":
			type = 7;
			break;
		case "Btn_Tuishen":
			type = 8;
			break;
		case "Btn_Starshen":
			type = 9;
			break;
        case "Btn_YzB":
            type = 10;
            break;
		}
		Bind();
	}
	/// <summary>
	/// Root排序指令
	/// </summary>
	private void SortListAsType()
	{
		// With no entries nothing is sorted and the headers keep their previous state.
		if(AllList.Count == 0)
		{
			return;
		}

		switch(type)
		{
		case 1://pve排序
			Top_Pve.SetActive(true);
			Top_Pvp.SetActive(false);
			Top_Zhandouli.SetActive(false);
            Top_FuBen.SetActive(false);
            Top_Yuanzheng.SetActive(false);
            
			AllList.Sort(delegate(PlayerStruct.ListBangInfo x, PlayerStruct.ListBangInfo y) 
			             { 
				// Every key is read with int.Parse, so a null or non-integer field makes List.Sort
				// throw instead of ranking.
				int xN = int.Parse(x.PveListnums);
				int yN = int.Parse(y.PveListnums);
				
				// Nonzero PveListnums values go first in ascending order, and a zero is placed
				// after any nonzero value. Example: 0, 3, 1 sorts to 1, 3, 0.
				if(xN != 0 && yN != 0)
				{
					return xN.CompareTo(yN);
				}
				else
				{
					return yN.CompareTo(xN);
				}
			});
			break;
		case 2:
			Top_Pve.SetActive(false);
			Top_Pvp.SetActive(true);
			Top_Zhandouli.SetActive(false);
            Top_FuBen.SetActive(false);
            Top_Yuanzheng.SetActive(false);
			
			// Score descending, with the higher VipLevel first on a tie. List.Sort is not stable,
			// so entries equal on both keys have no fixed order.
			AllList.Sort(delegate(PlayerStruct.ListBangInfo x, PlayerStruct.ListBangInfo y) 
			             { 
				int xN = int.Parse(x.PvpJiFen);
				int yN = int.Parse(y.PvpJiFen);
				if(xN == yN)
				{
					int xV = int.Parse(x.VipLevel);
					int yV = int.Parse(y.VipLevel);
					return yV.CompareTo(xV);
				}
				return yN.CompareTo(xN);
			});
			// Only the top entry by score is checked. If its PvpWinTimes is "0", the method
			// returns with Top_Pvp shown but PveChangeThings unchanged.
			if(AllList[0].PvpWinTimes == "0")
			{
				return;
			}
			PveChangeThings.text = ChineseConfig.AllListBang[UIClass.LanguangType][0];
			break;
		case 3:
			
			// Sorts by win streak descending, then score, then VipLevel. Types 3 and 4 turn on
			// only Top_Pvp, so the other headers keep whatever state the previous type left.
			AllList.Sort(delegate(PlayerStruct.ListBangInfo x, PlayerStruct.ListBangInfo y) 
			             { 
				int xN = int.Parse(x.PvpLiansheng);
				int yN = int.Parse(y.PvpLiansheng);
				if(xN == yN)
				{
					int xJ = int.Parse(x.PvpJiFen);
					int yJ = int.Parse(y.PvpJiFen);
					if(xJ == yJ)
					{
						int xV = int.Parse(x.VipLevel);
						int yV = int.Parse(y.VipLevel);
						return yV.CompareTo(xV);
					}
					return yJ.CompareTo(xJ);
				}
				return yN.CompareTo(xN);
			});
			// Returning here skips turning on Top_Pvp and setting the header text.
			if(AllList[0].PvpWinTimes == "0")
			{
				return;
			}
			Top_Pvp.SetActive(true);
			PveChangeThings.text = ChineseConfig.AllListBang[UIClass.LanguangType][1];
			break;
		case 4:
			
			AllList.Sort(delegate(PlayerStruct.ListBangInfo x, PlayerStruct.ListBangInfo y) 
			             { 
				int xN = int.Parse(x.PvpWinTimes);
				int yN = int.Parse(y.PvpWinTimes);
				if(xN == yN)
				{
					int xJ = int.Parse(x.PvpJiFen);
					int yJ = int.Parse(y.PvpJiFen);
					if(xJ == yJ)
					{
						int xV = int.Parse(x.VipLevel);
						int yV = int.Parse(y.VipLevel);
						return yV.CompareTo(xV);
					}
					return yJ.CompareTo(xJ);
				}
				return yN.CompareTo(xN);
			});
			// This sort puts the most wins first, so a top value of "0" means every entry has no
			// wins.
			if(AllList[0].PvpWinTimes == "0")
			{
				return;
			}
			Top_Pvp.SetActive(true);
			PveChangeThings.text = ChineseConfig.AllListBang[UIClass.LanguangType][2];
			break;


		case 5:
			Top_Pve.SetActive(false);
			Top_Pvp.SetActive(false);
            Top_FuBen.SetActive(false);
            Top_Yuanzheng.SetActive(false);
            Top_Zhandouli.SetActive(true);
			// Types 5 to 7 share Top_Zhandouli and differ only in its label text, AllListBang
			// entries 3, 4 and 5.
			Top_Zhandouli.GetComponent<UILabel>().text = ChineseConfig.AllListBang[UIClass.LanguangType][3];
			AllList.Sort(delegate(PlayerStruct.ListBangInfo x, PlayerStruct.ListBangInfo y) 
			             { 
				int xN = int.Parse(x.AllPetZhanli);
				int yN = int.Parse(y.AllPetZhanli);
				if(xN == yN)
				{
					int xV = int.Parse(x.VipLevel);
					int yV = int.Parse(y.VipLevel);
					return yV.CompareTo(xV);
				}
				return yN.CompareTo(xN);
            });
			break;

		case 6:
			Top_Pve.SetActive(false);
			Top_Pvp.SetActive(false);
			Top_FuBen.SetActive(false);
            Top_Yuanzheng.SetActive(false);
            Top_Zhandouli.SetActive(true);
			Top_Zhandouli.GetComponent<UILabel>().text = ChineseConfig.AllListBang[UIClass.LanguangType][4];
			AllList.Sort(delegate(PlayerStruct.ListBangInfo x, PlayerStruct.ListBangInfo y) 
			             { 
				int xN = int.Parse(x.TeamPetZhanli);
				int yN = int.Parse(y.TeamPetZhanli);
				if(xN == yN)
				{
					int xV = int.Parse(x.VipLevel);
					int yV = int.Parse(y.VipLevel);
					return yV.CompareTo(xV);
				}
				return yN.CompareTo(xN);
            });
			break;
		case 7:
			Top_Pve.SetActive(false);
			Top_Pvp.SetActive(false);
			Top_FuBen.SetActive(false);
            Top_Yuanzheng.SetActive(false);
            Top_Zhandouli.SetActive(true);
			Top_Zhandouli.GetComponent<UILabel>().text = ChineseConfig.AllListBang[UIClass.LanguangType][5];
			AllList.Sort(delegate(PlayerStruct.ListBangInfo x, PlayerStruct.ListBangInfo y) 
			             { 
				int xN = int.Parse(x.AllPetStars);
				int yN = int.Parse(y.AllPetStars);
				if(xN == yN)
				{
					int xV = int.Parse(x.VipLevel);
					int yV = int.Parse(y.VipLevel);
					return yV.CompareTo(xV);
				}
				return yN.CompareTo(xN);
            });
			break;
        case 8:
            Top_Pve.SetActive(false);
            Top_Pvp.SetActive(false);
            Top_Zhandouli.SetActive(false);
            Top_Yuanzheng.SetActive(false);
            // Types 8 and 9 share the Top_FuBen header and differ only in their sort key.
            Top_FuBen.SetActive(true);

            AllList.Sort(delegate(PlayerStruct.ListBangInfo x, PlayerStruct.ListBangInfo y)
            {
                int xN = int.Parse(x.NormalGuanqiaNums);
                int yN = int.Parse(y.NormalGuanqiaNums);
                if (xN == yN)
                {
                    int xV = int.Parse(x.VipLevel);
                    int yV = int.Parse(y.VipLevel);
                    return yV.CompareTo(xV);
                }
                return yN.CompareTo(xN);
            });
            break;
        case 9:
            Top_Pve.SetActive(false);
            Top_Pvp.SetActive(false);
            Top_FuBen.SetActive(true);
            Top_Zhandouli.SetActive(false);
            Top_Yuanzheng.SetActive(false);

            AllList.Sort(delegate(PlayerStruct.ListBangInfo x, PlayerStruct.ListBangInfo y)
            {
                int xN = int.Parse(x.NormalStarsNums);
                int yN = int.Parse(y.NormalStarsNums);
                if (xN == yN)
                {
                    int xV = int.Parse(x.VipLevel);
                    int yV = int.Parse(y.VipLevel);
                    return yV.CompareTo(xV);
                }
                return yN.CompareTo(xN);
            });
            break;
        case 10:
            Top_Pve.SetActive(false);
            Top_Pvp.SetActive(false);
            Top_FuBen.SetActive(false);
            Top_Zhandouli.SetActive(false);
            // Type 10 alone shows Top_Yuanzheng and ranks by YuanZGuanQiaNums, with VipLevel
            // breaking ties.
            Top_Yuanzheng.SetActive(true);

            AllList.Sort(delegate(PlayerStruct.ListBangInfo x, PlayerStruct.ListBangInfo y)
            {
                int xN = int.Parse(x.YuanZGuanQiaNums);
                int yN = int.Parse(y.YuanZGuanQiaNums);
                if (xN == yN)
                {
                    int xV = int.Parse(x.VipLevel);
                    int yV = int.Parse(y.VipLevel);
                    return yV.CompareTo(xV);
                }
                return yN.CompareTo(xN);
            });
            break;
		}
	}
	
	IEnumerator DownListMessage()
	{
		// Downloads the leaderboard, writes it into PlayerConfig, then points this panel at it and
		// binds. The request body carries only the user id.
		string postString = "userid=" + PlayerConfig.UserID;
		string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/leadboard", postString, false);
		string requsetText = string.Empty;
		// The response text arrives through the callback, and the yield waits for that coroutine
		// to finish before parsing.
		yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], (value) => { requsetText = value;  }, HttpParame[1]));
	
		Debug.Log("ladder data >>>>>>>>> " + requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "DownListMessage");
		// A null result ends the coroutine without calling Bind, so no rows are built.
		if (getBackJson == null)
			yield break;

        // Each self_data field is copied as a string through .Str. The numbers are parsed only
        // later, when sorting or binding.
        if (getBackJson.ContainsKey("self_data"))
        {
            if (getBackJson.GetObject("self_data") != null)
            {
                JSONObject SelfData = getBackJson.GetObject("self_data");
                PlayerConfig.MyPaiHangInfo.Name = SelfData["nickname"].Str;
                PlayerConfig.MyPaiHangInfo.VipLevel = SelfData["vip_level"].Str;
                PlayerConfig.MyPaiHangInfo.LeaderPetId = SelfData["leader_pet_id"].Str;
                PlayerConfig.MyPaiHangInfo.LeaderLevel = SelfData["leader_pet_level"].Str;

                PlayerConfig.MyPaiHangInfo.NormalGuanqiaNums = SelfData["fetch_stage_num"].Str;
                PlayerConfig.MyPaiHangInfo.NormalStarsNums = SelfData["stage_star_num"].Str;
                PlayerConfig.MyPaiHangInfo.YuanZGuanQiaNums = SelfData["warship_stage_num"].Str;
                PlayerConfig.MyPaiHangInfo.AllPetZhanli = SelfData["pet_atk"].Str;
                PlayerConfig.MyPaiHangInfo.TeamPetZhanli = SelfData["team_atk"].Str;
                PlayerConfig.MyPaiHangInfo.AllPetStars = SelfData["pet_star"].Str;
                PlayerConfig.MyPaiHangInfo.PvpLiansheng = SelfData["pvp_win_streak"].Str;
                PlayerConfig.MyPaiHangInfo.PvpWinTimes = SelfData["pvp_win_times"].Str;
                PlayerConfig.MyPaiHangInfo.PvpJiFen = SelfData["pvp_top_score"].Str;
                PlayerConfig.MyPaiHangInfo.PvpDuiZhanTimes = SelfData["pvp_suc_times"].Str;
                PlayerConfig.MyPaiHangInfo.PvpShenglV = SelfData["pvp_suc_rate"].Str;
                PlayerConfig.MyPaiHangInfo.PveListnums = SelfData["arena_rank"].Str;
                PlayerConfig.MyPaiHangInfo.PveWinTimes = SelfData["arena_suc_times"].Str;
                PlayerConfig.MyPaiHangInfo.PveShenglv = SelfData["arena_suc_rate"].Str;
            }
        }


        // The ten self_rank values go into fixed slots 0 to 9, the order Bind's type-to-slot
        // mapping expects. A value int.Parse can't read stops the coroutine with an exception.
        if (getBackJson.ContainsKey("self_rank"))
        {
            JSONObject SelfRank = getBackJson.GetObject("self_rank");
            PlayerConfig.MyAllPaiHangList[0] = int.Parse(SelfRank["arena_rank"].Str);
            PlayerConfig.MyAllPaiHangList[1] = int.Parse(SelfRank["pvp_win_streak"].Str);
            PlayerConfig.MyAllPaiHangList[2] = int.Parse(SelfRank["pvp_win_times"].Str);
            PlayerConfig.MyAllPaiHangList[3] = int.Parse(SelfRank["pvp_top_score"].Str);
            PlayerConfig.MyAllPaiHangList[4] = int.Parse(SelfRank["pet_atk"].Str);
            PlayerConfig.MyAllPaiHangList[5] = int.Parse(SelfRank["team_atk"].Str);
            PlayerConfig.MyAllPaiHangList[6] = int.Parse(SelfRank["pet_star"].Str);
            PlayerConfig.MyAllPaiHangList[7] = int.Parse(SelfRank["fetch_stage_num"].Str);
            PlayerConfig.MyAllPaiHangList[8] = int.Parse(SelfRank["stage_star_num"].Str);
            PlayerConfig.MyAllPaiHangList[9] = int.Parse(SelfRank["warship_stage_num"].Str);
        }


        if (getBackJson.ContainsKey("rank_list"))
        {
            if (getBackJson.GetArray("rank_list") != null)
            {
                // The cached list is cleared only when rank_list is present and non-null, so a
                // response without it keeps the previous entries.
                PlayerConfig.AllPaiHang.Clear();
                foreach (var data in getBackJson.GetArray("rank_list"))
                {
                    // Each element is turned back into text and parsed again as a JSONArray.
                    // Fields are positional, slots 0 to 17, in the same order as the self_data
                    // fields above.
                    JSONArray LeaderInfo = JSONArray.Parse(data.ToString());
                    PlayerStruct.ListBangInfo a = new PlayerStruct.ListBangInfo();
                    a.Name = LeaderInfo[0].Str;
                    a.VipLevel = LeaderInfo[1].Str;
                    a.LeaderPetId = LeaderInfo[2].Str;
                    a.LeaderLevel = LeaderInfo[3].Str;

                    a.NormalGuanqiaNums = LeaderInfo[4].Str;
                    a.NormalStarsNums = LeaderInfo[5].Str;
                    a.YuanZGuanQiaNums = LeaderInfo[6].Str;
                    a.AllPetZhanli = LeaderInfo[7].Str;
                    a.TeamPetZhanli = LeaderInfo[8].Str;
                    a.AllPetStars = LeaderInfo[9].Str;
                    a.PvpLiansheng = LeaderInfo[10].Str;
                    a.PvpWinTimes = LeaderInfo[11].Str;
                    a.PvpJiFen = LeaderInfo[12].Str;
                    a.PvpDuiZhanTimes = LeaderInfo[13].Str;
                    a.PvpShenglV = LeaderInfo[14].Str;
                    a.PveListnums = LeaderInfo[15].Str;
                    a.PveWinTimes = LeaderInfo[16].Str;
                    a.PveShenglv = LeaderInfo[17].Str;
                    PlayerConfig.AllPaiHang.Add(a);
                }
            }
        }
        // Points this panel at the refreshed cache and rebuilds. This is the only place Bind runs
        // after a download.
        AllList = PlayerConfig.AllPaiHang;
         MyInfo = PlayerConfig.MyPaiHangInfo;
         MyAllList = PlayerConfig.MyAllPaiHangList;
		Bind();
	}
}
