/*
 * Runs an NGUI screen that pages through three warships (tab 1–3, warship id tab+1000, config
 * index tab−1). For each ship it shows two state skills and five refit slots, and lets the player
 * unlock them, fit parts, pick a pet team and start, resume or reset a run. Start wires the
 * buttons, binds the first team and starts DownWarShipMassage, whose reply rebuilds the unlock
 * copies, repaints the slots and refills PlayerConfig.WarshipStatusTable. Click handlers store
 * UnlockPos, UnLockType and GaiZhuangId, which DownShipIDMassage and DownWarShipGaiZhuangMassage
 * later post, so those fields must be set first. BeginWar reads WarshipStatusTable to pick the
 * team panel, XingYunPanel or the reset that ResetYuanZheng performs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// The public fields are assigned in the Unity inspector; Start and the binding methods dereference
/// them without null checks, so every listener, label, sprite and panel must be set in the scene.
/// </summary>
public class WarshipContoller : MonoBehaviour
{
    /// <summary>
    /// Btn_right and Btn_left both call ChangeTab, which tells them apart only by GameObject name
    /// ("Btn_right" and "Btn_Left"), so renaming either object in the scene stops paging in that
    /// direction.
    /// </summary>
    public UIEventListener Btn_right;

    public UIEventListener Btn_left;

    public UIEventListener btnBegin; //开编

    public UIEventListener btnBeginYuanZheng; //开始远征

    /// <summary>
    /// XiuGaiJiNeng switches on the clicked object's name, so these two buttons must be named "1"
    /// and "2" to request state 1 or state 2.
    /// </summary>
    public UIEventListener[] GaiJiNeng; //1，2

    public UILabel ZhanJianSkillLbl1;
    public UILabel ZhanJianSkillLbl2;
    public UILabel ShowLockLbl;
    public UILabel ShowUnlockLbl;
    public UILabel CaptionSkillLbl;

    /// <summary>
    /// ChangeTab writes the number sprite to child 0 of this object, so the image must live on that
    /// child rather than on this component itself.
    /// </summary>
    public ChangeLanguageTypeSp01 spWarshipNums;

    public UISprite spWarship; //战舰图片

    /// <summary>
    /// Like spWarshipNums, ChangeTab writes the name sprite to child 0 of this object.
    /// </summary>
    public ChangeLanguageTypeSp01 spWarShipName; //战舰名字

    public UILabel lblWarShipSkillNmae1;

    public UILabel lblWarShipSkillDesc1;

    public UILabel lblWarShipSkillNmae2;

    public UILabel lblWarShipSkillDesc2;

    public UILabel lblResidueCount; //剩余次数

    public UILabel lblShipDesc; //战舰描述

    public UIAtlas Icon;

    public UIAtlas WarShipAtlas;

    public GameObject LockPanel; //未解锁战舰

    public GameObject OpenPanel; //已解锁战舰

    public GameObject TeamPanel;

    public GameObject WarShipSkillNmae1ZZ;

    public GameObject WarShipSkillNmae2ZZ;

    /// <summary>
    /// BindWarShipInfo and both refresh coroutines index slots 0–4 for positions 1–5, so five
    /// entries are needed, each with a child named "Add": the marker ShowIsHaveMore turns on when
    /// an unfitted slot's tier list is not empty.
    /// </summary>
    public UISprite[] ShipZhuangbei;

    /// <summary>
    /// GaizhuangBei reads both the clicked object's name ("1" to "5", the slot position) and its
    /// UISprite's spriteName, so each listener needs a matching name and a UISprite.
    /// </summary>
    public UIEventListener[] ShipGaiZhuang; //战舰改装

    /// <summary>
    /// ChangeNextTeam writes indices 0–3 in team order A–D, so at least four entries are expected.
    /// </summary>
    public UISprite[] Btn_ChangeShowTeam; //小队按钮切换显示图片

    /// <summary>
    /// Shown by ShowGaiZhuangList when a part list opens and hidden by CancleGaiZhuang or
    /// ChangeZhuangBei; it must hold a child named "Ihave" that is shown only while a fitted part
    /// heads the list.
    /// </summary>
    public GameObject GaiZhuangShow; //改装列表Panel

    /// <summary>
    /// Scroll container for the part rows; it needs a UIScrollView and a UIPanel, and its clip
    /// region is set again on every opening, depending on whether a fitted part is shown above the
    /// list.
    /// </summary>
    public GameObject GaiZhuangListPanel;

    public UIEventListener Btn_CanCleGaiZhuang;

    public UIEventListener Btn_ShuoMing;

    public UIEventListener Btn_YuanZhengBang;

    public UIEventListener Btn_quit;

    public UILabel lblzhandouli;

    public UILabel lblSkillName;

    public UILabel lblSkillDesc;

    public UIEventListener TeamDark; //本队外部的黑色部分

    /// <summary>
    /// Parent for the pet icons built by BindDefaultTeamInfo and ChangeNextTeam; the icon positions
    /// are local to it.
    /// </summary>
    public GameObject PetPrefabTagert;

    public GameObject PetPrefab; //显示队伍头像3

    /// <summary>
    /// Zero-based index into teampetcountlist; GoToXingYun converts it to the one-based number
    /// stored in userLastSelectTeamNo.
    /// </summary>
    private int currentTeamNo;

    public UIEventListener[] btnNextTeam; //指向下个队伍的按钮

    /// <summary>
    /// Every fitted part reported in the last refit_part reply, for all ships: warship id, slot
    /// position and part id.
    /// </summary>
    private List<SystemStruct.ZhanJianIcon> ZhanjianIcon = new List<SystemStruct.ZhanJianIcon>();

    /// <summary>
    /// The ZhanjianIcon entries whose warship id matches the current tab; GaizhuangBei searches it
    /// to find which part sits in a clicked slot.
    /// </summary>
    private List<SystemStruct.ZhanJianIcon> tempThing = new List<SystemStruct.ZhanJianIcon>();

    /// <summary>
    /// Owned refit parts whose Amount is not "0", rebuilt on each ShowGaiZhuangList call;
    /// GaiZhuangList narrows it to the clicked slot's type.
    /// </summary>
    private List<PlayerStruct.ZenlalioRefitParts> AllGaiZhuangList = new List<PlayerStruct.ZenlalioRefitParts>();

    private List<PlayerStruct.ZenlalioRefitParts> GaiZhuangList = new List<PlayerStruct.ZenlalioRefitParts>();

    /// <summary>
    /// Pet icon objects currently on screen; both team binders destroy and clear them before
    /// building the new set, so icons never stack up.
    /// </summary>
    public ArrayList petIconTeamList = new ArrayList();

    /// <summary>
    /// One List&lt;PlayerStruct.PetTeam&gt; per key of PlayerConfig.UserPetTeamList, in the order
    /// that dictionary enumerates its keys; it is filled only by BindDefaultTeamInfo, so
    /// ChangeNextTeam relies on Start having run it.
    /// </summary>
    private ArrayList teampetcountlist = new ArrayList();

    /// <summary>
    /// 当前真正使用的改装id
    /// </summary>
    public string GaiZhuangId = string.Empty;

    /// <summary>
    /// 正在远征
    /// </summary>
    public static bool IsYuanZhengING = false;

    /// <summary>
    /// Slot-unlock confirmation opened by GaizhuangBei and destroyed by SubmitServerToUnlock before
    /// the request is sent.
    /// </summary>
    private GameObject alert;

    public UIEventListener LockThing; //点击显示未解锁浮标

    /// <summary>
    /// Set by BeginWar: 0 for a fresh run, otherwise the count from the ship's daily status.
    /// </summary>
    public int lastStageCount = 0;

    /// <summary>
    /// Read from the "fetch" field of the warship reply.
    /// </summary>
    public int userHistoryStageCount; //用户之前闯了几关

    /// <summary>
    /// One-based team number, written from last_team, from a saved status team in BeginWar, or from
    /// currentTeamNo + 1 in GoToXingYun.
    /// </summary>
    public int userLastSelectTeamNo;

    /// <summary>
    /// Part ids fitted to the current ship. The refresh coroutines assign this same list object to
    /// PlayerConfig.WarshipInfo.refit_list, so clearing it (as BindWarShipInfo and
    /// DownWarShipGaiZhuangMassage do) also empties that published list until it is refilled.
    /// </summary>
    private List<string> restring = new List<string>();

    /// <summary>
    /// State ids active on the current ship; DownShipIDMassage publishes this list object itself as
    /// state_list, while DownWarShipMassage copies it into a new list.
    /// </summary>
    private List<string> stateString = new List<string>();

    /// <summary>
    /// Kept in 1–3 only by ChangeTab hiding the arrow buttons at the ends. It is used as tab + 1000
    /// for the warship id and tab − 1 for the list index, so tab 2 means warship "1002" and index
    /// 1.
    /// </summary>
    public int currentSelectTab = 1;

    /// <summary>
    /// Slot position "1"–"5" or state number "1"–"2", set by the click handlers and sent as pos by
    /// both the unlock request and the refit request.
    /// </summary>
    public string UnlockPos = string.Empty;

    /// <summary>
    /// Sent as type with the unlock request: "1" when set by XiuGaiJiNeng for a state, "2" when set
    /// by GaizhuangBei for a slot.
    /// </summary>
    public string UnLockType = string.Empty;

    /// <summary>
    /// Header row showing the part already fitted in the clicked slot. It is created once and
    /// reused whenever a fitted slot is opened, and destroyed when an empty slot's list is opened.
    /// </summary>
    private GameObject isHavegaiZhuang;

    private GameObject tempObj;

    /// <summary>
    /// Reset panel created by BeginWar for a finished run; ResetYuan destroys it before the reset
    /// request.
    /// </summary>
    private GameObject TiShi;

    /// <summary>
    /// True only when Start showed the first-time tip, so showFistHand chains the newbie hands just
    /// once.
    /// </summary>
    private bool IsFirstJoin;

    /// <summary>
    /// Owned refit parts grouped by Type: lowlist "6", midlist "5", highlist "4". Their counts
    /// decide whether open slots of that tier show the Add marker.
    /// </summary>
    ArrayList lowlist = new ArrayList();

    ArrayList midlist = new ArrayList();

    ArrayList highlist = new ArrayList();

    /// <summary>
    /// Per-ship copies of WarshipList whose state_1/state_2 unlock items are set to "0" once the
    /// reply lists them as unlocked. It is filled only when the reply has state_unlocks, and
    /// BindWarShipInfo indexes it by currentSelectTab − 1.
    /// </summary>
    private List<SystemStruct.Warship> UnLockJeNeng = new List<SystemStruct.Warship>();

    /// <summary>
    /// The same for slot unlocks: part_N_unlock_item becomes "0" for each position in
    /// position_unlocks, and BindWarShipInfo reads slot state and the description from it.
    /// </summary>
    private List<SystemStruct.Warship> UnLockGaiZhuang = new List<SystemStruct.Warship>();

    private List<SystemStruct.Warship> HavGetGaiZhuang = new List<SystemStruct.Warship>();

    /// <summary>
    /// Warship id → ArrayList of unlocked slot positions (ints). It is written only by
    /// DownShipIDMassage and read by both it and DownWarShipMassage to repaint the current ship's
    /// slots.
    /// </summary>
    private Hashtable unlockPos = new Hashtable();

    private Hashtable UnLockState = new Hashtable();



    // Use this for initialization
    public static WarshipContoller Instance = null;

    /// <summary>
    /// Fills the labels from the language tables for UIClass.LanguangType, hooks every listener,
    /// starts the first warship fetch and binds team 0. The coroutine runs only up to its first
    /// yield here; the reply handling and BindWarShipInfo finish later, so the slot sprites keep
    /// their scene values until then.
    /// </summary>
    void Start()
    {
        // Both skill headings take entry 0 of WarshipLbl; entries 1 and 2 go to the unlocked and
        // locked labels.
        ZhanJianSkillLbl1.text = ChineseConfig.WarshipLbl[UIClass.LanguangType][0];
        ZhanJianSkillLbl2.text = ChineseConfig.WarshipLbl[UIClass.LanguangType][0];
        ShowUnlockLbl.text = ChineseConfig.WarshipLbl[UIClass.LanguangType][1];
        ShowLockLbl.text = ChineseConfig.WarshipLbl[UIClass.LanguangType][2];
        CaptionSkillLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][1];

        Btn_CanCleGaiZhuang.onClick = CancleGaiZhuang;
        UIClass.isWarshipOpen = true;
        StartCoroutine("DownWarShipMassage");
        Instance = this;
        btnBegin.onClick = BeginWar;
        // BindDefaultTeamInfo reads teampetcountlist[0], so the player must own at least one pet
        // team before this screen opens.
        BindDefaultTeamInfo();
        foreach (UIEventListener Button_next in btnNextTeam)
        {
            Button_next.onClick = ChangeNextTeam;
        }
        btnBeginYuanZheng.onClick = GoToXingYun;
        foreach (UIEventListener Btn_Gaizhuang in ShipGaiZhuang)
        {
            Btn_Gaizhuang.onClick = GaizhuangBei;
        }
        foreach (UIEventListener IBtnXiuGaiJiNeng in GaiJiNeng)
        {
            IBtnXiuGaiJiNeng.onClick = XiuGaiJiNeng;
        }
        LockThing.onClick = ShowLock;
        TeamDark.onClick = BackTeamInfo;

        IsFirstJoin = false;

        // The flag key combines the user id with a fixed suffix, so each account on the device
        // gets its own first-time check.
        string PreKey = PlayerConfig.UserBasic.user_id + ("isOpenedYZ");

        // Only the key's presence is tested, so the tip shows once per account, and only if the
        // screen is opened while user_level is exactly 20. The key is written inside this branch,
        // so the value written last (0) still blocks the tip next time.
        if (!PlayerPrefs.HasKey(PreKey) && int.Parse(PlayerConfig.UserBasic.user_level) == 20)
        {
            // showFistHand runs when the tip is dismissed and starts the guided sequence: first
            // the begin button, then the expedition button.
            AlertController.Tips("FightETDesc", showFistHand, null);
            IsFirstJoin = true;
            PlayerPrefs.SetInt(PreKey, 1);
            PlayerPrefs.SetInt(PlayerConfig.UserBasic.user_id + "isOpenedYZ", 0);
        }

        Btn_quit.onClick = Backtowindow;
        Btn_left.onClick = ChangeTab;
        Btn_right.onClick = ChangeTab;
        Btn_ShuoMing.onClick = ShowShouMing;
        Btn_YuanZhengBang.onClick = ShowYuanzhengBang;

    }

    /// <summary>
    /// Destroys the object two levels above the clicked tip button, so the tip's hierarchy must
    /// match. On the first visit it then points a newbie hand at btnBegin, whose completion calls
    /// FirstShowTeam.
    /// </summary>
    private void showFistHand(GameObject go)
    {
        Destroy(go.transform.parent.parent.gameObject);
        if (IsFirstJoin)
        {
            AlertController.NewbieHand(this.btnBegin.transform.position, false, false, null, this.FirstShowTeam);
        }
    }

    /// <summary>
    /// Runs BeginWar as if btnBegin were clicked (BeginWar ignores its argument, so null is fine).
    /// It then points at the expedition button, except when warship "1001" already has a status
    /// whose team is not "0".
    /// </summary>
    private void FirstShowTeam()
    {
        this.BeginWar(null);
        if (PlayerConfig.WarshipStatusTable.ContainsKey("1001"))
        {
            if (((SystemStruct.WarshipStatus)PlayerConfig.WarshipStatusTable["1001"]).team == "0")
            {
                AlertController.NewbieHand(this.btnBeginYuanZheng.transform.position, false, false, null, this.JoinXIngyun);

            }
        }
        else
        {
            AlertController.NewbieHand(this.btnBeginYuanZheng.transform.position, false, false, null, this.JoinXIngyun);
        }
    }

    /// <summary>
    /// Wraps GoToXingYun for the parameterless newbie-hand callback; GoToXingYun only forwards its
    /// argument to BackTeamInfo, which ignores it.
    /// </summary>
    private void JoinXIngyun()
    {
        this.GoToXingYun(null);
    }

    /// <summary>
    /// Both info panels are loaded from the UI bundle and parented under the object tagged
    /// "UIParent"; this controller keeps no reference to them.
    /// </summary>
    private void ShowShouMing(GameObject go)
    {
        NGUITools.AddChild(GameObject.FindWithTag("UIParent"), NetworkResources.GetInstance().UIBundle.Load("YuanzhengShouMingPanel") as GameObject);
    }

    private void ShowYuanzhengBang(GameObject gop)
    {
        NGUITools.AddChild(GameObject.FindWithTag("UIParent"), NetworkResources.GetInstance().UIBundle.Load("YuanZhengBangPanel") as GameObject);
    }

    private void CancleGaiZhuang(GameObject go)
    {
        GaiZhuangShow.SetActive(false);
    }

    /// <summary>
    /// Hands control back to the main scene before destroying this screen; Unity destroys the
    /// object at the end of the frame, so code still running in this frame sees it.
    /// </summary>
    private void Backtowindow(GameObject go)
    {
        MainSceneContoller.Instance.MainReturn();
        Destroy(gameObject);
    }

    /// <summary>
    /// Shows the locked-ship notice for tab 2 (message 4) or tab 3 (message 5); tab 1 has no
    /// message, so clicks there do nothing.
    /// </summary>
    private void ShowLock(GameObject go)
    {
        if (currentSelectTab == 2)
        {
            GameObject alert6 = AlertController.ErrorBtn(ChineseConfig.WarShip[UIClass.LanguangType][4]);
        }
        else if (currentSelectTab == 3)
        {
            GameObject alert6 = AlertController.ErrorBtn(ChineseConfig.WarShip[UIClass.LanguangType][5]);
        }


    }

    /// <summary>
    /// Rebuilds the three tier lists from every owned item whose resource Type is "3". Part Type
    /// "4" goes to highlist, "5" to midlist and "6" to lowlist; anything else is dropped. Unlike
    /// ShowGaiZhuangList it keeps parts with Amount "0", which the refresh coroutines later remove
    /// for fitted parts. Every owned item id is expected to have a ResTable entry.
    /// </summary>
    private void GetUserWirShipItem()
    {
        lowlist.Clear();
        midlist.Clear();
        highlist.Clear();
        foreach (PlayerStruct.Item item in PlayerConfig.UserItemList.Values)
        {
            string itemid = item.ItemID;

            SystemStruct.ResourceType rt = (SystemStruct.ResourceType)SystemConfig.ResTable[itemid];

            if (rt.Type == "3")
            {
                PlayerStruct.ZenlalioRefitParts par = new PlayerStruct.ZenlalioRefitParts();
                par = GlobalPetsController.GetCurrentReftPartDetail(itemid);
                switch (par.Type)
                {
                    case "4":
                        highlist.Add(par); break;
                    case "5":
                        midlist.Add(par); break;
                    case "6":
                        lowlist.Add(par); break;
                }


            }
        }
    }

    /// <summary>
    /// Records the selected team one-based (team B, currentTeamNo 1, becomes 2), opens XingYunPanel
    /// under the UI root and hides the team panel.
    /// </summary>
    private void GoToXingYun(GameObject go)
    {
        userLastSelectTeamNo = (currentTeamNo + 1);
        GameObject go1 = GameObject.FindWithTag("UIParent");

        GameObject go2 = NGUITools.AddChild(go1, NetworkResources.GetInstance().UIBundle.Load("XingYunPanel") as GameObject);

        this.BackTeamInfo(go);
    }

    /// <summary>
    /// Builds the state-unlock prompt from the base WarshipList entry for the current tab and the
    /// clicked button's name. It stores UnlockPos and UnLockType "1" for the request that JiNengXiu
    /// sends if the player confirms. Names other than "1" and "2" leave both fields as they were
    /// and the prompt text empty.
    /// </summary>
    private void XiuGaiJiNeng(GameObject go)
    {
        SystemStruct.Warship ws = SystemConfig.WarshipList[currentSelectTab - 1];
        Debug.Log("sssss");
        string alertText = string.Empty;
        string itemname = string.Empty;
        switch (go.name)
        {
            case "1":
                UnlockPos = "1";
                UnLockType = "1";
                SystemStruct.ResourceType rt = (SystemStruct.ResourceType)SystemConfig.ResTable[ws.state_1_unlock_item];
                itemname = rt.Name;
                // The language format receives the unlock amount as argument 0 and the item's
                // display name as argument 1; GetUnLockPartAlertMsg uses the same format for
                // slots.
                alertText = string.Format(ChineseConfig.WarShip[UIClass.LanguangType][0], ws.state_1_unlock_amount, itemname);
                break;
            case "2":
                UnlockPos = "2";
                UnLockType = "1";
                rt = (SystemStruct.ResourceType)SystemConfig.ResTable[ws.state_2_unlock_item];
                itemname = rt.Name;
                alertText = string.Format(ChineseConfig.WarShip[UIClass.LanguangType][0], ws.state_2_unlock_amount, itemname);
                break;
        }
        // The confirm button of this two-button dialog calls JiNengXiu; tempObj keeps the dialog
        // so it can be destroyed there.
        tempObj = AlertController.ErrorTwoBtn(alertText, JiNengXiu);
    }

    /// <summary>
    /// Closes the prompt and posts the state unlock using the UnlockPos and UnLockType set by
    /// XiuGaiJiNeng.
    /// </summary>
    private void JiNengXiu(GameObject go)
    {
        Destroy(tempObj);
        StartCoroutine("DownShipIDMassage");

    }

    /// <summary>
    /// Maps slot position "1"–"5" to that slot's unlock amount and unlock item name from the base
    /// config, and formats them like the state prompt. Any other position leaves both empty, so the
    /// prompt is formatted with empty strings.
    /// </summary>
    private string GetUnLockPartAlertMsg(string partID)
    {
        string alertText = string.Empty;
        SystemStruct.Warship ws = SystemConfig.WarshipList[currentSelectTab - 1];
        string itemcount = string.Empty;
        string itemname = string.Empty;
        switch (partID)
        {
            case "1":
                itemcount = ws.part_1_unlock_amount;
                SystemStruct.ResourceType rt = (SystemStruct.ResourceType)SystemConfig.ResTable[ws.part_1_unlock_item];
                itemname = rt.Name;

                break;
            case "2":

                itemcount = ws.part_2_unlock_amount;
                rt = (SystemStruct.ResourceType)SystemConfig.ResTable[ws.part_2_unlock_item];
                itemname = rt.Name;
                break;
            case "3":

                itemcount = ws.part_3_unlock_amount;
                rt = (SystemStruct.ResourceType)SystemConfig.ResTable[ws.part_3_unlock_item];
                itemname = rt.Name;
                break;
            case "4":
                itemcount = ws.part_4_unlock_amount;
                rt = (SystemStruct.ResourceType)SystemConfig.ResTable[ws.part_4_unlock_item];
                itemname = rt.Name;
                break;
            case "5":

                itemcount = ws.part_5_unlock_amount;
                rt = (SystemStruct.ResourceType)SystemConfig.ResTable[ws.part_5_unlock_item];
                itemname = rt.Name;
                break;
        }
        alertText = string.Format(ChineseConfig.WarShip[UIClass.LanguangType][0], itemcount, itemname);
        return alertText;
    }

    /// <summary>
    /// Decides from the clicked slot's current sprite what a click means. BindWarShipInfo paints
    /// locked slots "016_di1_7" and open empty slots with their tier sprite ("016_di1",
    /// "016_di1_2", "016_di1_3"); the refresh coroutines paint fitted slots with the part's own
    /// icon. So a locked slot asks to unlock, an empty one opens the part list alone, and any other
    /// sprite opens the list with the fitted part shown on top.
    /// </summary>
    private void GaizhuangBei(GameObject go)
    {
        SystemStruct.Warship ws = SystemConfig.WarshipList[currentSelectTab - 1];
        string wstype = string.Empty;
       
        switch (go.name)
        {
            case "1":

                UnlockPos = "1";
                UnLockType = "2";
                wstype = ws.part_1_type;
                break;
            case "2":

                UnlockPos = "2";
                UnLockType = "2";
                wstype = ws.part_2_type;
                break;
            case "3":

                UnlockPos = "3";
                UnLockType = "2";
                wstype = ws.part_3_type;
                break;
            case "4":

                UnlockPos = "4";
                UnLockType = "2";
                wstype = ws.part_4_type;
                break;
            case "5":

                UnlockPos = "5";
                UnLockType = "2";
                wstype = ws.part_5_type;
                break;

        }
        string icon = string.Empty;
        // Finds the fitted part for the clicked position; if several entries match, the last one
        // wins, and with no match icon stays empty.
        for (int i = 0; i < tempThing.Count; i++)
        {
            SystemStruct.ZhanJianIcon nameList = tempThing[i];
            if (nameList.WarShipId == (currentSelectTab + 1000).ToString() && nameList.WarShipPos == UnlockPos)
            {
                icon = nameList.IconId;
            }
        }
        string spname = go.GetComponent<UISprite>().spriteName;
        if (spname == "016_di1_7")
        {
            // The slot position is already in UnlockPos, with UnLockType "2", ready for the
            // request that SubmitServerToUnlock sends.
            alert = AlertController.ErrorTwoBtn(GetUnLockPartAlertMsg(go.name), SubmitServerToUnlock);

        }
        else if (spname == "016_di1" || spname == "016_di1_2" || spname == "016_di1_3")
        {
            ShowGaiZhuangList(wstype, false);
        }
        else
        {
            ShowGaiZhuangList(wstype, true, icon);
        }
    }

    /// <summary>
    /// Hides the Add marker on every slot whose sprite equals spname, that is every open empty slot
    /// of one tier, once that tier's list has become empty.
    /// </summary>
    private void ResetGaiZhuang(string spname)
    {
        for (int i = 0; i < 5; i++)
        {
            string spn = ShipZhuangbei[i].spriteName;
            if (spn == spname)
            {
                ShipZhuangbei[i].transform.FindChild("Add").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Collects owned parts of Mytype with a non-zero amount, refuses to open when nothing could be
    /// swapped in, then rebuilds the scroll list. With IsHaveItem, the fitted part SpName is shown
    /// in a fixed header row and removed from the rows below. Without it, the header is destroyed
    /// and the list gets the full height.
    /// </summary>
    private void ShowGaiZhuangList(string Mytype, bool IsHaveItem, string SpName = null)
    {
        AllGaiZhuangList.Clear();
        GaiZhuangList.Clear();
        foreach (PlayerStruct.Item item in PlayerConfig.UserItemList.Values)
        {
            string itemid = item.ItemID;

            SystemStruct.ResourceType rt = (SystemStruct.ResourceType)SystemConfig.ResTable[itemid];

            if (rt.Type == "3")
            {
                PlayerStruct.ZenlalioRefitParts par = new PlayerStruct.ZenlalioRefitParts();
                par = GlobalPetsController.GetCurrentReftPartDetail(itemid);
                if (par.Amount != "0")
                {
                    AllGaiZhuangList.Add(par);
                }
            }
        }
        foreach (PlayerStruct.ZenlalioRefitParts par in AllGaiZhuangList)
        {
            if (par.Type == Mytype)
            {
                GaiZhuangList.Add(par);
            }
        }
        // No fitted part and no owned part of this type: show message 7 and keep the panel closed.
        if (IsHaveItem == false && (GaiZhuangList.Count == 0))
        {
            AlertController.ErrorBtn(ChineseConfig.WarShip[UIClass.LanguangType][7]);
            return;
        }

        else if ((IsHaveItem) && (GaiZhuangList.Count == 1 && GaiZhuangList[0].ID == SpName) || (IsHaveItem == true && GaiZhuangList.Count == 0))
        {
            AlertController.ErrorBtn(ChineseConfig.WarShip[UIClass.LanguangType][7]);
            return;
        }

        // Rows are destroyed by index while iterating; Destroy takes effect at the end of the
        // frame, so childCount and GetChild stay stable through the loop.
        GaiZhuangListPanel.GetComponent<UIScrollView>().ResetPosition();
        GaiZhuangShow.gameObject.SetActive(true);
        for (int i = 0; i < GaiZhuangListPanel.transform.childCount; i++)
        {
            GameObject petInfoItem = GaiZhuangListPanel.transform.GetChild(i).gameObject;
            Destroy(petInfoItem);
        }
        //显示列表
        if (IsHaveItem)//如果有数据传进来
        {
            Debug.Log(SpName);
            // List.Remove uses Equals, so the fitted part leaves GaiZhuangList only if the detail
            // returned here equals the entry collected above.
            PlayerStruct.ZenlalioRefitParts curPart = new PlayerStruct.ZenlalioRefitParts();
            curPart = GlobalPetsController.GetCurrentReftPartDetail(SpName);
            GaiZhuangList.Remove(curPart);
            // The header row is built once and placed at y 190 above the list; later openings only
            // refresh its contents.
            if (isHavegaiZhuang == null)
            {
                isHavegaiZhuang = NGUITools.AddChild(GaiZhuangShow, NetworkResources.GetInstance().UIBundle.Load("ModuleDetail") as GameObject);
                isHavegaiZhuang.transform.localPosition = new Vector3(0, 190, 0);
            }
            isHavegaiZhuang.GetComponent<UIModuleDetail>().SetCurrentModuleDetail(curPart);
            // The header hides the amount and the selection marker and shows its "IsOn" child;
            // unlike the rows it gets no click handler, so it cannot be chosen.
            isHavegaiZhuang.GetComponent<UIModuleDetail>().PetAmount.gameObject.SetActive(false);
            isHavegaiZhuang.transform.FindChild("select").gameObject.SetActive(false);
            isHavegaiZhuang.transform.FindChild("IsOn").gameObject.SetActive(true);
            GaiZhuangShow.transform.FindChild("Ihave").gameObject.SetActive(true);
            // With the header present the clip window is shorter (450 by 358, centred at 5,88,
            // offset −165) and the list sits at y −5, so the rows below start at y 50.
            GaiZhuangListPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0, -165);
            GaiZhuangListPanel.transform.localPosition = new Vector3(0, -5, 0);
            GaiZhuangListPanel.GetComponent<UIPanel>().baseClipRegion = new Vector4(5, 88, 450, 358);
        }
        else
        {
            if (isHavegaiZhuang != null)
            {
                Destroy(isHavegaiZhuang);
            }
            GaiZhuangShow.transform.FindChild("Ihave").gameObject.SetActive(false);
            GaiZhuangListPanel.GetComponent<UIPanel>().clipOffset = Vector2.zero;
            GaiZhuangListPanel.transform.localPosition = new Vector3(0, -25, 0);
            // Without a header the clip window is 450 by 504, centred at 6,15, and the list sits
            // at y −25, with rows starting at y 215.
            GaiZhuangListPanel.GetComponent<UIPanel>().baseClipRegion = new Vector4(6, 15, 450, 504);
        }

        // Rows are stacked 105 units apart: with a header, row i sits at 50 − 105i (rows 0, 1, 2
        // at 50, −55, −160); without one, at 215 − 105i.
        for (int i = 0; i < GaiZhuangList.Count; i++)
        {
            PlayerStruct.ZenlalioRefitParts curPart = GaiZhuangList[i];
            GameObject model = NGUITools.AddChild(GaiZhuangListPanel, NetworkResources.GetInstance().UIBundle.Load("ModuleDetail") as GameObject);
            if (IsHaveItem)
            {
                model.transform.localPosition = new Vector3(0, 50 - 105 * i, 0);
            }
            else
            {
                model.transform.localPosition = new Vector3(0, 215 - 105 * i, 0);
            }
            model.GetComponent<UIModuleDetail>().SetCurrentModuleDetail(curPart);
            // Clicking a row hands the row object to ChangeZhuangBei, which reads the part from
            // its UIModuleDetail.
            model.GetComponent<UIModuleDetail>().go.onClick = ChangeZhuangBei;
        }
    }

    /// <summary>
    /// Closes the slot-unlock prompt and posts the unlock with the position and the type "2" stored
    /// by GaizhuangBei.
    /// </summary>
    private void SubmitServerToUnlock(GameObject go)
    {
        Destroy(alert);
        StartCoroutine("DownShipIDMassage");
    }

    /// <summary>
    /// Stores the chosen part id, closes the list and posts the refit for the slot in UnlockPos,
    /// which GaizhuangBei set when the slot was clicked.
    /// </summary>
    private void ChangeZhuangBei(GameObject go)
    {
        GaiZhuangId = go.GetComponent<UIModuleDetail>().CurrentRefitDetail.ID;
        GaiZhuangShow.gameObject.SetActive(false);
        StartCoroutine("DownWarShipGaiZhuangMassage");
    }

    /// <summary>
    /// Repaints the current ship from the unlock copies: picture, description, VIP lock, the two
    /// state skills with their lock overlays, and the five slots. It needs UnLockJeNeng and
    /// UnLockGaiZhuang to hold an entry at currentSelectTab − 1, which DownWarShipMassage provides
    /// only when the reply contains state_unlocks and position_unlocks. Fitted-part icons are
    /// painted afterwards by the caller.
    /// </summary>
    private void BindWarShipInfo()
    {
        // Clearing restring also empties PlayerConfig.WarshipInfo.refit_list when it was published
        // as this same list, until the refit step refills it.
        stateString.Clear();
        restring.Clear();
        tempThing.Clear();
        GetUserWirShipItem();
        SystemStruct.Warship curWS = UnLockJeNeng[currentSelectTab - 1];
        SystemStruct.Warship curWG = UnLockGaiZhuang[currentSelectTab - 1];
        // The ship picture follows the tab number, e.g. tab 2 uses "016_zhanjian2", resized to its
        // native pixel size.
        spWarship.spriteName = "016_zhanjian" + currentSelectTab.ToString();
        spWarship.MakePixelPerfect();
        lblShipDesc.text = curWG.warship_desc;
        // A ship opens when the player's vip_level is at least its open_vip_level; both are
        // numeric strings parsed here.
        if (int.Parse(PlayerConfig.UserBasic.vip_level) >= int.Parse(curWG.open_vip_level))
        {
            NGUITools.SetActive(OpenPanel, true);
            NGUITools.SetActive(LockPanel, false);
        }
        else
        {
            NGUITools.SetActive(OpenPanel, false);
            NGUITools.SetActive(LockPanel, true);
        }

        // Both overlays are first hidden; each is then shown only while its state's unlock item is
        // not "0", the value DownWarShipMassage writes for unlocked states.
        NGUITools.SetActive(WarShipSkillNmae2ZZ, false);
        NGUITools.SetActive(WarShipSkillNmae1ZZ, false);
        // Skill names and descriptions come from the unlock copy's state ids, both of which must
        // exist in SystemConfig.StateTable.
        SystemStruct.StateProperty sp = (SystemStruct.StateProperty)SystemConfig.StateTable[curWG.state_1_id];
        lblWarShipSkillNmae1.text = sp.state_name;
        lblWarShipSkillDesc1.text = sp.state_desc;
        SystemStruct.StateProperty sp2 = (SystemStruct.StateProperty)SystemConfig.StateTable[curWG.state_2_id];
        lblWarShipSkillNmae2.text = sp2.state_name;
        lblWarShipSkillDesc2.text = sp2.state_desc;
        if (curWS.state_1_unlock_item == "0")
        {

            NGUITools.SetActive(WarShipSkillNmae1ZZ, false);
        }
        else
        {
            NGUITools.SetActive(WarShipSkillNmae1ZZ, true);
        }
        if (curWS.state_2_unlock_item == "0")
        {
            NGUITools.SetActive(WarShipSkillNmae2ZZ, false);
        }
        else
        {
            NGUITools.SetActive(WarShipSkillNmae2ZZ, true);
        }

        // Every slot is first switched back to the warship atlas, so part icons from a previously
        // shown ship (Icon atlas) are not left behind; the refit step later switches fitted slots
        // back to Icon.
        for (int i = 0; i < 5; i++)
        {
            ShipZhuangbei[i].atlas = WarShipAtlas;
        }
        // Unlock item 0 means the slot is open: paint its tier sprite and set the Add marker from
        // the tier lists; otherwise paint the locked sprite with no marker. For example,
        // part_3_type "5" on an open slot gives "016_di1_2" and shows Add if midlist is not empty.
        if (int.Parse(curWG.part_1_unlock_item) == 0)
        {
            ShipZhuangbei[0].spriteName = GetPartIcon(curWG.part_1_type);

            ShowIsHaveMore(curWG.part_1_type, ShipZhuangbei[0].gameObject);

        }
        else
        {
            ShipZhuangbei[0].spriteName = "016_di1_7";
            ShipZhuangbei[0].transform.FindChild("Add").gameObject.SetActive(false);
        }
        if (int.Parse(curWG.part_2_unlock_item) == 0)
        {
            ShipZhuangbei[1].spriteName = GetPartIcon(curWG.part_2_type);
            ShowIsHaveMore(curWG.part_2_type, ShipZhuangbei[1].gameObject);
        }
        else
        {
            ShipZhuangbei[1].spriteName = "016_di1_7";
            ShipZhuangbei[1].transform.FindChild("Add").gameObject.SetActive(false);
        }
        if (int.Parse(curWG.part_3_unlock_item) == 0)
        {
            ShipZhuangbei[2].spriteName = GetPartIcon(curWG.part_3_type);
            ShowIsHaveMore(curWG.part_3_type, ShipZhuangbei[2].gameObject);
        }
        else
        {
            ShipZhuangbei[2].spriteName = "016_di1_7";
            ShipZhuangbei[2].transform.FindChild("Add").gameObject.SetActive(false);
        }
        if (int.Parse(curWG.part_4_unlock_item) == 0)
        {
            ShipZhuangbei[3].spriteName = GetPartIcon(curWG.part_4_type);
            ShowIsHaveMore(curWG.part_4_type, ShipZhuangbei[3].gameObject);
        }
        else
        {
            ShipZhuangbei[3].spriteName = "016_di1_7";
            ShipZhuangbei[3].transform.FindChild("Add").gameObject.SetActive(false);
        }
        if (int.Parse(curWG.part_5_unlock_item) == 0)
        {
            ShipZhuangbei[4].spriteName = GetPartIcon(curWG.part_5_type);
            ShowIsHaveMore(curWG.part_5_type, ShipZhuangbei[4].gameObject);
        }
        else
        {
            ShipZhuangbei[4].spriteName = "016_di1_7";
            ShipZhuangbei[4].transform.FindChild("Add").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Paints slot partPos with the tier sprite of its type from the base config and leaves the Add
    /// marker alone; partPos must be 1–5 to address one of the five slots.
    /// </summary>
    private void UnLockPartIcon(int partPos)
    {
        SystemStruct.Warship ws = SystemConfig.WarshipList[currentSelectTab - 1];
        string partType = string.Empty;
        switch (partPos)
        {
            case 1:
                partType = ws.part_1_type;
                break;
            case 2:
                partType = ws.part_2_type;
                break;
            case 3:
                partType = ws.part_3_type;
                break;
            case 4:
                partType = ws.part_4_type;
                break;
            case 5:
                partType = ws.part_5_type;
                break;
        }
        ShipZhuangbei[partPos - 1].atlas = WarShipAtlas;
        ShipZhuangbei[partPos - 1].spriteName = GetPartIcon(partType);

    }

    /// <summary>
    /// Turns on the Add marker when the tier list for type holds at least one part and the slot is
    /// not painted from the Icon atlas, that is when it shows no fitted part. Types other than "4",
    /// "5" and "6" leave the marker untouched.
    /// </summary>
    private void ShowIsHaveMore(string type, GameObject go)
    {
        switch (type)
        {
            case "4":
                if (highlist.Count > 0 && (go.GetComponent<UISprite>().atlas != Icon))
                {
                    go.transform.FindChild("Add").gameObject.SetActive(true);
                }
                else
                {
                    go.transform.FindChild("Add").gameObject.SetActive(false);
                }

                break;
            case "5":
                if (midlist.Count > 0 && (go.GetComponent<UISprite>().atlas != Icon))
                {
                    go.transform.FindChild("Add").gameObject.SetActive(true);
                }
                else
                {
                    go.transform.FindChild("Add").gameObject.SetActive(false);
                }
                break;

            case "6":
                if (lowlist.Count > 0 && (go.GetComponent<UISprite>().atlas != Icon))
                {
                    go.transform.FindChild("Add").gameObject.SetActive(true);
                }
                else
                {
                    go.transform.FindChild("Add").gameObject.SetActive(false);
                }
                break;

        }
    }

    /// <summary>
    /// Maps a part type to its empty-slot sprite: "4" → "016_di1_3", "5" → "016_di1_2", "6" →
    /// "016_di1"; any other type returns an empty name.
    /// </summary>
    private string GetPartIcon(string type)
    {
        string fixSprName = string.Empty;

        switch (type)
        {
            case "4":
                fixSprName = "016_di1_3";
                break;
            case "5":
                fixSprName = "016_di1_2";
                break;
            case "6":
                fixSprName = "016_di1";
                break;
        }

        return fixSprName;

    }

    /// <summary>
    /// Moves one tab left or right unless IsYuanZhengING is set, updates the number and name
    /// sprites, and refetches the whole screen. Both arrows lose their colliders for half a second
    /// (GetCollider restores them), so a quick second click cannot start another fetch in that
    /// time. The range 1–3 holds only because the right arrow hides at 3 and the left arrow at 1.
    /// </summary>
    private void ChangeTab(GameObject go)
    {
        if (!IsYuanZhengING)
        {
            Btn_left.GetComponent<Collider>().enabled = false;
            Btn_right.GetComponent<Collider>().enabled = false;
            string upOrDown = go.name;
            switch (upOrDown)
            {
                case "Btn_right":
                    currentSelectTab++;
                    // Example: a right click on tab 2 gives tab 3; the left arrow is shown and the
                    // right arrow hidden, so tab 4 cannot be reached.
                    Btn_left.gameObject.SetActive(true);
                    if (currentSelectTab == 3)
                    {
                        Btn_right.gameObject.SetActive(false);
                    }
                    break;
                case "Btn_Left":
                    currentSelectTab--;
                    Btn_right.gameObject.SetActive(true);
                    if (currentSelectTab == 1)
                    {
                        Btn_left.gameObject.SetActive(false);
                    }
                    break;
            }
            // Each tab has fixed number and name sprites; tab 1 uses "016_wenzi7" and
            // "016_wenzi5".
            switch (currentSelectTab)
            {
                case 1:
                    spWarshipNums.transform.GetChild(0).GetComponent<UISprite>().spriteName = "016_wenzi7";
                    spWarshipNums.transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
                    spWarShipName.transform.GetChild(0).GetComponent<UISprite>().spriteName = "016_wenzi5";
                    spWarShipName.transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
                    break;
                case 2:
                    spWarshipNums.transform.GetChild(0).GetComponent<UISprite>().spriteName = "016_wenzi8";
                    spWarshipNums.transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
                    spWarShipName.transform.GetChild(0).GetComponent<UISprite>().spriteName = "016_wenzi4";
                    spWarShipName.transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
                    break;
                case 3:
                    spWarshipNums.transform.GetChild(0).GetComponent<UISprite>().spriteName = "016_wenzi10";
                    spWarshipNums.transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
                    spWarShipName.transform.GetChild(0).GetComponent<UISprite>().spriteName = "016_wenzi9";
                    spWarShipName.transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
                    break;
            }
            // The fetch rebuilds the unlock copies for the new tab; until it returns, the previous
            // ship's slots stay on screen.
            StartCoroutine("DownWarShipMassage");
            Invoke("GetCollider", 0.5f);
        }
        else
        {
            // While IsYuanZhengING is set, the tab stays put and message 1 is shown.
            GameObject alert = AlertController.ErrorBtn(ChineseConfig.WarShip[UIClass.LanguangType][1]);
        }
    }

    /// <summary>
    /// Invoked by name half a second after ChangeTab, so it must keep this exact name.
    /// </summary>
    private void GetCollider()
    {
        Btn_left.GetComponent<Collider>().enabled = true;
        Btn_right.GetComponent<Collider>().enabled = true;
    }

    /// <summary>
    /// 布阵战斗
    /// </summary>
    /// 
    private void BeginWar(GameObject go)
    {
        // Decides from PlayerConfig.WarshipStatusTable what starting a run means. Below
        // OpenWarshipLevel it only warns. With no statuses at all, or none for this ship and every
        // other ship finished (fail "2"), it opens the team panel for a fresh run. With this
        // ship's run active (fail below 2) it opens the team panel or resumes with the saved team.
        // With fail 2 or more it offers a reset paid with item "50013".
        if (int.Parse(PlayerConfig.UserBasic.user_level) < SystemConfig.ConfigInfo.OpenWarshipLevel)
        {
            GameObject alert = AlertController.ErrorBtn(string.Format(ChineseConfig.WarShip[UIClass.LanguangType][6], SystemConfig.ConfigInfo.OpenWarshipLevel));
            return;
        }

        // An empty table, as left when the last reply had no "daily", means a fresh run from stage
        // 0.
        if (PlayerConfig.WarshipStatusTable.Count == 0)
        {
            NGUITools.SetActive(TeamPanel, true);
            lastStageCount = 0;
            return;
        }

        string curWarshipID = (currentSelectTab + 1000).ToString();
        if (!PlayerConfig.WarshipStatusTable.ContainsKey(curWarshipID))
        {
            // Another ship whose run is not finished (fail other than "2") blocks this one, and
            // its name is shown in message 3; the first such ship in WarshipList order is
            // reported.
            bool isHaveNoCompletedWS = false;
            string nameWds = string.Empty;

            foreach (SystemStruct.Warship ws in SystemConfig.WarshipList)
            {
                string itemid = ws.warship_id;
                if (curWarshipID != itemid)
                {
                    if (PlayerConfig.WarshipStatusTable.ContainsKey(itemid))
                    {
                        SystemStruct.WarshipStatus wsstatus = (SystemStruct.WarshipStatus)PlayerConfig.WarshipStatusTable[itemid];
                        if (wsstatus.fail != "2")
                        {
                            isHaveNoCompletedWS = true;
                            nameWds = string.Format(ChineseConfig.WarShip[UIClass.LanguangType][3], ws.warship_name);
                            break;
                        }
                    }
                }
            }
            if (isHaveNoCompletedWS)
            {
                AlertController.ErrorBtn(nameWds);
                return;
            }

            NGUITools.SetActive(TeamPanel, true);
            lastStageCount = 0;
            // A new run on this ship also clears the locally stored stage history.
            LoadData.ClearStageHistoryByFightEt();
            return;
        }


        SystemStruct.WarshipStatus ws_status = (SystemStruct.WarshipStatus)PlayerConfig.WarshipStatusTable[curWarshipID];
        // fail 0 or 1 means the run on this ship can continue.
        if (int.Parse(ws_status.fail) < 2)
        {
            bool isHaveNoCompletedWS = false;
            string nameWds = string.Empty;
            // The cross-ship check is skipped when UIClass.LastWarShip is 0 or already equals this
            // ship's id, e.g. LastWarShip 1002 on tab 2.
            if (UIClass.LastWarShip == 0 || UIClass.LastWarShip == int.Parse(curWarshipID))//上次进入的战舰为当前战舰 如果为当前战舰则不进行验证
            {

            }
            else
            {
                foreach(SystemStruct.Warship ws in SystemConfig.WarshipList)
                {
                    string itemid = ws.warship_id;
                    if (curWarshipID != itemid)
                    {
                        if (PlayerConfig.WarshipStatusTable.ContainsKey(itemid))
                        {
                            SystemStruct.WarshipStatus wsstatus = (SystemStruct.WarshipStatus)PlayerConfig.WarshipStatusTable[itemid];
                            if (wsstatus.fail != "2")
                            {
                                isHaveNoCompletedWS = true;
                                nameWds = string.Format(ChineseConfig.WarShip[UIClass.LanguangType][3], ws.warship_name);
                                break;
                            }
                        }
                    }
                }
            }
            if (isHaveNoCompletedWS)
            {
                AlertController.ErrorBtn(nameWds);
            }
            else
            {
                // Team "0" means no team is saved yet, so the team panel opens with the stored
                // count. Otherwise the run resumes: the saved one-based team is taken and
                // XingYunPanel opens directly.
                if (ws_status.team == "0")
                {
                    NGUITools.SetActive(TeamPanel, true);

                    lastStageCount = int.Parse(ws_status.count);
                }
                else
                {
                    lastStageCount = int.Parse(ws_status.count);
                    userLastSelectTeamNo = int.Parse(ws_status.team);
                    GameObject go1 = GameObject.FindWithTag("UIParent");
                    GameObject go2 = NGUITools.AddChild(go1, NetworkResources.GetInstance().UIBundle.Load("XingYunPanel") as GameObject);
                    BackTeamInfo(null);
                }
            }

        }
        else
        {
            // The reset panel's use button gets ResetYuan only when item "50013" is owned with a
            // positive amount. Otherwise the button is switched to sprite "004_anniu26", its
            // collider is disabled and the count shows 0.
            TiShi = NGUITools.AddChild(GameObject.FindWithTag("UIParent"), NetworkResources.GetInstance().UIBundle.Load("ResetYuanZhengPanel") as GameObject);
            if (PlayerConfig.UserItemList.ContainsKey("50013"))
            {
                PlayerStruct.Item Juan = (PlayerStruct.Item)PlayerConfig.UserItemList["50013"];
                if (int.Parse(Juan.Amount) > 0)
                {
                    TiShi.GetComponent<ResetYuanzhengControlls>().Num_UseJuan.text = Juan.Amount;
                    TiShi.GetComponent<ResetYuanzhengControlls>().Btn_Use.onClick = ResetYuan;
                }
                else
                {
                    TiShi.GetComponent<ResetYuanzhengControlls>().Btn_Use.gameObject.GetComponent<UISprite>().spriteName = "004_anniu26";
                    TiShi.GetComponent<ResetYuanzhengControlls>().Btn_Use.gameObject.GetComponent<Collider>().enabled = false;
                    TiShi.GetComponent<ResetYuanzhengControlls>().Num_UseJuan.text = "0";

                }

            }
            else
            {
                TiShi.GetComponent<ResetYuanzhengControlls>().Num_UseJuan.text = "0";
                TiShi.GetComponent<ResetYuanzhengControlls>().Btn_Use.gameObject.GetComponent<UISprite>().spriteName = "004_anniu26";
                TiShi.GetComponent<ResetYuanzhengControlls>().Btn_Use.gameObject.GetComponent<Collider>().enabled = false;
            }

        }
    }

    /// <summary>
    /// Closes the reset panel and starts ResetYuanZheng.
    /// </summary>
    private void ResetYuan(GameObject go)
    {
        Destroy(TiShi);
        StartCoroutine("ResetYuanZheng");
    }

    /// <summary>
    /// Hides the team panel; the argument is ignored, so null callers are fine.
    /// </summary>
    private void BackTeamInfo(GameObject go)
    {
        NGUITools.SetActive(TeamPanel, false);
    }

    /// <summary>
    /// Rebuilds teampetcountlist from UserPetTeamList and shows the first team: one icon per pet,
    /// the sum of their Fight values, and the leader's passive skill. Icons 0–3 are placed at x
    /// −155, −49, 55 and 155; a fifth pet would keep AddChild's default position. If no pet is
    /// marked leader, the skill labels keep their earlier text.
    /// </summary>
    private void BindDefaultTeamInfo()
    {
        foreach (GameObject item in petIconTeamList)
        {
            NGUITools.Destroy(item);
        }
        petIconTeamList.Clear();
        currentTeamNo = 0;
        int teamcount = 0;

        teampetcountlist.Clear();
        // Team order here is the dictionary's key enumeration order, which decides which team is
        // shown first and which spTeam button maps to which team.
        foreach (string key in PlayerConfig.UserPetTeamList.Keys)
        {
            List<PlayerStruct.PetTeam> petList = (List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList[key];
            teampetcountlist.Add(petList);
            teamcount++;
        }
        int i = 0;
        // Index 0 throws if the player has no teams.
        List<PlayerStruct.PetTeam> defaultPetTeam = (List<PlayerStruct.PetTeam>)teampetcountlist[0];
        int attackPower = 0;
        foreach (PlayerStruct.PetTeam team in defaultPetTeam)
        {
            PlayerStruct.Pet pet = (PlayerStruct.Pet)PlayerConfig.UserPetList[team.AutoPetID];
            // Combat power is a plain sum, e.g. Fight values 1200, 800 and 950 give 2950.
            attackPower += int.Parse(pet.Fight);
            if (int.Parse(team.Leader) == 1)
            {
                SystemStruct.Pet p = (SystemStruct.Pet)SystemConfig.PetTable[pet.PetID];
                // passive_skill "0" means no skill, so the labels are blanked; otherwise the state
                // id is looked up in StateTable.
                if (int.Parse(p.passive_skill) != 0)
                {
                    SystemStruct.StateProperty de = (SystemStruct.StateProperty)SystemConfig.StateTable[p.passive_skill];
                    lblSkillName.text = de.state_name;
                    lblSkillDesc.text = de.state_desc;
                }
                else
                {
                    lblSkillName.text = string.Empty;
                    lblSkillDesc.text = string.Empty;
                }

            }
            GameObject petIcon = NGUITools.AddChild(PetPrefabTagert, PetPrefab);
            // Icons are drawn at 0.91 of the prefab scale.
            petIcon.transform.localScale = new Vector3(0.91f, 0.91f, 1f);
            petIcon.GetComponent<UIPetIcon>().Pet = pet;
            petIcon.GetComponent<UIPetIcon>().DisablePressAction = true;
            petIcon.GetComponent<UIPetIcon>().ClearStateAndLock = true;
            petIcon.GetComponent<UIPetIcon>().SetPetInfo();
            switch (i)
            {
                case 0:
                    petIcon.transform.localPosition = new Vector3(-155f, -27f, 0f);
                    break;
                case 1:
                    petIcon.transform.localPosition = new Vector3(-49f, -27f, 0f);
                    break;
                case 2:
                    petIcon.transform.localPosition = new Vector3(55f, -27f, 0f);
                    break;

                case 3:
                    petIcon.transform.localPosition = new Vector3(155f, -27f, 0f);
                    break;
            }

            i++;
            petIconTeamList.Add(petIcon);
        }
        lblzhandouli.text = attackPower.ToString();
    }

    /// <summary>
    /// Highlights the clicked team button (its sprite ends "_1", the others "_2") and maps
    /// "spTeam1"–"spTeam4" to team index 0–3. It then rebuilds the icons, power and leader skill
    /// the same way BindDefaultTeamInfo does, but also names the icons "pet1"–"pet4". An unknown
    /// button name keeps the previous currentTeamNo but still clears all highlights.
    /// </summary>
    private void ChangeNextTeam(GameObject go)
    {
        Btn_ChangeShowTeam[0].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiA_2";
        Btn_ChangeShowTeam[1].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiB_2";
        Btn_ChangeShowTeam[2].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiC_2";
        Btn_ChangeShowTeam[3].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiD_2";
        switch (go.name)
        {
            case "spTeam1":
                currentTeamNo = 0;
                Btn_ChangeShowTeam[0].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiA_1";
                break;
            case "spTeam2":
                currentTeamNo = 1;
                Btn_ChangeShowTeam[1].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiB_1";
                break;
            case "spTeam3":
                currentTeamNo = 2;
                Btn_ChangeShowTeam[2].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiC_1";
                break;
            case "spTeam4":
                currentTeamNo = 3;
                Btn_ChangeShowTeam[3].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiD_1";
                break;
        }

        foreach (GameObject item in petIconTeamList)
        {
            NGUITools.Destroy(item);
        }
        petIconTeamList.Clear();
        int teamcount = 0;
        int attactPower = 0;
        // teampetcountlist must have an entry for the chosen index; with only two teams, clicking
        // "spTeam3" throws here.
        List<PlayerStruct.PetTeam> defaultPetTeam = (List<PlayerStruct.PetTeam>)teampetcountlist[currentTeamNo];
        foreach (PlayerStruct.PetTeam team in defaultPetTeam)
        {
            PlayerStruct.Pet pet = (PlayerStruct.Pet)PlayerConfig.UserPetList[team.AutoPetID];
            attactPower += int.Parse(pet.Fight);
            if (int.Parse(team.Leader) == 1)
            {
                SystemStruct.Pet p = (SystemStruct.Pet)SystemConfig.PetTable[pet.PetID];
                if (int.Parse(p.passive_skill) != 0)
                {
                    SystemStruct.StateProperty de = (SystemStruct.StateProperty)SystemConfig.StateTable[p.passive_skill];
                    lblSkillName.text = de.state_name;
                    lblSkillDesc.text = de.state_desc;
                }
                else
                {
                    lblSkillName.text = string.Empty;
                    lblSkillDesc.text = string.Empty;
                }
            }
            GameObject petIcon = NGUITools.AddChild(PetPrefabTagert, PetPrefab);
            petIcon.transform.localScale = new Vector3(0.91f, 0.91f, 1);
            petIcon.GetComponent<UIPetIcon>().ClearStateAndLock = true;
            petIcon.GetComponent<UIPetIcon>().Pet = pet;
            petIcon.GetComponent<UIPetIcon>().DisablePressAction = true;
            petIcon.GetComponent<UIPetIcon>().SetPetInfo();
            switch (teamcount)
            {
                case 0:
                    petIcon.transform.localPosition = new Vector3(-155f, -27f, 0f);
                    petIcon.name = "pet1";
                    break;
                case 1:
                    petIcon.transform.localPosition = new Vector3(-49f, -27f, 0f);
                    petIcon.name = "pet2";
                    break;
                case 2:
                    petIcon.transform.localPosition = new Vector3(55f, -27f, 0f);
                    petIcon.name = "pet3";
                    break;
                case 3:
                    petIcon.transform.localPosition = new Vector3(155f, -27f, 0f);
                    petIcon.name = "pet4";
                    break;

            }

            teamcount++;
            petIconTeamList.Add(petIcon);
        }
        lblzhandouli.text = attactPower.ToString();
    }

    /// <summary>
    /// Public entry point that reruns the full warship fetch.
    /// </summary>
    public void ReLoadWarShipInfo()
    {
        StartCoroutine("DownWarShipMassage");
    }

    /// <summary>
    /// Posts the user id to /warship and rebuilds the screen from the reply in this order: state
    /// unlocks, slot unlocks, slot repaint, fitted parts, fetch count, last team and daily
    /// statuses. The unlock copies are cleared before the request, and BindWarShipInfo is not
    /// reached when the reply fails.
    /// </summary>
    IEnumerator DownWarShipMassage()
    {
        UnLockJeNeng.Clear();
        UnLockGaiZhuang.Clear();
        HavGetGaiZhuang.Clear();
        string postString = "userid=" + PlayerConfig.UserID;

        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientStageApi + "/warship", postString);

        string requsetText = string.Empty;
        // The request runs as a nested coroutine; its callback stores the body in requsetText,
        // which is read only after the yield returns.
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], (value) => { requsetText = value; }, HttpParame[1]));
        Debug.Log("ladder data >>>>>>>>> " + requsetText);

        // WebReturnDelegate gets this component and the coroutine name; a null result stops here
        // with the unlock copies left empty.
        JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "DownWarShipMassage");

        if (getBackJson == null)
        {

            yield break;
        }

        // For each configured ship, state numbers 1 and 2 in state_unlocks[id] set that state's
        // unlock item to "0" in its copy, and for the current ship the unlocked state ids also go
        // into stateString. Every ship is added to UnLockJeNeng whether it is listed or not,
        // keeping WarshipList order so that tab − 1 indexes it.
        if (getBackJson.ContainsKey("state_unlocks"))
        {
            stateString.Clear();
            foreach (SystemStruct.Warship curWS in SystemConfig.WarshipList)
            {
                SystemStruct.Warship curWS2 = curWS;
                string key = curWS2.warship_id;
                JSONObject ja = getBackJson.GetObject("state_unlocks");
                if (ja != null &&
                                        ja.ContainsKey(key))
                {
                    UnLockState.Clear();
                    if (ja.GetArray(key) != null)
                    {

                        for (int i = 0; i < ja.GetArray(key).Length; i++)
                        {
                            int val = int.Parse(ja.GetArray(key)[i].ToString());
                            if (val == 1)
                            {
                                curWS2.state_1_unlock_item = "0";
                                if ((currentSelectTab + 1000) == int.Parse(key))
                                {

                                    stateString.Add(curWS2.state_1_id);
                                }
                            }
                            else if (val == 2)
                            {
                                curWS2.state_2_unlock_item = "0";
                                if ((currentSelectTab + 1000) == int.Parse(key))
                                {
                                    stateString.Add(curWS2.state_2_id);
                                }
                            }

                        }
                    }
                }
                UnLockJeNeng.Add(curWS2);
            }


            // Tabs 1 and 2 always get their first state id added, even when the reply lists no
            // unlocks for them.
            SystemStruct.Warship warship = SystemConfig.WarshipList[currentSelectTab - 1];
            if (currentSelectTab == 1 || currentSelectTab == 2)
            {
                stateString.Add(warship.state_1_id);
            }
            // state_list gets a fresh copy, so later clears of stateString leave it intact.
            PlayerConfig.WarshipInfo.state_list = new List<string>();
            foreach (string att in stateString)
            {
                PlayerConfig.WarshipInfo.state_list.Add(att);
            }


        }
        // Slot numbers 1–5 in position_unlocks[id] set the matching part_N_unlock_item to "0";
        // every ship is added to UnLockGaiZhuang in WarshipList order.
        if (getBackJson.ContainsKey("position_unlocks"))
        {
            foreach (SystemStruct.Warship curWS in SystemConfig.WarshipList)
            {
                SystemStruct.Warship curWS2 = curWS;
                string key = curWS2.warship_id;
                JSONObject ja = getBackJson.GetObject("position_unlocks");
                if (ja != null)
                {
                    if (ja.ContainsKey(key)
                        &&
                        ja.GetArray(key) != null)
                    {
                        System.Collections.ArrayList poslist = new System.Collections.ArrayList();
                        for (int i = 0; i < ja.GetArray(key).Length; i++)
                        {
                            int val = int.Parse(ja.GetArray(key)[i].ToString());
                            if (val == 4)
                            {
                                curWS2.part_4_unlock_item = "0";
                            }
                            else if (val == 5)
                            {
                                curWS2.part_5_unlock_item = "0";
                            }
                            else if (val == 3)
                            {
                                curWS2.part_3_unlock_item = "0";
                            }
                            else if (val == 2)
                            {
                                curWS2.part_2_unlock_item = "0";
                            }
                            else if (val == 1)
                            {
                                curWS2.part_1_unlock_item = "0";
                            }
                        }
                    }
                }
                UnLockGaiZhuang.Add(curWS2);
            }
            // unlockPos is written only by DownShipIDMassage, so on the first load this repaint
            // does nothing; BindWarShipInfo below repaints all slots anyway.
            string wid = (currentSelectTab + 1000).ToString();
            ArrayList unlock = (ArrayList)unlockPos[wid];
            if (unlock != null && unlock.Count > 0)
            {
                for (int i = 0; i < unlock.Count; i++)
                {
                    UnLockPartIcon(int.Parse(unlock[i].ToString()));
                }
            }
        }

        // BindWarShipInfo needs both copies filled, so it runs only after both unlock sections.
        BindWarShipInfo();
        ZhanjianIcon.Clear();
        tempThing.Clear();
        GetUserWirShipItem();

        if (getBackJson.ContainsKey("refit_part"))
        {
            // Each refit_part entry is a three-item array [warship id, slot position, part id],
            // re-parsed from its text form.
            foreach (JSONValue jo in getBackJson.GetArray("refit_part"))
            {
                JSONArray ja = JSONArray.Parse(jo.ToString());
                SystemStruct.ZhanJianIcon rank = new SystemStruct.ZhanJianIcon();
                rank.WarShipId = ja [0].Str;
                rank.WarShipPos = ja [1].Str;
                rank.IconId = ja [2].Str;
                ZhanjianIcon.Add(rank);
            }
            for (int i = 0; i < ZhanjianIcon.Count; i++)
            {
                SystemStruct.ZhanJianIcon zhuangbei = ZhanjianIcon[i];
                PlayerStruct.ZenlalioRefitParts newRefit = new PlayerStruct.ZenlalioRefitParts();
                newRefit = GlobalPetsController.GetCurrentReftPartDetail(zhuangbei.IconId);
                // A fitted part whose owned amount is "0" is removed from its tier list, so only
                // parts left to swap count. Example: if the only high-tier part is fitted with
                // amount "0", highlist empties and ResetGaiZhuang hides Add on every empty
                // "016_di1_3" slot.
                if (newRefit.Amount == "0")
                {
                    switch (newRefit.Type)
                    {
                        case "4":
                            highlist.Remove(newRefit);
                            break;
                        case "5":
                            midlist.Remove(newRefit);
                            break;
                        case "6":
                            lowlist.Remove(newRefit);
                            break;
                    }

                }
                if (zhuangbei.WarShipId == (currentSelectTab + 1000).ToString())
                {
                    tempThing.Add(zhuangbei);
                }
            }
            if (highlist.Count == 0)
            {
                ResetGaiZhuang("016_di1_3");
            }
            if (midlist.Count == 0)
            {
                ResetGaiZhuang("016_di1_2");
            }
            if (lowlist.Count == 0)
            {
                ResetGaiZhuang("016_di1");
            }
            // Each fitted slot of the current ship gets the part's icon from the Icon atlas and
            // loses its Add marker; the part ids are collected in restring and published as
            // refit_list.
            for (int i = 0; i < tempThing.Count; i++)
            {

                SystemStruct.ZhanJianIcon newicon = tempThing[i];
                SystemStruct.ResourceType ty = (SystemStruct.ResourceType)SystemConfig.ResTable[newicon.IconId];

                restring.Add(newicon.IconId);

                switch (newicon.WarShipPos)
                {
                    case "1":
                        ShipZhuangbei[0].atlas = Icon;
                        ShipZhuangbei[0].spriteName = ty.Icon;
                        ShipZhuangbei[0].transform.FindChild("Add").gameObject.SetActive(false);
                        break;
                    case "2":
                        ShipZhuangbei[1].atlas = Icon;
                        ShipZhuangbei[1].spriteName = ty.Icon;
                        ShipZhuangbei[1].transform.FindChild("Add").gameObject.SetActive(false);
                        break;
                    case "3":
                        ShipZhuangbei[2].atlas = Icon;
                        ShipZhuangbei[2].spriteName = ty.Icon;
                        ShipZhuangbei[2].transform.FindChild("Add").gameObject.SetActive(false);
                        break;
                    case "4":
                        ShipZhuangbei[3].atlas = Icon;
                        ShipZhuangbei[3].spriteName = ty.Icon;
                        ShipZhuangbei[3].transform.FindChild("Add").gameObject.SetActive(false);
                        break;
                    case "5":
                        ShipZhuangbei[4].atlas = Icon;
                        ShipZhuangbei[4].spriteName = ty.Icon;
                        ShipZhuangbei[4].transform.FindChild("Add").gameObject.SetActive(false);
                        break;

                }
            }
            PlayerConfig.WarshipInfo.refit_list = restring;
        }

        // fetch and last_team are read as strings and parsed with int.Parse, which throws on
        // non-numeric text.
        if (getBackJson.ContainsKey("fetch"))
        {
            userHistoryStageCount = int.Parse(getBackJson ["fetch"].Str);
        }

        if (getBackJson.ContainsKey("last_team"))
        {
            userLastSelectTeamNo = int.Parse(getBackJson ["last_team"].Str);
            // A last_team of 0 leaves UIClass.currentYuanZhengTeamIndex as it was.
            if (userLastSelectTeamNo > 0)
            {
                UIClass.currentYuanZhengTeamIndex = userLastSelectTeamNo;
            }
        }

        // The status table is rebuilt from scratch: one WarshipStatus per configured ship present
        // in daily, with count, team, fetch and fail kept as strings for BeginWar. A reply without
        // daily clears it, which BeginWar treats as a fresh start.
        if (getBackJson.ContainsKey("daily"))
        {
            PlayerConfig.WarshipStatusTable.Clear();
            JSONObject list = getBackJson.GetObject("daily");
            foreach (SystemStruct.Warship ws in SystemConfig.WarshipList)
            {
                string key = ws.warship_id;
                if (list.ContainsKey(key))
                {
                    JSONObject d = list.GetObject(key);
                    SystemStruct.WarshipStatus ws2 = new SystemStruct.WarshipStatus();
                    ws2.warship_id = key;
                    ws2.count = d ["count"].Str;
                    ws2.team = d ["team"].Str;
                    ws2.fetch = d ["fetch"].Str;
                    ws2.fail = d ["fail"].Str;
                    PlayerConfig.WarshipStatusTable.Add(key, ws2);
                }
            }
        }
        else
        {
            PlayerConfig.WarshipStatusTable.Clear();
        }

    }


    /// <summary>
    /// Posts the unlock of position UnlockPos with type UnLockType on the current ship, then
    /// applies the reply: reloaded items and basic info, state overlays and state_list, and slot
    /// positions. Unlike DownWarShipMassage it does not rebuild the unlock copies or call
    /// BindWarShipInfo; it repaints only the affected overlays and slot sprites.
    /// </summary>
    IEnumerator DownShipIDMassage()
    {
        string postString = "userid=" + PlayerConfig.UserID + "&wid=" + (currentSelectTab + 1000) + "&pos=" + UnlockPos + "&type=" + UnLockType;

        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientStageApi + "/warshipunlock", postString);

        string requsetText = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], (value) => { requsetText = value; }, HttpParame[1]));
        Debug.Log("ladder data >>>>>>>>> " + requsetText);

        JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "DownShipIDMassage");

        if (getBackJson == null)
        {

            yield break;
        }
        if (getBackJson.ContainsKey("item"))
        {
            LoadData.ReLoadItemList(getBackJson["item"].Array, false);
        }
        if (getBackJson.ContainsKey("basic"))
        {
            LoadData.LoadBasic(getBackJson["basic"].Array);
        }
        // Only the current ship's listed states affect the screen: state 1 or 2 hides its overlay
        // and adds its id. curWS2 is always the current tab's base config entry.
        if (getBackJson.ContainsKey("state_unlocks"))
        {
            stateString.Clear();
            foreach (SystemStruct.Warship curWS in SystemConfig.WarshipList)
            {
                string key = curWS.warship_id;
                JSONObject ja = getBackJson.GetObject("state_unlocks");
                if (ja != null &&
                    ja.ContainsKey(key))
                {
                    SystemStruct.Warship curWS2 = SystemConfig.WarshipList[currentSelectTab - 1];
                    UnLockState.Clear();
                    if (ja.GetArray(key) != null)
                    {

                        System.Collections.ArrayList poslist = new System.Collections.ArrayList();
                        for (int i = 0; i < ja.GetArray(key).Length; i++)
                        {
                            Debug.Log(ja.GetArray(key)[i].ToString());
                            int val = int.Parse(ja.GetArray(key)[i].ToString());
                            Debug.Log(">>>>>>>" + val);
                            if (val == 1)
                            {
                                if ((currentSelectTab + 1000) == int.Parse(key))
                                {
                                    NGUITools.SetActive(WarShipSkillNmae1ZZ, false);

                                    stateString.Add(curWS2.state_1_id);
                                }
                            }
                            else if (val == 2)
                            {
                                if ((currentSelectTab + 1000) == int.Parse(key))
                                {
                                    NGUITools.SetActive(WarShipSkillNmae2ZZ, false);
                                    stateString.Add(curWS2.state_2_id);
                                }
                            }
                            poslist.Add(val);
                        }
                        UnLockState.Add(key, poslist);
                    }
                }

            }
            Debug.Log(stateString.Count);

            SystemStruct.Warship warship = SystemConfig.WarshipList[currentSelectTab - 1];
            if (currentSelectTab == 1 || currentSelectTab == 2)
            {
                stateString.Add(warship.state_1_id);
            }

            Debug.Log(stateString.Count);
            // state_list is set to stateString itself, so the next clear of stateString (in
            // BindWarShipInfo or a later reply) also empties it.
            PlayerConfig.WarshipInfo.state_list = stateString;
        }
        // Each listed ship's slot positions replace its entry in unlockPos; ships absent from the
        // reply keep their earlier lists.
        if (getBackJson.ContainsKey("position_unlocks"))
        {
            foreach (SystemStruct.Warship curWS in SystemConfig.WarshipList)
            {
                string key = curWS.warship_id;
                JSONObject ja = getBackJson.GetObject("position_unlocks");
                if (ja == null)
                {
                    continue;
                }
                if (ja.ContainsKey(key)
                    &&
                    ja.GetArray(key) != null)
                {
                    System.Collections.ArrayList poslist = new System.Collections.ArrayList();
                    for (int i = 0; i < ja.GetArray(key).Length; i++)
                    {
                        int val = int.Parse(ja.GetArray(key)[i].ToString());
                        poslist.Add(val);
                    }
                    if (unlockPos.Contains(key))
                    {
                        unlockPos[key] = poslist;
                    }
                    else
                        unlockPos.Add(key, poslist);
                }

            }

            // Every unlocked slot of the current ship is then repainted from the warship atlas
            // with its tier sprite.
            string wid = (currentSelectTab + 1000).ToString();
            ArrayList unlock = (ArrayList)unlockPos[wid];
            if (unlock != null && unlock.Count > 0)
            {
                for (int i = 0; i < unlock.Count; i++)
                {
                    UnLockPartIcon(int.Parse(unlock[i].ToString()));
                }
            }
        }
    }


    /// <summary>
    /// Posts the choice of part GaiZhuangId for slot UnlockPos on the current ship, reloads the
    /// items, and repaints fitted slots from refit_part the same way DownWarShipMassage does. The
    /// tier lists are not rebuilt from the reloaded items; they only lose fitted parts whose amount
    /// is "0".
    /// </summary>
    IEnumerator DownWarShipGaiZhuangMassage()
    {
        string postString = "userid=" + PlayerConfig.UserID + "&wid=" + (currentSelectTab + 1000) + "&pos=" + UnlockPos + "&refitid=" + GaiZhuangId;
        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientStageApi + "/warshiprefit", postString);

        string requsetText = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], (value) => { requsetText = value; }, HttpParame[1]));
        Debug.Log("ladder data >>>>>>>>> " + requsetText);

        JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "DownWarShipGaiZhuangMassage");

        if (getBackJson == null)
        {

            yield break;
        }
        if (getBackJson.ContainsKey("item"))
        {
            LoadData.ReLoadItemList(getBackJson["item"].Array, false);
        }
        ZhanjianIcon.Clear();
        tempThing.Clear();
        if (getBackJson.ContainsKey("refit_part"))
        {
            foreach (JSONValue jo in getBackJson.GetArray("refit_part"))
            {
                JSONArray ja = JSONArray.Parse(jo.ToString());
                SystemStruct.ZhanJianIcon rank = new SystemStruct.ZhanJianIcon();
                rank.WarShipId = ja [0].Str;
                rank.WarShipPos = ja [1].Str;
                rank.IconId = ja [2].Str;
                ZhanjianIcon.Add(rank);
            }
            for (int i = 0; i < ZhanjianIcon.Count; i++)
            {
                SystemStruct.ZhanJianIcon zhuangbei = ZhanjianIcon[i];
                PlayerStruct.ZenlalioRefitParts newRefit = new PlayerStruct.ZenlalioRefitParts();
                newRefit = GlobalPetsController.GetCurrentReftPartDetail(zhuangbei.IconId);
                Debug.Log(newRefit.Type);
                if (newRefit.Amount == "0")
                {
                    switch (newRefit.Type)
                    {
                        case "4":
                            highlist.Remove(newRefit);
                            break;
                        case "5":
                            midlist.Remove(newRefit);
                            break;
                        case "6":
                            lowlist.Remove(newRefit);
                            break;
                    }

                }
                // The tier checks run once per refit entry rather than once after the loop; the
                // end result is the same, because the lists only shrink here and hiding a marker
                // twice changes nothing.
                if (highlist.Count == 0)
                {
                    ResetGaiZhuang("016_di1_3");
                }
                if (midlist.Count == 0)
                {
                    ResetGaiZhuang("016_di1_2");
                }
                if (lowlist.Count == 0)
                {
                    ResetGaiZhuang("016_di1");
                }
                if (zhuangbei.WarShipId == (currentSelectTab + 1000).ToString())
                {
                    tempThing.Add(zhuangbei);
                }
            }
            // restring is cleared here directly, whereas in DownWarShipMassage BindWarShipInfo
            // clears it first.
            restring.Clear();
            for (int i = 0; i < tempThing.Count; i++)
            {
                SystemStruct.ZhanJianIcon newicon = tempThing[i];
                SystemStruct.ResourceType ty = (SystemStruct.ResourceType)SystemConfig.ResTable[newicon.IconId];
                restring.Add(newicon.IconId);
                switch (newicon.WarShipPos)
                {
                    case "1":
                        ShipZhuangbei[0].atlas = Icon;
                        ShipZhuangbei[0].spriteName = ty.Icon;
                        ShipZhuangbei[0].transform.FindChild("Add").gameObject.SetActive(false);
                        break;
                    case "2":
                        ShipZhuangbei[1].atlas = Icon;
                        ShipZhuangbei[1].spriteName = ty.Icon;
                        ShipZhuangbei[1].transform.FindChild("Add").gameObject.SetActive(false);
                        break;
                    case "3":
                        ShipZhuangbei[2].atlas = Icon;
                        ShipZhuangbei[2].spriteName = ty.Icon;
                        ShipZhuangbei[2].transform.FindChild("Add").gameObject.SetActive(false);
                        break;
                    case "4":
                        ShipZhuangbei[3].atlas = Icon;
                        ShipZhuangbei[3].spriteName = ty.Icon;
                        ShipZhuangbei[3].transform.FindChild("Add").gameObject.SetActive(false);
                        break;
                    case "5":
                        ShipZhuangbei[4].atlas = Icon;
                        ShipZhuangbei[4].spriteName = ty.Icon;
                        ShipZhuangbei[4].transform.FindChild("Add").gameObject.SetActive(false);
                        break;

                }
            }
            PlayerConfig.WarshipInfo.refit_list = restring;
        }

    }

    /// <summary>
    /// Spends one item "50013" through /usetool. On success it lowers the local amount by one,
    /// writes it back into UserItemList, opens the team panel, and removes the current ship's
    /// status so the next BeginWar takes the no-status path. A failed request changes nothing.
    /// </summary>
    IEnumerator ResetYuanZheng()
    {
        string postString = "userid=" + PlayerConfig.UserID + "&item=50013";

        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientBagApi + "/usetool", postString);

        string requsetText = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], (value) => { requsetText = value; }, HttpParame[1]));
        Debug.Log("lottery/drop >>>>>>>>> " + requsetText);

        JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "ResetYuanZheng");

        if (getBackJson == null)
        {

            yield break;
        }
        PlayerStruct.Item Juan = (PlayerStruct.Item)PlayerConfig.UserItemList["50013"];
        // Amount is stored as a string, so it is parsed, decremented and formatted back, e.g. "3"
        // becomes "2".
        Juan.Amount = (int.Parse(Juan.Amount) - 1).ToString();
        PlayerConfig.UserItemList["50013"] = Juan;

        NGUITools.SetActive(TeamPanel, true);
        string key = (currentSelectTab + 1000).ToString();
        // Removing the status, rather than editing fail, is what lets BeginWar treat this ship as
        // having no run yet.
        PlayerConfig.WarshipStatusTable.Remove(key);
    }
}
