/*
 * Runs the arena ranking panel. On start it shows the player's selected pet team, then either
 * reuses the ranking, opponent, history and award data cached in UIClass (if it is under 300
 * seconds old and no refresh is flagged) or downloads it with DownRankList, which then calls
 * BindSlefInfo. BindSlefInfo fills the opponent slots and starts a once-per-second CancleRestTime
 * countdown toward NeedTime. Button clicks are routed by GameObject name through OpenPanel. The
 * challenge button either fetches new opponents once the cooldown is over, or offers a paid
 * cooldown clear through CdClear, which flags UIClass.IsCanResfresh so the next opening downloads
 * fresh data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

public class PVEContoller : MonoBehaviour
{
    #region Comment

    private static Dictionary<string, int> kn;

    public UIEventListener btnClose;
    public UIEventListener btnChangeTeam;
    public UIEventListener btnHeroShow;
    public UIEventListener btnPVELog;
    public UIEventListener btnAward;
    public UIEventListener btnChallenge;
    public UILabel lblMyRank;
    public UILabel lblTeamPower;
    public GameObject CurrentTeamInfo; 
   
    public UILabel lblMyRestTimes;
    public UILabel lblTiaoZhanTime;
    public UILabel ReZhanDouNeed;
    public GameObject IsZhanDouOk;
    /// <summary>
    /// Opponent slots: slot i shows opponent i, and BindSlefInfo switches the slots on and off for
    /// up to three opponents.
    /// </summary>
    public GameObject[] OpponentsMassages;
    public GameObject[] ShowOpponentsMassages; 
    public GameObject PetPrefab;
    public GameObject ChangeTeamPanel;

    public UILabel MyListLbl;
    public UILabel RestTimeLbl;
    public UILabel lblChangeEnemy;
    public UILabel ZaiCiLbl;
    /// <summary>
    /// Icons built by BindDefaultTeamInfo. Each rebind destroys and clears them first, so repeated
    /// calls don't stack icons under CurrentTeamInfo.
    /// </summary>
    private ArrayList petIconTeamList = new ArrayList();
    /// <summary>
    /// Team lists in the order UserPetTeamList.Keys enumerates them, so a saved team number is used
    /// directly as an index here.
    /// </summary>
    private ArrayList teampetcountlist = new ArrayList();
    /// <summary>
    /// Per-user PlayerPrefs key holding the zero-based selected team index. The initializer reads
    /// PlayerConfig.UserBasic when the component is created, so user data must already be loaded by
    /// then.
    /// </summary>
    private string keys = PlayerConfig.UserBasic.user_id+"PVESElectTeamNO"; 
    public UILabel ClearCdNeed;

    /// <summary>
    /// These static lists are reassigned to the UIClass lists after a load or cache hit, so both
    /// names then refer to the same list objects and clearing one clears the other.
    /// </summary>
    public static List<SystemStruct.MyPveRank> MyPveList = new List<SystemStruct.MyPveRank>();
    public static List<SystemStruct.PveRank> PveRankList = new List<SystemStruct.PveRank>();
    public static List<SystemStruct.PveRank> MyOpponents = new List<SystemStruct.PveRank>();
    public static List<SystemStruct.PveHistory> PveHistory = new List<SystemStruct.PveHistory>();
    public static List<SystemStruct.PVEAward> PveAwardList = new List<SystemStruct.PVEAward>();
    public static ArrayList PveAwardRange = new ArrayList(); 
    /// <summary>
    /// One entry per ranking row, index-aligned with PveRankList. Each entry is a list of
    /// two-string pairs and is empty when the row had no team data.
    /// </summary>
    public static List<List<string[]>> RankTeamMessage = new List<List<string[]>>();

    /// <summary>
    /// Moment the challenge cooldown ends, set from the server's cd_time or reset to now by
    /// ReSetCD.
    /// </summary>
    public DateTime NeedTime = new DateTime();
    public TimeSpan spTime = new TimeSpan();
    /// <summary>
    /// Whole seconds left on the cooldown, clamped to 0. ChangeChallenge treats 0 as "may refresh
    /// opponents" and any positive value as "offer a paid clear".
    /// </summary>
    public int RestTime = 0;
    private GameObject tempObj;
    /// <summary>
    /// Attempts used, as reported by the server's "times" field. BindSlefInfo shows five minus
    /// this.
    /// </summary>
    public int times = 0;

    /// <summary>
    /// Team lists index-aligned with MyOpponents. BindSlefInfo reads OpponentsTeam[i] for every
    /// opponent i, so it needs at least as many entries.
    /// </summary>
    private List<List<string[]>> OpponentsTeam = new List<List<string[]>>();
    /// <summary>
    /// Zero-based index into teampetcountlist. ChangeTeam passes it on as a one-based number.
    /// </summary>
    public int currentTeamNo;
    #endregion
     
    public static PVEContoller Instance;

    /// <summary>
    /// Busy flag for the opponent refresh. ChangeChallenge clears it before starting
    /// ReSetEnemyMassage, and that coroutine sets it back at its end, so a second click cannot
    /// start an overlapping request.
    /// </summary>
    private bool CanCHangTeam = true; 

    void Start()
    {
        ZaiCiLbl.text = ChineseConfig.PveLbl[UIClass.LanguangType][10];
        MyListLbl.text = ChineseConfig.PveLbl[UIClass.LanguangType][0];
        RestTimeLbl.text= ChineseConfig.PveLbl[UIClass.LanguangType][1];
        btnClose.onClick = Close;

        Instance = this;
       
        btnChangeTeam.onClick = OpenPanel;
        btnHeroShow.onClick = OpenPanel;
        btnPVELog.onClick = OpenPanel;
        btnAward.onClick = OpenPanel;
        btnChallenge.onClick = OpenPanel;

        // Only needs PlayerConfig data, so the team is shown before any ranking data arrives.
        BindDefaultTeamInfo(); 
     
        string pveFirstKey = PlayerConfig.UserBasic.user_id + "firstPve";
        // The intro tip appears once per user id, and only when user_level parses to exactly 10.
        // The key is then written so later openings skip it.
        if (!PlayerPrefs.HasKey(pveFirstKey) && int.Parse(PlayerConfig.UserBasic.user_level) == 10)
        {
            AlertController.Tips("PVEDesc", null, null, null);
            PlayerPrefs.SetInt(pveFirstKey, 1);
            PlayerPrefs.SetInt(PlayerConfig.UserBasic.user_id +"isOpenedJJC",0);
        }
           
        CanCHangTeam = true;

        // An unset timestamp is replaced with now before the cache age is measured.
        if (UIClass.FirstJoinPVE == DateTime.MinValue)
        {
            UIClass.FirstJoinPVE = DateTime.Now;
        }

        TimeSpan sjs = DateTime.Now - UIClass.FirstJoinPVE;

        Debug.Log(sjs);
        // Cache age in seconds is built from the Hours, Minutes and Seconds parts. For example, 4
        // min 30 s gives 270, which is at most 300, so the cached UIClass data is reused unless a
        // refresh was flagged.
        if (sjs.Hours*3600 + sjs.Minutes*60 +sjs.Seconds <= 300 && !UIClass.IsCanResfresh)
        {
            MyPveList = UIClass.MyPveList;
            PveRankList = UIClass.PveRankList;
            MyOpponents = UIClass.MyOpponents;
            PveHistory = UIClass.PveHistory;
            PveAwardList = UIClass.PveAwardList;
            PveAwardRange = UIClass.PveAwardRange;
            RankTeamMessage = UIClass.RankTeamMessage;
            OpponentsTeam = UIClass.OpponentsTeam;

            times = UIClass.PveTimes;
            NeedTime = UIClass.NeedTime;
         BindSlefInfo(); 
        }
        else
        {
            Debug.Log("ssss");
            // Started by name. DownRankList fills the caches and finishes by calling BindSlefInfo,
            // so the UI is bound only after the response is parsed.
            StartCoroutine("DownRankList");  
        }
         
        ClearCdNeed.text = SystemConfig.ChargesInfo.PveClearCD;
    }

    /// <summary>
    /// Binds the player's own rank and attempts and the opponent slots from the current lists. It
    /// requires MyPveList to hold at least one entry and OpponentsTeam to be at least as long as
    /// MyOpponents.
    /// </summary>
    private void BindSlefInfo()
    {
        if (times <=5)
        {
            // For example, times = 2 shows "3 / 5". Any value above 5 shows "0 / 5" rather than a
            // negative count.
            lblMyRestTimes.text = (5 - times).ToString() + " / 5";
        } 
        else
        {
            lblMyRestTimes.text = "0 / 5"; 
        }
        
        lblMyRank.text = MyPveList[0].RankNum;
        // Slot visibility follows the opponent count: 0 hides all three, 1 and 2 show the first
        // one or two, and 3 or more show all three.
        if (MyOpponents.Count == 2)
        {
            NGUITools.SetActive(OpponentsMassages[2], false);
            NGUITools.SetActive(OpponentsMassages[1], true);
            NGUITools.SetActive(OpponentsMassages[0], true);
        }

        if (MyOpponents.Count == 1)
        {
            NGUITools.SetActive(OpponentsMassages[2], false);
            NGUITools.SetActive(OpponentsMassages[1], false);
            NGUITools.SetActive(OpponentsMassages[0], true);
        }

        if (MyOpponents.Count == 0)
        {
            NGUITools.SetActive(OpponentsMassages[2], false);
            NGUITools.SetActive(OpponentsMassages[1], false);
            NGUITools.SetActive(OpponentsMassages[0], false);
        }
        else if (MyOpponents.Count >= 3)
        {
            NGUITools.SetActive(OpponentsMassages[2], true);
            NGUITools.SetActive(OpponentsMassages[1], true);
            NGUITools.SetActive(OpponentsMassages[0], true);
        }

        // Slot i gets opponent i's name, rank, power and leader pet, plus its team list for the
        // pop-up panel.
        for (int i = 0; i < MyOpponents.Count; ++i)
        {
            PveOpponentsItems enemy = OpponentsMassages[i].GetComponent<PveOpponentsItems>();
            enemy.LadderPet.DisablePressAction = true;
            enemy.LadderPet.ClearStateAndLock = true;


            enemy.PlayerName.text = MyOpponents[i].UserName;
            enemy.PlayerListNum.text = MyOpponents[i].Rank;
            enemy.PlayerZhandouli.text = MyOpponents[i].ZhanDouLi;
            enemy.LadderPet.Pet.AutoPetID = MyOpponents[i].TeamId;
            enemy.LadderPet.Pet.PetID = MyOpponents[i].LeaderPetId;
            enemy.LadderPet.Pet.Level = MyOpponents[i].LeaderPetLevel;

            enemy.LadderPet.SetPetInfo();
            enemy.LadderPet.collider.enabled  = true;
             // Holding the leader icon shows the slot's ShowMassage panel, and releasing hides it
             // (see ShowMessage).
             enemy.LadderPet.GetComponent<UIEventListener>().onPress = ShowMessage;
           
            // An empty team list leaves the panel's PetTeams as it was before; Bind is called
            // either way.
            if (OpponentsTeam[i].Count != 0)
            {
                OpponentsMassages[i].transform.FindChild("ShowMassage").GetComponent<PveOpponentsMassage>().PetTeams = OpponentsTeam[i];
            } 
            OpponentsMassages[i].transform.FindChild("ShowMassage").GetComponent<PveOpponentsMassage>().Bind(MyOpponents[i]);
        }
        // First tick runs immediately, then every second while this component exists.
        InvokeRepeating("CancleRestTime", 0, 1);
    }

    /// <summary>
    /// go is the slot's leader-pet icon. Its parent is the slot, whose ShowMassage child is shown
    /// while pressed and hidden on release.
    /// </summary>
    void ShowMessage(GameObject go,bool ispress)
    {
        if (ispress)
        { 
            NGUITools.SetActive(go.transform.parent.transform.FindChild("ShowMassage").gameObject, true); 
        }
        else
        {
            NGUITools.SetActive(go.transform.parent.transform.FindChild("ShowMassage").gameObject, false); 
        }  
    }
     
    /// <summary>
    /// Recomputes the seconds left until NeedTime from its Minutes and Seconds parts and updates
    /// the countdown labels, the red or white colour of the attempts label, and the change-enemy
    /// button text.
    /// </summary>
    void CancleRestTime()
    {
        spTime = NeedTime - DateTime.Now;
        RestTime = int.Parse(spTime.Minutes.ToString()) * 60 + int.Parse(spTime.Seconds.ToString());
        int minuts = int.Parse(spTime.Minutes.ToString());
        int seconds = int.Parse(spTime.Seconds.ToString());


        // Once NeedTime has passed, the parts are zero or negative, so the value clamps to 0, the
        // cooldown marker hides, and the refresh label text is shown.
        if (RestTime <= 0)
        {
            RestTime = 0;
            lblMyRestTimes.color = Color.white;
            NGUITools.SetActive(IsZhanDouOk, false);
            lblTiaoZhanTime.text = RestTime.ToString() + ChineseConfig.PveLbl[UIClass.LanguangType][11];
            lblChangeEnemy.text = ChineseConfig.PveChangeEnemy[UIClass.LanguangType][1];
        }
        else
        {
            lblMyRestTimes.color = Color.red;
            NGUITools.SetActive(IsZhanDouOk, true);
            // Seconds under 10 get a leading zero. For example, 3 min 7 s shows "3 : 07".
            if (seconds<10)
            {
                lblTiaoZhanTime.text = minuts.ToString() + " : 0" + seconds.ToString() + " 后";
            }
            else
            {
                lblTiaoZhanTime.text = minuts.ToString() + " : " + seconds.ToString() + ChineseConfig.PveLbl[UIClass.LanguangType][11];
            }
           
            lblChangeEnemy.text = ChineseConfig.PveChangeEnemy[UIClass.LanguangType][0];
        }
    }

    /// <summary>
    /// Public and safe to call again, for example after the team changes: it removes old icons,
    /// picks the saved team (or team 0), adds one icon per pet and shows the summed Fight value.
    /// </summary>
    public void BindDefaultTeamInfo()
    {
        foreach (GameObject gao in petIconTeamList)
        {
            NGUITools.Destroy(gao);
        }
        petIconTeamList.Clear();

        btnClose.onClick = Close;
        int count = 0;
        teampetcountlist.Clear();
        // This loop variable named keys hides the PlayerPrefs key field only inside the loop; the
        // HasKey check below reads the field.
        foreach (string keys in PlayerConfig.UserPetTeamList.Keys)
        {
            List<PlayerStruct.PetTeam> teaminfo = (List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList[keys];
            teampetcountlist.Add(teaminfo);
            count += 1;
        } 
          
        List<PlayerStruct.PetTeam> teampetlist;
        if (PlayerPrefs.HasKey(keys))
        {
            // The saved index must be below the team count, or the index into teampetcountlist
            // throws.
            currentTeamNo = PlayerPrefs.GetInt(keys);
            Debug.Log(currentTeamNo);
            teampetlist = (List<PlayerStruct.PetTeam>)teampetcountlist[currentTeamNo];
        }
        else
        {
            currentTeamNo = 0;
            // With no saved choice the first team is used, so at least one team must exist.
            teampetlist = (List<PlayerStruct.PetTeam>)teampetcountlist[0];
        }
       
        int num = 0;
        int totalFight = 0;
         
        foreach (PlayerStruct.PetTeam teampet in teampetlist)
        {
            // Each team member's AutoPetID must be present in UserPetList, and its Fight must
            // parse as an int.
            PlayerStruct.Pet p = (PlayerStruct.Pet)PlayerConfig.UserPetList[teampet.AutoPetID];
            totalFight += int.Parse(p.Fight);

            GameObject go = NGUITools.AddChild(CurrentTeamInfo, NetworkResources.GetInstance().UIBundle.Load("PetIcon", typeof(GameObject)) as GameObject);
            go.transform.localScale = Vector3.one;
            go.GetComponent<UIPetIcon>().Pet = p;
            go.GetComponent<UIPetIcon>().DisablePressAction = true;
            go.GetComponent<UIPetIcon>().ClearStateAndLock = true;
            go.GetComponent<UIPetIcon>().SetPetInfo();
            // Icons sit 113 units apart starting at x = -200. For example, the third pet (num = 2)
            // lands at x = 26, y = 160.
            go.transform.localPosition = new Vector3(-200 + num * 113, 160, 0);
            num += 1;
            petIconTeamList.Add(go);
        }
        lblTeamPower.text = totalFight.ToString();
    }

    public void Close(GameObject go)
    {
        // Destroying the panel also stops the repeating countdown and any running coroutines of
        // this component.
        Destroy(gameObject);
    }
    #region OPenPanel
    /// <summary>
    /// Dispatches on the clicked button's GameObject name. Names must match these cases exactly;
    /// any other name does nothing.
    /// </summary>
    void OpenPanel(GameObject go)
    {
        switch (go.name)
        {
            case "btnChangeTeam":
                ChangeTeam();
                break;
            case "btnHeroShow":
                ShowHeroList();
                break;
            case "btnAward":
                ShowAwardList();
                break;
            case "btnChallenge":
                ChangeChallenge(); 
                break;
            case "btnPVELog":
                ShowPVELog();
                break;
        }
    }

    void ShowPVELog()
    {
        // Creates the history panel under this panel, with one item per record in PveHistory
        // order.
        GameObject log = UIClass.GenerateCurrentObj("DuiZhanHistoryPanel", gameObject.transform);
        foreach (SystemStruct.PveHistory history in PveHistory)
            UIClass.GenerateCurrentObj("PveHistoryItem", log.transform).GetComponent<PVEHistoryItem>().Bind(history);
    }

    void invokChange()
    {
        btnChallenge.collider.enabled = true;
    }
    /// <summary>
    /// With no cooldown and no refresh running, it disables the button and fetches new opponents.
    /// With a cooldown, it offers a paid clear if diamonds cover the PveClearCD price, and
    /// otherwise a shop prompt. With no cooldown but a refresh already running, it does nothing.
    /// </summary>
    void ChangeChallenge()
    {

        if (RestTime == 0 && CanCHangTeam)
        {
          
                btnChallenge.collider.enabled = false;
            
            CanCHangTeam = false;
            StartCoroutine("ReSetEnemyMassage");
        }
        else if (RestTime > 0)
        {
            // Both values are parsed as ints. For example, 30 diamonds against a price of 50 leads
            // to the shop alert.
            if (int.Parse(PlayerConfig.UserBasic.user_diamond) >= (int.Parse(SystemConfig.ChargesInfo.PveClearCD)))
            {
				// The localized text is a format string that receives the clear price.
				string NeedNum = string.Format(ChineseConfig.PveChangeEnemy[UIClass.LanguangType][2],SystemConfig.ChargesInfo.PveClearCD);
                tempObj = AlertController.ErrorTwoBtn(NeedNum, ReSetCD, null, null, null);
            }else{
				UIClass.AlertObj = AlertController.ErrorTwoBtn(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][2],MainSceneContoller.Instance.openshop ,null,null,null);
			}
        }
    }

    void DoNotWant(GameObject go)
    {
        Destroy(tempObj);
    }

    /// <summary>
    /// Starts the server clear and at once sets the local cooldown to zero without waiting for the
    /// reply. CancleRestTime then updates the labels and sets RestTime to 0, so the next challenge
    /// click fetches opponents. Finally the confirmation alert is destroyed.
    /// </summary>
    void ReSetCD(GameObject go)
    {
		
        StartCoroutine("CdClear");
        NeedTime = DateTime.Now;
        CancleRestTime();
        Destroy(tempObj);
    }

    /// <summary>
    /// One label row per range string in PveAwardRange order. Under each row go the awards whose
    /// AwardQuJian text equals that range exactly, so awards with an unlisted range are not shown.
    /// </summary>
    void ShowAwardList()
    {
        GameObject award = UIClass.GenerateCurrentObj("PVEAwardPanel", gameObject.transform);
        foreach (string range in PveAwardRange)
        {
            GameObject row = UIClass.GenerateCurrentObj("Label", award.transform);
            row.GetComponent<UILabel>().text = range;
            foreach (SystemStruct.PVEAward item in PveAwardList.FindAll(a => a.AwardQuJian == range))
                UIClass.GenerateCurrentObj("GetItem", row.transform).GetComponent<TipItem>().BindIcon(item.AwardId, int.Parse(item.AwardAmount));
        }
    }

    void ShowHeroList()
    {
        GameObject list = UIClass.GenerateCurrentObj("HeroList", gameObject.transform);
        // One rank item per PveRankList entry, in server order.
        foreach (SystemStruct.PveRank rank in PveRankList)
            UIClass.GenerateCurrentObj("PveRankItem", list.transform).GetComponent<PveItems>().bind(rank);
    }

    void ChangeTeam()
    {
        // The panel is activated before its child component is called, so FirstShow runs on an
        // active object. It gets the one-based team number, e.g. 1 for team index 0.
        NGUITools.SetActive(ChangeTeamPanel, true);
        ChangeTeamPanel.transform.GetChild(0).GetComponent<PveTeamChangeControlls>().FirstShow(currentTeamNo + 1);
    }
    #endregion

    /// <summary>
    /// Downloads the full arena state from the /info endpoint, rebuilds every UIClass cache, copies
    /// the references into this class's lists, sets the cooldown target and binds the UI. If
    /// WebReturnDelegate returns null, the coroutine stops and the caches cleared at the start stay
    /// empty.
    /// </summary>
    IEnumerator DownRankList()
    { 
        // RankTeamMessage and OpponentsTeam are not cleared here; they are cleared only when their
        // sections arrive in the response.
        UIClass.PveRankList.Clear();
        UIClass.MyPveList.Clear();
        UIClass.MyOpponents.Clear();
        UIClass.PveHistory.Clear();
        UIClass.PveAwardList.Clear();
        UIClass.PveAwardRange.Clear();

        string postString = "userid=" + PlayerConfig.UserID;
        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.PveApi + "/info", postString, false);
        string requsetText = string.Empty;

        // Waits for the request coroutine; the callback stores the response text in requsetText.
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],
        (value) => requsetText = value, HttpParame[1]));

        Debug.Log("ladder data>>>>>>>>" + requsetText);

       JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "DownRankList");

       if (getBackJson == null)
       {
           yield break;
       }


       UIClass.PveTimes = int.Parse(getBackJson["times"].Str);
       times = int.Parse(getBackJson["times"].Str); 
       
       // Restarts the cache clock, so Start reuses this data for the next 300 seconds.
       UIClass.FirstJoinPVE = DateTime.Now;
          
       if (getBackJson.ContainsKey("self"))
       {
           // The self entry is positional: rank, total battles, wins, team id, best rank.
           JSONArray jsonSelf = JSONArray.Parse(getBackJson["self"].ToString());
           SystemStruct.MyPveRank self = new SystemStruct.MyPveRank();
           self.RankNum = jsonSelf[0].Str;
           self.AllTimes = jsonSelf[1].Str;
           self.WinTimes = jsonSelf[2].Str;
           self.TeamId = jsonSelf[3].Str;
           self.BestPaiMIng = jsonSelf[4].Str;
            UIClass.MyPveList.Add(self);
       }

       MyPveList = UIClass.MyPveList;

       if (getBackJson.ContainsKey("rank"))
       {
           UIClass.RankTeamMessage.Clear(); 
           JSONArray arr = getBackJson.GetArray("rank");
           foreach (JSONValue value in arr)
           {
               // Each rank row is positional: fields 0 to 9 fill PveRank, and field 10 is the team
               // list of pairs.
               JSONArray jsonArray = JSONArray.Parse(value.ToString());
               SystemStruct.PveRank pveRank = new SystemStruct.PveRank();
               pveRank.Rank = jsonArray[0].Str;
               pveRank.AllTimes = jsonArray[1].Str;
               pveRank.WinTimes = jsonArray[2].Str;
               pveRank.TeamId = jsonArray[3].Str;
               pveRank.ZhanDouLi = jsonArray[4].Str;
               pveRank.LeaderPetId = jsonArray[5].Str;
               pveRank.LeaderPetLevel = jsonArray[6].Str;
               pveRank.UserId = jsonArray[7].Str;
               pveRank.UserName = jsonArray[8].Str;
               pveRank.UserLevel = jsonArray[9].Str;
               UIClass.PveRankList.Add(pveRank);

               // An empty field 10 still adds an empty list, which keeps RankTeamMessage
               // index-aligned with PveRankList.
               if (jsonArray[10].Str != string.Empty)
               {
                   JSONArray jsonteam = JSONArray.Parse(jsonArray[10].ToString());
                   List<string[]> teams = new List<string[]>();
                   foreach (JSONValue value1 in jsonteam)
                   {
                       JSONArray rankteammassage = JSONArray.Parse(value1.ToString());
                       string[] list = new string[2] { rankteammassage[0].Str, rankteammassage[1].Str };
                       teams.Add(list);
                   }
                   UIClass.RankTeamMessage.Add(teams);
               }
               else
               {
                   List<string[]> teams = new List<string[]>();
                   string[] list = new string[1] {"0"};
                   UIClass.RankTeamMessage.Add(teams);
               }
           }
       }
       RankTeamMessage = UIClass.RankTeamMessage;
       PveRankList = UIClass.PveRankList;
       // Opponents use the same row layout. Adding a list for every opponent keeps OpponentsTeam
       // aligned with MyOpponents, as BindSlefInfo requires.
       if (getBackJson.ContainsKey("opponents"))
       {
           UIClass.OpponentsTeam.Clear();
           JSONArray arr = getBackJson.GetArray("opponents");
           foreach (JSONValue value in arr)
           {
               JSONArray jsonArray = JSONArray.Parse(value.ToString());
               SystemStruct.PveRank pveRank = new SystemStruct.PveRank();
               pveRank.Rank = jsonArray[0].Str;
               pveRank.AllTimes = jsonArray[1].Str;
               pveRank.WinTimes = jsonArray[2].Str;
               pveRank.TeamId = jsonArray[3].Str;
               pveRank.ZhanDouLi = jsonArray[4].Str;
               pveRank.LeaderPetId = jsonArray[5].Str;
               pveRank.LeaderPetLevel = jsonArray[6].Str;
               pveRank.UserId = jsonArray[7].Str;
               pveRank.UserName = jsonArray[8].Str;
               pveRank.UserLevel = jsonArray[9].Str;
               UIClass.MyOpponents.Add(pveRank);
               
               if (jsonArray[10].Str != string.Empty)
               {
                   Debug.Log(jsonArray[10].ToString());
                   JSONArray jsonteam = JSONArray.Parse(jsonArray[10].ToString());
                   List<string[]> teams = new List<string[]>();
                   foreach (JSONValue value1 in jsonteam)
                   {
                       JSONArray rankteammassage = JSONArray.Parse(value1.ToString());
                       string[] list = new string[2] { rankteammassage[0].Str, rankteammassage[1].Str }; 
                       teams.Add(list);
                   }
                   UIClass.OpponentsTeam.Add(teams);
               }
               else
               { 
                   List<string[]> teams = new List<string[]>();
                   string[] list = new string[1] { "0" };
                   UIClass.OpponentsTeam.Add(teams);
               }
           }
       }
       OpponentsTeam = UIClass.OpponentsTeam;
       MyOpponents = UIClass.MyOpponents;
       if (getBackJson.ContainsKey("history"))
       {
           JSONArray arr = getBackJson.GetArray("history");
           foreach (JSONValue value in arr)
           {
               // History rows are positional: id, enemy name, enemy level, leader pet id, leader
               // pet level, win flag, change count, seconds ago, replay flag. PVEHistoryItem
               // parses or compares these strings.
               JSONArray jsonArray = JSONArray.Parse(value.ToString());
               SystemStruct.PveHistory pveHistory = new SystemStruct.PveHistory();
               pveHistory.pveid = jsonArray[0].Str;
               pveHistory.enemyName = jsonArray[1].Str;
               pveHistory.enemyLevel = jsonArray[2].Str;
               pveHistory.enemyLeaderPetId = jsonArray[3].Str;
               pveHistory.enemyLeaderPetLevel = jsonArray[4].Str;
               pveHistory.Iswin = jsonArray[5].Str;
               pveHistory.ChangeNums = jsonArray[6].Str;
               pveHistory.HappenTimes = jsonArray[7].Str;

               pveHistory.IsHaveLuxiang = jsonArray[8].Str;

               UIClass.PveHistory.Add(pveHistory);
           }
       }
       PveHistory = UIClass.PveHistory;
       if (getBackJson.ContainsKey("bonus"))
       {
           JSONArray arr = getBackJson.GetArray("bonus");
           foreach (JSONValue value in arr)
           {
               // Bonus rows are range text, award id, amount. ShowAwardList groups them by exact
               // range text.
               JSONArray jsonArray = JSONArray.Parse(value.ToString());
               SystemStruct.PVEAward pveHistory = new SystemStruct.PVEAward();
               pveHistory.AwardQuJian = jsonArray[0].Str;
               pveHistory.AwardId = jsonArray[1].Str;
               pveHistory.AwardAmount = jsonArray[2].Str;
               UIClass.PveAwardList.Add(pveHistory);
           }
       }
       PveAwardList = UIClass.PveAwardList;

       if (getBackJson.ContainsKey("bonus_range"))
       {
           // Range strings are kept in server order and set the row order of the award panel.
           JSONArray arr = JSONArray.Parse(getBackJson.GetArray("bonus_range").ToString());
           for (int i = 0; i < arr.Length; i++)
           {
               UIClass.PveAwardRange.Add(arr[i].Str);
           }
       }

       PveAwardRange = UIClass.PveAwardRange;

       // cd_time is the remaining cooldown in seconds. For example, 90 makes NeedTime now + 90 s,
       // shown as "1 : 30".
       int RestTimes = int.Parse(getBackJson["cd_time"].Str);

       UIClass.NeedTime = DateTime.Now.AddSeconds((double)RestTimes);
       NeedTime = UIClass.NeedTime;

       // Clears the refresh request, then binds the UI with the new data.
       UIClass.IsCanResfresh = false;
       BindSlefInfo();
    }

    /// <summary>
    /// Fetches a new set of opponents from the /opponent endpoint and rebinds the existing slots,
    /// then ends the busy state started by ChangeChallenge.
    /// </summary>
    IEnumerator ReSetEnemyMassage()
    {
        // Cleared before the request, so MyOpponents, which is the same list object, is empty
        // while the request is in flight.
        UIClass.MyOpponents.Clear(); 

        string postString = "userid=" + PlayerConfig.UserID;
        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.PveApi + "/opponent", postString, false);
        string requsetText = string.Empty;

        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],
        (value) => requsetText = value, HttpParame[1]));

        Debug.Log("ladder data>>>>>>>>" + requsetText);

       JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "ReSetEnemyMassage");

       if (getBackJson == null)
       {
           yield break;
       }
       if (getBackJson.ContainsKey("opponents"))
       {
           UIClass.OpponentsTeam.Clear();
           JSONArray arr = getBackJson.GetArray("opponents");
           foreach (JSONValue value in arr)
           {
               JSONArray jsonArray = JSONArray.Parse(value.ToString());
               SystemStruct.PveRank pveRank = new SystemStruct.PveRank();
               pveRank.Rank = jsonArray[0].Str;
               pveRank.AllTimes = jsonArray[1].Str;
               pveRank.WinTimes = jsonArray[2].Str;
               pveRank.TeamId = jsonArray[3].Str;
               pveRank.ZhanDouLi = jsonArray[4].Str;
               pveRank.LeaderPetId = jsonArray[5].Str;
               pveRank.LeaderPetLevel = jsonArray[6].Str;
               pveRank.UserId = jsonArray[7].Str;
               pveRank.UserName = jsonArray[8].Str;
               pveRank.UserLevel = jsonArray[9].Str;
               UIClass.MyOpponents.Add(pveRank);

               if (jsonArray[10].Str != string.Empty)
               {
                   JSONArray jsonteam = JSONArray.Parse(jsonArray[10].ToString());
                   List<string[]> teams = new List<string[]>();
                   foreach (JSONValue value1 in jsonteam)
                   {
                       JSONArray rankteammassage = JSONArray.Parse(value1.ToString());
                       string[] list = new string[2] { rankteammassage[0].Str, rankteammassage[1].Str };
                       teams.Add(list);
                   }
                   UIClass.OpponentsTeam.Add(teams);
               }
               else
               {
                   // An empty list keeps OpponentsTeam aligned with MyOpponents by index.
                   UIClass.OpponentsTeam.Add(new List<string[]>());
               }
           }

       }
       OpponentsTeam = UIClass.OpponentsTeam;
       Debug.LogError(MyOpponents.Count);
       Debug.LogError(OpponentsTeam.Count);
       MyOpponents = UIClass.MyOpponents;

       for (int i = 0; i < MyOpponents.Count; ++i)
       {
           PveOpponentsItems enemy = OpponentsMassages[i].GetComponent<PveOpponentsItems>();


           enemy.PlayerName.text = MyOpponents[i].UserName;
           enemy.PlayerListNum.text = MyOpponents[i].Rank;
           enemy.PlayerZhandouli.text = MyOpponents[i].ZhanDouLi;
           enemy.LadderPet.Pet.AutoPetID = MyOpponents[i].LeaderPetId;
           enemy.LadderPet.Pet.PetID = MyOpponents[i].LeaderPetId;
           enemy.LadderPet.Pet.Level = MyOpponents[i].LeaderPetLevel;

           enemy.LadderPet.SetPetInfo();
           enemy.LadderPet.collider.enabled = true;
           enemy.LadderPet.GetComponent<UIEventListener>().onPress = ShowMessage;

           // Also checks OpponentsTeam.Count, so an empty team collection does not stop the slot
           // from binding.
           if (OpponentsTeam.Count != 0 && OpponentsTeam[i].Count != 0)
           {
               OpponentsMassages[i].transform.FindChild("ShowMassage").GetComponent<PveOpponentsMassage>().PetTeams = OpponentsTeam[i];
           }
           OpponentsMassages[i].transform.FindChild("ShowMassage").GetComponent<PveOpponentsMassage>().Bind(MyOpponents[i]);

       }
        // Only reached after a non-null response, where the busy flag and the button are both
        // restored.
        CanCHangTeam = true;
        btnChallenge.collider.enabled = true;
        
    }

    /// <summary>
    /// Asks the server to clear the cooldown. On a reply it reloads basic player data if the
    /// "basic" key is present and flags UIClass.IsCanResfresh, so the next Start skips the cache
    /// and calls DownRankList.
    /// </summary>
    IEnumerator CdClear()
    {
        string postString = "userid=" + PlayerConfig.UserID;
        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.PveApi + "/cdclear", postString, false);
        string requsetText = string.Empty;

        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],
        (value) => requsetText = value, HttpParame[1]));

        Debug.Log("ladder data>>>>>>>>" + requsetText);

      JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "CdClear");

      if (getBackJson == null)
      {
          yield break;
      }

      if (getBackJson.ContainsKey("basic"))
      {
          LoadData.LoadBasic(getBackJson["basic"].Array);
      }
      UIClass.IsCanResfresh = true;
    }
}
