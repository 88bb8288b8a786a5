/*
 * Drives the main hub screen: it builds the team's pet models, fills in the player's currency and
 * energy readouts, and opens one feature panel at a time in response to button clicks. Start wires
 * every button to ClickContoller, which dispatches on the clicked GameObject's name and keeps the
 * open panel in currentPanel so the return button can destroy it. A once-per-second RefreshTime
 * tick drives the energy and online-reward countdowns, and CheckRedIcon re-lays out the side
 * buttons. Coroutines post to server endpoints, reload player data from the reply, and then
 * refresh the UI. When a NewbieController is present, many entry points return early and
 * MainNewGuide steers the tutorial.
 */
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;
public class MainSceneContoller : MonoBehaviour
{
    /// <summary>
    /// Delay, in seconds, between starting the news ticker and spawning its first scrolling label
    /// in CreateMsg.
    /// </summary>
    private const float broadRotationTime = 2f;

    /// <summary>
    /// Duration passed to TweenPosition for a ticker label sliding toward x = -10000, so labels
    /// move slowly across the notice bar.
    /// </summary>
    private const float labelMoveTime = 200f;

    /// <summary>
    /// Set in Start so other screens can call back into the live hub, for example to rebuild models
    /// through ChangeModel.
    /// </summary>
    public static MainSceneContoller Instance;

    [HideInInspector]
    public UIEventListener btnReturn;
    [HideInInspector]
    public UIEventListener btnGenaku;
    [HideInInspector]
    public UIEventListener btnNiudan;
    [HideInInspector]
    public UIEventListener btnAward;
    [HideInInspector]
    public UIEventListener btnShop;
    [HideInInspector]
    public UIEventListener btnSetting;
    [HideInInspector]
    public UIEventListener btnMail;
    [HideInInspector]
    public UIEventListener btnRightTopRotate;
    [HideInInspector]
    public UIEventListener btnPlayerInfo;
    [HideInInspector]
    public UIEventListener btnAddCoin;
    [HideInInspector]
    public UIEventListener btnAddJewel;
    [HideInInspector]
    public UIEventListener btnAddStamina;
    [HideInInspector]
    public UIEventListener btnOnlineBouns;
    [HideInInspector]
    public UIEventListener btnGetTili;
    [HideInInspector]
    public UIEventListener btnQianDao;
    [HideInInspector]
    public UIEventListener btnTopShow;
    [HideInInspector]
    public UIEventListener btnXSLB;
    [HideInInspector]
    public UIEventListener btnShouChong;
    [HideInInspector]
    public UIEventListener btnSevenSign;

    public GameObject createParent;
    public GameObject scrollview;
    public GameObject teampet;
    public GameObject topbuttons;
    public GameObject leftbuttons;
    public GameObject PlayerInfoPanel;
    public GameObject returnBtnPanel;
    public GameObject triangle;
    public GameObject rightMenuList;
    public GameObject VIPBG;
    public GameObject UniWebViewObject;
    public GameObject noticeParent;
    public UILabel lblcoin;
    public UILabel lbljewel;
    public UILabel lblstamina;
    public UILabel lblLevel;
    public UILabel lblVIPLv;
    public UISprite playerFace;
    public UISprite playerVipicon;
    public UISprite spcurrentstamina;

    public GameObject mailRed;
    public GameObject EnergyRed;
    public GameObject RightTopRed;
    public GameObject MonthqiandaoRed;
    public GameObject SevenqiandaoRed;
    public GameObject jiangliRed;
    public GameObject onlineRed;
    public bool isCanGetOnlineBouns;

    private bool isSending;
    /// <summary>
    /// Queue of ticker texts; Broadcast appends to it and CreateMsg reads from it round-robin
    /// through index.
    /// </summary>
    private List<string> msg = new List<string>();
    public UILabel lblonlineDJS;
    public UILabel lbl_boss_time;
    [HideInInspector]
    public UIEventListener Btn_showTili;
    public GameObject ShowTiLiSence;
    private GameObject tempMsg;
    private int index;

    /// <summary>
    /// Moment the energy bar is expected to be full. TiLiDaoJiTime sets it and RefreshTime counts
    /// down to it.
    /// </summary>
    private System.DateTime NeedTime_All;
    /// <summary>
    /// Moment the next single energy point arrives. RefreshTime pushes it forward each time it
    /// reaches zero.
    /// </summary>
    private System.DateTime NeedTime_Next;

    private float notice_width;
    private float notice_height;
    /// <summary>
    /// True while the right-hand menu is expanded; ShowRightMenu flips it and moves the menu to
    /// match.
    /// </summary>
    private bool isOpen = true;
    /// <summary>
    /// Latches after the first qualifying drag delta so only the start of a swipe decides its
    /// direction; PetOnPress clears it.
    /// </summary>
    private bool isTouch;
    private bool isRight;
    private bool isLeft;
    private bool isOnDrag;
    public bool actcanopen = true;

    /// <summary>
    /// Alert opened by BuyBag when diamonds are short; openshop and DeleteCurrentAlert destroy it.
    /// </summary>
    private GameObject currentalert;
    /// <summary>
    /// The single feature panel currently open. Opening another panel or returning destroys it, so
    /// only one is tracked at a time.
    /// </summary>
    public GameObject currentPanel;
    public GameObject fubenobj;
    public GameObject actfubenobj;
    public GameObject jjcobj;
    public GameObject yzobj;
    public GameObject LeftAnchorPanel;
    /// <summary>
    /// Gates showfuben; false while a tutorial is running until MainNewGuide reaches the OpenMap
    /// step.
    /// </summary>
    private bool canopen;
    /// <summary>
    /// Set when a level-10 or level-20 tutorial hand is shown in Start, so the queued auto-open
    /// panels below it are suppressed.
    /// </summary>
    private bool NotOpen;
    #region 队伍模型位置信息
    /// <summary>
    /// Slots for the left column; CheckLeftButton fills them in order with up to three buttons, so
    /// this array needs at least that many entries.
    /// </summary>
    private readonly Vector3[] leftButtonsPos = { new Vector3(-520, 140, -1500), new Vector3(-520, 50, -1500), new Vector3(-520, -40, -1500) };
    /// <summary>
    /// Slots for the top row; CheckTopButtom fills them in order with at most four buttons.
    /// </summary>
    private readonly Vector3[] TopButtonsPos = { new Vector3(-300, 240, 0), new Vector3(-220, 240, 0), new Vector3(-140, 240, -1500), new Vector3(-60, 240, 0) };
    /// <summary>
    /// Front-centre spot; BindTeam always gives it to the first pet, which is also drawn largest.
    /// </summary>
    private readonly Vector3 team1pos = new Vector3(-205, -132, -182);
    private readonly Vector3 team2pos = new Vector3(-347, -75, 18);
    private readonly Vector3 team3pos = new Vector3(-50, -75, 62);
    private readonly Vector3 team4pos = new Vector3(-215, 42, -60);
    private readonly Quaternion team1R = Quaternion.Euler(0f, 175f, 0f);
    private readonly Quaternion team2R = Quaternion.Euler(0f, -138f, 0f);
    private readonly Quaternion team3R = Quaternion.Euler(0f, 138f, 0f);
    private readonly Quaternion team4R = Quaternion.Euler(0f, -179f, 0f);
    /// <summary>
    /// Position and rotation tables chosen by BindTeam for the current team size and shared with
    /// each MainPetMove, which uses them to rotate pets between spots.
    /// </summary>
    private Vector3[] allpetpos = new Vector3[4];
    private Quaternion[] allpetquaternion = new Quaternion[4];
    /// <summary>
    /// Spawned pet models; ChangeModel destroys every entry before rebuilding, and PetMove
    /// broadcasts moves to each one.
    /// </summary>
    private ArrayList allpetlist = new ArrayList();

    #endregion
    private int currentPetTeamCount;
    //新手引导时锁定的按钮
    private ArrayList allYXSDButtons = new ArrayList();

