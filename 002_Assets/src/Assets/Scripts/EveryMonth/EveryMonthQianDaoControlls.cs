/*
 * Shows a grid of reward slots, one per configured day, and lets the player claim the current
 * day's slot through a server request. On Start, if the cached date stamp matches today, Bind
 * draws straight from PlayerConfig. Otherwise GetSignedInfo first fetches the claim status and the
 * reward table, stores them in PlayerConfig, and then calls Bind. Pressing any other slot shows a
 * popup of its rewards until release. A successful claim reloads player data, updates the claimed
 * slot in place and advances PlayerConfig.MonthDays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System.Text.RegularExpressions;

public class EveryMonthQianDaoControlls : MonoBehaviour
{

    /// <summary>
    /// Slot components in grid order, so index i is day i + 1; SignUpdateServer indexes it with
    /// Days to reach the current day's slot.
    /// </summary>
    List<EveryMonthItem> AllAward = new List<EveryMonthItem>();
    public GameObject Gird;
    public UIEventListener Btn_quit;
    public UILabel AlearyQiandaoTimes;//已连续签到
    public UILabel TiTleLbl;
    bool IsShowMessage = false;
    int PressTime = 0;
    /// <summary>
    /// Set while a press popup is open, so a second press is ignored until release.
    /// </summary>
    bool JishiStart = false;
    List<string[]> awardList = new List<string[]>();
    /// <summary>
    /// Root object of the slot whose popup is showing; the release branch of ShowMessage reads it.
    /// </summary>
    GameObject IsPressThings = null;


    int XiaoBiao = 0;
    void Start()
    {
        TiTleLbl.text = ChineseConfig.QianDaoDes[UIClass.LanguangType][2];
        Btn_quit.onClick = Quit;
        Today = PlayerConfig.MonthToday;
        Days = PlayerConfig.MonthDays;

        // The stamp joins year, month and day as unpadded numbers, matching the format
        // GetSignedInfo stores after a successful fetch.
        if (UIClass.EveryMontQianDaoTime == System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString() + System.DateTime.Now.Day.ToString())
        {
            Bind();
        }
        else
        {
            StartCoroutine("GetSignedInfo");
        }
    }

    void Quit(GameObject go)
    {

        Destroy(gameObject);

        MainSceneContoller.Instance.resetPetPanelPos();
    }

    string Today;
    int Days;
    void Bind()
    {
        AlearyQiandaoTimes.text = string.Format(ChineseConfig.QianDaoDes[UIClass.LanguangType][0], Days.ToString());

        // Destroy is deferred to the end of the frame, so childCount stays constant and indexing
        // by i reaches every old child.
        for (int i = 0; i < Gird.transform.childCount; i++)
        {
            GameObject go = Gird.transform.GetChild(i).gameObject;
            Destroy(go);
        }
        AllAward.Clear();

        // Keys are read as "1" to Count, which relies on AddHastble adding consecutive day keys
        // starting at "1".
        for (int i = 0; i < PlayerConfig.EveryMongthQiandaoAward.Count; i++)
        {
            List<string[]> awardConfig = (List<string[]>)PlayerConfig.EveryMongthQiandaoAward[(i + 1).ToString()];
            GameObject go = NGUITools.AddChild(Gird, NetworkResources.GetInstance().UIBundle.Load("EveryMonthItems") as GameObject);
            // Lays out six slots per row at 118-unit spacing; for example i = 7 gives column 1 and
            // row 1, so the slot sits at (-177, -23).
            go.transform.localPosition = new Vector3(-295 + 118 * (i % 6), 95 - 118 * (i / 6), 0f);
            EveryMonthItem item = go.GetComponent<EveryMonthItem>();
            item.Days.text = string.Format(ChineseConfig.QianDaoDes[UIClass.LanguangType][1], (i + 1).ToString());

            UIPanel pa = item.Icon.GetComponent<UIPanel>();
            Destroy(pa);

            item.AwardList = awardConfig;

            // A slot with several rewards shows one fixed icon with tips suppressed; its full list
            // is only visible through the press popup.
            if (awardConfig.Count > 1)
            {
                item.Icon.BindIcon("26012", 1);
                item.Icon.needntTips = true;
            }
            else
            {
                item.Icon.BindIcon(awardConfig[0][0], int.Parse(awardConfig[0][1]));
            }

            // Days counts slots already claimed, so indices 0 to Days - 1 are marked as claimed.
            if (i < Days)
            {
                item.IsQian.SetActive(true);
            }
            // Today is "0" when nothing has been claimed today; the next unclaimed slot then takes
            // the claim click instead of the press popup.
            if (Today == "0" && i == Days)
            {
                item.IsToday.SetActive(true);
                item.Icon.needntTips = true;
                item.Icon.btnShowPetTip.onClick = GetAward;
                item.Icon.btnShowTip.onClick = GetAward;
            }
            else
            {
                item.Icon.btnShowTip.onPress = ShowMessage;
                item.Icon.btnShowPetTip.onPress = ShowMessage;
            }

            Regex rx = new Regex("^[0-9]*$");
            // Icons whose sprite name is not purely digits are forced to 82x82.
            if (!rx.IsMatch(item.Icon.spIcon.spriteName))
            {
                item.Icon.spIcon.width = 82;
                item.Icon.spIcon.height = 82;
            }

            AllAward.Add(item);
        }
    }

    void ShowMessage(GameObject Go, bool ispress)
    {
        if (ispress)
        {
            if (!JishiStart)
            {
                // The pressed button sits two levels below the slot root that carries
                // EveryMonthItem.
                IsPressThings = Go.transform.parent.parent.gameObject;
                PressTime = 0;
                awardList = IsPressThings.GetComponent<EveryMonthItem>().AwardList;
                AddPresstime();
                JishiStart = true;
            }
        }
        else
        {
            GameObject Tipobj = IsPressThings.GetComponent<EveryMonthItem>().ItemList;

            NGUITools.SetActive(Tipobj, false);
            // The popup is returned under its slot before its reward entries are cleared, so the
            // next press starts from an empty list.
            Tipobj.transform.parent = IsPressThings.transform;

            for (int i = 0; i < Tipobj.transform.GetChild(0).childCount; i++)
            {
                GameObject Tx = Tipobj.transform.GetChild(0).GetChild(i).gameObject;
                Destroy(Tx);
            }

            Tipobj.SetActive(false);

            IsShowMessage = false;
            JishiStart = false;
           
        }
    }

    void AddPresstime()
    {
        IsShowMessage = true;
        SHowAwa();
    }

    void SHowAwa()
    {
        GameObject obj = IsPressThings.GetComponent<EveryMonthItem>().ItemList;
        CheckTipsObj(obj);
        // Reparenting to the UIParent-tagged object keeps the world position that CheckTipsObj
        // set, while lifting the popup out of the grid.
        obj.transform.parent = GameObject.FindWithTag("UIParent").transform;
        obj.SetActive(true);
        // The background is 120 units per reward and entries start at x = 70 with 100-unit steps;
        // three rewards give a width of 360 and entries at 70, 170 and 270.
        obj.transform.GetChild(0).gameObject.GetComponent<UISprite>().width = awardList.Count * 120;
        for (int i = 0; i < awardList.Count; i++)
        {
            string[] ss = awardList[i];
            GameObject ItemI = NGUITools.AddChild(obj.transform.GetChild(0).gameObject, NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
            ItemI.transform.localPosition = new Vector3(70 + 100 * i, -60, 0);
            ItemI.GetComponent<TipItem>().BindIcon(ss[0], int.Parse(ss[1]));
        }

    }

    void CheckTipsObj(GameObject go)
    {
        float posx = go.transform.position.x;
        float posy = go.transform.position.y;
        float posz = go.transform.position.z;

        // Clamps the popup's world position: x above 0.5 becomes 0.7, and y below -0.4 becomes
        // -0.6.
        if (posx > 0.5f) posx = 0.7f;
        if (posy < -0.4f) posy = -0.6f;

        go.transform.position = new Vector3(posx, posy, posz);
    }



    void GetAward(GameObject go)
    {

        StartCoroutine("SignUpdateServer");

    }

    IEnumerator SignUpdateServer()
    {
        string postString = "userid=" + PlayerConfig.UserID + "&type=30";
        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientActivityApi + "/sign", postString, false);
        string requsetText = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], (value) => { 
            requsetText = value;
        }, HttpParame[1], true, null));
        Debua.TORVEFEN("requsetText000 >>>>>>>>> "+requsetText, null);
        JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "SignUpdateServer");
        // A null parse result ends the claim with no local state changed, so the slot stays
        // claimable.
        if (getBackJson == null) yield break;

        LoadData.LoadBasic(getBackJson["basic"].Array);
        if (getBackJson.ContainsKey("pet") && getBackJson.GetArray("pet") != null)
        {
            LoadData.ReLoadPetList(getBackJson["pet"].Array, false);
        }
        if (getBackJson.ContainsKey("item") && getBackJson.GetArray("item") != null)
        {
            LoadData.ReLoadItemList(getBackJson["item"].Array, false);
        }

        // Days still holds the pre-claim count, so this is the slot that was just claimed; only
        // PlayerConfig.MonthDays is incremented below, which is why the label shows Days + 1.
        AllAward[Days].IsQian.SetActive(true);
        AllAward[Days].IsToday.SetActive(false);
        AllAward[Days].Icon.btnShowPetTip.onClick = null;
        AllAward[Days].Icon.btnShowTip.onClick = null;
        // For most sprites the press handling is reset; for this one sprite name the reward popup
        // is wired back in instead.
        if (AllAward[Days].Icon.spIcon.spriteName != "002_xinshoulibao")
        {
            AllAward[Days].Icon.ResetPress();
        }
        else
        {
            AllAward[Days].Icon.btnShowTip.onPress = ShowMessage;
            AllAward[Days].Icon.btnShowPetTip.onPress = ShowMessage;
        }

        AlearyQiandaoTimes.text = string.Format(ChineseConfig.QianDaoDes[UIClass.LanguangType][0], (Days + 1).ToString());
        PlayerConfig.EvertMonthqiandao = false;
        PlayerConfig.MonthDays++;
        PlayerConfig.MonthToday = "1";
        MainSceneContoller.Instance.CheckRedIcon();
    }

    IEnumerator GetSignedInfo()
    {
        string postString = "userid=" + PlayerConfig.UserID;
        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientActivityApi + "/signinfo", postString, false);
        string requsetText = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], (value) =>
        {
            requsetText = value;
        }, HttpParame[1], true, null));
        JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "GetSignedInfo");
       
        Debug.Log("requsetText >>>>>>>>> " + requsetText);
        if (getBackJson == null) yield break;
        // count_signed is stored as the raw string; "0" means today's slot is still open, which
        // Bind checks through Today.
        if (getBackJson["count_signed"].Str == "0")
        {
            PlayerConfig.EvertMonthqiandao = true;
        }
        else
        {
            PlayerConfig.EvertMonthqiandao = false;
        }
        PlayerConfig.MonthToday = getBackJson["count_signed"].Str;
        PlayerConfig.MonthDays = int.Parse(getBackJson["count_condition"].Str);
        // The reward table is replaced only when count_bonus is present; otherwise the table
        // already in PlayerConfig is kept.
        if (getBackJson.ContainsKey("count_bonus") && getBackJson.GetArray("count_bonus") != null)
        {
            PlayerConfig.EveryMongthQiandaoAward.Clear();
            AddHastble(getBackJson["count_bonus"].Array);
        }
        // Stamping the date after a good response lets later openings on the same day skip this
        // request.
        UIClass.EveryMontQianDaoTime = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString() + System.DateTime.Now.Day.ToString();
        Today = PlayerConfig.MonthToday;
        Days = PlayerConfig.MonthDays;
        Bind();
    }

    #region MyRegion
    /// <summary>
    /// Each call advances XiaoBiao and collects every entry whose first element equals it as a
    /// string, storing (second, third) pairs under that key. It then recurses until a number has no
    /// entries. For example, entries tagged "1", "1" and "2" give day "1" two rewards and day "2"
    /// one reward, and the search for "3" finds nothing and stops.
    /// </summary>
    void AddHastble(JSONArray jsonarr)
    {
        XiaoBiao++;
        List<string[]> awardList = new List<string[]>();
        foreach (JSONValue ss in jsonarr)
        {
            // Each element is re-parsed from its string form to read it as an array.
            JSONArray jsontwo = JSONArray.Parse(ss.ToString());
            if (jsontwo[0].Str == XiaoBiao.ToString())
            {
                string[] allaward = new string[2];
                allaward[0] = jsontwo[1].Str;
                allaward[1] = jsontwo[2].Str;
                awardList.Add(allaward);
            }
        }
        if (awardList.Count != 0)
        {
            PlayerConfig.EveryMongthQiandaoAward.Add(XiaoBiao.ToString(), awardList);
            AddHastble(jsonarr);
        }
    }
#endregion
}
