/*
 * Lets the player view and edit four pet teams in an NGUI panel. It builds the member tiles for
 * the selected team, swaps positions by long-press dragging, adds, replaces or removes members
 * within the leadership cap, and posts the edited teams to the server as JSON. PetTeamAutoIds is
 * the shared working copy: it is filled from PlayerConfig.UserPetTeamList the first time each team
 * is shown, the edits write to it, and ShowTeamMessage redraws from it. FirstShow has to run
 * before the other handlers, because it resets that copy, records the team keys and draws the
 * first team. Saving goes through TeamUpDates and the TeamUpDate coroutine; when isShowZhanwei is
 * set, a successful save opens the position-adjustment panel, and UpdateZhanwWei copies the
 * dragged seat orders back into the working copy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PveTeamChangeControlls : MonoBehaviour
{
    /// <summary>
    /// Clicking it runs showZhanwei, which saves the teams first and opens the adjustment panel
    /// only after the server accepts the save.
    /// </summary>
    public UIEventListener Btn_ZhanWei;

    /// <summary>
    /// Indexed 0 to 3 for teams 1 to 4 by FirstShow and ChangeTeam, so it needs at least four
    /// entries; ChangeTeam identifies the team by each button object's name, Team1 to Team4.
    /// </summary>
    public UIEventListener[] Btn_ChangeTeam;

    /// <summary>
    /// Shows the summed FightValue of the displayed team.
    /// </summary>
    public UILabel TeamFight;
    /// <summary>
    /// Shows the summed LeaderValue as "used/max", where max is the MaxLeadership of the player's
    /// current level.
    /// </summary>
    public UILabel PlayerLadder;
    /// <summary>
    /// Parent of the four slot tiles; ShowTeamMessage destroys and rebuilds its children on every
    /// redraw.
    /// </summary>
    public GameObject PetTeamList;
    /// <summary>
    /// Replacement panel that slides in to local x 20 in ChangeTeamMember and out to x -700 in
    /// BackToTeamPanel.
    /// </summary>
    public GameObject UIPetMakeUpTeam;
    /// <summary>
    /// Shown together with the replacement panel; clicking it closes that panel, and it is hidden
    /// 0.5 s after the slide-out starts.
    /// </summary>
    public GameObject UIpetmakeZZ;
    /// <summary>
    /// Parent of the candidate pets; its own parent carries the UIScrollView and the UIPanel whose
    /// clip region ShowRestTeamMember resizes.
    /// </summary>
    public GameObject RepacePetLIst;

    /// <summary>
    /// Filled from SystemConfig.StateTable using the leader's SkillID, or with a fallback label and
    /// empty text when SkillID is "0".
    /// </summary>
    public UILabel LeaderSkillName;
    public UILabel LeaderSkillSec;
    /// <summary>
    /// Bound to ShowSkillDesc only while the leader has a skill, and set to null otherwise so the
    /// button does nothing.
    /// </summary>
    public UIEventListener Btn_showSkill;
    public UIEventListener Btn_ShowLeader;

    /// <summary>
    /// Pop-up toggled by ShowSkillDesc; its own click also calls ShowSkillDesc, so clicking the
    /// open pop-up closes it.
    /// </summary>
    public UIEventListener LeaderSkillShow;
    public UIEventListener LeaderShow;

    /// <summary>
    /// 保存队伍改变设置
    /// </summary>
    public UIEventListener SaveTeamChange;

    /// <summary>
    /// Working copy of the teams: the key is the team number as a string ("1" to "4") and the value
    /// is a List&lt;UIMemberDetails&gt; in tile order. FirstShow clears it, so edits that were
    /// never saved are dropped when the panel opens again.
    /// </summary>
    [HideInInspector]
    public Hashtable PetTeamAutoIds = new Hashtable();

    [HideInInspector]
    public bool IsChangeTeam = false;


    public static UIPetTeamControlls Instance = null;

    /// <summary>
    /// 队伍小的标识，用来区分不同队伍的标号
    /// </summary>
    private int xiabiao = 0;

    /// <summary>
    /// Entries of the adjustment list built by ShowPetsInNowTeam, in the same order as the team
    /// list; CheckPetsPostion copies seat orders into them by index, and UpdateZhanwWei matches
    /// them back to the team by AutoPetID.
    /// </summary>
    private List<UIMemberDetails> Pet_AdJust = new List<UIMemberDetails>();

    /// <summary>
    /// Tile last clicked in ChangeTeamMember; adding, replacing and removing all act on this tile.
    /// </summary>
    private GameObject IsChoosePet = null;

    /// <summary>
    /// True when the clicked tile is an empty slot, so the next candidate pick adds a member
    /// instead of replacing one.
    /// </summary>
    private bool IsNullOrNot = false;

    /// <summary>
    /// Running totals behind PlayerLadder and TeamFight; ShowTeamMessage recomputes them, and the
    /// add, replace and remove paths adjust them step by step.
    /// </summary>
    private int leaderValue = 0;

    private int fightValue = 0;

    /// <summary>
    /// TeamOrder values already taken in the displayed team; TeamOrderNum draws only values missing
    /// from this list and then adds its draw.
    /// </summary>
    private List<int> currentTeamOrderList = new List<int>();

    /// <summary>
    /// Keys of PlayerConfig.UserPetTeamList in their enumeration order, appended by FirstShow;
    /// entry PetsTeamNum - 1 selects a team's source list.
    /// </summary>
    private List<string> PetTeamKeys = new List<string>();

    /// <summary>
    /// Copy of the chosen member shown above the candidates; it is destroyed and built again on
    /// each ShowRestTeamMember call.
    /// </summary>
    private GameObject ShowNowPet = null;

    private bool IsSkillShow = false;

    private bool IsLeaderShow = false;

    /// <summary>
    /// 1-based number of the displayed team, used as the cache key string and, minus one, as the
    /// index into Btn_ChangeTeam and PetTeamKeys.
    /// </summary>
    private int PetsTeamNum = 1;

    /// <summary>
    /// Purchase confirmation dialog opened by BuyLockPos; BeforeBuyPosCheck destroys it.
    /// </summary>
    private GameObject alert;

    /// <summary>
    /// A button named "adjust_btn" applies the dragged positions before closing; "cancle_btn"
    /// closes without applying them.
    /// </summary>
    public UIEventListener[] Btn_CloseAdjust;

    public GameObject UIAdjustPanel;

    public UILabel ZhuDongSkillLbl;
    public UILabel LeaderShowLbl;

    /// <summary>
    /// Seat anchors in the adjustment panel: seat i stands for order i + 1, so a member with
    /// CurrentOrder k is placed under AdjustSeats[k - 1].
    /// </summary>
    public GameObject[] AdjustSeats;

    /// <summary>
    /// Lock overlays on the buyable seats; each object's name parses to an index into
    /// SystemConfig.UnlockPosPriceList, and CheckLockPos destroys the first Unlock_times of them.
    /// </summary>
    public GameObject[] posLockIcon;

    /// <summary>
    /// Model being dragged in the adjustment panel; it is set by the first qualifying drag event.
    /// </summary>
    private UIMemberAdjust currentAdjustMember;

    /// <summary>
    /// One UIMemberAdjust per model, built in the same team order as Pet_AdJust.
    /// </summary>
    private List<UIMemberAdjust> currentAdjustList = new List<UIMemberAdjust>();

    /// <summary>
    /// Seat the dragged model was lifted from; a rejected drop returns the model here, and a
    /// displaced occupant is moved here.
    /// </summary>
    private Transform initialDragTrans;

    /// <summary>
    /// Price text of the lock icon last clicked, compared with the player's diamonds on
    /// confirmation.
    /// </summary>
    private string needMoney;

    /// <summary>
    /// True from the first drag event of an adjustment drag until the release.
    /// </summary>
    private bool MoveState = false;

    /// <summary>
    /// Blocks repeated showZhanwei clicks until CanCleAdJustPanel closes the adjustment panel.
    /// </summary>
    private bool CanClick = true;

    /// <summary>
    /// Tells TeamUpDate to open the adjustment panel once the save succeeds.
    /// </summary>
    private bool isShowZhanwei = false;

    /// <summary>
    /// 阵容调整面板的PET列表
    /// </summary>
    public GameObject AdjustPetsList;

    private GameObject NewBindThings;

    private GameObject newBUgThings;

    private GameObject Leader;

    /// <summary>
    /// True between presses, so PressMembers records the start position and starts the timer only
    /// once per press.
    /// </summary>
    private bool IsFirstPress = true;

    /// <summary>
    /// World position at the start of the press; the tile returns here when a drop is rejected.
    /// </summary>
    private Vector3 EverPostion = Vector3.zero;

    /// <summary>
    /// Slot index 0 to 3 under the drop point, or 100 when the point is outside every slot.
    /// </summary>
    private int NowPosIndex = 0;

    /// <summary>
    /// Number of 0.1 s ticks counted by PressTimeadd.
    /// </summary>
    private int PressTimes = 0;

    private GameObject PressGame;

    /// <summary>
    /// Becomes true after 13 timer ticks; only then can a release swap two tiles.
    /// </summary>
    private bool CanMove = false;




    /// <summary>
    /// Binds the button handlers once. The tile handlers are bound per tile in ShowTeamMessage
    /// instead, because the tiles are rebuilt on every redraw.
    /// </summary>
    void Start()
    {

        // Label texts come from per-language tables indexed by UIClass.LanguangType.
        ZhuDongSkillLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][1];
        LeaderShowLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][2];

        //监听关闭事件
        UIpetmakeZZ.GetComponent<UIEventListener>().onClick = ZZOnClick;
        CanClick = true;

        LeaderSkillShow.onClick = ShowSkillDesc;
        Btn_ShowLeader.onClick = ShowLeaderDesc;

        LeaderShow.onClick = ShowLeaderDesc;

        Btn_ZhanWei.onClick = showZhanwei;

        foreach(UIEventListener eventlistener in Btn_ChangeTeam)
        {
            eventlistener.onClick = ChangeTeam;
        }
        // Every lock icon must carry its own UIEventListener, or GetComponent returns null here.
        foreach(GameObject go in posLockIcon)
        {
            go.GetComponent<UIEventListener>().onClick = BuyLockPos;
        }
        foreach(UIEventListener ui in Btn_CloseAdjust)
        {
            ui.onClick = CanCleAdJustPanel;
        }
        // Saving sends every team held in PetTeamAutoIds, not only the one on screen.
        SaveTeamChange.onClick = TeamUpDates;

    }



    public void FirstShow(int nums)
    {
        // Entry point when the panel opens, with nums being the 1-based team to show. Clearing the
        // cache makes each team reload from PlayerConfig, and the host's close button is pointed
        // at UpDateTeamMemberToWWW so that closing stores the selected team.
        PetTeamAutoIds.Clear();
        SaveTeamChange.gameObject.SetActive(false);
        LeaderSkillShow.gameObject.SetActive(false);
        LeaderShow.gameObject.SetActive(false);
        // When both host controllers exist, only the PVE one is rebound.
        if(PVEContoller.Instance != null)
        {
            PVEContoller.Instance.btnClose.onClick = UpDateTeamMemberToWWW;
        }
        else if (LadderMatchController.Instance != null)
        {
            LadderMatchController.Instance.Btn_close.onClick = UpDateTeamMemberToWWW;
        }
       
        PetsTeamNum = nums;
        // All tab colliders are enabled, and then the selected tab's collider is disabled so the
        // current team cannot be clicked again.
        foreach (UIEventListener eventlistener in Btn_ChangeTeam)
        {
            eventlistener.gameObject.collider.enabled = true;   
        }
        IsFirstPress = true;
        Btn_ChangeTeam[PetsTeamNum - 1].gameObject.collider.enabled = false;
        IsChangeTeam = false;
        isShowZhanwei = false;
        // Every tab gets its _2 sprite first, and the switch then gives the selected tab its _1
        // sprite.
        Btn_ChangeTeam[0].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiA_2";
        Btn_ChangeTeam[1].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiB_2";
        Btn_ChangeTeam[2].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiC_2";
        Btn_ChangeTeam[3].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiD_2";
        switch (PetsTeamNum)
        {
            case 1:
                Btn_ChangeTeam[0].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiA_1";
                break;
            case 2:
                Btn_ChangeTeam[1].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiB_1";
                break;
            case 3:
                Btn_ChangeTeam[2].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiC_1";
                break;
            case 4:
                Btn_ChangeTeam[3].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiD_1";
                break;
        }
        ///////////////////不同队伍切换/////////////
        foreach (string key in PlayerConfig.UserPetTeamList.Keys)
        {
            PetTeamKeys.Add(key);
        }
        ShowTeamMessage();
    }

    private void ZZOnClick(GameObject go)
    {
        BackToTeamPanel(go);
    }

    private void ShowSkillDesc(GameObject go)
    {
        if (!IsSkillShow)
        {
            LeaderSkillShow.gameObject.SetActive(true);
            IsSkillShow = true;
        }
        else
        {
            LeaderSkillShow.gameObject.SetActive(false);
            IsSkillShow = false;
        }
    }

    private void ShowLeaderDesc(GameObject go)
    {
        if (!IsLeaderShow)
        {
            LeaderShow.gameObject.SetActive(true);
            IsLeaderShow = true;
        }
        else
        {
            LeaderShow.gameObject.SetActive(false);
            IsLeaderShow = false;
        }

    }

    /// <summary>
    /// Redraws the selected team. A cached team is built from its stored UIMemberDetails; otherwise
    /// the team is read from UserPetTeamList and the new tile components are cached. Slots left
    /// over are filled with EmptyMember tiles, and the totals and leader skill labels are
    /// recomputed along the way.
    /// </summary>
    private void ShowTeamMessage()
    {
        currentTeamOrderList.Clear();

        int n = 0;
        leaderValue = 0;
        fightValue = 0;

        // Destroy takes effect at the end of the frame, so childCount stays fixed during this loop
        // and every old child is reached.
        for (int j = 0; j < PetTeamList.transform.childCount; j++)
        {
            GameObject gameobj = PetTeamList.transform.GetChild(j).gameObject;
            Destroy(gameobj);
        }
        if (PetTeamAutoIds.ContainsKey(PetsTeamNum.ToString()))
        {
            List<UIMemberDetails> petList = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];
            foreach (UIMemberDetails UIPetInfo in petList)
            {
                GameObject gm = UIClass.GenerateCurrentObj("MemberDetail", PetTeamList.transform);
                // Two-column grid with rows 155 apart: n = 0 gives (-185, 66), n = 1 gives (248,
                // 66), n = 2 gives (-185, -89) and n = 3 gives (248, -89); PressMembers maps drop
                // points back to these same indices.
                gm.transform.localPosition = new Vector3(-185 + 433*(n % 2), 66 - 155*(n/2), 0);
                gm.GetComponent<UIMemberDetails>().SetCurrentReplaceMemberInfo(UIPetInfo);
                // FightValue and LeaderValue are numeric strings; int.Parse throws on any other
                // text.
                fightValue += int.Parse(gm.GetComponent<UIMemberDetails>().CurrentActionMember.FightValue);
                leaderValue += int.Parse(gm.GetComponent<UIMemberDetails>().CurrentActionMember.LeaderValue);
                // With the icon's collider off, the tile's own listener bound below is the one
                // that receives clicks, drags and presses.
                gm.GetComponent<UIMemberDetails>().PetIcon.collider.enabled = false;
                gm.GetComponent<UIEventListener>().onClick = ChangeTeamMember;
                gm.GetComponent<UIEventListener>().onDrag = DragMembers;
                gm.GetComponent<UIEventListener>().onPress = PressMembers;
                // The slot-mark sprite name ends with the team number.
                gm.GetComponent<UIMemberDetails>().XiaBiao.spriteName = "004_di2." + PetsTeamNum.ToString();
                // IsLeader is the string "1" for the leader, and SkillID "0" means the leader has
                // no skill.
                if (gm.GetComponent<UIMemberDetails>().CurrentActionMember.IsLeader == "1")
                {
                    if (gm.GetComponent<UIMemberDetails>().CurrentActionMember.SkillID != "0")
                    {
                        SystemStruct.StateProperty state = (SystemStruct.StateProperty) SystemConfig.StateTable[gm.GetComponent<UIMemberDetails>().CurrentActionMember.SkillID];

                        LeaderSkillName.text = state.state_name;
                        LeaderSkillSec.text = state.state_desc;

                        Btn_showSkill.onClick = ShowSkillDesc;
                    }
                    else
                    {
                        LeaderSkillName.text = ChineseConfig.PetPropertyVar[UIClass.LanguangType][9];

                        LeaderSkillSec.text = string.Empty;
                        
                        Btn_showSkill.onClick = null;

                    }
                }
                // Recording each taken TeamOrder lets TeamOrderNum avoid it when a member is
                // added.
                currentTeamOrderList.Add(int.Parse(gm.GetComponent<UIMemberDetails>().CurrentActionMember.TeamOrder));

                n++;

            }
        }
        else
        {
            // The source list is chosen by position in PetTeamKeys, so team n uses the n-th key in
            // enumeration order.
            List<PlayerStruct.PetTeam> TeamPets = (List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList[PetTeamKeys[PetsTeamNum - 1]];
            List<UIMemberDetails> twoList = new List<UIMemberDetails>();

            foreach (PlayerStruct.PetTeam pet in TeamPets)
            {
                GameObject gm = UIClass.GenerateCurrentObj("MemberDetail", PetTeamList.transform);
                gm.transform.localPosition = new Vector3(-185 + 433 * (n % 2), 66 - 155 * (n / 2), 0);
                gm.GetComponent<UIMemberDetails>().SetCurrentMemberInfo(pet);
                gm.GetComponent<UIMemberDetails>().XiaBiao.spriteName = "004_di2." + PetsTeamNum.ToString();
                fightValue += int.Parse(gm.GetComponent<UIMemberDetails>().CurrentActionMember.FightValue);
                leaderValue += int.Parse(gm.GetComponent<UIMemberDetails>().CurrentActionMember.LeaderValue);
                gm.GetComponent<UIMemberDetails>().PetIcon.collider.enabled = false;
                twoList.Add(gm.GetComponent<UIMemberDetails>());
                gm.GetComponent<UIEventListener>().onClick = ChangeTeamMember;
                gm.GetComponent<UIEventListener>().onDrag = DragMembers;
                gm.GetComponent<UIEventListener>().onPress = PressMembers;
                if (gm.GetComponent<UIMemberDetails>().CurrentActionMember.IsLeader == "1")
                {
                    Leader = gm;
                    if (gm.GetComponent<UIMemberDetails>().CurrentActionMember.SkillID != "0")
                    {
                        SystemStruct.StateProperty state = (SystemStruct.StateProperty)SystemConfig.StateTable[gm.GetComponent<UIMemberDetails>().CurrentActionMember.SkillID];

                        LeaderSkillName.text = state.state_name;
                        LeaderSkillSec.text = state.state_desc;
                        

                        Btn_showSkill.onClick = ShowSkillDesc;
                    }
                    else
                    {

                        LeaderSkillName.text = ChineseConfig.PetPropertyVar[UIClass.LanguangType][9];

                        LeaderSkillSec.text = string.Empty;

                        Btn_showSkill.onClick = null;

                    }
                }
                currentTeamOrderList.Add(int.Parse(gm.GetComponent<UIMemberDetails>().CurrentActionMember.TeamOrder));
                n++;
            }
            // Caching the new tile components means later views of this team take the cached
            // branch, and the edits are made on these objects.
            PetTeamAutoIds.Add(PetsTeamNum.ToString(), twoList);

        }
        // Pads the grid to four slots; clicking an empty tile opens the replacement panel in add
        // mode.
        if (n < 4)
        {
            for (int i = n; i < 4; i++)
            {
                GameObject gm = UIClass.GenerateCurrentObj("EmptyMember", PetTeamList.transform);
                gm.transform.localPosition = new Vector3(-185 + 433 * (i % 2), 65 - 155 * (i / 2), 0);
                gm.GetComponent<CHangeXIaBiao>().XiaBiao.spriteName = "004_di2." + PetsTeamNum.ToString();
                gm.GetComponent<UIEventListener>().onClick = ChangeTeamMember;
            }

        }
        // MaxLeadership is a string from PlayerLevelTable keyed by the player's level.
        string MaxLeaderShip = ((SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level]).MaxLeadership;
        PlayerLadder.text = leaderValue.ToString() + "/" + MaxLeaderShip;
        TeamFight.text = fightValue.ToString();


    }
  

    /// <summary>
    /// Moves the tile to the pointer's world position on every drag event; whether the move is kept
    /// is decided on release in PressMembers.
    /// </summary>
    private void DragMembers(GameObject go, Vector2 ve)
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        go.transform.position = pos;

    }

    /// <summary>
    /// 设置成长按移动
    /// </summary>
    /// <param name="go"></param>
    private void PressMembers(GameObject go,bool Ispress)
    {

        // The press argument is ignored. The first call of a press records the start position,
        // raises the panel depth to 35 and starts a timer that ticks every 0.1 s, and the release
        // is detected through Input.GetMouseButtonUp instead.
        if (IsFirstPress)
        {
            EverPostion = go.transform.position;
            go.GetComponent<UIPanel>().depth = 35;
            IsFirstPress = false;
            PressGame = go;
            PressTimes = 0;
            InvokeRepeating("PressTimeadd", 0, 0.1f);
        }
        if (Input.GetMouseButtonUp(0))
        {
            CancelInvoke("PressTimeadd");
            // After a long press, the drop point is matched against four world-space boxes: x from
            // -1 to -0.2 or from 0 to 1.2, and y from 0.1 to 0.4 or from -0.4 to -0.1, giving
            // indices 0 to 3 in grid order. For example, a drop at (0.5, -0.2) gives 3.
            if (CanMove)
            {
                
                if (go.transform.position.x > (-1) && go.transform.position.x < (-0.20f)
                    && go.transform.position.y < (0.4f) && go.transform.position.y > (0.1f))
                {
                    NowPosIndex = 0;
                }
                else if (go.transform.position.x > (0) && go.transform.position.x < (1.20f)
                    && go.transform.position.y < (0.4f) && go.transform.position.y > (0.1f))
                {
                    NowPosIndex = 1;
                }
                else if (go.transform.position.x > (-1) && go.transform.position.x < (-0.20f)
                    && go.transform.position.y < (-0.1f) && go.transform.position.y > (-0.4f))
                {
                    NowPosIndex = 2;
                }
                else if (go.transform.position.x > 0 && go.transform.position.x < (1.20f)
                    && go.transform.position.y < -0.1f && go.transform.position.y > (-0.4f))
                {
                    NowPosIndex = 3;
                }
                else
                {
                    NowPosIndex = 100;
                }
                
                // The count check rejects drops on padded empty slots. For example, in a
                // three-member team, index 3 is not less than the count of 3, so the tile snaps
                // back.
                List<UIMemberDetails> currentMemberList = (List<UIMemberDetails>) PetTeamAutoIds[PetsTeamNum.ToString()];
                Debug.Log(NowPosIndex);
                if(NowPosIndex != 100 && currentMemberList.Count>NowPosIndex)
                {
                    // Same TeamOrder means the tile was dropped on its own slot, so it just snaps
                    // back.
                    if (currentMemberList[NowPosIndex].CurrentActionMember.TeamOrder != go.GetComponent<UIMemberDetails>().CurrentActionMember.TeamOrder)
                    {
                        // Finds the dragged tile's index by its TeamOrder.
                        int NowPlace = 100;
                        for (int i = 0; i < currentMemberList.Count; i++)
                        {
                            if (currentMemberList[i].CurrentActionMember.TeamOrder == go.GetComponent<UIMemberDetails>().CurrentActionMember.TeamOrder)
                            {
                                NowPlace = i;
                            }
                        }

                        ///////领导地位随时变换/////////
                        if (currentMemberList[NowPlace].CurrentActionMember.IsLeader == "1")
                        {
                            currentMemberList[NowPlace].CurrentActionMember.IsLeader = "0";
                            currentMemberList[NowPosIndex].CurrentActionMember.IsLeader = "1";
                        }
                        else if (currentMemberList[NowPosIndex].CurrentActionMember.IsLeader == "1")
                        {
                            currentMemberList[NowPlace].CurrentActionMember.IsLeader = "1";
                            currentMemberList[NowPosIndex].CurrentActionMember.IsLeader = "0"; 
                        }

                        ////////换站位//////////////////

                        int NewTeamOrder = int.Parse(currentMemberList[NowPlace].CurrentActionMember.TeamOrder);
                        // The two entries swap list positions and also swap TeamOrder values, so
                        // each list index keeps the order value it had before.
                        int LastTeamOrder = int.Parse(currentMemberList[NowPosIndex].CurrentActionMember.TeamOrder);

                        UIMemberDetails details = currentMemberList[NowPlace];

                        currentMemberList[NowPlace] = currentMemberList[NowPosIndex];

                        currentMemberList[NowPosIndex] = details;

                        currentMemberList[NowPlace].CurrentActionMember.TeamOrder = NewTeamOrder.ToString();
                        currentMemberList[NowPosIndex].CurrentActionMember.TeamOrder = LastTeamOrder.ToString();

                        currentMemberList[NowPlace].CurrentOrder = NewTeamOrder;
                        currentMemberList[NowPosIndex].CurrentOrder = LastTeamOrder;
                      

                        PetTeamAutoIds[PetsTeamNum.ToString()] = currentMemberList;

                        Debug.Log("change");


                        // Redraws from the updated cache and shows the save button, because the
                        // change is not on the server yet.
                        ShowTeamMessage();

                        SaveTeamChange.gameObject.SetActive(true);

                    }
                    else
                    {
                        go.transform.position = EverPostion;

                    }
                   
                }
                else
                {
                    go.transform.position = EverPostion;
                }

                // Restores the normal depth and re-arms IsFirstPress and CanMove for the next
                // press.
                go.GetComponent<UIPanel>().depth = 31;
                IsFirstPress = true;
                CanMove = false;
                
            }
            else
            {
                // Short press: the timer is already cancelled, so the next press counts from zero
                // again.
                Debug.Log("no");
                go.transform.position = EverPostion;
                go.GetComponent<UIPanel>().depth = 31;
                IsFirstPress = true;
            }
        }

    }

    /// <summary>
    /// The first call runs at time 0, so the 13th call, which enables moving, happens about 1.2 s
    /// into the press.
    /// </summary>
    private void PressTimeadd()
    {
        PressTimes++;
        if (PressTimes >= 13)
        {
            CancelInvoke("PressTimeadd");
            CanMove = true;
        }
    }


    /// <summary>
    /// 切换队伍
    /// </summary>
    public void ChangeTeam(GameObject go)
    {

        // Tab click: the team is chosen from the button name Team1 to Team4. Any other name resets
        // the sprites and redraws but keeps the current team.
        foreach (UIEventListener eventlistener in Btn_ChangeTeam)
        {
            eventlistener.gameObject.collider.enabled = true;
        }
        go.collider.enabled = false;
        Btn_ChangeTeam[0].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiA_2";
        Btn_ChangeTeam[1].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiB_2";
        Btn_ChangeTeam[2].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiC_2";
        Btn_ChangeTeam[3].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiD_2";
        switch (go.name)
        {
            case "Team1":
                PetsTeamNum = 1;
                Btn_ChangeTeam[0].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiA_1";
                break;
            case "Team2":
                PetsTeamNum = 2;
                Btn_ChangeTeam[1].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiB_1";
                break;
            case "Team3":
                PetsTeamNum = 3;
                Btn_ChangeTeam[2].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiC_1";
                break;
            case "Team4":
                PetsTeamNum = 4;
                Btn_ChangeTeam[3].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiD_1";
                break;

        }
        ShowTeamMessage(); 
    }

    //隐藏阵容和宠物面板
    public void BackToTeamPanel(GameObject go)
    {
        // BackToTeamPanel1 runs after 0.5 s, the length of the slide-out, and hides the
        // UIpetmakeZZ object.
        Invoke("BackToTeamPanel1", 0.5f);
        TweenPosition.Begin(UIPetMakeUpTeam, 0.5f, new Vector3(-700, 0, 0));
        
        // Undoes the rebinding done in ChangeTeamMember, so the host close button again stores the
        // selected team.
        if (PVEContoller.Instance != null)
        {
            PVEContoller.Instance.btnClose.onClick = UpDateTeamMemberToWWW;
        }
        else if(LadderMatchController.Instance!=null)
        {
            LadderMatchController.Instance.Btn_close.onClick = UpDateTeamMemberToWWW;
        }

    }

    /// <summary>
    /// 保存所选队伍，如果练兵场打开，默认队伍不变化，请求数据不变化，换队伍换了默认队伍那么数据就会变化
    /// </summary>
    private void UpDateTeamMemberToWWW(GameObject go)
    {
        ////////如果没有修改队伍，数据不会变化/////////////
        ////////再次打开练兵场还是显示练兵场队伍//////////
        string UpDateTeam = PlayerConfig.UserBasic.user_id + "PVESElectTeamNO";
        // Stores the selected team as a 0-based index in PlayerPrefs, under a key prefixed with
        // the user id, with separate keys for PVE and ladder. Member edits go to the server only
        // through TeamUpDates.
        string ladderTeamID = PlayerConfig.UserBasic.user_id + "LadderTeamID";
        if (PVEContoller.Instance != null)
        {
            PlayerPrefs.SetInt(UpDateTeam, PetsTeamNum - 1);
            // Lets the PVE controller refresh its default-team display right after the new index
            // is stored.
            PVEContoller.Instance.BindDefaultTeamInfo();
        }
        else if (LadderMatchController.Instance != null)
        {
            // In ladder mode, the next click of the close button destroys the ladder controller.
            LadderMatchController.Instance.Btn_close.onClick = Dst;
            PlayerPrefs.SetInt(ladderTeamID, PetsTeamNum - 1);
        }
        
        // Closes the panel by deactivating this object's parent.
        this.gameObject.transform.parent.gameObject.SetActive(false);
    
    }

    private void Dst(GameObject go)
    {
        Destroy(LadderMatchController.Instance.gameObject);
    }

    private void BackToTeamPanel1()
    {
        UIpetmakeZZ.SetActive(false);
    }
    /// <summary>
    /// 打开队伍切换
    /// </summary>
    /// <param name="go"></param>
    public void ChangeTeamMember(GameObject go)
    {
        
        // Tile click: remembers the tile, marks whether it is an empty slot, clears the candidate
        // list, slides the replacement panel in and lists the candidates. While the panel is open,
        // the host close button only closes the panel.
        IsChoosePet = go;
        // An empty slot is recognised by its instance name, so any other EmptyMember naming would
        // send it through replace mode.
        if (go.name == "EmptyMember(Clone)")
        {
            IsNullOrNot = true;
        }
        else
        {
            IsNullOrNot = false;
        }
        //////清空更换宠物///////
        for (int j = 0; j < RepacePetLIst.transform.childCount; j++)
        {
            GameObject gameobj = RepacePetLIst.transform.GetChild(j).gameObject;
            Destroy(gameobj);
        }

        ////////隐藏领袖技能///////
        UIPetMakeUpTeam.transform.FindChild("replaceAncle").gameObject.SetActive(false);
        ////////重新设置宠物位置/
        RepacePetLIst.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();

        UIpetmakeZZ.SetActive(true);
        UIPetMakeUpTeam.SetActive(true);
        TweenPosition.Begin(UIPetMakeUpTeam, 0.5f, new Vector3(20, 0, 0));

        ShowRestTeamMember();

        if (PVEContoller.Instance != null)
        {
            PVEContoller.Instance.btnClose.onClick = BackToTeamPanel;
        }
        else if (LadderMatchController.Instance != null)
        {
            LadderMatchController.Instance.Btn_close.onClick = BackToTeamPanel;
            
        }
    }

    /// <summary>
    /// 是否已经在这个队伍中
    /// </summary>
    /// <param name="PetId"></param>
    /// <returns></returns>
    private bool IsInNowTeam(string PetId)
    {
        // Returns true when no member of the displayed team has this AutoPetID, so true marks a
        // pet that may be offered as a candidate.
        int isInteam = 0;
        List<UIMemberDetails> currentListTeam = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];
        foreach (UIMemberDetails gms in currentListTeam)
        {
            if (gms.CurrentActionMember.AutoPetID == PetId)
            {
                isInteam++;
            }
        }
        if (isInteam == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 显示可以替换的宠物
    /// </summary>
    public void ShowRestTeamMember()
    {
        // Removes the preview of the previously chosen member before a new one is built.
        if (ShowNowPet != null)
        {
            Destroy(ShowNowPet);
        }
        List<PlayerStruct.ZenlalioPet> zenlalioPets = GlobalPetsController.TurnPlayerPetBeZenlalioPet(true);
        int n = 0;
        foreach (PlayerStruct.ZenlalioPet pet in zenlalioPets)
        {
            // Candidates are pets whose MaxLevel is not "1" and that are not already in the
            // displayed team.
            if (pet.MaxLevel != "1" && IsInNowTeam(pet.AutoPetID))
            {
                GameObject gm = UIClass.GenerateCurrentObj("MemberLongDetail", RepacePetLIst.transform);
                GameObject listPanel = RepacePetLIst.transform.parent.gameObject;
                // Add mode uses a taller clip region with rows from y 195; replace mode moves the
                // list down to make room for the preview, with rows from y 117. The third
                // candidate, n = 2, lands at y -85 in add mode and at y -163 in replace mode.
                if (IsNullOrNot)
                {
                    listPanel.GetComponent<UIPanel>().clipOffset = Vector2.zero;
                    listPanel.transform.localPosition = new Vector3(-222, -32, 0);
                    listPanel.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 17, 534, 498);
                    UIPetMakeUpTeam.transform.FindChild("replaceAncle").gameObject.SetActive(false);
                    gm.transform.localPosition = new Vector3(0, 195 - 140 * n, 0);
                }
                else
                {
                    listPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0, 9);
                    listPanel.transform.localPosition = new Vector3(-222, -137, 0);
                    listPanel.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 22, 540, 318);
                    UIPetMakeUpTeam.transform.FindChild("replaceAncle").gameObject.SetActive(true);
                    gm.transform.localPosition = new Vector3(0, 117 - 140 * n, 0);
                }
                gm.GetComponent<UIMemberDetails>().SetCurrentMemberPetInfo(pet);
                gm.GetComponent<UIEventListener>().onClick = ReplacePetTeamMember;
                n++;
            }
        }
        // In replace mode, the preview of the chosen member is shown. Clicking it removes that
        // member from the team, except for the leader, whose preview gets no handler, so the
        // leader can only be replaced.
        if (!IsNullOrNot)
        {
            UIPetMakeUpTeam.transform.FindChild("replaceAncle").gameObject.SetActive(true);
            ShowNowPet = UIClass.GenerateCurrentObj("MemberLongDetail", UIPetMakeUpTeam.transform);
            ShowNowPet.transform.localPosition = new Vector3(-222, 155, 0);
            ShowNowPet.GetComponent<UIMemberDetails>().SetCurrentMemberPetInfo(IsChoosePet.GetComponent<UIMemberDetails>().CurrentActionMember);
            ShowNowPet.GetComponent<UIMemberDetails>().BgSprite.UispName = "004_di2";
            if (IsChoosePet.GetComponent<UIMemberDetails>().CurrentActionMember.IsLeader != "1")
            {
                ShowNowPet.GetComponent<UIEventListener>().onClick = DownPetTeamMember;
            }
        }
    }

    /// <summary>
    /// 替换或者添加队伍成员
    /// </summary>
    /// <param name="go"></param>
    public void ReplacePetTeamMember(GameObject go)
    {
        // Candidate click: the leadership total after the change must not exceed MaxLeadership, or
        // an alert is shown and nothing changes. For example, with leaderValue 40, a candidate of
        // 12 replacing a member of 8 gives 44, which is allowed when the maximum is 44 or more.
        UIMemberDetails newMember = go.GetComponent<UIMemberDetails>();
        string MaxLeaderShip = ((SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level]).MaxLeadership;
        int newLeaderValue = leaderValue + int.Parse(newMember.CurrentActionMember.LeaderValue);
        if (!IsNullOrNot)
        {
            newLeaderValue -= int.Parse(IsChoosePet.GetComponent<UIMemberDetails>().CurrentActionMember.LeaderValue);
        }

        if (newLeaderValue <= int.Parse(MaxLeaderShip))
        {
            // Add path: the new member gets a random free TeamOrder, a new tile takes the empty
            // tile's position, the member is appended to the cached list and the empty tile is
            // destroyed.
            if (IsNullOrNot)
            {
                List<UIMemberDetails> currentMemberList = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];
                // TeamOrderNum also records the drawn order in currentTeamOrderList.
                newMember.CurrentActionMember.TeamOrder = TeamOrderNum().ToString();
                GameObject gm = UIClass.GenerateCurrentObj("MemberDetail", PetTeamList.transform);
                gm.transform.localPosition = IsChoosePet.transform.localPosition;
                gm.GetComponent<UIMemberDetails>().SetCurrentReplaceMemberInfo(newMember);
                gm.GetComponent<UIMemberDetails>().XiaBiao.spriteName = "004_di2." + PetsTeamNum.ToString();
                gm.GetComponent<UIEventListener>().onClick = ChangeTeamMember;
                gm.GetComponent<UIEventListener>().onDrag = DragMembers;
                gm.GetComponent<UIEventListener>().onPress = PressMembers;
                currentMemberList.Add(gm.GetComponent<UIMemberDetails>());
                Destroy(IsChoosePet);
                BackToTeamPanel(go);
                fightValue += int.Parse(gm.GetComponent<UIMemberDetails>().CurrentActionMember.FightValue);
                leaderValue += int.Parse(gm.GetComponent<UIMemberDetails>().CurrentActionMember.LeaderValue);
                PlayerLadder.text = leaderValue.ToString() + "/" + MaxLeaderShip;
                TeamFight.text = fightValue.ToString();
            }
            else
            {
                // Replace path: the candidate takes over the old member's TeamOrder and leader
                // flag, and the skill labels change only when the replaced member was the leader.
                UIMemberDetails oldMember = IsChoosePet.GetComponent<UIMemberDetails>();
                BackToTeamPanel(go);
                fightValue += int.Parse(newMember.CurrentActionMember.FightValue);
                fightValue -= int.Parse(oldMember.CurrentActionMember.FightValue);
                leaderValue += int.Parse(newMember.CurrentActionMember.LeaderValue);
                leaderValue -= int.Parse(oldMember.CurrentActionMember.LeaderValue);
                PlayerLadder.text = leaderValue.ToString() + "/" + MaxLeaderShip;
                TeamFight.text = fightValue.ToString();

                ///////替换领袖时更新领袖技能/////////
                if (oldMember.CurrentActionMember.IsLeader == "1")
                {
                    if (newMember.CurrentActionMember.SkillID != "0")
                    {
                        SystemStruct.StateProperty state = (SystemStruct.StateProperty)SystemConfig.StateTable[newMember.CurrentActionMember.SkillID];

                        LeaderSkillName.text = state.state_name;
                        LeaderSkillSec.text = state.state_desc;

                        Btn_showSkill.onClick = ShowSkillDesc;
                    }
                    else
                    {
                        LeaderSkillName.text = ChineseConfig.PetPropertyVar[UIClass.LanguangType][9];

                        LeaderSkillSec.text = string.Empty;

                        Btn_showSkill.onClick = null;
                    }
                    newMember.CurrentActionMember.IsLeader = "1";
                }
                else
                {
                    newMember.CurrentActionMember.IsLeader = "0";
                }
                newMember.CurrentActionMember.TeamOrder = oldMember.CurrentActionMember.TeamOrder;
                newMember.CurrentOrder = int.Parse(oldMember.CurrentActionMember.TeamOrder);

                // The cache entry is found by AutoPetID and replaced with the candidate's
                // component.
                List<UIMemberDetails> currentMemberList = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];
                for (int i = 0; i < currentMemberList.Count; i++)
                {
                    Debug.Log(currentMemberList[i].CurrentActionMember.AutoPetID);
                    if (currentMemberList[i].CurrentActionMember.AutoPetID == oldMember.CurrentActionMember.AutoPetID)
                    {
                        currentMemberList[i] = newMember;
                    }
                }
                PetTeamAutoIds[PetsTeamNum.ToString()] = currentMemberList;
                for (int j = 0; j < currentMemberList.Count; j++)
                {
                    Debug.Log(currentMemberList[j].CurrentActionMember.AutoPetID);
                }
                // Loads the new pet's data into the existing tile's component, so the tile shows
                // the new member without a redraw.
                oldMember.SetCurrentReplaceMemberInfo(newMember);
            }
            // Any accepted change leaves an unsaved edit, so the save button is shown.
            SaveTeamChange.gameObject.SetActive(true);
        }
        else
        {
            AlertController.ErrorBtn(ChineseConfig.ZenlalioTipsVar[UIClass.LanguangType][13], null);
        }
    }

    /// <summary>
    /// 宠物下阵
    /// </summary>
    /// <param name="go"></param>
    private void DownPetTeamMember(GameObject go)
    {
        // Removes the chosen member: the cache entry is found by AutoPetID and removed, its
        // TeamOrder is freed, an EmptyMember tile takes its position, the totals drop by its
        // values and its tile is destroyed.
        BackToTeamPanel(go);
        UIMemberDetails chooseMember = IsChoosePet.GetComponent<UIMemberDetails>();
        List<UIMemberDetails> currentMemberList = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];
        int removeIndex = -1;
        for (int i = 0; i < currentMemberList.Count; i++)
        {
            if (chooseMember.CurrentActionMember.AutoPetID == currentMemberList[i].CurrentActionMember.AutoPetID)
            {
                removeIndex = i;
            }
        }
        currentMemberList.RemoveAt(removeIndex);
        PetTeamAutoIds[PetsTeamNum.ToString()] = currentMemberList;
        // Removing by value frees this order so that TeamOrderNum can draw it again.
        currentTeamOrderList.Remove(int.Parse(chooseMember.CurrentActionMember.TeamOrder));

        GameObject gm = UIClass.GenerateCurrentObj("EmptyMember", PetTeamList.transform);
        gm.transform.localPosition = IsChoosePet.transform.localPosition;
        gm.GetComponent<UIEventListener>().onClick = ChangeTeamMember;
        gm.GetComponent<CHangeXIaBiao>().XiaBiao.spriteName = "004_di2." + PetsTeamNum.ToString();

        fightValue -= int.Parse(chooseMember.CurrentActionMember.FightValue);
        leaderValue -= int.Parse(chooseMember.CurrentActionMember.LeaderValue);
        string MaxLeaderShip = ((SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level]).MaxLeadership;
        PlayerLadder.text = leaderValue.ToString() + "/" + MaxLeaderShip;
        TeamFight.text = fightValue.ToString();

        Destroy(IsChoosePet);
        SaveTeamChange.gameObject.SetActive(true);
    }

    /// <summary>
    /// 随机一个未被占用的站位
    /// </summary>
    /// <returns></returns>
    private int TeamOrderNum()
    {
        // Orders 1, 2, 3, 4 and 8 are always available. Unlock_times 1, 2 and 3 add 7, then 7 and
        // 6, then 7, 6 and 5; any other value adds nothing.
        List<int> orderList = new List<int>();
        orderList.Add(1);
        orderList.Add(2);
        orderList.Add(3);
        orderList.Add(4);
        orderList.Add(8);
        switch (PlayerConfig.UserBasic.Unlock_times)
        {
            case 1:
                orderList.Add(7);
                break;
            case 2:
                orderList.Add(7);
                orderList.Add(6);
                break;
            case 3:
                orderList.Add(7);
                orderList.Add(6);
                orderList.Add(5);
                break;
        }
        // Draws again until it gets an order that is not taken. For example, with Unlock_times 1
        // and orders 1, 2 and 3 taken, the result is 4, 8 or 7.
        int order = orderList[Random.Range(0, orderList.Count)];
        while (currentTeamOrderList.Contains(order))
        {
            order = orderList[Random.Range(0, orderList.Count)];
        }
        Debug.Log("randomOrder");
        currentTeamOrderList.Add(order);
        return order;
    }

    /// <summary>
    /// 打开阵容调整
    /// </summary>
    /// <param name="go"></param>
    private void showZhanwei(GameObject go)
    {
        // Only one open is allowed until CanCleAdJustPanel sets CanClick back to true.
        if (!CanClick)
        {
            return;
        }
        CanClick = false;
        isShowZhanwei = true;
        // Saves first; TeamUpDate opens the adjustment panel only after a successful response,
        // because isShowZhanwei is now set.
        TeamUpDates(go);
    }

    /// <summary>
    /// 阵容调整功能
    /// </summary>
    private void ShowAdjustPanel()
    {
        // The two fill methods run 0.2 s later through Invoke, while the lock icons are updated at
        // once.
        UIAdjustPanel.SetActive(true);
        Invoke("ShowPetsInNowTeam", 0.2f);
        Invoke("ShowPetsModels", 0.2f);
        CheckLockPos();
    }

    private void CanCleAdJustPanel(GameObject go)
    {
        // Only "adjust_btn" applies the dragged orders. In every case the models and list entries
        // are destroyed, the lists are cleared, the teams are sent to the server again and the
        // team view is redrawn.
        switch(go.name)
        {
            case "cancle_btn":
                break;

            case "adjust_btn":
                UpdateZhanwWei();
                break;
        }
        UIAdjustPanel.SetActive(false);

        List<UIMemberDetails> currentMemberList = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];

        for (int i = 0; i < currentAdjustList.Count; i++)
        {
            Destroy(currentAdjustList[i].gameObject);
        }

        for (int j = 0; j < AdjustPetsList.transform.childCount; j++)
        {
            GameObject gameobj = AdjustPetsList.transform.GetChild(j).gameObject;
            Destroy(gameobj);
        }

        currentAdjustList.Clear();
        Pet_AdJust.Clear();
        isShowZhanwei = false;
        // The save runs even on cancel; with isShowZhanwei already false, it does not reopen the
        // panel.
        StartCoroutine("TeamUpDate");
        CanClick = true;
        ShowTeamMessage();
    }

    /// <summary>
    /// 更新站位
    /// </summary>
    private void UpdateZhanwWei()
    {
        // For each team member, looks up its adjustment entry by AutoPetID and copies that entry's
        // CurrentOrder into both TeamOrder and CurrentOrder, then refreshes the member's stations
        // display.
        List<UIMemberDetails> currentMemberList = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];
        Debug.Log(Pet_AdJust.Count);
        for (int i = 0; i < currentMemberList.Count; i++)
        {
            for (int j = 0; j < Pet_AdJust.Count; j++)
            {
                UIMemberDetails current = Pet_AdJust[j];
                if(current.CurrentActionMember.AutoPetID == currentMemberList[i].CurrentActionMember.AutoPetID)
                {
                    currentMemberList[i].CurrentActionMember.TeamOrder = current.CurrentOrder.ToString();
                    currentMemberList[i].CurrentOrder = current.CurrentOrder;
                    currentMemberList[i].StationsController.SetCurrentMemberStations(currentMemberList[i].CurrentOrder);
                }
            }
        }
    }

    /// <summary>
    /// 在调整面板显示队伍中的宠物
    /// </summary>
    private void ShowPetsInNowTeam()
    {
        // Builds one adjustment entry per member, in rows 135 apart starting at y 198. Each entry
        // is numbered n + 1 through its sprite name and added to Pet_AdJust in team order.
        int n = 0;
        List<UIMemberDetails> tempMemberList = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];
        foreach(UIMemberDetails memberDetails in tempMemberList)
        {
            GameObject gm = UIClass.GenerateCurrentObj("MemberAdjustDetail", AdjustPetsList.transform);
            gm.transform.localPosition = new Vector3(-144, 198 - 135 * n, 0);
            UIMemberDetails current = gm.GetComponent<UIMemberDetails>();
            current.CurrentOrder = memberDetails.CurrentOrder;
            current.StationsController.SetCurrentMemberStations(current.CurrentOrder);
            current.SetCurrentReplaceMemberInfo(memberDetails);
            current.TeamOrder.gameObject.SetActive(true);
            current.TeamOrder.spriteName = "004_biaoji" + (n+1).ToString();
            n++;
            Pet_AdJust.Add(current);
        }
    }

    /// <summary>
    /// 在调整界面显示Wanger
    /// </summary>
    private void ShowPetsModels()
    {

        // Places one model per member under the seat given by its CurrentOrder, so CurrentOrder
        // must fall within the seat count. For example, order 8 uses AdjustSeats[7].
        int i = 0;

        List<UIMemberDetails> TempMemberList = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];

        foreach (UIMemberDetails eachmember in TempMemberList)
        {
            string modleID = eachmember.CurrentActionMember.ModleID;
            
            ///////////////////////////如果没有模型，加载默认模型/////////////////////////////
            if (NetworkResources.GetInstance().getPetModelPrefab(modleID) == null) 
            {
                // Uses the fallback model id when no prefab exists for the member's model id.
                modleID = "YZ_ZD_000";

            }
            GameObject zenlalioModel = NGUITools.AddChild(AdjustSeats[eachmember.CurrentOrder - 1], NetworkResources.GetInstance().getPetModelPrefab(modleID));

            // The same local offset (15, -30, -500) is used whenever CheckPetsPostion re-parents a
            // model to a seat.
            zenlalioModel.transform.localPosition = new Vector3(15, -30, -500);
            zenlalioModel.transform.eulerAngles = new Vector3(30, -151, 17);
            zenlalioModel.transform.localScale = new Vector3(2300, 2300, 2300);
            zenlalioModel.gameObject.name = "AdjustMember";
            zenlalioModel.layer = 5;
            // Moves the model and all its children to layer 5, and hides children whose names
            // contain "fx_" or "FX".
            foreach (Transform trans in zenlalioModel.GetComponentsInChildren<Transform>())
            {
                trans.gameObject.layer = 5;
                if (trans.name.Contains("fx_") || trans.name.Contains("FX"))
                {
                    NGUITools.SetActive(trans.gameObject, false);
                }
            }

            string ControllerName = UIClass.GetModelAnimatorName(modleID);

            // The animator controller is loaded from Resources/animator under a name derived from
            // the model id, and it starts in state 0.
            RuntimeAnimatorController rala = Resources.Load("animator/" + ControllerName) as RuntimeAnimatorController;
            zenlalioModel.GetComponent<Animator>().runtimeAnimatorController = rala;
            zenlalioModel.GetComponent<Animator>().SetInteger("state", 0);

            GameObject uiui = UIClass.GenerateCurrentObj("AdjustModleUI", AdjustSeats[eachmember.CurrentOrder - 1].transform);
            uiui.transform.localPosition = Vector3.zero;
            uiui.transform.eulerAngles = new Vector3(0, 0, 15);
            uiui.transform.localScale = Vector3.one;
            UIDirecter direc = uiui.GetComponent<UIDirecter>();
            // The UI object is created under the seat and then re-parented to the model, so it
            // moves along with the model during drags.
            uiui.transform.parent = zenlalioModel.transform;
            // The collider gives the model a hit area, so it receives the drag and press handlers
            // added below.
            BoxCollider zenlalioBox = zenlalioModel.AddComponent<BoxCollider>();
            zenlalioBox.center = new Vector3(0, 0.02f, 0);
            zenlalioBox.size = new Vector3(0.04f, 0.04f, 0.04f);

            UIMemberAdjust zenlalioUI = zenlalioModel.AddComponent<UIMemberAdjust>();
            zenlalioUI.CurrentOrder = eachmember.CurrentOrder;
            zenlalioUI.AutoID = eachmember.CurrentActionMember.AutoPetID;
            zenlalioUI.DirecterController = direc;
            // Passes the member's two move values and its 1-based position in the team.
            zenlalioUI.DirecterController.SetCurrentDirectorTag(eachmember.CurrentActionMember.NomalMove, 
                eachmember.CurrentActionMember.HighMove,
                i + 1);
            zenlalioModel.AddComponent<UIEventListener>().onDrag = AdjustSeatEventFunction;
            zenlalioModel.AddComponent<UIEventListener>().onPress = CheckPetsPostion;
            i++;
            currentAdjustList.Add(zenlalioUI);

        }
    }

    /// <summary>
    /// On the first drag event where the computed distance exceeds 0.1, the model is lifted out of
    /// its seat into the seat's parent and the seat is remembered. Every drag event then puts the
    /// model at the pointer, 0.1 higher and at z 0.
    /// </summary>
    private void AdjustSeatEventFunction(GameObject go, Vector2 positionT)
    {        

        Vector3 gogogo = Camera.main.ScreenToWorldPoint(go.transform.position) + new Vector3(0f, 0.1f, 0f);

        if (MoveState == false && Vector3.Distance(gogogo, new Vector3(positionT.x, positionT.y, 0)) > 0.1f)
        {
            MoveState = true;
            currentAdjustMember = go.gameObject.GetComponent<UIMemberAdjust>();
            initialDragTrans = currentAdjustMember.transform.parent.transform;
            currentAdjustMember.transform.parent = currentAdjustMember.transform.parent.parent.transform;
        }

        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        currentAdjustMember.gameObject.transform.position =
            new Vector3(pos.x, pos.y, 0f) + new Vector3(0f, 0.1f, 0f);

    }

    /// <summary>
    /// 人物位置交换
    /// </summary>
    /// <param name="go"></param>
    /// <param name="iscan"></param>
    private void CheckPetsPostion(GameObject go, bool iscan)
    {
        // Ignores presses until a drag has set both fields.
        if(initialDragTrans == null || currentAdjustMember == null)
        {
            return;
        }

        // On release, the first seat within 0.18 world units of the model takes the drop. An
        // occupied seat swaps orders, and its occupant moves into the seat the drag started from.
        // An empty seat takes the drop only if it is unlocked.
        if (Input.GetMouseButtonUp(0))
        {
            MoveState = false;
            bool IsCha = false;
            for (int i = 0; i < AdjustSeats.Length; i++)
            {
                if (Vector3.Distance(AdjustSeats[i].transform.position, currentAdjustMember.gameObject.transform.position) < 0.18f)
                {
                    IsCha = true;
                    if (AdjustSeats[i].transform.FindChild("AdjustMember"))
                    {
                        UIMemberAdjust memberAdjust = AdjustSeats[i].transform.FindChild("AdjustMember").GetComponent<UIMemberAdjust>();
                        int currentOrder = memberAdjust.CurrentOrder;
                        memberAdjust.CurrentOrder = currentAdjustMember.CurrentOrder;
                        currentAdjustMember.CurrentOrder = currentOrder;
                        memberAdjust.transform.parent = initialDragTrans;
                        memberAdjust.transform.localPosition = new Vector3(15, -30, -500);

                    }
                    else
                    {
                        // Seats 4, 5 and 6 (orders 5, 6 and 7) are locked with no unlocks; each
                        // unlock frees one seat, starting from order 7. For example, with
                        // Unlock_times 1, a drop on AdjustSeats[5] is refused, while a drop on
                        // AdjustSeats[6] sets order 7.
                        switch (PlayerConfig.UserBasic.Unlock_times)
                        {
                            case 0:
                                if (i == 4 || i == 5 || i == 6)
                                {
                                    IsCha = false;
                                }
                                else
                                {
                                    currentAdjustMember.CurrentOrder = i + 1;
                                }
                            break;
                            case 1:
                                  if(i == 4 || i == 5)
                                  { 
                                    IsCha = false;
                                  }
                                else
                                {
                                    currentAdjustMember.CurrentOrder = i + 1;
                                }
                            break;
                            case 2:
                                if(i == 4)
                                { 
                                    IsCha = false;
                                }
                                else
                                {
                                    currentAdjustMember.CurrentOrder = i + 1;
                                }
                            break;
                            default:
                                currentAdjustMember.CurrentOrder = i + 1;
                            break;
                        }
                        
                    }
                    if (IsCha)
                    {
                        initialDragTrans = currentAdjustMember.transform.parent.transform;
                    }
                    currentAdjustMember.transform.parent = AdjustSeats[i].transform;
                    currentAdjustMember.transform.localPosition = new Vector3(15, -30, -500);
                    break;
                }
            }
            // With no seat in range, or with a locked seat, the model goes back to the seat it was
            // lifted from.
            if (!IsCha)
            {
                currentAdjustMember.transform.parent = initialDragTrans;
                currentAdjustMember.transform.localPosition = new Vector3(15, -30, -500);
            }
            // Copies the orders by index, which relies on currentAdjustList and Pet_AdJust having
            // been built in the same team order.
            for (int j = 0; j < Pet_AdJust.Count; j++)
            {
                Pet_AdJust[j].CurrentOrder = currentAdjustList[j].CurrentOrder;
                Pet_AdJust[j].StationsController.SetCurrentMemberStations(Pet_AdJust[j].CurrentOrder);
            }
            Debug.Log(initialDragTrans.name);
        }

    }

    /// <summary>
    /// 购买开启阵容站位
    /// </summary>
    /// <param name="go"></param>
    private void BuyLockPos(GameObject go)
    {

        // Only the next lock in sequence can be bought. With Unlock_times 0, icon "0" offers a
        // purchase and icons "1" and "2" only show a notice; with Unlock_times 1, icon "2" shows
        // the notice. For any other value, every click offers a purchase.
        int n = PlayerConfig.UserBasic.Unlock_times;


        // The price is looked up from the icon's name before any check, so every lock icon's name
        // must be a valid index.
        needMoney = SystemConfig.UnlockPosPriceList[int.Parse(go.name)].ToString();

        string lblText = string.Empty;
        bool IsGouMai = false;
        if (n == 0)
        {
            if (go.name == "1" || go.name == "2")
            {
                lblText = ChineseConfig.BuyPos[UIClass.LanguangType][0];
            }
            else
            {
                lblText = string.Format(ChineseConfig.BuyPos[UIClass.LanguangType][1], needMoney);
                IsGouMai = true;
            }
        }
        else if (n == 1)
        {
            if (go.name == "2")
            {
                lblText = ChineseConfig.BuyPos[UIClass.LanguangType][0];
            }
            else
            {
                lblText = string.Format(ChineseConfig.BuyPos[UIClass.LanguangType][1], needMoney);
                IsGouMai = true;
            }
        }
        else
        {
            lblText = string.Format(ChineseConfig.BuyPos[UIClass.LanguangType][1], needMoney);
            IsGouMai = true;
        }
        if (IsGouMai)
        {
            alert = AlertController.ErrorTwoBtn(lblText, BeforeBuyPosCheck, null, null, null);
        }
        else
        {
            AlertController.ErrorBtn(lblText, null);
        }
        

        
    }

    /// <summary>
    /// 确认购买
    /// </summary>
    /// <param name="go"></param>
    private void BeforeBuyPosCheck(GameObject go)
    {
        Destroy(alert);
        // Compares the player's diamonds with the price as integers; when the player has too few,
        // a dialog offering the shop is shown instead.
        if (int.Parse(PlayerConfig.UserBasic.user_diamond) >= int.Parse(needMoney))
        {
            StartCoroutine("BuyUnlockPos");
        }
        else
        {
            UIClass.AlertObj = AlertController.ErrorTwoBtn(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][2], MainSceneContoller.Instance.openshop, null, null, null);
        }
    }

    /// <summary>
    /// 购买开启
    /// </summary>
    /// <returns></returns>
    private IEnumerator BuyUnlockPos()
    {
        Debug.Log(PlayerConfig.UserBasic.user_diamond);
        // Posts the user id to the shop unlock endpoint and waits for the request coroutine, whose
        // callback stores the response text.
        string postString = "userid=" + PlayerConfig.UserID;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientShopApi + "/unlock", postString);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],
                                                             (value) => { requestString = value; },
                                                             httpString[1]));
        Debua.WANGHUAN(requestString);
        Boomlagoon.JSON.JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "BuyUnlockPos");

        Debug.LogError(requestString);
        // A null result from WebReturnDelegate ends the coroutine without reloading anything.
        if (json == null)
        {
            yield break;
        }
        
        // Reloads the basic player data from the response, and CheckLockPos then reads
        // Unlock_times again to update the lock icons.
        LoadData.LoadBasic(json.GetArray("basic"));
        CheckLockPos();

    }

    private void CheckLockPos()
    {
        // Removes the icons of the seats already unlocked; each remaining icon keeps its index in
        // the array.
        if (PlayerConfig.UserBasic.Unlock_times > 0)
        {
            for (int i = 0; i < PlayerConfig.UserBasic.Unlock_times; i++)
            {
                NGUITools.Destroy(posLockIcon[i]);
            }
        }
        // The next buyable lock gets the "004_jinzhi" sprite and the locks after it get
        // "004_jinzhi1", matching the rule in BuyLockPos; with 3 or more unlocks nothing changes.
        switch (PlayerConfig.UserBasic.Unlock_times)
        {
            case 0:
                posLockIcon[0].gameObject.GetComponent<UISprite>().spriteName = "004_jinzhi";
                posLockIcon[1].gameObject.GetComponent<UISprite>().spriteName = "004_jinzhi1";
                posLockIcon[2].gameObject.GetComponent<UISprite>().spriteName = "004_jinzhi1";
                break;
            case 1:
                posLockIcon[1].gameObject.GetComponent<UISprite>().spriteName = "004_jinzhi";
                posLockIcon[2].gameObject.GetComponent<UISprite>().spriteName = "004_jinzhi1";
                break;
            case 2:
                posLockIcon[2].gameObject.GetComponent<UISprite>().spriteName = "004_jinzhi";
                break;
        }
    }

    /// <summary>
    /// 生成要发送的阵容Json,修改[{"team_id":0,"team":[[$autoPetID, $team_order, $isLeader],..,x4]}]
    /// 从小队0开始，有多少小队发送多少序列
    /// ["team_id"] = string
    /// </summary>
    /// <returns></returns>
    private string CreatNewJason()
    {
        // Builds one object per cached team, so only teams viewed since FirstShow are sent; the
        // order follows Hashtable enumeration. team_id is the cache key string, and each member
        // becomes [AutoPetID, TeamOrder, "1" or "0"]. For example, a leader with AutoPetID p at
        // order 3 in team "2" gives {"team_id":"2","team":[["p","3","1"]]}.
        string newJsonList = string.Empty;
        string team_id = string.Empty;
        Boomlagoon.JSON.JSONArray totalJson = new Boomlagoon.JSON.JSONArray();

        int n = 0;
        foreach (string key in PetTeamAutoIds.Keys)
        {
            List<UIMemberDetails> petList = (List<UIMemberDetails>)PetTeamAutoIds[key];

            Boomlagoon.JSON.JSONArray CurrentArr = new Boomlagoon.JSON.JSONArray();
            foreach (UIMemberDetails UIPetInfo in petList)
            {
                Boomlagoon.JSON.JSONArray newArr = new Boomlagoon.JSON.JSONArray();
                newArr.Add(new Boomlagoon.JSON.JSONValue(UIPetInfo.CurrentActionMember.AutoPetID));
                newArr.Add(new Boomlagoon.JSON.JSONValue(UIPetInfo.CurrentActionMember.TeamOrder.ToString()));
                if(UIPetInfo.CurrentActionMember.IsLeader == "1")
                {
                    newArr.Add(new Boomlagoon.JSON.JSONValue("1"));
                }
                else
                {
                    newArr.Add(new Boomlagoon.JSON.JSONValue("0"));
                }
                
                CurrentArr.Add(newArr);

            }
            team_id = key;
            Boomlagoon.JSON.JSONObject eachJson = new Boomlagoon.JSON.JSONObject();
            eachJson.Add("team_id", new Boomlagoon.JSON.JSONValue(team_id));
            eachJson.Add("team", CurrentArr);
            totalJson.Add(eachJson);
            n++;
        }

        newJsonList = totalJson.ToString();
        return newJsonList;
    }

    public void TeamUpDates(GameObject go)
    {
        // The save button is hidden as soon as the request starts, before the response arrives.
        StartCoroutine("TeamUpDate");
        SaveTeamChange.gameObject.SetActive(false);
     
    }
    /// <summary>
    /// 更新队伍信息[{"teami_d":0,"team":[[$autoPetID, $team_order, $isLeader],..,x4]}]
    /// </summary>
    public IEnumerator TeamUpDate()
    {


        // The team JSON is appended to the form string as it is.
        string postString = "userid=" + PlayerConfig.UserID + "&team=" + CreatNewJason();

        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientBagApi + "/team", postString);
        string requsetText = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],
                                                                (value) => { requsetText = value; },
                                                                HttpParame[1]));
        UIClass.Yululu("teamUpdate >>>>>>>>> " + requsetText);
        Boomlagoon.JSON.JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "TeamUpDate");
        if (getBackJson == null)
        {
            yield break;
        }
        // Only an error value of 0 reloads the player's team list from the response and, after a
        // showZhanwei click, opens the adjustment panel.
        if (getBackJson["error"].Number == 0)
        {
            LoadData.LoadTeamList(getBackJson["team"].Array);
            if (isShowZhanwei)
            {
                ShowAdjustPanel();
            }

        }
        Debug.Log("his is be down");
    }
}
