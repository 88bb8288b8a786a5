/*
 * Runs the victory screen after a fight, from the first star animation to the buttons that leave
 * it. ShowWin starts a chain of tweens and timed Invoke calls, and each step names the next method
 * through callWhenFinished or Invoke: delay, showStarAnimation, TweenStar and ShowAnimation, then
 * ReadyToStep1, Setp1 and ReadyToStep2, and finally Setp2 or PVPWin. Start fixes which buttons
 * show for the current UIClass.GameMethod and newbie state, and ReadyToStep2 branches on the same
 * mode. Setp2 fills the reward panel from the pre-fight snapshots in UIClass (money, EXP, level,
 * drop items), and Update animates the EXP bar from that state. The Replay, Next and Continue
 * handlers either request a new stage entry from the server and enter the fight, or leave for the
 * main scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIFightWin : MonoBehaviour {

    public UILabel lblTipsInfo;

    public UITweenSpriteAnimation baozha;

    public UIEventListener btnright, btnleft;

    public GameObject top, bottom,darkbg, winTitle,winTitleBG, liuguang, winTitleIcon;

    public GameObject getInfoPanel;
    public UILabel lblmoney,lv;

    public UIEventListener btnReplayer, btnContinue, btnPlayNext;

    public UILabel lblUserNickName, lblNeedEXP;

    public UISprite spEXP;

    public GameObject GuanDian;

    /// <summary>
    /// Both values are EXP bar widths in pixels on a 262-pixel scale. tempExp is the width drawn
    /// now and getAllExp is the width at which the animation stops.
    /// </summary>
    private int getAllExp, tempExp;
    /// <summary>
    /// Set by Setp2 and read each frame by Update. isAdd keeps the bar growing, and isUpdate means
    /// it must first fill to 262 and wrap to zero because the player levelled up.
    /// </summary>
    private bool isAdd, isUpdate;

    /// <summary>
    /// Bonus alert created by ReadyToStep2 and destroyed by JiXu before Setp2 runs.
    /// </summary>
    private GameObject alert;

    bool isFirstGetBouns;

    public GameObject getItemsPanel;

    public GameObject pvpPanel;

    public UIFightPVP pvpcs;

    /// <summary>
    /// Set in ShowWin and used only later, when PVPWin hands them to pvpcs.BindData.
    /// </summary>
    int pvpPreExp, pvpGetExp;

    public UISprite spUserFace;

    public GameObject[] Stars;
    /// <summary>
    /// Number of stars earned, decoded from the getStar flags by CalculateGetStageStar. Setp2 uses
    /// it to switch on that many entries of Stars.
    /// </summary>
    private int currentStageGetStars;
    /// <summary>
    /// Setp2 hides the next-stage button when this is "0". Next looks it up in
    /// SystemConfig.StageList and parses it as the new stage ID.
    /// </summary>
    public string nextStageID;
    public GameObject UIAlertGo;

    /// <summary>
    /// Drop-item paging state. allpagecount is computed in Setp2 for pages of five items, and
    /// currentpageindex is moved by changePage.
    /// </summary>
    int allpagecount, currentpageindex = 0;

    public UILabel[] StarsDes;

    public UISprite[] StarsShow;
    /// <summary>
    /// Star slots (1, 2 or 3) to animate, filled in order by ShowStageStars and walked by
    /// ShowAnimation through SHowNum.
    /// </summary>
    private List<int> StarPos = new List<int>();
    public GameObject allThreeStar;

    public GameObject AllStarGam;
    public GameObject[] StarsAniamtionShow;
    private int SHowNum = 0;

	// Use this for initialization
	void Start () {

        // Star descriptions are filled only when the star table has an entry keyed by the current
        // stage ID as a string. Otherwise the labels keep their prefab text.
        lblTipsInfo.text = ChineseConfig.FightWin[UIClass.LanguangType][0];
        if (SystemConfig.StageStarTable.ContainsKey(UIClass.CurrentStageID.ToString()))
        {
            SystemStruct.StageStar ss = (SystemStruct.StageStar)SystemConfig.StageStarTable[UIClass.CurrentStageID.ToString()];
            StarsDes[0].text = ss.star_1_desc;
            StarsDes[1].text = ss.star_2_desc;
            StarsDes[2].text = ss.star_3_desc;
        }
        // NGUI click delegates. Continue is bound with its optional parameter, so the clicked
        // button object is passed in.
        btnReplayer.onClick = RePlay;
        btnContinue.onClick = Continue;
        btnPlayNext.onClick = Next;
        btnleft.onClick = changePage;
        btnright.onClick = changePage;
        if (PlayerConfig.UserBasic.sex == "1")
        {
            spUserFace.spriteName = "002_touxiangkuang7";
        }
        else
        {
            spUserFace.spriteName = "002_touxiangkuang4";
        }
        // Each mode check below only hides buttons or moves them. Where the replay and next
        // buttons are hidden, continue is moved to x = 0, leaving it as the only button centred
        // under the panel.
        if (UIClass.GameMethod == SystemStruct.GameMethod.Pvp)
        {
            NGUITools.SetActive(allThreeStar, false);
        }
        if (UIClass.GameMethod == SystemStruct.GameMethod.Tower)
        {
            NGUITools.SetActive(allThreeStar, false);
            NGUITools.SetActive(btnReplayer.gameObject, false );
            NGUITools.SetActive(btnPlayNext.gameObject, false);
            btnContinue.transform.localPosition = new Vector3(0, btnContinue.transform.localPosition.y, btnContinue.transform.localPosition.z);
        }

        if (UIClass.GameMethod == SystemStruct.GameMethod.FightET)
        {
            NGUITools.SetActive(allThreeStar, false);
            NGUITools.SetActive(btnReplayer.gameObject, false);
            btnPlayNext.transform.localPosition = new Vector3(-220, -210, 0);
        }
        if (UIClass.GameMethod == SystemStruct.GameMethod.QuickFightET)
        {
            NGUITools.SetActive(allThreeStar, false);
            NGUITools.SetActive(btnReplayer.gameObject, false);
            NGUITools.SetActive(btnPlayNext.gameObject, false);
            btnContinue.transform.localPosition = new Vector3(0, -210, 0);
        }
        if (UIClass.GameMethod == SystemStruct.GameMethod.Pve)
        {
            NGUITools.SetActive(allThreeStar, false);
            NGUITools.SetActive(btnReplayer.gameObject, false);
            NGUITools.SetActive(btnPlayNext.gameObject, false);
            btnContinue.transform.localPosition = new Vector3(0, btnContinue.transform.localPosition.y, btnContinue.transform.localPosition.z);
        }
        // While a NewbieController exists, the first and third newbie stages also hide the star
        // group.
        if (NewbieController.Instance != null)
        {
            if (UIClass.CurrentStageID == UIClass.NewbieStageList[0] || UIClass.CurrentStageID == UIClass.NewbieStageList[2])
            {
                NGUITools.SetActive(allThreeStar, false);
                NGUITools.SetActive(btnReplayer.gameObject, false);
                NGUITools.SetActive(btnPlayNext.gameObject, false);
                btnContinue.transform.localPosition = new Vector3(0, btnContinue.transform.localPosition.y, btnContinue.transform.localPosition.z);
            }
        }
        // This check applies to every stage while a NewbieController exists, so replay and next
        // stay hidden for the whole tutorial, not just the listed stages.
        if (NewbieController.Instance != null)
        {
            NGUITools.SetActive(btnReplayer.gameObject, false);
            NGUITools.SetActive(btnPlayNext.gameObject, false);
            btnContinue.transform.localPosition = new Vector3(0, btnContinue.transform.localPosition.y, btnContinue.transform.localPosition.z);
        }
        if (UIClass.MusicActive == 1)
            MusicCtrl.PlayEffect("FightWin");
        
	}

    /// <summary>
    /// OK handler of the first-clear bonus alert. It closes the alert and resumes the sequence at
    /// Setp2, which ReadyToStep2 skipped while the alert was open.
    /// </summary>
    void JiXu(GameObject go)
    {
        MusicCtrl.PlayEffect("button");
        Destroy(alert);
        Setp2();
    }
    void testwin()
    {
        // A star value of 6 sets slots 2 and 3, so this plays a two-star victory with zero PVP
        // experience.
        ShowWin(0, 0, 6);
    }

    /// <summary>
    /// Treats the star value as three flags (1 = slot 1, 2 = slot 2, 4 = slot 3) and returns how
    /// many are set. For example, 5 gives 2 stars and 7 gives 3. Values outside 1..7 give 0, and
    /// then the star animation is skipped.
    /// </summary>
    int CalculateGetStageStar(int star)
    {
        int count = 0;
        switch (star)
        {
            case 1:
                count = 1;
                break;
            case 2:
                count = 1;
                break;
            case 3:
                count = 2;
                break;
            case 4:
                count = 1;
                break;
            case 5:
                count = 2;
                break;
            case 6:
                count = 2;
                break;
            case 7:
                count = 3;
                break;
            default:
                break;
        }
        return count;
    }

    /// <summary>
    /// Entry point that starts the whole victory sequence. The star count and StarPos must be ready
    /// before the tweens begin, because showStarAnimation and ShowAnimation read them later from
    /// callbacks.
    /// </summary>
    public void ShowWin(int preExperience = 0, int GetExperience = 0, int getStar=0)
    {
        pvpPreExp = preExperience;
        pvpGetExp = GetExperience;
        currentStageGetStars = CalculateGetStageStar(getStar);

        // Cleared first so that a second ShowWin call does not add slots on top of the previous
        // ones.
        StarPos.Clear();
        ShowStageStars(getStar);
        //得到奖励的星星
        NGUITools.SetActive(baozha.gameObject, true);
        baozha.enabled = true;
        // The sequence continues in delay once this 0.25 s tween ends. tp.eventReceiver must be
        // this object for the callWhenFinished name to resolve.
        TweenPosition tp = TweenPosition.Begin(liuguang, 0.25f, new Vector3(900, 0, 0));
        tp.eventReceiver = gameObject;
        tp.callWhenFinished = "delay";
    }

	/// <summary>
    /// 确保动画环境成功
    /// </summary>
    void delay()
    {
        // Waits a further 0.5 s after the tween before the star check runs.
        Invoke("showStarAnimation",0.5f);
    }


    /// <summary>
    /// 星星展示动画检测
    /// </summary>
    void showStarAnimation()
    {
        // The star tweens run only when at least one star was earned, and that also guarantees
        // StarPos is non-empty before ShowAnimation indexes it. Otherwise the sequence jumps
        // straight to the title step.
        if (currentStageGetStars > 0)
        {
            SHowNum = 0;
            TweenStar();
        }
        else
        {
            ReadyToStep1();
        }
    }
    /// <summary>
    /// Expands the same flags as CalculateGetStageStar into slot numbers in ascending order. For
    /// example, 6 adds 2 and then 3, so the slot-2 star animates first.
    /// </summary>
    void ShowStageStars(int StarNum)
    {
        switch (StarNum)
        {
            case 1:
                StarPos.Add(1);
                break;
            case 2:
                StarPos.Add(2);
                break;
            case 3:
                StarPos.Add(1);
                StarPos.Add(2);
                break;
            case 4:
                StarPos.Add(3);
                break;
            case 5:
                StarPos.Add(1); StarPos.Add(3);
                break;
            case 6:
                StarPos.Add(2); StarPos.Add(3);
                break;
            case 7://3个星显示
                StarPos.Add(1); StarPos.Add(2); StarPos.Add(3);
                break;
        }

    }

    /// <summary>
    /// 动画显示整个星星面板  心都显示设置在屏幕上
    /// </summary>
    void TweenStar()
    {
        // Only the AllStarGam tween carries the callback, so ShowAnimation starts when the panel
        // arrives, while winTitle moves alongside it with no callback.
        TweenPosition tp = TweenPosition.Begin(AllStarGam, 0.25f, new Vector3(-140, 0, 0));
        TweenPosition.Begin(winTitle.gameObject, 0.25f, new Vector3(-200, 0, 0));
        tp.eventReceiver = gameObject;
        tp.callWhenFinished = "ShowAnimation";


    }

    /// <summary>
    /// Called once per earned star, each call chained from the previous tween's finish. Slot 1
    /// flies to y = 60, slot 2 to y = 3 and slot 3 to y = -55, all at x = 300, using
    /// StarsAniamtionShow entries 0 to 2.
    /// </summary>
    void ShowAnimation()
    {
        Debug.Log(StarPos.Count);
        Vector3 v = new Vector3();
        int num = 0;
        switch (StarPos[SHowNum])
        {
            case 1:
                v = new Vector3(300, 60, 0);
                num = 0;break;
            case 2:
                v = new Vector3(300, 3, 0);
                num = 1;break;
            case 3:
                v = new Vector3(300, -55, 0);
                num = 2; break;
        }
        StarsAniamtionShow[num].SetActive(true);
        TweenPosition tp = TweenPosition.Begin(StarsAniamtionShow[num], 0.25f, new Vector3(v.x, v.y, v.z));
        TweenScale.Begin(StarsAniamtionShow[num], 0.25f, new Vector3(1, 1, 1));
        TweenAlpha.Begin(StarsAniamtionShow[num], 0.25f, 1);
        tp.eventReceiver = gameObject;
        // After the last slot in StarPos the chain hands over to ReadyToStep1. With StarPos [1,
        // 3], the first call tweens entry 0 and chains itself, and the second tweens entry 2 and
        // ends the chain.
        SHowNum++;
        if (SHowNum == StarPos.Count)
        {
            tp.callWhenFinished = "ReadyToStep1";
        }
        else
        {
            tp.callWhenFinished = "ShowAnimation";
        }


    }
    //成功图标缩放值1
    void ReadyToStep1()
    {
        // Plays the title's own TweenScale, then waits 0.5 s before Setp1 slides the top and
        // bottom bars in.
        winTitle.GetComponent<TweenScale>().enabled = true;
        winTitle.GetComponent<TweenScale>().PlayForward();
        Invoke("Setp1", 0.5f);
    }

    /// <summary>
    /// 星星和胜利动画结束的第一步
    /// </summary>
    void Setp1()
    {
        // Only the top tween carries the callback, so ReadyToStep2 starts once both 0.5 s slides
        // end together.
        TweenPosition tp = TweenPosition.Begin(top, 0.5f, new Vector3(0, 142, 0));
        TweenPosition.Begin(bottom, 0.5f, new Vector3(0, -142, 0));
        tp.eventReceiver = gameObject;
        tp.callWhenFinished = "ReadyToStep2";
    }

    /// <summary>
    /// 开始判断是那个属性下的 胜利
    /// </summary>
    void ReadyToStep2()
    {
        // Picks how the sequence ends for each game mode. Pve, QuickFightET and FightET go
        // straight to Setp2, Pvp shows its own panel instead, and Stage and Tower may first show a
        // bonus alert. Any other mode stops here.
        switch (UIClass.GameMethod)
        {
            case SystemStruct.GameMethod.Pve:
                Setp2();
                break;
            case SystemStruct.GameMethod.QuickFightET:
                Setp2();
                break;
            case SystemStruct.GameMethod.Stage:
                //如果是首次胜利,弹出奖励Alert
                if (UIClass.CurrentStageClearDiamondNum > 0)
                {
                    // The alert is added under this screen's parent from the UI bundle. The
                    // diamond count is reset to 0 once it is shown, so a later win does not show
                    // the same bonus again.
                    alert = NGUITools.AddChild(gameObject.transform.parent.gameObject, NetworkResources.GetInstance().UIBundle.Load("FinishStageBounsAlert") as GameObject);
                    alert.GetComponent<FinishStageBounsAlert>().lblCount.text = "x" + UIClass.CurrentStageClearDiamondNum.ToString();

                    alert.GetComponent<FinishStageBounsAlert>().btnOK.onClick = JiXu;
                    UIClass.CurrentStageClearDiamondNum = 0;
                }
                else
                {
                    // Without a bonus, Setp2 runs after a 1 s pause.
                    Invoke("Setp2", 1);
                }
                break;
            case SystemStruct.GameMethod.Pvp:
                #region   PVP ---  Setp2
                PVPWin();
                #endregion
                break;
            case SystemStruct.GameMethod.Tower:
                btnContinue.gameObject.transform.localPosition = new Vector3(0, -210, 0);
                NGUITools.SetActive(btnReplayer.gameObject, false);
                if (UIClass.CurrentStageClearDiamondNum > 0)
                {
                    alert = NGUITools.AddChild(gameObject.transform.parent.gameObject, NetworkResources.GetInstance().UIBundle.Load("FinishStageBounsAlert") as GameObject);
                    alert.GetComponent<FinishStageBounsAlert>().lblCount.text = "x" + UIClass.CurrentStageClearDiamondNum.ToString();

                    alert.GetComponent<FinishStageBounsAlert>().btnOK.onClick = JiXu;
                    UIClass.CurrentStageClearDiamondNum = 0;
                }
                else
                {
                    Invoke("Setp2", 1);
                }
                break;
            case SystemStruct.GameMethod.FightET:
                Setp2();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// PVP下 获得胜利面板显示
    /// </summary>
    void PVPWin()
    {
        // The PVP path never reaches Setp2. The PVP panel replaces the title and reward panel, and
        // its OK button leads to Continue.
        NGUITools.SetActive(winTitle, false);
        NGUITools.SetActive(winTitleBG, false);
        NGUITools.SetActive(pvpPanel, true);
        pvpcs.BindData(pvpPreExp, pvpGetExp);
        pvpcs.btnOK.onClick = Continue;
    }

    /// <summary>
    /// 最后展示阶段的
    /// </summary>
    void Setp2()
    {
        // Swaps the title display for the reward panel, then fills the panel's labels, EXP bar,
        // drop items and stars.
        NGUITools.SetActive(allThreeStar, false);
        NGUITools.SetActive(winTitle, false);
        NGUITools.SetActive(winTitleBG, false);
        NGUITools.SetActive(winTitleIcon, true);
        NGUITools.SetActive(darkbg, true);

        if(nextStageID == "0")
        {
            NGUITools.SetActive(btnPlayNext.gameObject, false);
            if (UIClass.GameMethod == SystemStruct.GameMethod.FightET)
                btnContinue.transform.localPosition = new Vector3(0, -210, 0);
        }  


        Debug.Log("FIGHT WIN");
        Debug.Log("___PlayerLV" + PlayerConfig.UserBasic.user_level);
        Debug.Log("____PlayerConfig.UserBasic.user_coins" + PlayerConfig.UserBasic.user_coins + "UIClass.CurrentMoney__" + UIClass.CurrentMoney);
        Debug.Log("____PlayerConfig.UserBasic.current_exp" + PlayerConfig.UserBasic.current_exp + "UIClass.CurrentEXP__" + UIClass.CurrentEXP);
        lblUserNickName.text = PlayerConfig.UserBasic.nickname;
        // Looks up the level table by the player's current level. The label shows the current EXP
        // out of that level's requirement.
        SystemStruct.UserLevelProperty aa = (SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level];
        lblNeedEXP.text = PlayerConfig.UserBasic.current_exp.ToString() + "/" + aa.UpgradeNeedExp;
        // Bar widths are EXP fractions of 262 px. With a requirement of 1000, a pre-fight
        // UIClass.CurrentEXP of 200 gives tempExp 52 (the cast truncates 52.4), and a current_exp
        // of 500 gives getAllExp 131, so Update grows the bar from 52 to 131.
        tempExp = (int)(262.0f * ((float)UIClass.CurrentEXP / float.Parse(aa.UpgradeNeedExp)));
        spEXP.width = tempExp;
        GuanDian.transform.localPosition =new  Vector3( spEXP.width-12,0,0);

        getAllExp = (int)(262.0f * (float.Parse(PlayerConfig.UserBasic.current_exp) / float.Parse(aa.UpgradeNeedExp)));
        // Coins earned are the current coins minus the snapshot in UIClass.CurrentMoney. RePlay
        // and Next refresh that snapshot before starting another fight.
        int money = int.Parse(PlayerConfig.UserBasic.user_coins) - UIClass.CurrentMoney;
        lblmoney.text = "+" + money.ToString();
        lv.text = PlayerConfig.UserBasic.user_level;

        Debug.Log("Fight Win Get Item Count = " + UIClass.CurrentStageDropItem.Count);

        int itemCount = 0;
        itemCount = UIClass.CurrentStageDropItem.Count;
        // Rounds up to pages of five. For example, 7 items give 7 / 5 + 1 = 2 pages and 10 items
        // give 2.
        if ((itemCount % 5) == 0)
        {
            allpagecount = itemCount / 5;
        }
        else
        {
            allpagecount = itemCount / 5 + 1;
        }

        if (allpagecount > 1)
        {
            NGUITools.SetActive(btnright.gameObject, true);
        }
        for (int i = 0; i < itemCount; i++)
        {
            // Each drop entry is an item ID and a count as strings, and the count is parsed to an
            // int for the icon.
            string itmeid = UIClass.CurrentStageDropItem[i][0];
            string count = UIClass.CurrentStageDropItem[i][1];
            GameObject go = NGUITools.AddChild(getItemsPanel, NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
            go.GetComponent<TipItem>().BindIcon(itmeid, int.Parse(count));
            // Items sit 100 px apart from x = -200, so five items span the 500 px that changePage
            // shifts per page. Item 5 lands at x = 300, exactly one page to the right of item 0.
            go.transform.localPosition = new Vector3(-200 + i * 100, 1, 0);
            // The instantiated item's own UIPanel is removed after it is placed.
            Destroy(go.gameObject.GetComponent<UIPanel>());
        }

        // Stars lights the first N entries by count, not by the slot positions held in StarPos.
        for (int i = 0; i < currentStageGetStars; i++)
        {
            GameObject star = Stars[i];
            NGUITools.SetActive(star, true);
        }

        NGUITools.SetActive(getInfoPanel, true);
        // Pve and QuickFightET blank the money label and never set isAdd, so their EXP bar stays
        // at the starting width.
        if (UIClass.GameMethod == SystemStruct.GameMethod.Pve)
        {
            lblmoney.text = string.Empty;
        }
        else if (UIClass.GameMethod == SystemStruct.GameMethod.QuickFightET)
        {
            lblmoney.text = string.Empty;
        }
        else
        {
            int CurLevel = int.Parse(PlayerConfig.UserBasic.user_level);
            // A level gained since the fight began sets isUpdate for the bar wrap and opens the
            // level-up window after 1.5 s.
            if (CurLevel - UIClass.CurrentUserLV > 0)
            {
                isUpdate = true;
                Invoke("ShowLvUp", 1.5f);
            }
            isAdd = true;
        }

        //清除 已经显示到获得的道具固定信息 以防下次使用
        UIClass.CurrentStageDropItem.Clear();

       

    }
    

    void Update()
    {
        // The bar grows 10 px per frame. On a level-up it first runs to 262, then resets to 0 and
        // clears isUpdate, and from there it grows to getAllExp, where it clamps and stops.
        if (isAdd)
        {
            if (isUpdate)
            {
                tempExp += 10;
                spEXP.width = tempExp;
                if (tempExp >= 262)
                {
                    spEXP.width = 0;
                    isUpdate = false;
                    tempExp = 0;
                }
            }
            else
            {
                tempExp += 10;
                spEXP.width = tempExp;
                if (tempExp >= getAllExp)
                {
                    isAdd = false;
                    spEXP.width = getAllExp;
                }
            }
        }
        // GuanDian follows the end of the bar every frame, 12 px left of its edge.
        GuanDian.transform.localPosition = new Vector3(spEXP.width - 12, 0, 0);
    }

    void ShowLvUp()
    {
        // Runs 1.5 s after Setp2 and binds the player's current level to the newly created
        // level-up window.
        int LvCount = int.Parse(PlayerConfig.UserBasic.user_level);

        GameObject up = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("UIUpdateLV", typeof(GameObject)) as GameObject);
        up.GetComponent<UIUpdateLv>().Bind(LvCount);
    }

    void RePlay(GameObject go)
    {
        // Takes a fresh snapshot of coins, EXP and level so the next victory screen can compute
        // gains against it.
        UIClass.CurrentMoney = int.Parse(PlayerConfig.UserBasic.user_coins);
        UIClass.CurrentEXP = int.Parse(PlayerConfig.UserBasic.current_exp);
        UIClass.CurrentUserLV = int.Parse(PlayerConfig.UserBasic.user_level);
        StartCoroutine("EntryStage");
    }

    /// <summary>
    /// Requests entry to the same stage for this user. CheckForMissingURL returns the response text
    /// through the callback, and the coroutine waits for it. A null parse result ends the coroutine
    /// without entering the fight.
    /// </summary>
    public IEnumerator EntryStage()
    {
        string postString = "userid=" + PlayerConfig.UserID + "&stageid=" + UIClass.CurrentStageID.ToString();
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientStageApi + "/entry", postString);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => { requestString = value; }, httpString[1]));

        Debua.WANGHUAN(requestString);

        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "EntryStage");
        if (json == null)
        {
            yield break;
        }
        LoadData.LoadStageEntry(json, false);
        SceneController.enterFight();

        yield break;
    }

    /// <summary>
    /// 通用继续按钮 根据当前的游戏类型进行那个担误操作有哪些
    /// </summary>
    /// <param name="go"></param>
    void Continue(GameObject go = null)
    {
        // Turns off the clicked button's collider first so repeated clicks cannot trigger a second
        // scene change.
        go.collider.enabled = false;
        MusicCtrl.PlayEffect("button");
        // Quick fights close only this screen and refresh the warship view, with no scene load.
        if (UIClass.GameMethod == SystemStruct.GameMethod.QuickFightET)
        {
            Destroy(gameObject);
            WarshipContoller.Instance.lastStageCount = WarshipContoller.Instance.userHistoryStageCount;
            WarshipContoller.Instance.ReLoadWarShipInfo();
            return;
        }
        Debug.Log(UIClass.CurrentStageID);
        // During the tutorial's first level the next newbie stage is loaded directly. Otherwise
        // the matching end flag is set before the Main scene loads.
        if (TutorialTable.isLevel0_0()) //新手教学
        {
            UIClass.CurrentStageID = UIClass.NewbieStageList[1];
            StartCoroutine(loadFight());
        }
        else
        {
            if (UIClass.GameMethod == SystemStruct.GameMethod.Pve)
            {
                UIClass.pve_end = true;
            }
            else if (UIClass.GameMethod == SystemStruct.GameMethod.Pvp)
            {
                GameController.instance.releaseGame();
               UIClass.pvp_end = true;
            }
            else if (UIClass.GameMethod == SystemStruct.GameMethod.FightET)
            {
                UIClass.warship_end = true;
            }


            Application.LoadLevel("Main");
        }
    }
    /// <summary>
    /// 下一关按钮
    /// </summary>
    /// <param name="go"></param>
    void Next(GameObject go)
    {
        MusicCtrl.PlayEffect("button");
        // The button is locked while the checks run and unlocked again on each failure so the
        // player can retry.
        btnPlayNext.gameObject.collider.enabled = false;
        SystemStruct.Stage stage = (SystemStruct.Stage)SystemConfig.StageList[nextStageID];
        
        // The next stage needs the player's energy plus UIClass.AddVal to reach the stage's energy
        // cost. Otherwise a two-button alert offers to buy energy.
        if (int.Parse(PlayerConfig.UserBasic.energy) + UIClass.AddVal < int.Parse(stage.energy))
        {
            UIAlertGo = AlertController.ErrorTwoBtn(ChineseConfig.AlertInfo[UIClass.LanguangType][0], ShowBuyEnergy);
            btnPlayNext.gameObject.collider.enabled = true;
            return;
        }
        // A full bag opens the bag-expansion alert, with the price taken from ChargesInfo.
        if (!PlayerConfig.CheckBagSpace())
        {
            string temp = string.Format(ChineseConfig.AlertInfo[UIClass.LanguangType][4], SystemConfig.ChargesInfo.BagExpansion);
            UIClass.AlertObj = AlertController.ErrorTwoBtn(temp, AlertController.instance.BuyBag);
            btnPlayNext.gameObject.collider.enabled = true;
            return;
        }
        // The stage ID and snapshots must be updated before NextStage runs, because its request
        // and the next victory screen both read them.
        UIClass.CurrentStageID = int.Parse(nextStageID);
        UIClass.CurrentMoney = int.Parse(PlayerConfig.UserBasic.user_coins);
        UIClass.CurrentEXP = int.Parse(PlayerConfig.UserBasic.current_exp);
        UIClass.CurrentUserLV = int.Parse(PlayerConfig.UserBasic.user_level);
        StartCoroutine("NextStage");
    }

    //打开购买体力
    void ShowBuyEnergy(GameObject go)
    {
        Debug.Log("ShowBuyEnergy");
        // Closes the energy alert only if it still exists, then opens the energy popup.
        if (UIAlertGo)
        {
            NGUITools.Destroy(UIAlertGo);
        }
        AlertController.TempPopup("energy");
    }

    /// <summary>
    /// 打下一关的返回信息处理
    /// </summary>
    /// <returns></returns>
    public IEnumerator NextStage()
    {
        string postString = "userid=" + PlayerConfig.UserID + "&stageid=" + UIClass.CurrentStageID.ToString();

        string shipid = string.Empty;
        if (UIClass.GameMethod == SystemStruct.GameMethod.FightET)
        {
            // FightET requests also send a ship ID of 1000 plus the selected tab, so tab 2 sends
            // shipid 1002.
            shipid = (1000 + WarshipContoller.Instance.currentSelectTab).ToString();
            postString += "&shipid=" + shipid;
        }

        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientStageApi + "/entry", postString);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => { requestString = value; }, httpString[1]));

        Debua.WANGHUAN(requestString);

        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "NextStage");
        if (json == null)
        {
            yield break;
        }
        LoadData.LoadStageEntry(json, false);
        // After the entry data loads, the team properties are set up for the current team index,
        // the reward screen is hidden, and the fight begins.
        LoadData.InitFightTeamPropertyList(UIClass.currentTeamIndex);
        btnPlayNext.gameObject.collider.enabled = true;
        NGUITools.SetActive(winTitleIcon, false);
        NGUITools.SetActive(darkbg, false);
        NGUITools.SetActive(getInfoPanel, false);

        SceneController.enterFight();
        yield break;
    }

    /// <summary>
    /// 换页操作 左右滑动
    /// </summary>
    /// <param name="go"></param>
    void changePage(GameObject go)
    {
        // Both arrows stay disabled for 0.5 s, the length of the slide, so a second click cannot
        // start before the current tween ends.
        btnleft.gameObject.collider.enabled = false;
        btnright.gameObject.collider.enabled = false;

        // Goes by the clicked object's name, so the button objects must be named exactly btnLeft
        // and btnRight.
        switch (go.name)
        {
            case "btnLeft":
                // Left moves the items 500 px right, one page of five. The index clamps at 0, and
                // the left arrow hides on the first page.
                TweenPosition.Begin(getItemsPanel, 0.5f, new Vector3(getItemsPanel.transform.localPosition.x + 500, 0, 0));
                currentpageindex--;
                if (currentpageindex < 0)
                {
                    currentpageindex = 0;
                }
                if (currentpageindex == 0)
                {
                    NGUITools.SetActive(btnleft.gameObject, false);
                }
                NGUITools.SetActive(btnright.gameObject, true);

                break;
            case "btnRight":
                // Right hides itself on the last page. With 2 pages, one click reaches index 1 and
                // hides it.
                TweenPosition.Begin(getItemsPanel, 0.5f, new Vector3(getItemsPanel.transform.localPosition.x - 500, 0, 0));
                currentpageindex++;
                if (currentpageindex == allpagecount - 1)
                {
                    NGUITools.SetActive(btnright.gameObject, false);
                }
                NGUITools.SetActive(btnleft.gameObject, true);
                break;
        }

        Invoke("CanClickButton", 0.5f);
    }

    /// <summary>
    /// 一定时间后 左右换页按钮 才可以点击
    /// </summary>
    void CanClickButton()
    {
        // Re-enables the colliders on both arrows, including one that changePage has just hidden.
        btnleft.gameObject.collider.enabled = true;
        btnright.gameObject.collider.enabled = true;
    }


    /// <summary>
    /// 加载数据  再次挑战 gogo
    /// </summary>
    /// <returns></returns>
    public IEnumerator loadFight()
    {
        // The world with ID "1001" sets the mode: a map_type of "5" selects Boss, and any other
        // value selects Stage. The entry request then uses the already updated CurrentStageID.
        string mapid = "1001";
        Debua.WANGHUAN("type    " + ((SystemStruct.World)SystemConfig.WorldTable[mapid]).map_type);
        if (((SystemStruct.World)SystemConfig.WorldTable[mapid]).map_type == "5")
        {
            UIClass.GameMethod = SystemStruct.GameMethod.Boss;
        }
        else
        {
            UIClass.GameMethod = SystemStruct.GameMethod.Stage;
        }
        Debua.WANGHUAN(UIClass.GameMethod);

        string postString = "userid=" + PlayerConfig.UserID + "&stageid=" + UIClass.CurrentStageID.ToString();
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientStageApi + "/entry", postString);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => { requestString = value; }, httpString[1]));

        Debua.WANGHUAN(requestString);

        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "NextStage");
        if (json == null)
        {
            yield break;
        }
        LoadData.LoadStageEntry(json, false);
        NGUITools.SetActive(winTitleIcon, false);
        NGUITools.SetActive(darkbg, false);
        NGUITools.SetActive(getInfoPanel, false);


        SceneController.enterFight();
        yield break;
    }
}
