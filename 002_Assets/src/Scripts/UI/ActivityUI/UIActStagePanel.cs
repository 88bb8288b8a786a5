/*
 * Two UI behaviours for an activity stage. StageStarItem is a reward box that switches sprites
 * between a claimable state, where the box bobs, and a claimed state, where it can't be clicked.
 * UIActStagePanel shows a stage's description, energy cost, up to six drops and one of four pet
 * teams, and gates entry behind checks on reset count or ticket, bag space, energy and leadership.
 * Control runs from the start button through Pandun, then ShowUseJuan when a ticket is used, then
 * GameStart and finally the EntryStage coroutine. ChangeTeam sets currentTeamNo and Pandun or
 * ShowUseJuan set UseTicket, and EntryStage reads both. stageID is read in Start, so it must be
 * set before Start runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

//event node item class
public class StageStarItem : MonoBehaviour
{
	public GameObject lockicon; //lock
	public UILabel lblneedstar;//need star
	public GameObject box;//box背景
	public GameObject light; //box高光
	public bool iscanget;
	
	
	public SystemStruct.WorldBonus worldbonus;
	void Start()
	{
		// Shrinks every box node to 80% on its first frame, keeping depth scale at 1.
		this.gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
	}
	
	/// <summary>
	/// Sets the can get state draw box state.
	/// </summary>
	public void SetCanGet()
	{
		light.GetComponent<UISprite>().spriteName = "003_jiangli_1";
		box.GetComponent<UISprite>().spriteName = "003_jiangli_2";
		// Tweens the box toward (0,20,0) over one second, and PingPong keeps it bobbing until
		// alreadyGet destroys this TweenPosition.
		TweenPosition Xlate = TweenPosition.Begin(box, 1, new Vector3(0, 20, 0));
		Xlate.style = UITweener.Style.PingPong;
		NGUITools.SetActive(lockicon,false);
		iscanget=true;
	}
	
	/// <summary>
	/// Set draw box state
	/// </summary>
	public void alreadyGet()
	{
		light.GetComponent<UISprite>().spriteName = "003_jiangli_4";
		box.GetComponent<UISprite>().spriteName = "003_jiangli_3";
		// Puts the box at a fixed resting height, since the bobbing tween may have left it
		// anywhere between its two ends.
		box.transform.localPosition = new Vector3(0, 30, 0);
		NGUITools.SetActive(lockicon,false);
		Destroy(box.GetComponent<TweenPosition>());
		// With the collider off the claimed box no longer receives clicks, so it can't be claimed
		// twice.
		gameObject.GetComponent<BoxCollider>().enabled = false;
		iscanget=false;
	}
}

/// <summary>
/// 地方PVE面板
/// </summary>
public class UIActStagePanel : MonoBehaviour
{
    public UILabel lblStageInfo;//stage summary
    public UILabel lblNeedTili;//need vit
    public UILabel lblZDL;//zhandouli
    public UILabel lblSkillName; //skill name
    public UILabel lblSkillDesc; //skil description
	// Supporting battle multi-party selection(20140110)
    public UIEventListener CloseBG;
    public UIEventListener btnGameStart;//start
    public UIEventListener selectTeamA;//party state change
    public UIEventListener selectTeamB; 
    public UIEventListener selectTeamC; 
    public UIEventListener selectTeamD; 
    /// <summary>
    /// Both sprite arrays are indexed by team number minus one, so the team buttons' GameObjects
    /// must be named "1" to "4".
    /// </summary>
    private string[] darkbutton = new string[4] { "004_xiaoduiA_2", "004_xiaoduiB_2", "004_xiaoduiC_2", "004_xiaoduiD_2" };
    private string[] lightbutton = new string[4] { "004_xiaoduiA_1", "004_xiaoduiB_1", "004_xiaoduiC_1", "004_xiaoduiD_1" };
    public UISprite spCurrentTeam;//present party queue label
    public GameObject petPrefab;
    public GameObject TeamPanel;
    public GameObject GetPanel;
    public GameObject UIAlertGo;
    /// <summary>
    /// Holds the pet icons made by ChangeTeam, so the next team switch can destroy them before
    /// drawing new ones.
    /// </summary>
    ArrayList teampetlist = new ArrayList();
    public string stageID = string.Empty;
    /// <summary>
    /// Pandun compares this with "0" to choose between the ticket path and the bag-space path.
    /// </summary>
    public string ResetTimes;

    /// <summary>
    /// Set by Pandun or ShowUseJuan and read by EntryStage to decide whether the request spends a
    /// ticket.
    /// </summary>
    private bool UseTicket;
    /// <summary>
    /// Keeps the ticket confirmation dialog so ShowUseJuan can destroy it after the player accepts.
    /// </summary>
    private GameObject AllTk;
    /// <summary>
    /// Set by ChangeTeam from the button name; GameStart and EntryStage use it to pick the team
    /// that fights.
    /// </summary>
    private int currentTeamNo = 1;//teams mark
	
	/// <summary>
	/// EntryStage maps "5" to Boss and "3" to Tower, and any other value, empty included, to Stage.
	/// </summary>
	public string ActivityWorldType=string.Empty;

	//localized captions
	public UILabel StoryLbl; //Task
	public UILabel NeedTiliLbl; //Cost
	public UILabel CanGetLbl; //Drops
	public UILabel CaptionSkillLbl; //Captain Spell
    void Start()
    {
		// Caption text comes from tables indexed by the current language, then by the caption's
		// slot.
		StoryLbl.text=ChineseConfig.StageLbl[UIClass.LanguangType][0];
		NeedTiliLbl.text=ChineseConfig.StageLbl[UIClass.LanguangType][1];
		CanGetLbl.text=ChineseConfig.StageLbl[UIClass.LanguangType][2];
		CaptionSkillLbl.text=ChineseConfig.GeNaKuLbl[UIClass.LanguangType][1];
		
		//button events
        CloseBG.onClick = ClosePanel;
        // The start button goes through Pandun's reset and ticket checks, not straight to
        // GameStart.
        btnGameStart.onClick = Pandun;			
        selectTeamA.onClick = ChangeTeam;
        selectTeamB.onClick = ChangeTeam;
        selectTeamC.onClick = ChangeTeam;
        selectTeamD.onClick = ChangeTeam;

        Bind();
        if (NewbieController.Instance != null) //during the newbie guide, point the hand at the start button
        {
            // The newbie hand is given GameStart as its callback, not Pandun.
            AlertController.NewbieHand(btnGameStart.transform.position, false, false,null,GameStart);
        }
    }
    private void ClosePanel(GameObject go)
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Shows the stage info and drops and selects team A.
    /// </summary>
    private void Bind()
    {
        SystemStruct.Stage stage = (SystemStruct.Stage)SystemConfig.StageList[stageID];
        lblStageInfo.text = stage.stage_desc;
        lblNeedTili.text = stage.energy;
        // Selects team A on open, which only works if its button is named "1".
        ChangeTeam(selectTeamA.gameObject);

        List<string> DropList = (List<string>)SystemConfig.StageDropTable[stage.stage_id];
        if (DropList != null)
        {
            int DropListCount = 0;
            // Caps the shown drops at six, giving at most two rows of four.
            if (DropList.Count > 6)
            {
                DropListCount = 6;
            }
            else
            {
                DropListCount = DropList.Count;
            }

            for (int DropIndex = 0; DropIndex < DropListCount; DropIndex++)
            {
                GameObject Drop = NGUITools.AddChild(GetPanel, NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
                Drop.GetComponent<TipItem>().BindIcon(DropList[DropIndex]);

                // Integer division gives a four-column grid with 60-unit steps; for DropIndex 5
                // the row is 5/4=1, so y=-130, and the column is 5%4=1, so x=100.
                float posy = -70 - DropIndex / 4 * 60;
                Drop.transform.localPosition = new Vector3(40 + DropIndex % 4 * 60, posy, 0);
                Drop.GetComponent<UIPanel>().depth = 12;
                Drop.GetComponent<TipItem>().SuiPianTitle.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                Drop.GetComponent<TipItem>().SuiPianTitle.transform.localPosition = new Vector3(9, 9, 0);
                Drop.GetComponent<TipItem>().spIcon.gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                Drop.GetComponent<TipItem>().btnShowPetTip.gameObject.transform.localScale = new Vector3(0.46f, 0.46f, 1f);
            }
        }
    }

    /// <summary>
    /// Shows the selected team's pets, leader skill and total fight power
    /// </summary>
    /// <param name="go"></param>
    private void ChangeTeam(GameObject go)
    {
        // Destroys the previous team's icons first so switching teams never stacks them.
        foreach (GameObject pet in teampetlist)
        {
            Destroy(pet);
        }
        teampetlist.Clear();

        // The clicked button's name, "1" to "4", is both the team number and the key into the team
        // table.
        currentTeamNo = int.Parse(go.name);
        selectTeamA.gameObject.GetComponent<UISprite>().spriteName = darkbutton[0];
        selectTeamB.gameObject.GetComponent<UISprite>().spriteName = darkbutton[1];
        selectTeamC.gameObject.GetComponent<UISprite>().spriteName = darkbutton[2];
        selectTeamD.gameObject.GetComponent<UISprite>().spriteName = darkbutton[3];

        int intName = int.Parse(go.name);
        string Name = go.name;
        // After every button is darkened, only the clicked one gets its light sprite, e.g. name
        // "2" uses lightbutton[1].
        go.GetComponent<UISprite>().spriteName = lightbutton[intName - 1];
        // The team tag sprite is named from the button, e.g. "004_di2.2" for team 2.
        spCurrentTeam.spriteName = "004_di2." + Name;
        spCurrentTeam.MakePixelPerfect();
        int teamIndex = 0;
        int teamZDL = 0;
        List<PlayerStruct.PetTeam> fromTeam = (List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList[Name];
        if (fromTeam.Count > 0)
        {
            //change (List)PetTeam to UserPetList Item
            foreach (PlayerStruct.PetTeam p in fromTeam)
            {
                PlayerStruct.Pet teamMemberPet = (PlayerStruct.Pet)PlayerConfig.UserPetList[p.AutoPetID];
                // Team fight power is the sum of each member's Fight value.
                teamZDL += int.Parse(teamMemberPet.Fight);

                // Only a leader with a passive skill fills the skill labels; a passive_skill of 0
                // means none, so the labels are cleared.
                if (int.Parse(p.Leader) == 1)   //if leaders
                {
                    SystemStruct.Pet sysp = (SystemStruct.Pet)SystemConfig.PetTable[teamMemberPet.PetID];
                    if (int.Parse(sysp.passive_skill) != 0)
                    {
                        SystemStruct.StateProperty state_tmp = (SystemStruct.StateProperty)SystemConfig.StateTable[sysp.passive_skill];
                        lblSkillName.text = state_tmp.state_name;
                        lblSkillDesc.text = state_tmp.state_desc;
                    }
                    else
                    {

                        lblSkillName.text = string.Empty;
                        lblSkillDesc.text = string.Empty;
                    }
                }
                GameObject p_tmp = NGUITools.AddChild(TeamPanel, petPrefab);
                p_tmp.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                p_tmp.GetComponent<UIPetIcon>().ClearStateAndLock = true;
                p_tmp.GetComponent<UIPetIcon>().Pet = teamMemberPet;
                p_tmp.GetComponent<UIPetIcon>().DisablePressAction = true;
                p_tmp.GetComponent<UIPetIcon>().SetPetInfo();
                // Icons sit 105 units apart from x=-305, so the third pet is at -305+2*105=-95.
                p_tmp.transform.localPosition = new Vector3(-305 + teamIndex * 105, 90, 0);
                p_tmp.name = "pet" + (teamIndex + 1);
                teampetlist.Add(p_tmp);
                teamIndex++;
            }
        }
        lblZDL.text = teamZDL.ToString();
        // Publishes the chosen team number to UIClass for other screens.
        UIClass.currentTeamIndex = currentTeamNo;
    }

    private void Pandun(GameObject go)
    {
        // With no resets left, a player holding item 50010 with a positive amount is asked whether
        // to spend it, and accepting calls ShowUseJuan. Otherwise the stage starts without a
        // ticket and without the bag check.
        if (ResetTimes == "0")
        {
            if (PlayerConfig.UserItemList.ContainsKey("50010"))
            {
                PlayerStruct.Item item = (PlayerStruct.Item)PlayerConfig.UserItemList["50010"];
                if (int.Parse(item.Amount) > 0)
                {
                    AllTk = AlertController.ErrorTwoBtn(string.Format(ChineseConfig.ActivityTips[UIClass.LanguangType][3],item.Amount),ShowUseJuan,null );
                }
                else
                {
                    UseTicket = false;
                    GameStart();
                }
            }
            else
            {
                UseTicket = false;
                GameStart();
            }
        }
        else
        {
            // The bag-space check runs only when ResetTimes is not "0"; if the bag is full, a
            // purchase prompt is shown instead of starting.
            if (!PlayerConfig.CheckBagSpace())
            {
                string materialStr = string.Format(ChineseConfig.AlertInfo[UIClass.LanguangType][4], SystemConfig.ChargesInfo.BagExpansion);
                AlertController.ErrorTwoBtn(materialStr, MainSceneContoller.Instance.BuyBag, null, null,null);
                btnGameStart.collider.enabled = true;
            }
            else
            {
                UseTicket = false;
                GameStart();
            }
        }
    }

    private void ShowUseJuan(GameObject go)
    {
        UseTicket = true;
        Destroy(AllTk);
        GameStart();
    }

    /// <summary>
    /// Checks energy and team leadership before entering the stage
    /// </summary>
    private void GameStart()
    {
        // Disables the start button while the checks and the request run; each failing path below
        // turns it back on.
        btnGameStart.collider.enabled = false;
        MusicCtrl.PlayEffect("button");
        SystemStruct.UserLevelProperty level = (SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level];
        // The player's level sets the leadership cap that the team's summed leadership must not
        // exceed.
        int teamLV = int.Parse(level.MaxLeadership);
        int nowLV = 0;
        //sum of the team's leadership
        List<PlayerStruct.PetTeam> teaminfo = (List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList[currentTeamNo.ToString()];
        foreach (PlayerStruct.PetTeam pt in teaminfo)
        {

            PlayerStruct.Pet tmpPet = (PlayerStruct.Pet)PlayerConfig.UserPetList[pt.AutoPetID];
            SystemStruct.Pet sysp = (SystemStruct.Pet)SystemConfig.PetTable[tmpPet.PetID];
            nowLV += int.Parse(sysp.leadership);
        }

        SystemStruct.Stage stage = (SystemStruct.Stage)SystemConfig.StageList[stageID];
        // Energy plus UIClass.AddVal must reach the stage cost; with energy 8, AddVal 2 and cost
        // 10, 10<10 is false, so the check passes.
        if (int.Parse(PlayerConfig.UserBasic.energy) + UIClass.AddVal < int.Parse(stage.energy))
        {

            UIAlertGo = AlertController.ErrorTwoBtn(ChineseConfig.AlertInfo[UIClass.LanguangType][0], ShowBuyEnergy);
            btnGameStart.collider.enabled = true;
        }
        else if (nowLV > teamLV)
        {
            // Reached only when energy is enough but the team's leadership is over the level cap.
            AlertController.ErrorBtn(ChineseConfig.AlertInfo[UIClass.LanguangType][2], null);
            btnGameStart.collider.enabled = true;
        }
        else
        {
            // Records stage, coins, exp and level in UIClass before the battle starts.
            UIClass.CurrentStageID = int.Parse(stageID);
            UIClass.CurrentMoney = int.Parse(PlayerConfig.UserBasic.user_coins);
            UIClass.CurrentEXP = int.Parse(PlayerConfig.UserBasic.current_exp);
            UIClass.CurrentUserLV = int.Parse(PlayerConfig.UserBasic.user_level);
            UIClass.atc_close = true;
            // Started by name, so EntryStage must keep its name and stay an IEnumerator.
            StartCoroutine("EntryStage");
        }
    } 

    private void ShowBuyEnergy(GameObject go)
    {
        Debug.Log("ShowBuyEnergy");
        // The energy alert may already be gone, so it is destroyed only if it still exists.
        if (UIAlertGo)
        {
            NGUITools.Destroy(UIAlertGo);
        }
        MainSceneContoller.Instance.AddStamina();
    }

    /// <summary>
    /// Sends the stage entry request to the server.
    /// </summary>
    /// <returns></returns>
   
   
    public IEnumerator EntryStage()
    {

	 // Sets the game mode from ActivityWorldType before building the request.
	 if (ActivityWorldType == "5") //boss activity
		{
			UIClass.GameMethod = SystemStruct.GameMethod.Boss;
		}
		else if(ActivityWorldType == "3") //tower
		{
			UIClass.GameMethod = SystemStruct.GameMethod.Tower;
		}
        else
		{
			UIClass.GameMethod = SystemStruct.GameMethod.Stage;
		}
		Debua.TORVEFEN(UIClass.GameMethod);
        string postString;
        // With a ticket, the request adds tickets=1 and the local count of item 50010 drops by one
        // before the request is sent, whatever the server replies.
        if (UseTicket)
        {
            postString = "userid=" + PlayerConfig.UserID + "&stageid=" + UIClass.CurrentStageID.ToString() + "&tickets=1";
            PlayerStruct.Item currentItem = (PlayerStruct.Item)PlayerConfig.UserItemList["50010"];
            currentItem.Amount = (int.Parse(currentItem.Amount) - 1).ToString();
            PlayerConfig.UserItemList["50010"] = currentItem;
        }
        else
        {
            postString = "userid=" + PlayerConfig.UserID + "&stageid=" + UIClass.CurrentStageID.ToString();
        }
        // The first element of the filtered result is passed as the URL and the second as the
        // extra argument of the request below.
        string[] temp = HttpClass.FilterPostString(BasicConfig.ClientStageApi + "/entry", postString);
        string requestString = string.Empty;
        // Waits until the request coroutine ends; the callback stores the response text in
        // requestString.
        yield return StartCoroutine(WebAsync.CheckForMissingURL(temp[0], value => { requestString = value; }, temp[1]));
        Debua.TORVEFEN(requestString);
        JSONObject result = HttpClass.WebReturnDelegate(requestString, this, "EntryStage");
        // A null result means the entry failed, so the start button is turned back on and the
        // coroutine stops.
        if (result == null)//message data is exist or not 
        {
            btnGameStart.collider.enabled = true;
            yield break;
        }
        // Loads the stage entry data first, then builds fight properties for the team chosen in
        // ChangeTeam.
        LoadData.LoadStageEntry(result);
        LoadData.InitFightTeamPropertyList(currentTeamNo);
        // Adds the loading screen under this panel's parent and sets it to scene 2.
        GameObject loadingclose = NGUITools.AddChild(gameObject.transform.parent.gameObject, NetworkResources.GetInstance().UIBundle.Load("UILoadingClose") as GameObject);
        loadingclose.GetComponent<UILoading>().ScenesID = 2;
    }
}
