/*
 * Drives a popup for choosing how many times to auto-clear ("rush") a stage, then submits that
 * count to the server. Each press of the add, subtract or max button spends or restores units from
 * remainderCount first and from FreeCount only after it is empty, keeping setCount equal to the
 * units taken. The OK button checks energy and bag space before it starts the BeginStart
 * coroutine. That coroutine posts the request, reloads player data from the reply, updates the
 * stage's entry in PlayerConfig.StageRaidsTable, and swaps this panel for a UIRushPanel showing
 * the coins and experience gained.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRushsettigScript : MonoBehaviour
{

    public UILabel lblSelectRushCountTitle;
    public UILabel lblSYCS;
    public UILabel lblSettingNum;
    public UIEventListener btnAdd;
    public UIEventListener btnSubtract;
    public UIEventListener btnMax;
    public UIEventListener btnCancel;
    public UIEventListener btnOK;
    public string stageID;
    /// <summary>
    /// Number of rushes currently selected; each unit was taken from remainderCount or FreeCount,
    /// so it is only ever raised or lowered together with one of them.
    /// </summary>
    private int setCount;
    private int perMoney;
    private SystemStruct.VIP vip;
    public GameObject UIAlertGo;

    public ArrayList stageList = new ArrayList();

    /// <summary>
    /// 当前扫荡的战斗ID
    /// </summary>
    public string currentSelectStageID = string.Empty;

    /// <summary>
    /// 可显示剩余无限扫荡符
    /// </summary>
    public int remainderCount = 15;

    public UILabel lblFreeCount;

    public int FreeCount = 0;

    /// <summary>
    /// Baseline for FreeCount, captured in SetTips, which SubtractRushCount uses to tell whether
    /// any free units have been spent.
    /// </summary>
    private int oldFreeCount;
    
    /// <summary>
    /// Cleared once a request starts, so further OK presses return early while BeginStart runs.
    /// </summary>
    private bool CanRush = true;

    // Use this for initialization
    void Start()
    {
        lblSelectRushCountTitle.text = ChineseConfig.StageLbl[UIClass.LanguangType][4];
        CanRush = true;
        btnCancel.onClick = new UIEventListener.VoidDelegate(ClosePanel);
        btnAdd.onClick = new UIEventListener.VoidDelegate(AddRushCount);
        btnSubtract.onClick = new UIEventListener.VoidDelegate(SubtractRushCount);
        btnOK.onClick = new UIEventListener.VoidDelegate(ShowRushPanel);
        btnMax.onClick = SetMaxCount;
    }

    public void SetTips(bool wuxian, bool isthreestar = false)
    {
        // Capturing the baseline here means later subtract presses give units back to FreeCount
        // only while it sits below this value.
        oldFreeCount = FreeCount;
        lblFreeCount.text = string.Format(ChineseConfig.StageLbl[UIClass.LanguangType][5], (FreeCount).ToString());

        if (wuxian)
        {
            if (isthreestar)
            {
                lblSYCS.text = ChineseConfig.StageInfo[UIClass.LanguangType][7];
            }
            else
            {
                lblSYCS.text = ChineseConfig.StageInfo[UIClass.LanguangType][4];
            }
        }
        else
        {
            lblSYCS.text = string.Format(ChineseConfig.StageInfo[UIClass.LanguangType][5], remainderCount.ToString());
        }
    }

    void SetMaxCount(GameObject go)
    {
        MusicCtrl.PlayEffect("button");
        // Both pools are moved into setCount in full, e.g. remainderCount 15 and FreeCount 2 give
        // a setCount 17 higher than before, with both pools left at 0.
        setCount += remainderCount;
        setCount += FreeCount;
        remainderCount = 0;
        lblSettingNum.text = setCount.ToString();
        lblSYCS.text = string.Format(ChineseConfig.StageInfo[UIClass.LanguangType][5], remainderCount.ToString());
        lblFreeCount.text = string.Format(ChineseConfig.StageLbl[UIClass.LanguangType][5], "0");
        FreeCount = 0;
    }

    void AddRushCount(GameObject go)
    {
        MusicCtrl.PlayEffect("button");

        // Nothing is left to spend, so the count stays where it is.
        if (remainderCount == 0 && FreeCount == 0)
            return;

        setCount++;
        // Units are drawn from remainderCount first; FreeCount is reduced only after
        // remainderCount has reached zero.
        if (remainderCount == 0)
        {
            FreeCount--;
        }
        else
        {
            remainderCount--;
        }

        lblSettingNum.text = setCount.ToString();

        lblSYCS.text = string.Format(ChineseConfig.StageInfo[UIClass.LanguangType][5], remainderCount.ToString());
        lblFreeCount.text = string.Format(ChineseConfig.StageLbl[UIClass.LanguangType][5], (FreeCount).ToString());
    }

    void SubtractRushCount(GameObject go)
    {
        MusicCtrl.PlayEffect("button");
        if (setCount == 0)
            return;

        setCount--;

        // Units are returned in the reverse of the order AddRushCount takes them: free units spent
        // beyond the baseline go back first, and remainderCount is refilled only after that.
        if (FreeCount == oldFreeCount)
        {
            remainderCount++;
        }
        else
        {
            FreeCount++;
        }

        lblSettingNum.text = setCount.ToString();

        lblSYCS.text = string.Format(ChineseConfig.StageInfo[UIClass.LanguangType][5], remainderCount.ToString());
        lblFreeCount.text = string.Format(ChineseConfig.StageLbl[UIClass.LanguangType][5], (FreeCount).ToString());
    }

    void ShowRushPanel(GameObject go)
    {
        MusicCtrl.PlayEffect("button");
        if (setCount == 0 || !CanRush)
            return;
        SystemStruct.Stage stageObj = (SystemStruct.Stage)SystemConfig.StageList[stageID];
        // Energy must cover every selected rush, e.g. a stage costing 6 energy with setCount 5
        // needs at least 30.
        if (int.Parse(PlayerConfig.UserBasic.energy) < int.Parse(stageObj.energy) * setCount)
        {
            UIAlertGo = AlertController.ErrorTwoBtn(ChineseConfig.AlertInfo[UIClass.LanguangType][0], new UIEventListener.VoidDelegate(ShowBuyEnergy));
            return;
        }
        // The coin total before the request is saved so BeginStart can report the difference once
        // the reply arrives.
        perMoney = int.Parse(PlayerConfig.UserBasic.user_coins);

        if (PlayerConfig.CheckBagSpace())
        {
            CanRush = false;
            StartCoroutine("BeginStart");
        }
        else
        {
            string ex = string.Format(ChineseConfig.AlertInfo[UIClass.LanguangType][4], SystemConfig.ChargesInfo.BagExpansion);
            AlertController.ErrorTwoBtn(ex, new UIEventListener.VoidDelegate(MainSceneContoller.Instance.BuyBag), null, ChineseConfig.ErrorBtnName[UIClass.LanguangType][5]);
        }
    }

    void ShowBuyEnergy(GameObject go)
    {
        Debug.Log("ShowBuyEnergy");
        // The implicit Unity bool conversion is false once the alert object is missing or
        // destroyed, so the buy dialog opens only from a live alert.
        if ((bool)UIAlertGo)
        {
            NGUITools.Destroy(UIAlertGo);
            UIClass.AlertObj = AlertController.BuyEventConfirm("energy", new UIEventListener.VoidDelegate(MusicController.Instance.BuyEnergy), new UIEventListener.VoidDelegate(MainSceneContoller.Instance.openshop));
        }
    }

    void ClosePanel(GameObject go)
    {
        MusicCtrl.PlayEffect("button");
        NGUITools.Destroy(gameObject);
    }

    public IEnumerator BeginStart()
    {
        string postString = "userid=" + PlayerConfig.UserID + "&stageid=" + UIClass.CurrentStageID + "&times=" + setCount;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientStageApi + "/raids", postString);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], value => requestString = value, httpString[1]));
        Debua.TORVEFEN(requestString);
        Boomlagoon.JSON.JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "BeginStart");
        if (json == null)
        {
            yield break;
        }
        // The basic array is loaded into player data, and its value at index 7 is later read as
        // the coin total after the raid.
        Boomlagoon.JSON.JSONArray basic = json.GetArray("basic");
        LoadData.LoadBasic(basic);
        // When the reply has no pet or item array, the local list is cleared rather than left
        // holding stale entries.
        if (json.ContainsKey("pet") && (json.GetArray("pet") != null))
        {
            LoadData.ReLoadPetList(json.GetArray("pet"), true);
        }
        else
        {
            UIClass.petList.Clear();
        }
        if (json.ContainsKey("item") && (json.GetArray("item") != null))
        {
            LoadData.ReLoadItemList(json.GetArray("item"), true);
        }
        else
        {
            UIClass.itemList.Clear();
        }

        if (json.ContainsKey("get_items") && (json.GetArray("get_items") != null))
        {
            LoadData.ReLoadItemListByRush(json.GetArray("get_items"));
        }
        // r is how many of 3 counted raids remain: 3 if the stage has no entry, 0 if the stored
        // used count is above 3, otherwise 3 minus that count.
        int r = 0;
        Debug.LogError("++++++" + PlayerConfig.StageRaidsTable[stageID]);
        if (!PlayerConfig.StageRaidsTable.ContainsKey(stageID))
        {
            r = 3;
        }
        else if (int.Parse(PlayerConfig.StageRaidsTable[stageID].ToString()) > 3)
        {
            r = 0;
        }
        else
        {
            r = 3 - int.Parse(PlayerConfig.StageRaidsTable[stageID].ToString());
        }

        // At most 3 of the selected rushes count against r.
        var re = 0;
        if (setCount >= 3)
        {
            re = 3;
        }
        else
        {
            re = setCount;
        }
        // Example: a stored used count of "1" gives r = 2; with setCount 5, re = 3 and rqas = -1,
        // which is clamped to 0, so "3" is stored. With no entry and setCount 2, rqas = 1 and "2"
        // is stored.
        var rqas = r - re;
        if (rqas < 0)
        {
            rqas = 0;
        }
        Debug.LogError("shengyucishu " + rqas);
        PlayerConfig.StageRaidsTable[stageID] = (3 - rqas).ToString(); 
        // getmoney is the new coin total minus the perMoney value saved in ShowRushPanel.
        int finishMoney = int.Parse(basic[7].Str);
        int getmoney = finishMoney - perMoney;
        string getexp = json["get_exp"].ToString();

        // The result panel is created under this panel's parent before this panel is destroyed, so
        // it stays on screen after this one is gone.
        GameObject GetRushPanel = UIClass.GenerateCurrentObj("UIRushPanel", gameObject.transform.parent);
        GetRushPanel.GetComponent<UIRushPanelScript>().BindRushData(getmoney.ToString(), getexp);
        NGUITools.Destroy(gameObject);
    }
}
