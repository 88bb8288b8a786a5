/*
 * Controls the main ladder screen. Start sets the static Instance, wires the buttons by object
 * name and starts LadderBasicData. That coroutine posts the user id to the PvpApi info endpoint
 * and fills in the win and loss counts, the score or placeholder, the rank sprite, the win rate,
 * the rich-text match history, the award list and the season dates. The same values are also
 * packed into a PlayerMass and added to playma. The click handler dispatches on the button's
 * GameObject name to close the screen, start matchmaking, open the team editor or spawn the help,
 * leaderboard and award panels. Other panels read from Instance; LadderFitController reads
 * WinningValue from it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

    
public class LadderMatchController : MonoBehaviour {
    public UISprite LadderLevel;
    public List<UIEventListener> EventHandle;
    
    private int currentShowType = 0;
    public UILabel WinTimes;
    public UILabel LossTimes;
    public UILabel IntegralValue;
    public UILabel WinningValue;
    private int winTimes = 0;
    private int lostTime = 0;
    private int stacks = 0;
    
    public UILabel CompeteResult;
    public UIEventListener Btn_close;
    public GameObject TeamPanel;
    private bool eventAction = false;
    private List<string> teamBrachHightLight = new List<string>();
    private List<string> teamBrachDark = new List<string>();
    private List<string> teamKeyList = new List<string>();
    /// <summary>
    /// NGUI colour tags; text after a tag takes that colour until a closing "[-]".
    /// </summary>
    private string redColor = "[FF0000]";
    private string greenColor = "[00FF7F]";
    private string blueColor = "[40E0D0]";
    private string yellowColor = "[FFE384]";

    /// <summary>
    /// Per-entry team lists that loadTopData pairs by position with the leaderboard rows it parses.
    /// </summary>
    private List<List<LadderTeamPetStruct>> ladderTeamList = new List<List<LadderTeamPetStruct>>();
    private List<LadderTopStruct> ActionLadderTopList = new List<LadderTopStruct>();
    private List<LadderSeasonStruct> ladderSeasonList = new List<LadderSeasonStruct>();
    private List<LadderAwardStruct> ladderAwardList = new List<LadderAwardStruct>();

    public UILabel beginCompeteTime;
    /// <summary>
    /// Set in Start and cleared only by the cl_btn branch.
    /// </summary>
    public static LadderMatchController Instance;

    /// <summary>
    /// The player's total ladder match count from the server; below 10 the rank sprite is hidden,
    /// and it also drives the extra history lines.
    /// </summary>
    public int selfTimes = 0;

    public List<PlayerMass> playma = new List<PlayerMass>();
    /// <summary>
    /// PlayerPrefs key for the saved ladder team index, built when the component is constructed.
    /// </summary>
    private string keys = PlayerConfig.UserBasic.user_id + "LadderTeamID";
	// Use this for initialization
	void Start () {
        // Close only destroys the panel; unlike cl_btn, it leaves Instance and UIClass.LadderPPing
        // unchanged.
        Btn_close.onClick = Close;
        AddTeamKey();
        Instance = this;
        for (int i = 0; i < EventHandle.Count; i++) {
            EventHandle[i].onClick = EventHandleFunction;
        }
        beginCompeteTime.text = ChineseConfig.CompeteBeginTime[UIClass.LanguangType][0];
        this.StartCoroutine("LadderBasicData");
        
        
        
	}
    private void Close(GameObject go)
    {
        Destroy(this.gameObject);
    }
    
    private void EventHandleFunction(GameObject pt) {
        MusicCtrl.PlayEffect("button");
        if (!eventAction) {
            if (Input.touchCount < 2) {
                // Same debounce as the other ladder panels: one accepted click per
                // UIClass.EventGap seconds, and touches of two or more fingers are ignored.
                eventAction = true;
                this.Invoke("activeEventAction", UIClass.EventGap);
                switch (pt.gameObject.name) {
                    case "cl_btn":
                        Instance = null;
                        UIClass.LadderPPing = false;
                        Destroy(this.gameObject);
                        break;
                    case "pp_btn":
                        // UIClass.LadderPPing blocks joining twice while a search is running;
                        // cl_btn and the wait panel's exit clear it.
                        if (!UIClass.LadderPPing) {
                            UIClass.LadderPPing = true;
                            MusicController.Instance.JoinPvpGame();
                        }
                        break;
                    case "tm_btn":
                        TeamPanel.gameObject.SetActive(true);
                        BindTeamMessage();
                        break;
                    case "intr_btn":
                        GameObject helpInforObj = NGUITools.AddChild(this.gameObject, NetworkResources.GetInstance().UIBundle.Load("TianTiShouMingPanel") as GameObject);

                        break;
                    case "tt_btn":
                        UIClass.GenerateCurrentObj("TianTIList", this.transform);
                        break;
                    case "sj_btn":
                        GameObject awardObj = UIClass.GenerateCurrentObj("LadderAwardPanel", this.transform);
                        // Passes the award list as loaded so far; it stays empty until
                        // LadderBasicData has parsed "bonus".
                        awardObj.GetComponent<LadderAwardController>().SetCurrentLadderAwardInfo(this.ladderAwardList);
                        break;
                    default:

                        break;
                }
            }
        }
    }
    
    private void BindTeamMessage() {
       
       int selefIndex = 0;
       // Falls back to team 0 when nothing is saved; FirstShow is given the index plus one.
       if (PlayerPrefs.HasKey(keys))
       {
           selefIndex = (int)PlayerPrefs.GetInt(keys);
       }
       else
       {
           selefIndex = 0;
       }
			TeamPanel.transform.GetChild(0).GetComponent<PveTeamChangeControlls>().FirstShow(selefIndex + 1);
	

    }
    private void exitTeamPanel() {
        this.TeamPanel.gameObject.SetActive(false);

    }

    private void AddTeamKey() {
        teamKeyList.Clear();
        foreach (string keys in  PlayerConfig.UserPetTeamList.Keys) {
            teamKeyList.Add(keys);
        }
    }
    /// <summary>
    /// Sizes the label's BoxCollider to its current height. The centre sits half the height down,
    /// so the box spans from the label's top to its bottom.
    /// </summary>
    private void setCompeteResultLabelCollider() {
        int Height = this.CompeteResult.height;
        BoxCollider resultCol = this.CompeteResult.GetComponent<BoxCollider>();
        resultCol.center = new Vector3(205, -Height / 2, 0);
        resultCol.size = new Vector3(420, Height, 1);
        
    }
    private void activeEventAction() {
        eventAction = false;
    }

    private IEnumerator LadderBasicData(){
        PlayerMass po = new PlayerMass();
        string postString = "userid=" + PlayerConfig.UserID;
        // The result is used as [0] = request URL and [1] = post data for CheckForMissingURL.
        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.PvpApi + "/info", postString, false);
        string requsetText = string.Empty;
        // Waits for the nested request coroutine; its callback stores the response text before
        // parsing continues.
        yield return this.StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], (string value) =>
        {
            requsetText = value;
        }
        , HttpParame[1]));
        
        UIClass.Yululu("ladder data >>>>>>>>> " + requsetText);
        Boomlagoon.JSON.JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "LadderBasicData");
        // A null result stops the coroutine, and no labels are updated.
        if (getBackJson == null) {
            yield break;
        }
        // Without "self_times", selfTimes keeps its previous value, which is 0 on the first load.
        if (getBackJson.ContainsKey("self_times")) {
            selfTimes = int.Parse(getBackJson["self_times"].Str);
            UIClass.SelfTotalPvpTimes = selfTimes;
        }

        // Under 10 matches, the rank sprite is hidden and the score label shows placeholder text
        // instead of "score".
        if (selfTimes < 10) {
            NGUITools.SetActive(LadderLevel.gameObject, false);
            IntegralValue.text = ChineseConfig.CompeteBeginTime[UIClass.LanguangType][2];
        } else {
            NGUITools.SetActive(LadderLevel.gameObject, true);
            IntegralValue.text = getBackJson["score"].Str;
        }
        
        // "win", "lost" and "streak" must be present as integer strings.
        winTimes = int.Parse(getBackJson["win"].Str);
        lostTime = int.Parse(getBackJson["lost"].Str);
        stacks = int.Parse(getBackJson["streak"].Str);
        
        this.WinTimes.text = winTimes.ToString();
        this.LossTimes.text = lostTime.ToString();
        
        po.Wintime = winTimes.ToString();
        po.Streak = stacks.ToString();
        // "-1" stands in for the score only when the "score" value is null.
        if (getBackJson["score"]== null)
        {
            po.Jifen = "-1";
        }
        else
        {
            po.Jifen = getBackJson["score"].Str;
        }
        if (getBackJson["score"] != null)
        {
            // The rank sprite name ends in the level number for the current score.
            LadderLevel.spriteName = "009_duanwei" + (int.Parse(UIClass.GetCurrentLadderLevel(int.Parse(getBackJson["score"].Str)).level).ToString());
        }
        LadderLevel.MakePixelPerfect();
        if (winTimes + lostTime != 0) {
            // Integer percentage, truncated. For example, 7 wins and 3 losses give 70%, and 2 wins
            // and 1 loss give 66%. The zero-games branch avoids dividing by zero.
            int rataWin = (int)(float.Parse(winTimes.ToString()) / float.Parse((winTimes + lostTime).ToString()) * 100); 
            this.WinningValue.text = rataWin.ToString() + "%";
            po.Shenglv = rataWin.ToString()+"%";
        } else {
            this.WinningValue.text = "0%";
            po.Shenglv = "0%";
        }
        
        // "history" and "bonus" must both be arrays.
        loadHistoryData(getBackJson["history"].Array);

        loadAwardData(getBackJson["bonus"].Array);
        
        // Without "season", the label shows the default text set in Start.
        if (getBackJson.ContainsKey("season")) {
            loadSeasonData(getBackJson["season"].Array);
            beginCompeteTime.text = string.Format(ChineseConfig.CompeteBeginTime[UIClass.LanguangType][1], ladderSeasonList[0].BeginTime, ladderSeasonList[0].CloseTime);
        } else {
            beginCompeteTime.text = ChineseConfig.CompeteBeginTime[UIClass.LanguangType][0];
        }
        
        // One PlayerMass is added per load, so repeated loads add more entries.
        playma.Add(po);

    }
    
    private void loadSeasonData(Boomlagoon.JSON.JSONArray seasonData) {
        ladderSeasonList.Clear();
        // Only one season is kept: elements 3 and 4 of the season array are its begin and close
        // times.
        Boomlagoon.JSON.JSONArray season = Boomlagoon.JSON.JSONArray.Parse(seasonData.ToString());
        LadderSeasonStruct seasonStruct = new LadderSeasonStruct();
        seasonStruct.BeginTime = season[3].Str;
        seasonStruct.CloseTime = season[4].Str;
        ladderSeasonList.Add(seasonStruct);
    }
    private void loadAwardData(Boomlagoon.JSON.JSONArray awardData) {
        ladderAwardList.Clear();
        foreach (Boomlagoon.JSON.JSONValue award in awardData) {
            // Each award is an array of [ladder level, award id, count].
            Boomlagoon.JSON.JSONArray awardDataValue = Boomlagoon.JSON.JSONArray.Parse(award.ToString());
            LadderAwardStruct awardStruct = new LadderAwardStruct();
            awardStruct.LadderLevel = awardDataValue[0].Str;
            awardStruct.AwardID = awardDataValue[1].Str;
            awardStruct.AwardNum = awardDataValue[2].Str;
            ladderAwardList.Add(awardStruct);
        }
    }
    /// <summary>
    /// Each row is [nickname, score, optional times], with times defaulting to "0". Row n takes
    /// ladderTeamList[n], so that list needs at least as many teams as rows.
    /// </summary>
    private void loadTopData(Boomlagoon.JSON.JSONArray topData) {
        int index = 0;
        foreach (Boomlagoon.JSON.JSONValue brach in topData) {
            Boomlagoon.JSON.JSONArray brachValue = Boomlagoon.JSON.JSONArray.Parse(brach.ToString());
            LadderTopStruct topStruct = new LadderTopStruct();
            topStruct.NickName = brachValue[0].Str;
            topStruct.PvpScore = brachValue[1].Str;
            if (brachValue.Length > 2) {
                topStruct.TopTimes = brachValue[2].Str;
            } else {
                topStruct.TopTimes = "0";
            }
            // The new list is replaced at once by the team at the same position.
            topStruct.TeamList = new List<LadderTeamPetStruct>();
            topStruct.TeamList = ladderTeamList[index];
            ActionLadderTopList.Add(topStruct);
            index++;
        }
    }
    /// <summary>
    /// Clears the target and refills it. Each row is [auto id, pet id, level, attack order, leader
    /// flag, optional fight]. Fight defaults to "200" and Exp is always "38".
    /// </summary>
    private static void LoadTeamList(Boomlagoon.JSON.JSONArray json,List<LadderTeamPetStruct> actionTeamList) {
        actionTeamList.Clear();
        foreach (Boomlagoon.JSON.JSONValue teamBrach in json) {
            
            Boomlagoon.JSON.JSONArray teamBrachValue = Boomlagoon.JSON.JSONArray.Parse(teamBrach.ToString());
            LadderTeamPetStruct teamBrachStruct = new LadderTeamPetStruct();
            teamBrachStruct.AutoID = teamBrachValue[0].Str;
            teamBrachStruct.PetID = teamBrachValue[1].Str;
            teamBrachStruct.Level = teamBrachValue[2].Str;
            teamBrachStruct.AtkOrder = teamBrachValue[3].Str;
            teamBrachStruct.Isleader = teamBrachValue[4].Str;
            if (teamBrachValue.Length > 5) {
                teamBrachStruct.Fight = teamBrachValue[5].Str;
            } else {
                teamBrachStruct.Fight = "200";
            }
            teamBrachStruct.Exp = "38";
            
            actionTeamList.Add(teamBrachStruct);
        }
    }
    

    /// <summary>
    /// Rebuilds CompeteResult as one rich-text block, with blank lines between entries. Each entry
    /// needs score_change, result, score_before, nickname and create_time.
    /// </summary>
    private void loadHistoryData(Boomlagoon.JSON.JSONArray history) {
        int j = 0;
        this.CompeteResult.text = string.Empty;
        foreach (Boomlagoon.JSON.JSONValue element in history) {
            Boomlagoon.JSON.JSONObject elementValue = Boomlagoon.JSON.JSONObject.Parse(element.ToString());
            int isWin = 1;
            string nickNamecolor = greenColor;
            string intetrIntegral = blueColor;
            string changeValue = elementValue["score_change"].Str;
            int winLossScore = 0;
            // Result "1" is a win; anything else is a loss. A loss uses red and text entry 2
            // instead of 1, and its change value is shown as received.
            if (elementValue["result"].Str != "1") {
                isWin = 2;
                nickNamecolor = redColor;
                intetrIntegral = redColor;
                // Score after the match is score_before plus score_change in both branches. For
                // example, 1200 and -25 give 1175.
                winLossScore = int.Parse(elementValue["score_before"].Str) + int.Parse(elementValue["score_change"].Str);
            } else {
                changeValue = "+" + changeValue;
                winLossScore = int.Parse(elementValue["score_before"].Str) + int.Parse(elementValue["score_change"].Str);
            }
            string changeValueColor = intetrIntegral + changeValue + "[-]";
            string nickNameResult = yellowColor + elementValue["nickname"].Str + "[-]";



            // Level numbers before and after the match. LadderLevelVar is indexed by level minus
            // one, so levels start at 1.
            int beforeLadderLevel = int.Parse(UIClass.GetCurrentLadderLevel(int.Parse(elementValue["score_before"].Str)).level);
            int afterLadderLevel = int.Parse(UIClass.GetCurrentLadderLevel(winLossScore).level);

            if (selfTimes >= 10)
            {
                // Let d be selfTimes minus the history length. When d is under 10, this line is
                // added before entry j = d. For example, 10 matches with 8 entries gives d = 2, so
                // the line comes before the third entry. It is never added when d is at least the
                // history length.
                if (selfTimes - history.Length < 10 && j == (selfTimes - history.Length))
                {
                    this.CompeteResult.text += (string.Format(ChineseConfig.LadderVar[UIClass.LanguangType][6],greenColor + ChineseConfig.LadderLevelVar[UIClass.LanguangType][afterLadderLevel - 1] + "[-]") + "\n\n");
                }
            }

            string upgradeLabel = string.Format(ChineseConfig.LadderVar[UIClass.LanguangType][0], getCurrentTimeActionTime(elementValue["create_time"].Str), nickNameResult, nickNamecolor + ChineseConfig.LadderVar[UIClass.LanguangType][isWin] + "[-]", changeValueColor);
            this.CompeteResult.text += upgradeLabel + "\n\n";

            // Level-change lines follow only entries with j < d. A rise uses text 3 in green and a
            // fall uses text 4 in red. For example, 15 matches with 10 entries allows them after
            // entries 0 to 4.
            if (selfTimes > 10) {
                if (j < (selfTimes - history.Length)) {
                    if (afterLadderLevel > beforeLadderLevel) {
                        this.CompeteResult.text += (string.Format(ChineseConfig.LadderVar[UIClass.LanguangType][3],greenColor + ChineseConfig.LadderLevelVar[UIClass.LanguangType][afterLadderLevel - 1] + "[-]") + "\n\n");
                    } else if (afterLadderLevel < beforeLadderLevel) {
                        this.CompeteResult.text += (string.Format(ChineseConfig.LadderVar[UIClass.LanguangType][4], redColor + ChineseConfig.LadderLevelVar[UIClass.LanguangType][afterLadderLevel - 1] + "[-]") + "\n\n");
                    }
                }
            }
            
            j++;
        }
        // Run 0.1 s later, so the collider takes whatever height the label reports then.
        this.Invoke("setCompeteResultLabelCollider", 0.1f);
    }



    /// <summary>
    /// Treats the value as seconds and uses the largest unit that fits, with integer division. For
    /// example, 90 gives 1 with unit text 1, and 7200 gives 2 with unit text 2.
    /// </summary>
    private string getCurrentTimeActionTime(string timeValue) {
        string resultValue = string.Empty;
        int timeStamp = int.Parse(timeValue);
        if (timeStamp < 60) {
            resultValue = timeStamp.ToString() + ChineseConfig.TimeVar[UIClass.LanguangType][0];
        } else if (timeStamp < 3600) {
            resultValue = (timeStamp / 60).ToString() + ChineseConfig.TimeVar[UIClass.LanguangType][1];
        } else if (timeStamp < 3600 * 24) {
            resultValue = (timeStamp / 3600).ToString() + ChineseConfig.TimeVar[UIClass.LanguangType][2];
        } else {
            resultValue = (timeStamp / (3600 * 24)).ToString() + ChineseConfig.TimeVar[UIClass.LanguangType][3];
        }
        return resultValue;
    }
}
