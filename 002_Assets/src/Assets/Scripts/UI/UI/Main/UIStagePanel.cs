/*
 * Stage detail popup. Start localizes the captions, wires every button and records the stage id;
 * Bind then fills the description, energy cost, drop icons and star conditions, and selects team A
 * through ChangeTeam. ChangeTeam rebuilds the pet icon row and fight total, and sets
 * currentTeamNo, which GameStart and EntryStage read later. GameStart checks energy, leadership
 * and bag space before running the EntryStage coroutine, which posts to the stage entry API, loads
 * the reply and opens a loading screen. ShowRushSetting opens a rush settings panel only for
 * stages whose stored result has all three stars.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class UIStagePanel : MonoBehaviour {
    public UILabel lblStageInfo;
    public UILabel lblNeedTili;
    public UILabel lblZDL;
    public UILabel lblSkillName;
    public UILabel lblSkillDesc;
    public UIEventListener CloseBG;
    public UIEventListener btnGameStart;
    public UIEventListener btnRushGame;

    public UIEventListener selectTeamA;
    public UIEventListener selectTeamB;
    public UIEventListener selectTeamC;
    public UIEventListener selectTeamD;
    public UISprite spCurrentTeam;
    public GameObject petPrefab;

    public GameObject TeamPanel;
    public GameObject GetPanel;
    private bool isXSYD = false;
    public GameObject UIAlertGo;
    public UIEventListener btnwatchvideo;
    public UISprite Stars_isOver1;
    public UISprite Stars_isOver2;
    public UISprite Stars_isOver3;
    public UILabel Stars_Tiaojian1;
    public UILabel Stars_Tiaojian2;
    public UILabel Stars_Tiaojian3;
    public UIEventListener Btn_showStory;
    public UIEventListener Btn_ShowStars;
    public GameObject ShowStory;
    public GameObject SHowStars;
    /// <summary>
    /// Must parse as an int and be a key of SystemConfig.StageList, because Start, Bind, GameStart
    /// and ShowRushSetting all look it up.
    /// </summary>
    public string stageID = "1029";
    /// <summary>
    /// Team key from 1 to 4, taken from the clicked team button's name. It is used as a string key
    /// of PlayerConfig.UserPetTeamList.
    /// </summary>
    int currentTeamNo = 1;
    public string ActivityWorldType = string.Empty;
    /// <summary>
    /// Indexed by team number minus one, so team 3 uses element 2. lightbutton is the selected
    /// sprite for the same slot.
    /// </summary>
    string[] darkbutton = {"004_xiaoduiA_2","004_xiaoduiB_2","004_xiaoduiC_2","004_xiaoduiD_2"};
    string[] lightbutton = {"004_xiaoduiA_1","004_xiaoduiB_1","004_xiaoduiC_1","004_xiaoduiD_1"};
    /// <summary>
    /// Holds the pet icons ChangeTeam spawned, so the next team switch can destroy them before
    /// building the new row.
    /// </summary>
    ArrayList teampetlist = new ArrayList();
    /// <summary>
    /// Kept between clicks: ShowRushSetting overwrites it only when the player holds item "50006".
    /// </summary>
    private int allrushTicket = 0;
    /// <summary>
    /// Guards EntryStage so the loading panel is added at most once for this popup.
    /// </summary>
    private GameObject loadingclose;
    public UILabel StoryLbl;
    public UILabel NeedTiliLbl;
    public UILabel CanGetLbl;
    public UILabel CaptionSkillLbl;
    public UILabel[] TiaojianLbl;
	void Start () {
        for (int i = 0; i < TiaojianLbl.Length; i++)
        {
            // Each condition label gets its 1-based position inserted into the localized format,
            // so the second label receives "2".
            TiaojianLbl[i].text = string.Format(ChineseConfig.StageLbl[UIClass.LanguangType][7], (i + 1).ToString());
        }
        StoryLbl.text = ChineseConfig.StageLbl[UIClass.LanguangType][0];
        NeedTiliLbl.text = ChineseConfig.StageLbl[UIClass.LanguangType][1];
        CanGetLbl.text = ChineseConfig.StageLbl[UIClass.LanguangType][2];
        CaptionSkillLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][1];
        Btn_showStory.onClick = ShowStorys;
        Btn_ShowStars.onClick = ShowStarsLev;
		CloseBG.onClick = ClosePanel;
		btnGameStart.onClick = GameStart;
		btnRushGame.onClick = ShowRushSetting;
		
	    selectTeamA.onClick = ChangeTeam;
	    selectTeamB.onClick = ChangeTeam;
	    selectTeamC.onClick = ChangeTeam;
	    selectTeamD.onClick = ChangeTeam;

        btnwatchvideo.onClick = videoClick;
        // Set before Bind so the current stage id is already global while the panel builds.
        UIClass.CurrentStageID = int.Parse(stageID);
		Bind ();
        if (NewbieController.Instance != null)
        {
            // The newbie guide points at the start button, and its callback goes straight into
            // XSYDGameStar.
            showhand();
        }
    }

    void showhand()
    {
        AlertController.NewbieHand(btnGameStart.gameObject.transform.position,false,false, this.gameObject,XSYDGameStar);
    }
    /// <summary>
    /// Starts the stage without the energy, leadership and bag checks that GameStart does, and does
    /// not set UIClass.IsNeedOpenFuBen.
    /// </summary>
    void XSYDGameStar()
    {
        // Turning off the collider stops a second tap from starting another entry request.
        btnGameStart.collider.enabled = false;
        UIClass.CurrentStageID = int.Parse(stageID);
        UIClass.CurrentMoney = int.Parse(PlayerConfig.UserBasic.user_coins);
        UIClass.CurrentEXP = int.Parse(PlayerConfig.UserBasic.current_exp);
        UIClass.CurrentUserLV = int.Parse(PlayerConfig.UserBasic.user_level);
        StartCoroutine("EntryStage");
    }
    /// <summary>
    /// Story tab: the active tab and its child sprite are drawn full white, and the other tab is
    /// dimmed to half grey. ShowStarsLev does the same thing in reverse.
    /// </summary>
    void ShowStorys(GameObject go)
    {
        ShowStory.SetActive(true);
        SHowStars.SetActive(false);
        Btn_showStory.gameObject.GetComponent<UISprite>().color = new Color(1,1,1,1);
        Btn_showStory.gameObject.transform.GetChild(0).gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
        Btn_ShowStars.gameObject.GetComponent<UISprite>().color = new Color(0.5f,0.5f,0.5f,1);
        Btn_ShowStars.gameObject.transform.GetChild(0).gameObject.GetComponent<UISprite>().color = new Color(0.5f,0.5f,0.5f,1);
    }
    void ShowStarsLev(GameObject go)
    {
        ShowStory.SetActive(false);
        SHowStars.SetActive(true);
        Btn_ShowStars.gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
        Btn_ShowStars.gameObject.transform.GetChild(0).gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
        Btn_showStory.gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1);
        Btn_showStory.gameObject.transform.GetChild(0).gameObject.GetComponent<UISprite>().color = new Color(0.5f, 0.5f, 0.5f, 1);
    }
    
    void videoClick(GameObject button)
    {
        // The video panel is added as a sibling under this popup's parent, so it stays after
        // ClosePanel destroys this object.
        GameObject g = NGUITools.AddChild(this.gameObject.transform.parent.gameObject, NetworkResources.GetInstance().UIBundle.Load("LuXiangPanel") as GameObject);
        g.transform.localPosition = new Vector3(0, 0, 0);
    }

	void ClosePanel (GameObject go) {
		// Destroys the whole popup, including the spawned pet and drop icons under it.
		Destroy(this.gameObject);
	}
	
	void GameStart (GameObject go) {
		// Disabled at once against double taps. Each failed check below turns it back on; on
		// success it stays off until EntryStage fails or the scene changes.
		btnGameStart.collider.enabled = false;
        MusicCtrl.PlayEffect("button");
        SystemStruct.UserLevelProperty userLevelInfo = (SystemStruct.UserLevelProperty)SystemConfig.
            PlayerLevelTable[PlayerConfig.UserBasic.user_level];
        // Team leadership is the sum of each pet's configured leadership, compared with the cap
        // for the player's current level.
        int maxLeadership = int.Parse(userLevelInfo.MaxLeadership);
        int currentLeadership = 0;
        List<PlayerStruct.PetTeam> petTeamList = (List<PlayerStruct.PetTeam>)PlayerConfig.
            UserPetTeamList[currentTeamNo.ToString()];
        foreach (PlayerStruct.PetTeam team in petTeamList)
        {
            PlayerStruct.Pet pet = (PlayerStruct.Pet)PlayerConfig.UserPetList[team.AutoPetID];
            SystemStruct.Pet petConfig = (SystemStruct.Pet)SystemConfig.PetTable[pet.PetID];
            currentLeadership += int.Parse(petConfig.leadership);
        }
        SystemStruct.Stage stageInfo = (SystemStruct.Stage)SystemConfig.StageList[stageID];
        // Energy is checked first, then leadership, then bag space, so only the first failed check
        // shows an alert. Energy counts the stored value plus UIClass.AddVal.
        if (int.Parse(PlayerConfig.UserBasic.energy) + UIClass.AddVal < int.Parse(stageInfo.energy))
        {
            // Stored so that ShowBuyEnergy can close this alert before it opens the stamina
            // purchase.
            UIAlertGo = AlertController.ErrorTwoBtn(ChineseConfig.AlertInfo[UIClass.LanguangType][0],ShowBuyEnergy,null,null, null);
            btnGameStart.collider.enabled = true;
        }
        else if (currentLeadership > maxLeadership)
        {
            AlertController.ErrorBtn(ChineseConfig.AlertInfo[UIClass.LanguangType][2],null);
			btnGameStart.collider.enabled = true;
        }
        else if (!PlayerConfig.CheckBagSpace())
        {
            // The message gets the bag expansion charge filled in, and confirming goes to
            // MainSceneContoller.BuyBag.
            string des = string.Format(ChineseConfig.AlertInfo[UIClass.LanguangType][4], SystemConfig.ChargesInfo.BagExpansion);
            AlertController.ErrorTwoBtn(des, MainSceneContoller.Instance.BuyBag, null, null, null);
            btnGameStart.collider.enabled = true;
        }
        else
        {
            // Snapshot of stage, coins, experience and level taken before entering; EntryStage
            // sends CurrentStageID to the server.
            UIClass.CurrentStageID = int.Parse(stageID);
            UIClass.CurrentMoney = int.Parse(PlayerConfig.UserBasic.user_coins);
            UIClass.CurrentEXP = int.Parse(PlayerConfig.UserBasic.current_exp);
            UIClass.CurrentUserLV = int.Parse(PlayerConfig.UserBasic.user_level);
            // Started by name, so the string must match the EntryStage method name.
            StartCoroutine("EntryStage");
            UIClass.IsNeedOpenFuBen = true;
        }
	}
    void ShowBuyEnergy(GameObject go)
    {
        Debug.Log("ShowBuyEnergy");
		// Closes the energy alert, if it still exists, before opening the stamina purchase.
		if (UIAlertGo)
		{
        	NGUITools.Destroy(UIAlertGo);
		}
        MainSceneContoller.Instance.AddStamina();
    }

	void ShowRushSetting (GameObject go)
	{
		MusicCtrl.PlayEffect("button");
        if (isXSYD)
            return;
		

		SystemStruct.Stage stageConfig = (SystemStruct.Stage)SystemConfig.StageList[stageID];
		
		int energyCanRush = 0;
		// Number of runs the current energy pays for, using integer division: 25 energy with a
		// cost of 6 gives 4, and anything below 6 gives 0.
		int currentTili = int.Parse(PlayerConfig.UserBasic.energy);
		int needTili = int.Parse(stageConfig.energy);
		
		if (currentTili < needTili) {
			energyCanRush = 0;
		} else {
			energyCanRush = currentTili /needTili;
		}
        // The ticket count comes from the Amount of item "50006" in the player's bag.
        if (PlayerConfig.UserItemList.ContainsKey("50006"))
        {
            PlayerStruct.Item rushTicketItem = (PlayerStruct.Item)PlayerConfig.UserItemList["50006"];
            allrushTicket = int.Parse(rushTicketItem.Amount);
        }
        int starts = CalculateGetStageStar(stageConfig);
        int freeRushCount = 0;
        Debug.LogError("++++++" + PlayerConfig.StageRaidsTable[this.stageID]);
        // Three free runs per stage. With no record there are 3; a record of 2 leaves 1; a record
        // above 3 gives 0.
        if (!PlayerConfig.StageRaidsTable.ContainsKey(this.stageID))
        {
            freeRushCount = 3;
        }
        else if (int.Parse(PlayerConfig.StageRaidsTable[this.stageID].ToString()) > 3)
        {
            freeRushCount = 0;
        }
        else
        {
            freeRushCount = 3 - int.Parse(PlayerConfig.StageRaidsTable[this.stageID].ToString());
        }
        Debug.LogError("freeRushCount" + freeRushCount);
		// Only a 3-star result, as decoded by CalculateGetStageStar, reaches the rush panel;
		// otherwise a localized alert is shown.
		if (starts == 3) 
		{
			// Without energy for even one run, the stamina purchase opens instead.
			if (energyCanRush == 0) {
				MainSceneContoller.Instance.AddStamina();
			} else {
                // Below VIP 9 a run needs a ticket or a free run. The panel shows the ticket count
                // as remaining and calls SetTips(false, false).
                if (int.Parse(PlayerConfig.UserBasic.vip_level) < 9)
                {
                    if (allrushTicket == 0 && freeRushCount == 0)
                    {
                        AlertController.ErrorBtn(ChineseConfig.StageInfo[UIClass.LanguangType][3], null);
                    }
                    else
                    {
                        GameObject rushPanel = UIClass.GenerateCurrentObj("UIRushSettingPanel", this.gameObject.transform);
                        rushPanel.GetComponent<UIRushsettigScript>().stageID = this.stageID;
                        rushPanel.GetComponent<UIRushsettigScript>().remainderCount = allrushTicket;
                        rushPanel.GetComponent<UIRushsettigScript>().lblSYCS.text = allrushTicket.ToString();
                        rushPanel.GetComponent<UIRushsettigScript>().FreeCount = freeRushCount;
                        rushPanel.GetComponent<UIRushsettigScript>().SetTips(false,false);
                    }
                }
                else
                {
                    // At VIP 9 and above the remaining count is energy runs minus free runs, so 4
                    // and 1 give 3, and SetTips is called with true.
                    GameObject rushPanel = UIClass.GenerateCurrentObj("UIRushSettingPanel", this.gameObject.transform);
                    rushPanel.GetComponent<UIRushsettigScript>().stageID = this.stageID;
                    rushPanel.GetComponent<UIRushsettigScript>().remainderCount = energyCanRush-freeRushCount;
                    rushPanel.GetComponent<UIRushsettigScript>().lblSYCS.text = (energyCanRush - freeRushCount).ToString();
                    rushPanel.GetComponent<UIRushsettigScript>().FreeCount = freeRushCount;
                    rushPanel.GetComponent<UIRushsettigScript>().SetTips(true, false);
                }
			}
		} 
		else {
			AlertController.ErrorBtn(ChineseConfig.StageLbl[UIClass.LanguangType][6],null);
		}
	}

    /// <summary>
    /// The stored stage_star is a bit set: bit 0, 1 and 2 are star conditions 1, 2 and 3. The
    /// result is the number of set bits, so 5 (conditions 1 and 3) gives 2. Any value outside 1 to
    /// 7, or a stage with no record, gives 0.
    /// </summary>
    int CalculateGetStageStar(SystemStruct.Stage stage)
    {
        int rushRealStar = 0;
        if (PlayerConfig.StageHistory.ContainsKey(stage.stage_id))
        {
            PlayerStruct.Stage stageHistory = (PlayerStruct.Stage)PlayerConfig.StageHistory[stage.stage_id];
            switch (int.Parse(stageHistory.stage_star)) {
                case 1:
                case 2:
                case 4:
                    rushRealStar = 1;
                    break;
                case 3:
                case 5:
                case 6:
                    rushRealStar = 2;
                    break;
                case 7:
                    rushRealStar = 3;
                    break;
                default:
                    break;
            }
        }
        return rushRealStar;
    }

	void ChangeTeam (GameObject go) {
		// Icons from the previous team are destroyed first, so switching teams never stacks rows.
		foreach (GameObject obj in teampetlist) {
			Destroy(obj);
		}
		teampetlist.Clear ();

		// The button's GameObject name must be a digit from 1 to 4; it is the team key and selects
		// the light sprite.
		currentTeamNo = int.Parse(go.name);

	    // All four buttons are reset to dark, then only the clicked one is lit.
	    selectTeamA.gameObject.GetComponent<UISprite>().spriteName = darkbutton[0];
	    selectTeamB.gameObject.GetComponent<UISprite>().spriteName = darkbutton[1];
	    selectTeamC.gameObject.GetComponent<UISprite>().spriteName = darkbutton[2];
	    selectTeamD.gameObject.GetComponent<UISprite>().spriteName = darkbutton[3];

	    int index = int.Parse(go.name);
        string teamName = go.name;
	    go.GetComponent<UISprite>().spriteName = lightbutton[index - 1];

        // The team badge sprite name is built from the team key, so team 2 uses "004_di2.2".
        spCurrentTeam.spriteName = "004_di2." + teamName;
        spCurrentTeam.MakePixelPerfect();
		int count = 0;
		int zdl = 0;
		List<PlayerStruct.PetTeam> petTeamList = (List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList[teamName];
		if (petTeamList.Count > 0) {
			foreach (PlayerStruct.PetTeam team in petTeamList) {
				PlayerStruct.Pet pet = (PlayerStruct.Pet)PlayerConfig.
                    UserPetList[team.AutoPetID];
                // Team fight power is the sum of each member's Fight value, and it is shown in
                // lblZDL.
                zdl += int.Parse(pet.Fight);
                // The skill labels change only when a member has Leader equal to 1. Without a
                // leader they keep their previous text.
                if (int.Parse(team.Leader) == 1)
                {
                    SystemStruct.Pet petConfig = (SystemStruct.Pet)SystemConfig.PetTable[pet.PetID];
                    // A passive_skill of 0 means no skill, so both labels are cleared.
                    if (int.Parse(petConfig.passive_skill) != 0)
                    {
                        SystemStruct.StateProperty skillInfo = (SystemStruct.StateProperty)SystemConfig.
                            StateTable[petConfig.passive_skill];
                        lblSkillName.text = skillInfo.state_name;
                        lblSkillDesc.text = skillInfo.state_desc;
                    }
                    else
                    {
                        lblSkillName.text = string.Empty;
                        lblSkillDesc.text = string.Empty;
                    }
                }
                GameObject item = NGUITools.AddChild(TeamPanel,petPrefab);
                item.transform.localScale = new Vector3(0.9f,0.9f,1);
                item.GetComponent<UIPetIcon>().ClearStateAndLock = true;
                item.GetComponent<UIPetIcon>().Pet = pet;
                item.GetComponent<UIPetIcon>().DisablePressAction = true;
                item.GetComponent<UIPetIcon>().SetPetInfo();
                // Icons are placed 105 units apart starting at -160, so the third pet (count 2)
                // sits at x = 50.
                item.transform.localPosition = new Vector3(-160+count*105,0,0);
                item.name = "pet" + (count+1).ToString();
				teampetlist.Add(item);
				count++;
			}
		}
		lblZDL.text = zdl.ToString ();
        // Publishes the chosen team globally; EntryStage uses currentTeamNo for the fight team.
        UIClass.currentTeamIndex = currentTeamNo;
	}
	
	void Bind () {
		SystemStruct.Stage stageInfo = (SystemStruct.Stage)SystemConfig.StageList[stageID];
		lblStageInfo.text = stageInfo.stage_desc;
		lblNeedTili.text = stageInfo.energy;
		// A stage with no history cannot be rushed: the rush button is hidden and the start button
		// moves to the centre.
		if (!PlayerConfig.StageHistory.ContainsKey(stageID))
		{
            btnRushGame.gameObject.SetActive(false);
            btnGameStart.gameObject.transform.localPosition = Vector3.zero;
		}
		// Team A is shown first. Its GameObject name is used as the team key.
		ChangeTeam (selectTeamA.gameObject);
		List<string> DropList = (List<string>)SystemConfig.StageDropTable[stageInfo.stage_id];
		// A null drop list skips all drop icons, including the extra UIClass.ItemGetId icon.
		if (DropList != null) {
			int count = 0;
			// At most six drops are shown, in rows of four.
			if (DropList.Count > 6)
			{
				count = 6;
			}
			else
			{
				count = DropList.Count;
			}
			int k = 0;
            bool isContains = false;
            for (int i = 0; i < count; i++) {
				GameObject item = NGUITools.AddChild(GetPanel,NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
				item.GetComponent<TipItem>().BindIcon(DropList[i],0);
                // One row (up to 4 items) starts at y = -100. Two rows start higher, at -63, so
                // the block stays centred.
                float initPos=-100f;
                if(count<=4)
                {
                    initPos=-100f;
                }
                else
                {
                    initPos=-63f;
                }
				// Grid step of 60: item 5 (i = 5) sits at x = 60 + 1*60 = 120 and, with more than
				// four items, at y = -63 - 60 = -123.
				item.transform.localPosition = new Vector3 (60+(i%4)*60,initPos-60*(i/4),0);
				item.GetComponent<UIPanel>().depth = 12;
				item.GetComponent<TipItem>().spIcon.gameObject.transform.localScale = new Vector3(0.6f,0.6f,1f);
				item.GetComponent<TipItem>().btnShowPetTip.gameObject.transform.localScale = new Vector3(0.46f,0.46f,1f);
                // Only the shown drops (the first six at most) are checked, so a match beyond the
                // sixth still adds the extra icon below.
                if (DropList[i] == UIClass.ItemGetId)
                {
                    isContains = true;
                }
                k++;
            }
            // UIClass.ItemGetId is added after the drops, in slot k, which equals count. The row
            // offset uses count + 1 so the extra icon is counted in the layout.
            if (!isContains && UIClass.ItemGetId != null)
            {
                Debug.Log(UIClass.ItemGetId);
                GameObject item = NGUITools.AddChild(GetPanel, NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
                item.GetComponent<TipItem>().BindIcon(UIClass.ItemGetId, 0);
                float initPos = -100;
                if (count + 1 <= 4)
                {
                    initPos = -100f;
                }
                else
                {
                    initPos = -63f;
                }
                
                item.transform.localPosition = new Vector3(60 + (k % 4) * 60, initPos - 60 * (k / 4), 0);
                item.GetComponent<UIPanel>().depth = 12;
                item.GetComponent<TipItem>().spIcon.gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
                item.GetComponent<TipItem>().btnShowPetTip.gameObject.transform.localScale = new Vector3(0.46f, 0.46f, 1f);
                // Cleared so the extra item appears only in the next popup that binds it.
                UIClass.ItemGetId = null;
            }
		}

        if (PlayerConfig.StageHistory.ContainsKey(stageInfo.stage_id))
        {
            PlayerStruct.Stage stage = (PlayerStruct.Stage)PlayerConfig.StageHistory[stageInfo.stage_id];
            // The raw bit set is passed on, so ShowStageStars can light each condition separately.
            int StarNum = int.Parse(stage.stage_star);
            ShowStageStars(StarNum);
        }
        // Star condition texts come from the stage star table. If the stage has no entry, the
        // labels keep their existing text.
        if (SystemConfig.StageStarTable.ContainsKey(stageInfo.stage_id))
        {
            SystemStruct.StageStar StarTiaojian = (SystemStruct.StageStar)SystemConfig.StageStarTable[stageInfo.stage_id];
            Stars_Tiaojian1.text = StarTiaojian.star_1_desc;
            Stars_Tiaojian2.text = StarTiaojian.star_2_desc;
            Stars_Tiaojian3.text = StarTiaojian.star_3_desc;
        }
    }

    void ShowStageStars(int StarNum)
    {
        // Same bit set as CalculateGetStageStar: Stars_isOver1, 2 and 3 get "003_star_1" when bit
        // 0, 1 or 2 is set, so 6 lights stars 2 and 3. A value outside 0 to 7 leaves the sprites
        // as they were.
        switch (StarNum)
        {
            case 0:
                Stars_isOver1.spriteName = "003_star_2";
                Stars_isOver2.spriteName = "003_star_2";
                Stars_isOver3.spriteName = "003_star_2";
                break;
            case 1:
                Stars_isOver1.spriteName = "003_star_1";
                Stars_isOver2.spriteName = "003_star_2";
                Stars_isOver3.spriteName = "003_star_2";
                break;
            case 2:
                Stars_isOver1.spriteName = "003_star_2";
                Stars_isOver2.spriteName = "003_star_1";
                Stars_isOver3.spriteName = "003_star_2";
                break;
            case 3:
                Stars_isOver1.spriteName = "003_star_1";
                Stars_isOver2.spriteName = "003_star_1";
                Stars_isOver3.spriteName = "003_star_2";
                break;
            case 4:
                Stars_isOver1.spriteName = "003_star_2";
                Stars_isOver2.spriteName = "003_star_2";
                Stars_isOver3.spriteName = "003_star_1";
                break;
            case 5:
                Stars_isOver1.spriteName = "003_star_1";
                Stars_isOver2.spriteName = "003_star_2";
                Stars_isOver3.spriteName = "003_star_1";
                break;
            case 6:
                Stars_isOver1.spriteName = "003_star_2";
                Stars_isOver2.spriteName = "003_star_1";
                Stars_isOver3.spriteName = "003_star_1";
                break;
            case 7:
                Stars_isOver1.spriteName = "003_star_1";
                Stars_isOver2.spriteName = "003_star_1";
                Stars_isOver3.spriteName = "003_star_1";
                break;
            default:
                break;
        }
    }
	
	public IEnumerator EntryStage () {
        // ActivityWorldType "5" selects Boss and "3" selects Tower; any other value, including
        // empty, selects a normal Stage.
        if (ActivityWorldType == "5")
        {
            UIClass.GameMethod = SystemStruct.GameMethod.Boss;
        }
        else if (ActivityWorldType == "3")
        {
            UIClass.GameMethod = SystemStruct.GameMethod.Tower;
        }
        else
        {
            UIClass.GameMethod = SystemStruct.GameMethod.Stage;
        }
        Debua.WANGHUAN(UIClass.GameMethod,null);
		// The request sends the user id and UIClass.CurrentStageID, so callers set that id before
		// starting the coroutine.
		string postString = "userid="+PlayerConfig.UserID+"&stageid="+UIClass.CurrentStageID.ToString();
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientStageApi+"/entry",postString,false);
		string requestString = string.Empty;
		// Waits for the request; the callback writes the response into requestString before
		// parsing.
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],(string value)=>{requestString=value;},httpString[1], true, null));
        Debua.WANGHUAN(requestString, null);
		JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "EntryStage");
		// A failed or rejected response re-enables the start button, and nothing is loaded.
		if (json == null)
		{
			btnGameStart.collider.enabled = true;
			yield break;
		}
		
		// The stage entry data is loaded first; the fight team is then built from currentTeamNo.
		LoadData.LoadStageEntry(json,false);
		LoadData.InitFightTeamPropertyList(currentTeamNo);
        if (loadingclose == null)
        {
            loadingclose = NGUITools.AddChild(this.gameObject.transform.parent.gameObject, NetworkResources.GetInstance().UIBundle.Load("UILoadingClose") as GameObject);
            // Scene id 2 is handed to the loading panel, which is added next to this popup under
            // the same parent.
            loadingclose.GetComponent<UILoading>().ScenesID = 2;
        }
    }
}