    #region 初始化
    /// <summary>
    /// Start's order matters: Instance is set before any callback that may reach back here, buttons
    /// are wired before CheckRedIcon lays them out, and the early returns after the lose_open flags
    /// skip the later auto-open checks entirely.
    /// </summary>
    void Start()
    {
        // Loads the chat widget from the UI bundle and pins it to the bottom-left of the left
        // anchor panel.
        GameObject ChatObj = NGUITools.AddChild(LeftAnchorPanel, NetworkResources.GetInstance().UIBundle.Load("Chat") as GameObject);
        ChatObj.transform.localPosition = new Vector3(-328.5f, -392.8f, -500);

        ApplicationBase.release();
        Time.timeScale = 1;

		// A running tutorial locks both the world map and the activity stages until MainNewGuide
		// unlocks them step by step.
		if(NewbieController.Instance != null)
		{
			canopen = false;
			actcanopen = false;
		}
		else
		{
			canopen = true;
			actcanopen = true;
		}

        Instance = this;
        MusicController.Instance.GetStageConfig();
        if (NewbieController.Instance)
        {
            if (PlayerConfig.UserBasic.newbie_state != 1 && PlayerConfig.UserBasic.newbie_state != 2)
            {
                NewbieController.Instance.Callback();
            }
        }
        // Random.Range with int arguments returns 1 to 4, so even with a cached list the news is
        // refetched about one time in four; otherwise the cached items go straight to the ticker.
        if (SystemConfig.NewsList.Count == 0 || Random.Range(1, 5) == 3)
        {
            // Started by name, so renaming startDownSysNews breaks this call silently.
            StartCoroutine("startDownSysNews");
        }
        else
        {
            foreach (SystemStruct.News tempNews in SystemConfig.NewsList)
            {
                Broadcast(tempNews.content);
            }
        }
        this.btnRightTopRotate.onClick = ShowRightMenu;
        this.btnGenaku.onClick = ClickContoller;
        this.btnNiudan.onClick = ClickContoller;
        this.btnAward.onClick = ClickContoller;
        this.btnShop.onClick = ClickContoller;
        this.btnSetting.onClick = ClickContoller;
        this.btnMail.onClick = ClickContoller;
        this.btnQianDao.onClick = ClickContoller;
        this.btnReturn.onClick = ClickContoller;
        this.btnAddCoin.onClick = ClickContoller;
        this.btnAddJewel.onClick = ClickContoller;
        this.btnAddStamina.onClick = ClickContoller;
        this.btnGetTili.onClick = ClickContoller;
        this.btnPlayerInfo.onClick = ClickContoller;
        this.btnTopShow.onClick = ClickContoller;
        this.btnXSLB.onClick = ClickContoller;
        this.btnShouChong.onClick = ClickContoller;
        this.btnOnlineBouns.onClick = ClickContoller;
        // The stamina button uses onPress, not onClick, so its detail popup shows only while the
        // finger is held down.
        this.Btn_showTili.onPress = Press_Stamina;
        this.btnSevenSign.onClick = ClickContoller;

        // Every button in this list has its BoxCollider disabled by MainNewGuide; btnSevenSign and
        // btnOnlineBouns are not in it, so they stay clickable during guidance.
        allYXSDButtons.Add(this.btnRightTopRotate.gameObject);
        allYXSDButtons.Add(this.btnGenaku.gameObject);
        allYXSDButtons.Add(this.btnNiudan.gameObject);
        allYXSDButtons.Add(this.btnAward.gameObject);
        allYXSDButtons.Add(this.btnShop.gameObject);
        allYXSDButtons.Add(this.btnSetting.gameObject);
        allYXSDButtons.Add(this.btnMail.gameObject);
        allYXSDButtons.Add(this.btnQianDao.gameObject);
        allYXSDButtons.Add(this.btnReturn.gameObject);
        allYXSDButtons.Add(this.btnAddCoin.gameObject);
        allYXSDButtons.Add(this.btnAddJewel.gameObject);
        allYXSDButtons.Add(this.btnAddStamina.gameObject);
        allYXSDButtons.Add(this.btnGetTili.gameObject);
        allYXSDButtons.Add(this.btnPlayerInfo.gameObject);
        allYXSDButtons.Add(this.btnTopShow.gameObject);
        allYXSDButtons.Add(this.btnXSLB.gameObject);
        allYXSDButtons.Add(this.btnShouChong.gameObject);
        allYXSDButtons.Add(this.Btn_showTili.gameObject);

        BindPlayerInfo();
        // Delayed by a tenth of a second and called by name; BindTeam reads the team from
        // PlayerConfig, which must be filled by then.
        Invoke("BindTeam", 0.1f);
        if (UIClass.warship_end)
        {
            UIClass.warship_end = false;
            StartCoroutine(showwasip());
        }

        CheckRedIcon();
        TiLiDaoJiTime();
        // Starts the one-second tick at once, so the countdown labels are filled on the first
        // frame.
        InvokeRepeating("RefreshTime", 0, 1f);

        MusicController.Instance.PlayMain();

        // A lost battle can ask to reopen the library or the activity stages; each path clears the
        // flags it handles and returns, so the level prompts and queued panels further down are
        // skipped.
        if (UIClass.lose_open_genaku)
        {
            UIClass.lose_open_genaku = false;
            UIClass.IsNeedOpenFuBen = false;
            UIClass.atc_close = false;
            Invoke("showGenaku", 0.2f);
            return;
        }
        if (UIClass.lose_open_actstage)
        {
            UIClass.lose_open_actstage = false;
            UIClass.IsNeedOpenFuBen = false;
            Invoke("showActFuben", 0.2f);
            return;
        }

        if (UIClass.needOpenShow)
        {
            UIClass.needOpenShow = false;
            Invoke("showShop", 0.2f);
        }
        NotOpen = false;
        //如果等级达到10级
        if (int.Parse(PlayerConfig.UserBasic.user_level) == 10 && currentPanel == null && !PlayerPrefs.HasKey(PlayerConfig.UserBasic.user_id + "isOpenedJJC"))
        {
            AlertController.NewbieHand(jjcobj.transform.position - new Vector3(0, 0.2f, 0), false, false, null, showJJC);
            NotOpen = true;

        }

        // Same pattern at level 20 for the expedition entry, using the "isOpenedYZ" per-user key.
        if (int.Parse(PlayerConfig.UserBasic.user_level) == 20 && currentPanel == null && !PlayerPrefs.HasKey(PlayerConfig.UserBasic.user_id + "isOpenedYZ"))
        {
            AlertController.NewbieHand(yzobj.transform.position + new Vector3(0, 0.02f, 0), false, false, null, showWarShip);
            NotOpen = true;
        }

        // Panels queued by the previous scene open only if no level prompt claimed the screen
        // above.
        if (UIClass.IsNeedOpenFuBen && !NotOpen)
        {
            UIClass.IsNeedOpenFuBen = false;
            StartCoroutine(showfube());
        }

        if (UIClass.atc_close && !NotOpen)
        {
            UIClass.atc_close = false;
            StartCoroutine(showActFubens());
        }

        if (UIClass.pvp_end || UIClass.pve_end)
        {
            if (!NotOpen)
            {
                StartCoroutine(Showjjc());
            }
        }
    }
    #endregion

    //倒计时函数
    public void TiLiDaoJiTime()
    {
        // Derives both energy countdowns from the server's seconds-to-next-point and the per-point
        // interval. Example: MaxEnergy 100, energy 97, energy_auto_add_times 360,
        // energy_update_time 120 gives (100-97-1)*360+120 = 840 seconds until full.
        SystemStruct.UserLevelProperty currentUserLevelProrerty = (SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level];
        int tempMaxEnergy = (int.Parse(currentUserLevelProrerty.MaxEnergy) - int.Parse(PlayerConfig.UserBasic.energy) - 1) * SystemConfig.ConfigInfo.energy_auto_add_times + int.Parse(PlayerConfig.UserBasic.energy_update_time);
        NeedTime_Next = System.DateTime.Now.AddSeconds(int.Parse(PlayerConfig.UserBasic.energy_update_time));
        NeedTime_All = System.DateTime.Now.AddSeconds(tempMaxEnergy);
    }
    #region 购买背包
    public void BuyBag(GameObject go = null)
    {
        // The clicked button sits two levels under the confirm alert's root, so this removes the
        // whole alert before the purchase proceeds.
        Destroy(go.transform.parent.parent.gameObject);
        // Both values are stored as strings and parsed on each call; with too few diamonds a
        // two-button alert offers the shop instead of buying.
        if (int.Parse(PlayerConfig.UserBasic.user_diamond) >= int.Parse(SystemConfig.ChargesInfo.BagExpansion))
        {
            StartCoroutine("BuyBagServer");
        }
        else
        {
            currentalert = AlertController.ErrorTwoBtn(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][2], openshop);
        }
    }

    #endregion

    /// <summary>
    /// Shows the stamina timer popup while pressed and hides it on release.
    /// </summary>
    private void Press_Stamina(GameObject o, bool press)
    {
        if (press)
        {
            NGUITools.SetActive(this.ShowTiLiSence, true);
        }
        else
        {
            NGUITools.SetActive(this.ShowTiLiSence, false);
        }
    }
    #region 模型展示类

    /// <summary>
    /// Destroys every current pet model and rebuilds them from the team data, for use after the
    /// team changes elsewhere.
    /// </summary>
    public void ChangeModel()
    {
        foreach (GameObject go in allpetlist)
        {
            Destroy(go);
        }
        allpetlist.Clear();
        BindTeam();
    }

    private void BindTeam()
    {
        // Team "1" is the one displayed. Its size picks a spot layout; with four pets the order
        // team1, team2, team4, team3 puts the back spot third. Counts outside 1 to 4 leave the
        // previous arrays in place.
        List<PlayerStruct.PetTeam> currentteam = (List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList["1"];
        currentPetTeamCount = currentteam.Count;
        switch (currentteam.Count)
        {
            case 1:
                allpetpos = new Vector3[] { team1pos };
                allpetquaternion = new Quaternion[] { team1R };
                break;
            case 2:
                allpetpos = new Vector3[] { team1pos, team4pos };
                allpetquaternion = new Quaternion[] { team1R, team4R };
                break;
            case 3:
                allpetpos = new Vector3[] { team1pos, team2pos, team3pos };
                allpetquaternion = new Quaternion[] { team1R, team2R, team3R };
                break;
            case 4:
                allpetpos = new Vector3[] { team1pos, team2pos, team4pos, team3pos };
                allpetquaternion = new Quaternion[] { team1R, team2R, team4R, team3R };
                break;
        }


        int petindex = 0;
        foreach (PlayerStruct.PetTeam currentpetteam in currentteam)
        {
            // Resolves each team slot through the player's pet list to the static pet table to get
            // the model name; a missing prefab falls back to a fixed default model.
            PlayerStruct.Pet currentpet = (PlayerStruct.Pet)PlayerConfig.UserPetList[currentpetteam.AutoPetID];
            SystemStruct.Pet currentpetStruct = (SystemStruct.Pet)SystemConfig.PetTable[currentpet.PetID];
            GameObject go = NetworkResources.GetInstance().getPetModelPrefab(currentpetStruct.pet_model);
            if (go == null)
                go = NetworkResources.GetInstance().getPetModelPrefab("YZ_ZD_000");
            GameObject currentpetmode = NGUITools.AddChild(teampet, go);
            // petindex picks this pet's spot from the layout chosen above, so the first team
            // member always lands front-centre.
            currentpetmode.transform.localRotation = allpetquaternion[petindex];
            currentpetmode.transform.localPosition = allpetpos[petindex];

            string petAnimatorStr = UIClass.GetModelAnimatorName(currentpetStruct.pet_model);
            RuntimeAnimatorController rac = Resources.Load("animator/" + petAnimatorStr) as RuntimeAnimatorController;
            currentpetmode.GetComponent<Animator>().runtimeAnimatorController = rac;
            // The front pet is enlarged, set to animator state 0 and drawn at full colour. The
            // others are smaller (slot 2 smaller still) and tinted to half brightness, so the lead
            // stands out.
            if (petindex == 0)
            {
                currentpetmode.transform.localScale = new Vector3(5200f, 5200f, 5200f);
                currentpetmode.GetComponent<Animator>().SetInteger("state", 0);
                foreach (Renderer currentrenderer in currentpetmode.GetComponentsInChildren<Renderer>())
                {
                    currentrenderer.material.shader = Shader.Find("Unlit/Transparent Cutout 2");
                    currentrenderer.material.SetColor("_Color", new Color(1, 1, 1));
                }

            }
            else
            {
                if (petindex == 2)
                    currentpetmode.transform.localScale = new Vector3(2800f, 2800f, 2800f);
                else
                    currentpetmode.transform.localScale = new Vector3(3500f, 3500f, 3500f);

                foreach (Renderer currentrenderer in currentpetmode.GetComponentsInChildren<Renderer>())
                {
                    currentrenderer.material.shader = Shader.Find("Unlit/Transparent Cutout 2");
                    currentrenderer.material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f));
                }

            }

            currentpetmode.layer = 8;
            // Puts the model's child transforms on layer 5 so the UI camera renders them, and
            // deactivates any node whose name contains "fx_" or "FX_", so particle effects are
            // hidden on the hub.
            foreach (Transform transformindex in currentpetmode.GetComponentsInChildren<Transform>())
            {
                transformindex.gameObject.layer = 5;
                if (transformindex.name.Contains("fx_") || transformindex.name.Contains("FX_"))
                {
                    NGUITools.SetActive(transformindex.gameObject, false);
                }
            }
            // A small collider is needed for NGUI to deliver drag, press and click events to the
            // model; its size is in model units before the large scale above.
            BoxCollider petCollider = currentpetmode.AddComponent<BoxCollider>();
            petCollider.center = new Vector3(0, 0.01f, 0);
            petCollider.size = new Vector3(0.04f, 0.05f, 0.03f);

            currentpetmode.AddComponent<UIEventListener>().onDrag = PetOnDrag;
            currentpetmode.GetComponent<UIEventListener>().onPress = PetOnPress;
            currentpetmode.GetComponent<UIEventListener>().onClick = ShowPetDetail;

            // MainPetMove gets its starting slot plus the shared layout tables so it can step
            // between spots when PetMove runs.
            MainPetMove mpm = currentpetmode.AddComponent<MainPetMove>();
            mpm.currnetindex = petindex;
            mpm.teamallcount = currentPetTeamCount;
            mpm.allpetpos = allpetpos;
            mpm.allpetquaternion = allpetquaternion;
            mpm.PetAutoID = currentpetteam.AutoPetID;
            // The GameObject is named after the pet's auto ID; ShowPetDetail reads go.name to know
            // which pet was tapped.
            currentpetmode.name = currentpetteam.AutoPetID;
            petindex++;
            allpetlist.Add(currentpetmode);
        }
    }

    #endregion

    /// <summary>
    /// Opens the property panel for the tapped pet. The right menu is collapsed, and createParent
    /// is pushed to z = 1000 so panels under it sit behind the new one until ShowRootUI resets it.
    /// </summary>
    private void ShowPetDetail(GameObject go)
    {

        if (NewbieController.Instance != null)
        {
            return;
        }

        if (isOpen)
        {
            ShowRightMenu(null);
        }
        createParent.transform.localPosition = new Vector3(0, 0, 1000);

        GameObject petpanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("PetPropertyPanel") as GameObject);
        petpanel.GetComponent<PetPropertyController>().PetAutoID = go.name;
        petpanel.GetComponent<PetPropertyController>().MainCallBack = true;
    }

    /// <summary>
    /// Only the first drag event after a press counts: a horizontal delta beyond 0.5 in either
    /// direction sets a flag, and isTouch then ignores the rest of the swipe. Small deltas still
    /// latch isTouch without choosing a side.
    /// </summary>
    private void PetOnDrag(GameObject go, Vector2 delta)
    {
        if (!isTouch)
        {
            if (delta.x > 0.5f)
            {
                isRight = true;
                isOnDrag = true;
            }
            else
				if (delta.x < -0.5f)
            {
                isLeft = true;
                isOnDrag = true;
            }

            isTouch = true;
        }
    }


    /// <summary>
    /// Runs on both press and release; on press no direction is set yet, so the move happens on
    /// release. A rightward swipe rotates pets by -1 and a leftward one by +1, then all swipe flags
    /// reset.
    /// </summary>
    private void PetOnPress(GameObject go, bool state)
    {
        if (isRight)
        {
            PetMove(-1);
        }
        if (isLeft)
        {
            PetMove(1);
        }
        isTouch = false;
        isLeft = false;
        isRight = false;
    }

    private void PetMove(int direction)
    {
        foreach (GameObject go in allpetlist)
        {
            go.GetComponent<MainPetMove>().Move(direction);
        }
    }
    #region 隐藏和显示
    /// <summary>
    /// During tutorial step 9, or step 11 sub-step 3, returning is blocked so the guide cannot be
    /// escaped.
    /// </summary>
    public void MainReturn()
    {
        if (NewbieController.Instance != null)
        {
            if (NewbieController.Instance.Step == 9 || (NewbieController.Instance.Step == 11&&NewbieController.Instance.localStep == 3) )
            {
                return;
            }
        }

        // When the current panel came from the activity stage flow, return reopens the stage list
        // instead of going back to the hub.
        if (UIClass.atc_close)
        {
            Destroy(currentPanel);
            currentPanel = NGUITools.AddChild(createParent, NetworkResources.GetInstance().UIBundle.Load("UIGuanQiaPanelAct") as GameObject);
            UIClass.atc_close = false;
            return;
        }

        // Slides the player info and return-button panels back to their hub positions, the inverse
        // of ShowReturn.
        TweenPosition.Begin(PlayerInfoPanel, 0.25f, new Vector3(480, -320, 0));
        TweenPosition.Begin(returnBtnPanel, 0.25f, new Vector3(0, -43, 0));

        Destroy(currentPanel);
        resetPetPanelPos();
        if (!isOpen)
        {
            ShowRightMenu(null);
        }

        NGUITools.SetActive(this.topbuttons, true);

        NGUITools.SetActive(this.leftbuttons, true);

        // Called by name after half a second so the tutorial can advance once the hub is restored.
        Invoke("NewPlayerCallback", 0.5f);      
    }
    /// <summary>
    /// Moves the info and return panels aside and hides the top and left button groups, giving a
    /// full-screen panel room.
    /// </summary>
    private void ShowReturn()
    {
        TweenPosition.Begin(PlayerInfoPanel, 0.25f, new Vector3(210, -320, 0));
        TweenPosition.Begin(returnBtnPanel, 0.25f, new Vector3(245, -43, 0));

        NGUITools.SetActive(this.topbuttons, false);

        NGUITools.SetActive(this.leftbuttons, false);
        return;
    }


    /// <summary>
    /// Collapses the right menu if it is open; every panel opener calls this so the menu never
    /// overlaps a panel.
    /// </summary>
    private void hidePet()
    {
        if (isOpen)
        {
            ShowRightMenu(null);
        }
    }



    public void resetPetPanelPos()
    {
    }

    /// <summary>
    /// Brings createParent back to the origin after ShowPetDetail pushed it away, and reopens the
    /// right menu.
    /// </summary>
    public void ShowRootUI()
    {
        createParent.transform.localPosition = Vector3.zero;

        NGUITools.SetActive(scrollview, true);
        if (!isOpen)
        {
            ShowRightMenu(null);
        }
    }
    #endregion

    /// <summary>
    /// Refreshes the avatar frame by sex, level, VIP and currency labels from PlayerConfig; it must
    /// be called again after any change to those values.
    /// </summary>
    public void BindPlayerInfo()
    {
        //性别UI
        if (PlayerConfig.UserBasic.sex == "1")
        {
            playerFace.spriteName = "002_touxiangkuang7";
        }
        else
        {
            playerFace.spriteName = "002_touxiangkuang4";
        }
        lblLevel.text = PlayerConfig.UserBasic.user_level;

        // VIP level 0 hides the VIP badge and background and clears the label.
        if (int.Parse(PlayerConfig.UserBasic.vip_level) == 0)
        {
            NGUITools.SetActive(VIPBG, false);
            NGUITools.SetActive(playerVipicon.gameObject, false);
            lblVIPLv.text = string.Empty;
        }
        else
        {
            NGUITools.SetActive(VIPBG, true);
            NGUITools.SetActive(playerVipicon.gameObject, true);
            lblVIPLv.text = PlayerConfig.UserBasic.vip_level;
        }

        lblcoin.text = PlayerConfig.UserBasic.user_coins;
        lbljewel.text = PlayerConfig.UserBasic.user_diamond;

        SystemStruct.UserLevelProperty currentUserLevelProrerty = (SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level];
        string colorstr = string.Empty;
        // UIClass.AddVal is the energy gained locally since the last server data. When the total
        // exceeds the cap, the number gets an NGUI colour tag: energy 95, AddVal 10 and cap 100
        // give "[4EFD9E]105[FFFFFF]/100".
        if (int.Parse(PlayerConfig.UserBasic.energy) + UIClass.AddVal > int.Parse(currentUserLevelProrerty.MaxEnergy))
        {
            colorstr += "[4EFD9E]";
        }

        lblstamina.text = colorstr + (int.Parse(PlayerConfig.UserBasic.energy) + UIClass.AddVal).ToString() + "[FFFFFF]/" + currentUserLevelProrerty.MaxEnergy;

        int UserCurrentEnergy = int.Parse(PlayerConfig.UserBasic.energy) + UIClass.AddVal;
        // Declared as float so the division below is not integer division: 45 of 90 gives a fill
        // of 0.5, and any total at or above the cap clamps to 1.
        float UserMaxEnergy = int.Parse(currentUserLevelProrerty.MaxEnergy);
        if ((UserCurrentEnergy / UserMaxEnergy) >= 1)
        {
            spcurrentstamina.fillAmount = 1;
        }
        else
        {
            float x = (UserCurrentEnergy / UserMaxEnergy);
            spcurrentstamina.fillAmount = x;
        }
    }
    #region 购买物品控制
    /// <summary>
    /// Locked during the early tutorial (newbie_state below 11); otherwise opens the coin purchase
    /// confirm, whose alternate path leads to the shop.
    /// </summary>
    private void AddCoin()
    {
        if (NewbieController.Instance != null && PlayerConfig.UserBasic.newbie_state < 11)
        {
            return;
        }

        UIClass.AlertObj = AlertController.BuyEventConfirm("coin", MusicController.Instance.BuyCoin, openshop, DeleteCurrentAlert);
    }

    /// <summary>
    /// Diamonds have no confirm step; this goes straight to the shop.
    /// </summary>
    private void AddJewel()
    {
        openshop(null);
    }

    public void AddStamina()
    {
        if (NewbieController.Instance != null && PlayerConfig.UserBasic.newbie_state < 11)
        {
            return;
        }

        UIClass.AlertObj = AlertController.BuyEventConfirm("energy", MusicController.Instance.BuyEnergy, openshop, DeleteCurrentAlert);
    }

    #endregion
    void Update()
    {
    }

    /// <summary>
    /// Every wired button lands here. An open panel is closed first (through MainReturn unless it
    /// came from the activity stage flow), the activity flag is cleared, and the button's
    /// GameObject name picks the action, so renaming a button in the scene stops it working.
    /// </summary>
    private void ClickContoller(GameObject go)
    {
        MusicCtrl.PlayEffect("button");

        if (currentPanel && !UIClass.atc_close)
        {
            MainReturn();
            Destroy(currentPanel);

        }

        if (currentPanel)
        {
            Destroy(currentPanel);
        }
        UIClass.atc_close = false;
        switch (go.name)
        {
            case "btnGenaku":
                showGenaku();
                break;
            case "btnAward":
                showAward();
                break;
            case "btnMail":
                showMailPanel();
                break;
            // Matches the GameObject name, whose capitalisation differs from the field name
            // btnNiudan.
            case "btnNiuDan":
                showniudan();
                break;
            case "btnSetting":
                ShowSettingPanel();
                break;
            case "btnShop":
                showShop();
                break;
            case "btnAddCoin":
                AddCoin();
                break;
            case "btnAddJewel":
                AddJewel();
                break;
            case "btnAddStamina":
                AddStamina();
                break;
            case "btnQianDao":
                ShowQianDaoPanel();
                break;
            case "btnReturn":
                MainReturn();
                break;
            case "btnGetTili":
                GetEnergy();
                break;
            case "btnPlayerInfo":
                showplayerinfopanel();
                break;
            case "btnOnlineBouns":
                GetOnlineBouns();
                break;
            case "btnXSLB":
                GetNewPlayerGift();
                break;
            case "btnShouChong":
                ShowShouChongPanel();
                break;
            // No button in Start is wired under this name; it fires only if some other listener
            // routed to ClickContoller uses the name.
            case "btnHelp":
                ShowHelper();
                break;
            case "btnTopShow":
                ShowTopshowPanel();
                break;
            case "btnSevenSign":
                ShowSevenSignPane();
                break;
        }
    }

    /// <summary>
    /// Opened without touching currentPanel, so it stays on top and is not closed by return.
    /// </summary>
    private void ShowSevenSignPane()
    {
        GameObject serven = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("SevenDaysQianDaoPanel") as GameObject);
        serven.transform.localPosition = new Vector3(0, 0, -1500);
    }

    private void ShowTopshowPanel()
    {

        if (NewbieController.Instance != null)
        {
            return;
        }

        // The leaderboard replaces the hub, so the pet menu is collapsed and the return layout
        // applied.
        currentPanel = NGUITools.AddChild(gameObject, (NetworkResources.GetInstance().UIBundle.Load("PaiHangBangPanel") as GameObject)); ;
        hidePet();
        ShowReturn();
    }

    /// <summary>
    /// A helper overlay pushed forward to z = -1500 and not tracked as currentPanel.
    /// </summary>
    public void ShowHelper()
    {
        GameObject help = NGUITools.AddChild(gameObject, (NetworkResources.GetInstance().UIBundle.Load("XiaoZhuShouPanel") as GameObject));
        help.transform.localPosition = new Vector3(0, 0, -1500);
    }

    #region 新手礼包
    /// <summary>
    /// The button's collider is disabled before the request, so repeated taps cannot send duplicate
    /// claims; the gift coroutine hides the button when it succeeds.
    /// </summary>
    private void GetNewPlayerGift()
    {
        btnXSLB.gameObject.collider.enabled = false;
        StartCoroutine("getServerNewbieGift");
    }
    #endregion

    #region 在线奖励
    /// <summary>
    /// Public entry used by the online-award panel to claim the reward through the server
    /// coroutine.
    /// </summary>
    public void Getzaixianjiangli()
    {
        StartCoroutine("GetOnlineItems");
    }
    /// <summary>
    /// Opens the online-award panel; the claim itself goes through Getzaixianjiangli.
    /// </summary>
    private void GetOnlineBouns()
    {
        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("OnlineAwardPanel") as GameObject);
        hidePet();
    }
    private void ShowShouChongPanel()
    {
        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("ShouChouPanel") as GameObject);
        hidePet();
    }

    #endregion

    #region Button事件调用函数
    public void showplayerinfopanel()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }

        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("PlayerInfo") as GameObject);
        hidePet();
    }
    public void ShowClans()
    {
        AlertController.ErrorBtn(ChineseConfig.Clans[UIClass.LanguangType][0]);
    }

    /// <summary>
    /// Coroutine wrapper so Start can close any leftover panel and open the arena one frame later.
    /// </summary>
    private IEnumerator Showjjc()
    {
        if (currentPanel)
        {
            Destroy(currentPanel);
        }
        showJJC();
        yield break;
    }
    //竞技场
    public void showJJC()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }

        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("BattleFrame") as GameObject);
        hidePet();
        ShowReturn();
    }

    /// <summary>
    /// Same pattern for the expedition screen after a battle ends.
    /// </summary>
    private IEnumerator showwasip()
    {
        if (currentPanel)
        {
            Destroy(currentPanel);
        }
        showWarShip();
        yield break;
    }
    //远征
    public void showWarShip()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }

        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("YuanZhengPanel") as GameObject);
        hidePet();
        ShowReturn();
    }

    public void showShop()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }

        // Loaded with an explicit GameObject type, unlike most other bundle loads here.
        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("Shop", typeof(GameObject)) as GameObject);
        hidePet();
        ShowReturn();
    }
    //扭蛋
    private void showniudan()
    {
        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("UILotteryPanel") as GameObject);
        hidePet();
        ShowReturn();
        Invoke("NewPlayerCallback", 0.5f);
    }
    //邮箱
    private void showMailPanel()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }

        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("MailPanel") as GameObject);
        hidePet();
    }
    //设置
    private void ShowSettingPanel()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }

        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("Setting") as GameObject);
        hidePet();
        ShowReturn();
    }

    private void AllButtonSwitch(bool isOpen, string btnName = "")
    {
    }

    #endregion

    #region 右上按钮效果

    /// <summary>
    /// 隐藏/显示右侧按钮
    /// </summary>
    /// <param name="go">响应点击的按钮</param>
    private void ShowRightMenu(GameObject go)
    {
        // Flips first, then animates toward the new state: open puts the list at the origin with
        // the arrow upright, and closed moves it up 580 units with the arrow turned 180 degrees.
        isOpen = !isOpen;
        if (isOpen)
        {
            TweenPosition.Begin(rightMenuList, 0.25f, Vector3.zero);
            TweenRotation.Begin(triangle, 0.25f, Quaternion.Euler(0, 0, 0));
        }
        else
        {
            TweenPosition.Begin(rightMenuList, 0.25f, new Vector3(0, 580, 0));
            TweenRotation.Begin(triangle, 0.25f, Quaternion.Euler(0, 0, 180));
        }
    }

    #endregion
    /// <summary>
    /// Recomputes every badge and the visibility of the optional buttons, then re-lays out the top
    /// and left columns, because hidden buttons must not leave gaps.
    /// </summary>
    public void CheckRedIcon()
    {
        // Only hides the mail badge; nothing in this method turns it back on.
        if (!PlayerConfig.UserBasic.NewMsg)
        {
            NGUITools.SetActive(mailRed, false);
        }

        NGUITools.SetActive(SevenqiandaoRed, PlayerConfig.SevenMonthQiandao);
        NGUITools.SetActive(MonthqiandaoRed, PlayerConfig.EvertMonthqiandao);
        NGUITools.SetActive(jiangliRed, PlayerConfig.UserBasic.NewBonus);
        NGUITools.SetActive(btnXSLB.gameObject, PlayerConfig.UserBasic.NewbieGift);

        // The first-charge button exists only while the server supplies FirstBlood data.
        if (PlayerConfig.UserBasic.FirstBlood == null)
        {
            NGUITools.SetActive(btnShouChong.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(btnShouChong.gameObject, true);
        }

        // Online holds the minutes of play required for the next online reward; zero or less hides
        // the whole reward button. Example: Online "10" needs 600 seconds since UIClass.TimeCount
        // before the badge lights and the countdown label hides.
        if (int.Parse(PlayerConfig.UserBasic.Online) > 0)
        {
            int currentTimeInterval = 0;
            currentTimeInterval = SystemTools.GetSystemTimestamp() - UIClass.TimeCount;
            if (currentTimeInterval >= int.Parse(PlayerConfig.UserBasic.Online) * 60)
            {
                isCanGetOnlineBouns = true;
                NGUITools.SetActive(onlineRed, isCanGetOnlineBouns);
                NGUITools.SetActive(lblonlineDJS.gameObject, false);
            }
            else
            {
                isCanGetOnlineBouns = false;
                NGUITools.SetActive(onlineRed, isCanGetOnlineBouns);
                NGUITools.SetActive(lblonlineDJS.gameObject, true);
            }
        }
        else
        {
            NGUITools.SetActive(btnOnlineBouns.gameObject, false);
        }
        CheckRightTopRed();
        CheckLeftButton();
        CheckTopButtom();
    }



    //检查上方按钮位置
    private void CheckTopButtom()
    {
        ArrayList currentTopShowButton = new ArrayList();
        // The monthly sign-in button shows only while MonthDays is below 30. The remaining buttons
        // always follow in order, so without it they shift one slot left; with it, four buttons
        // fill all of TopButtonsPos.
        if (PlayerConfig.MonthDays < 30)
        {
            btnQianDao.gameObject.SetActive(true);
            currentTopShowButton.Add(btnQianDao.gameObject);
        }
        else
        {
            btnQianDao.gameObject.SetActive(false);
        }
        currentTopShowButton.Add(btnSevenSign.gameObject);
        currentTopShowButton.Add(btnTopShow.gameObject);
        currentTopShowButton.Add(btnOnlineBouns.gameObject);
        for (int i = 0; i < currentTopShowButton.Count; i++)
        {
            GameObject go = (GameObject)currentTopShowButton[i];
            go.transform.localPosition = TopButtonsPos[i];
        }
    }

    //检查右上红点
    private void CheckRightTopRed()
    {
        if (!PlayerConfig.UserBasic.NewBonus && !PlayerConfig.UserBasic.NewMsg)
        {
            NGUITools.SetActive(RightTopRed, false);
        }
        else
        {
            NGUITools.SetActive(RightTopRed, false);
        }
    }

    //检查左侧按钮位置
    private void CheckLeftButton()
    {
        // Optional buttons join the column only when they apply, so the energy button moves up.
        // Example: no newbie gift but FirstBlood set puts first-charge in slot 0 and energy in
        // slot 1.
        ArrayList currentLeftbuttonList = new ArrayList();
        if (PlayerConfig.UserBasic.NewbieGift)
        {
            currentLeftbuttonList.Add(btnXSLB.gameObject);
        }

        if (PlayerConfig.UserBasic.FirstBlood != null)
        {
            currentLeftbuttonList.Add(btnShouChong.gameObject);
        }

        currentLeftbuttonList.Add(btnGetTili.gameObject);
        for (int i = 0; i < currentLeftbuttonList.Count; i++)
        {
            GameObject go = (GameObject)currentLeftbuttonList[i];
            go.transform.localPosition = leftButtonsPos[i];
        }
    }

    /// <summary>
    /// Runs every second. The energy badge is lit only between 12:00 and 13:59 or between 18:00 and
    /// 19:59 local time, and only while that window's claim flag is still set.
    /// </summary>
    private void RefreshTime()
    {
        if (System.DateTime.Now.Hour >= 12 && System.DateTime.Now.Hour < 14 && UIClass.ActivityEnergy12)
        {
            NGUITools.SetActive(EnergyRed, true);
        }
        else
            if (System.DateTime.Now.Hour >= 18 && System.DateTime.Now.Hour < 20 && UIClass.ActivityEnergy18)
            {
                NGUITools.SetActive(EnergyRed, true);
            }
            else
            {
                NGUITools.SetActive(EnergyRed, false);
            }

        string NextTime = MusicController.Instance.DaoJiTime(NeedTime_Next);
        string AllNeedTime = MusicController.Instance.DaoJiTime(NeedTime_All);

        // "0" from DaoJiTime means the full-energy moment has passed, so both labels show the same
        // refreshed text.
        if (AllNeedTime == "0")
        {
            ShowTiLiSence.transform.FindChild("lblAll").GetComponent<UILabel>().text = ChineseConfig.StaminaRefresh[UIClass.LanguangType][2];
            ShowTiLiSence.transform.FindChild("lblNext").GetComponent<UILabel>().text = ChineseConfig.StaminaRefresh[UIClass.LanguangType][2];
        }
        else
        {
            ShowTiLiSence.transform.FindChild("lblAll").GetComponent<UILabel>().text = AllNeedTime;
            // When the next point is due, one point is granted locally through AddVal and the
            // timer restarts at 359 seconds; the fixed label "00:05:59" matches that restart.
            if (NextTime == "0")
            {
                NeedTime_Next = System.DateTime.Now.AddSeconds(359);
                UIClass.AddVal += 1;
                BindPlayerInfo();
                ShowTiLiSence.transform.FindChild("lblNext").GetComponent<UILabel>().text = "00:05:59";
            }
            else
            {
                ShowTiLiSence.transform.FindChild("lblNext").GetComponent<UILabel>().text = NextTime;
            }
        }



        // Remaining seconds until the online reward. Example: Online "5" and 125 seconds elapsed
        // give 300-125 = 175, shown as "02:55" after zero padding of minutes and seconds.
        int surplus = int.Parse(PlayerConfig.UserBasic.Online) * 60 - (SystemTools.GetSystemTimestamp() - UIClass.TimeCount);
        string Timefen = (surplus / 60).ToString();
        string strfen = Timefen.Length == 1 ? "0" + Timefen : Timefen;
        string Timemiao = (surplus % 60).ToString();
        string strmiao = Timemiao.Length == 1 ? "0" + Timemiao : Timemiao;

        if (int.Parse(PlayerConfig.UserBasic.Online) > 0)
        {
            // Once the wait hits zero, CheckRedIcon runs a single time because it sets
            // isCanGetOnlineBouns, which stops later ticks from repeating it.
            if (surplus <= 0)
            {
                if (!isCanGetOnlineBouns)
                {
                    CheckRedIcon();
                    NGUITools.SetActive(lblonlineDJS.gameObject, false);
                }
            }
            else
            {
                NGUITools.SetActive(lblonlineDJS.gameObject, true);
                lblonlineDJS.text = strfen + ":" + strmiao;
            }

        }
    }


    /// <summary>
    /// Disabled during the tutorial; the collider blocks repeat taps until GetTili re-enables it on
    /// both outcomes.
    /// </summary>
    private void GetEnergy()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }

        btnGetTili.gameObject.collider.enabled = false;
        StartCoroutine("GetTili");
    }

    private void ShowQianDaoPanel()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }

        // Built under createParent, unlike most panels, so it moves with createParent's offset.
        currentPanel = UIClass.GenerateCurrentObj("EveryMonthPanel", createParent.transform);

        hidePet();
    }


    /// <summary>
    /// The library panel is opened during the tutorial too, unlike most panels guarded above.
    /// </summary>
    private void showGenaku()
    {
        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("ZenlalioLibraryPanel") as GameObject);
        hidePet();
        TweenPosition.Begin(PlayerInfoPanel, 0.25f, new Vector3(210, -320, 0));
        ShowReturn();
    }



    private void showAward()
    {
        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("AwardPrefab") as GameObject);
        hidePet();
        ShowReturn();
    }

    public void showblackstore()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }

        // Parented to createParent like the map and stage panels.
        currentPanel = NGUITools.AddChild(createParent, NetworkResources.GetInstance().UIBundle.Load("BlackShop") as GameObject);
        hidePet();
        ShowReturn();
    }

    private IEnumerator showfube()
    {
        if (currentPanel)
        {
            Destroy(currentPanel);
        }

        showfuben();
        yield break;
    }

    /// <summary>
    /// Returns without opening while the map is still locked by the tutorial.
    /// </summary>
    public void showfuben()
    {
        if (!canopen) return;
        currentPanel = NGUITools.AddChild(createParent, NetworkResources.GetInstance().UIBundle.Load("WorldMapPanelTest") as GameObject);
        hidePet();
        ShowReturn();
    }

    /// <summary>
    /// Opens the world map and jumps straight to the stage tied to the given object through
    /// MapContoller.ShowStage.
    /// </summary>
    public void showlinkfuben(GameObject go)
    {
        if (currentPanel)
        {
            Destroy(currentPanel);
        }

        currentPanel = NGUITools.AddChild(createParent, NetworkResources.GetInstance().UIBundle.Load("WorldMapPanelTest") as GameObject);
        hidePet();
        ShowReturn();
        currentPanel.GetComponent<MapContoller>().ShowStage(go);
    }


    private IEnumerator showActFubens()
    {
        if (currentPanel)
        {
            Destroy(currentPanel);
        }

        showActFuben();
        yield break;
    }

    /// <summary>
    /// Blocked until the tutorial's OpenAct step sets actcanopen; any open panel is closed first.
    /// </summary>
    public void showActFuben()
    {
        if (!actcanopen)
            return;
        if (currentPanel)
        {
            Destroy(currentPanel);
        }
        currentPanel = NGUITools.AddChild(createParent, NetworkResources.GetInstance().UIBundle.Load("UIGuanQiaPanelAct") as GameObject);
        hidePet();
        ShowReturn();
    }


    #region 打开商店函数
    /// <summary>
    /// Shared fallback for every purchase path. It is a no-op during the tutorial; otherwise it
    /// clears both alert references and any panel, rewires return to the normal handler and opens
    /// the shop.
    /// </summary>
    public void openshop(GameObject go = null)
    {
        if (NewbieController.Instance != null)
        {
            return;
        }

        Destroy(UIClass.AlertObj);
        Destroy(currentalert);

        if (currentPanel)
        {
            Destroy(currentPanel);
        }
        btnReturn.onClick = ClickContoller;
        showShop();
    }
    #endregion

    //删除警告窗口
    public void DeleteCurrentAlert(GameObject go)
    {
        Destroy(currentalert);
        Destroy(UIClass.AlertObj);
    }
    #region 喇叭控制
    /// <summary>
    /// Adds a line to the ticker queue; only the first call while the ticker is idle starts it.
    /// </summary>
    public void Broadcast(string ns)
    {
        msg.Add(ns);
        if (!isSending)
        {
            BroadController(true);
        }
    }


    /// <summary>
    /// Flips isSending rather than assigning it, so a call with true marks the ticker busy; the
    /// first label appears after broadRotationTime seconds, and tapping the notice bar opens the
    /// web notice.
    /// </summary>
    private void BroadController(bool state)
    {
        isSending = !isSending;

        if (state)
        {
            Invoke("CreateMsg", broadRotationTime);
            //添加点击开放WEBVIEW
            UIEventListener.Get(noticeParent).onClick = openWebView;
        }
    }


    public void CreateMsg()
    {
        // Wraps index to the start when it passes the end of the queue, so messages repeat in
        // order.
        if (index > msg.Count - 1)
        {
            index = 0;
        }

        float currentMsgTime = 55.0f;

        tempMsg = NGUITools.AddChild(noticeParent, NetworkResources.GetInstance().UIBundle.Load("Label") as GameObject);
        UILabel tempLabel = tempMsg.GetComponent<UILabel>();
        tempLabel.depth = 12;
        tempLabel.text = msg[index];
        tempLabel.pivot = UIWidget.Pivot.Right;
        // With the pivot on the right edge, placing the label at its own width plus half the
        // screen starts it fully off-screen to the right before it slides left.
        tempMsg.transform.localPosition = new Vector3((tempLabel.width + (Screen.width / 2)), -2, 0);
        TweenPosition.Begin(tempMsg, labelMoveTime, Vector3.left * 10000);
        currentMsgTime += (msg[index].Length * 1.5f);

        index++;
    }
    /// <summary>
    /// Acts as a toggle: an existing web view object is destroyed; otherwise a size is computed and
    /// the notice page opens. Screen.height is an int, so for height 640 the width is (570*847)/569
    /// = 848 after integer division.
    /// </summary>
    private void openWebView(GameObject go)
    {
        MusicCtrl.PlayEffect("button");
        if (UniWebViewObject != null)
        {
            NGUITools.Destroy(UniWebViewObject);
        }
        else
        {
            notice_height = Screen.height - 70;
            notice_width = ((Screen.height - 70) * 847) / 569;

            UIClass.ShowWebViewActivity(BasicConfig.GameDomain + "/init/Notice.php");
        }
    }

    #endregion

    #region 新手引导
    /// <summary>
    /// Each guide step first disables every button in allYXSDButtons, then shows a hand over one
    /// target whose tap calls the given method. Only OpenMap re-enables the buttons, and CloseAward
    /// leaves them all disabled.
    /// </summary>
    public void MainNewGuide(SystemStruct.NewbieState state)
    {
        MusicCtrl.PlayEffect("button");
        foreach (GameObject go in allYXSDButtons)
        {
            go.GetComponent<BoxCollider>().enabled = false;
        }

        switch (state)
        {
            case SystemStruct.NewbieState.OpenAct:
				Debug.LogError("OpenACT");
				actcanopen = true;
                AlertController.NewbieHand(actfubenobj.transform.position - new Vector3(0, 0.05f, 0), false, false, null, showActFuben);
                break;
            case SystemStruct.NewbieState.OpenMap:
                canopen = true;
                AlertController.NewbieHand(fubenobj.transform.position, false, false, null, showfuben);
                #region
                foreach (GameObject go in allYXSDButtons)
                {
                    go.GetComponent<BoxCollider>().enabled = true;
                }
                #endregion
                break;
            case SystemStruct.NewbieState.OpenAward:
                AlertController.NewbieHand(btnAward.gameObject.transform.position, false, false, gameObject, showAward);
                break;
            case SystemStruct.NewbieState.CloseAward:
                break;
            case SystemStruct.NewbieState.OpenGenaku:
                AlertController.NewbieHand(btnGenaku.gameObject.transform.position, false, false, gameObject, showGenaku);
                break;
            case SystemStruct.NewbieState.OpenLottery:
                AlertController.NewbieHand(btnNiudan.gameObject.transform.position, false, false, gameObject, showniudan);
                break;
            case SystemStruct.NewbieState.ForcedExitGenaku:
                AlertController.NewbieHand(btnReturn.gameObject.transform.position, false, false, gameObject, MainReturn);
                break;
            case SystemStruct.NewbieState.ForcedExitAward:
                AlertController.NewbieHand(btnReturn.gameObject.transform.position, false, false, gameObject, MainReturn);
                break;
        }
    }
    #endregion

    private void NewPlayerCallback()
    {
        if (NewbieController.Instance != null)
        {
            NewbieController.Instance.Callback();
        }
    }

    #region 新手礼包领取
    IEnumerator getServerNewbieGift()
    {
        // aid=6 is the activity code sent for the newbie gift claim to the bonus endpoint.
        string postString = "userid=" + PlayerConfig.UserID + "&aid=6&condition=0";
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientActivityApi + "/bonus", postString, false);
        string requestString = string.Empty;
        // Waits for the HTTP reply; the lambda stores the response body in requestString.
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => requestString = value, httpString[1]));
        Debua.TORVEFEN(requestString);
        // The coroutine's own name is passed along with the reply, so it must match the method
        // name; a null result ends the claim without changes.
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "getServerNewbieGift");
        if (json == null)
            yield break;
        LoadData.LoadBasic(json.GetArray("basic"));
        // A missing or null pet or item array empties the cached list instead of keeping stale
        // data.
        if (json.ContainsKey("pet") && json.GetArray("pet") != null)
        {
            LoadData.ReLoadPetList(json.GetArray("pet"));
        }
        else
        {
            UIClass.petList.Clear();
        }

        if (json.ContainsKey("item") && json.GetArray("item") != null)
        {
            LoadData.ReLoadItemList(json.GetArray("item"));
        }
        else
        {
            UIClass.itemList.Clear();
        }

        List<string[]> getBouns = new List<string[]>();
        // Each bonus entry is a two-element array of item ID and count, stored as strings for the
        // gift popup.
        if (json.ContainsKey("get_bonus") && json.GetArray("get_bonus") != null)
        {
            foreach (JSONValue val in json.GetArray("get_bonus"))
            {
                JSONArray itemArray = JSONArray.Parse(val.ToString());
                string[] itembouns = new string[2];
                Debug.Log("itemid =" + itemArray[0].Str);
                Debug.Log("Count=" + itemArray[1].Str);
                itembouns[0] = itemArray[0].Str;
                itembouns[1] = itemArray[1].Str;
                getBouns.Add(itembouns);
            }
        }
        GameObject UIParent = GameObject.FindWithTag("UIParent");
        GameObject OnlineGiftPlane = NGUITools.AddChild(UIParent, NetworkResources.GetInstance().UIBundle.Load("GiftPlane") as GameObject);
        hidePet();
        OnlineGiftPlane.transform.localPosition = new Vector3(0, 0, -1500);
        OnlineGiftPlane.GetComponent<GiftAlert>().Bind(getBouns);

        // Clearing the flag before CheckRedIcon hides the gift button and lets the left column
        // close the gap.
        PlayerConfig.UserBasic.NewbieGift = false;
        CheckRedIcon();
    }
    #endregion

    private IEnumerator GetTili()
    {
        // aid=21 claims the timed energy; the current Online value is sent as the condition.
        string postString = "userid=" + PlayerConfig.UserID + "&aid=21&condition=" + PlayerConfig.UserBasic.Online;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientActivityApi + "/bonus", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => requestString = value, httpString[1]));
        Debua.TORVEFEN(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "GetTili");
        if (json == null)
        {
            btnGetTili.gameObject.collider.enabled = true;
            yield break;
        }
        LoadData.LoadBasic(json.GetArray("basic"));
        // The server reports which window was claimed, 12 or 18; clearing that flag turns off the
        // RefreshTime badge for that window.
        if (json.ContainsKey("energy_get"))
        {
            int energy_get = int.Parse(json["energy_get"].Str);
            Debug.LogError(energy_get);
            switch (energy_get)
            {
                case 12:
                    UIClass.ActivityEnergy12 = false;
                    break;
                case 18:
                    UIClass.ActivityEnergy18 = false;
                    break;
            }
        }
        if (json.ContainsKey("get_items") && json.GetArray("get_items") != null)
        {
            JSONArray jsonarr = json.GetArray("get_items");
            PlayerStruct.Item currentItems = new PlayerStruct.Item();
            // Each entry overwrites the same Item, so the panel binds the ID and amount from the
            // final pair in the list.
            foreach (JSONValue val in jsonarr)
            {
                JSONArray itemArray = JSONArray.Parse(val.ToString());
                currentItems.ItemID = itemArray[0].Str;
                currentItems.Amount = itemArray[1].Str;
            }
            GameObject UIGetTiliPanle = UIClass.GenerateCurrentObj("TiLIGetPanel", gameObject.transform);
            UIGetTiliPanle.transform.localPosition = new Vector3(0, 0, -1500);
            UIGetTiliPanle.GetComponent<GetTiLIPal>().item.GetComponent<TipItem>().BindIcon(currentItems.ItemID, int.Parse(currentItems.Amount));
        }
        btnGetTili.gameObject.collider.enabled = true;
    }


    #region 购买背包服务器
    private IEnumerator BuyBagServer()
    {
        string postString = "userid=" + PlayerConfig.UserID;
        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientBagApi + "/buy", postString, false);
        string requsetText = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], (value) => requsetText = value, HttpParame[1]));
        JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "BuyBagServer");

        UIClass.Nornetro("Enlarge >>>>>> " + requsetText);

        if (getBackJson == null)
            yield break;

        // An error value of 0 means the bag was expanded: basic data reloads and a success message
        // shows; otherwise the server's message is shown as is.
        if (getBackJson["error"].Number == 0)
        {
            LoadData.LoadBasic(getBackJson["basic"].Array);
            AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][8]);
        }
        else
        {
            AlertController.ErrorBtn(getBackJson["msg"].Str);
        }

        yield break;
    }
    #endregion

    #region 获取公告

    /// <summary>
    /// Fetches the news list, replaces the cached SystemConfig.NewsList, and feeds every item to
    /// the ticker. An empty or failed reply leaves the cache untouched.
    /// </summary>
    public IEnumerator startDownSysNews()
    {
        string request = string.Empty;
        string postString = "act=list";
        string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/news", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => requestString = value, httpString[1]));
        Debua.TORVEFEN(requestString);
        request = HttpClass.WebReturnDelegateString(requestString, this, "startDownSysNews");
        if (string.IsNullOrEmpty(request))
            yield break;
        JSONArray json = JSONArray.Parse(request);
        SystemConfig.NewsList.Clear();
        foreach (JSONValue val in json)
        {
            // Each news row is a positional array of six strings in this order: id, type, title,
            // content, remarks, roll flag.
            JSONArray jsonarr = JSONArray.Parse(val.ToString());
            SystemStruct.News tempNews = new SystemStruct.News();
            tempNews.news_id = jsonarr[0].Str;
            tempNews.news_type = jsonarr[1].Str;
            tempNews.title = jsonarr[2].Str;
            tempNews.content = jsonarr[3].Str;
            tempNews.remarks = jsonarr[4].Str;
            tempNews.roll_show = jsonarr[5].Str;
            SystemConfig.NewsList.Add(tempNews);
        }

        foreach (SystemStruct.News tempNews in SystemConfig.NewsList)
        {
            Broadcast(tempNews.content);
        }
        yield break;
    }

    #endregion

    #region 在线事件服务器

    IEnumerator GetOnlineItems()
    {
        // aid=13 claims the online-time reward; the reply's online_time_bonus becomes the next
        // threshold in minutes.
        string postString = "userid=" + PlayerConfig.UserID + "&aid=13&condition=" + PlayerConfig.UserBasic.Online;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientActivityApi + "/bonus", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => requestString = value, httpString[1]));
        Debua.TORVEFEN(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "GetOnlineItems");
        if (json == null)
            yield break;
        LoadData.LoadBasic(json.GetArray("basic"));

        PlayerConfig.UserBasic.Online = json["online_time_bonus"].Str;

        // Resetting TimeCount to now restarts the online countdown from zero for the new
        // threshold, and the per-user key stamped with today's date and "OTA" is removed.
        UIClass.TimeCount = SystemTools.GetSystemTimestamp();
        PlayerPrefs.DeleteKey(PlayerConfig.UserID + System.DateTime.Now.ToString("yyyyMMdd") + "OTA");
        if (json.ContainsKey("pet") && json.GetArray("pet") != null)
        {
            LoadData.ReLoadPetList(json.GetArray("pet"));
        }
        else
        {
            UIClass.petList.Clear();
        }

        if (json.ContainsKey("item") && json.GetArray("item") != null)
        {
            LoadData.ReLoadItemList(json.GetArray("item"));
        }
        else
        {
            UIClass.itemList.Clear();
        }

        List<string[]> getBouns = new List<string[]>();
        if (json.ContainsKey("get_bonus") && json.GetArray("get_bonus") != null)
        {
            foreach (JSONValue val in json.GetArray("get_bonus"))
            {
                JSONArray itemArray = JSONArray.Parse(val.ToString());
                string[] itembouns = new string[2];
                Debug.Log("itemid =" + itemArray[0].Str);
                Debug.Log("Count=" + itemArray[1].Str);
                itembouns[0] = itemArray[0].Str;
                itembouns[1] = itemArray[1].Str;
                getBouns.Add(itembouns);
            }
        }
        GameObject UIParent = GameObject.FindWithTag("UIParent");
        GameObject OnlineGiftPlane = NGUITools.AddChild(UIParent, NetworkResources.GetInstance().UIBundle.Load("GiftPlane", typeof(GameObject)) as GameObject);
        OnlineGiftPlane.transform.localPosition = new Vector3(0, 0, -1500);
        OnlineGiftPlane.GetComponent<GiftAlert>().Bind(getBouns);
        // Restarts the one-second tick only while another online reward remains.
        if (int.Parse(PlayerConfig.UserBasic.Online) > 0)
        {
            InvokeRepeating("RefreshTime", 0, 1f);
        }
        CheckRedIcon();
        Debug.Log("PlayerConfig.UserBasic.Online=" + PlayerConfig.UserBasic.Online);
        // Tells the open online-award panel to redraw with the new threshold.
        OnlineAwardControlls.Instance.ReFresh();
    }


    #endregion
}
