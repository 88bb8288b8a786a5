/*
 * Drives a daily panel whose slots are indexed by day and backed by two server calls. Start maps
 * the system week value to today's slot index, wires the buttons and starts GetSignedInfo.
 * GetSignedInfo builds reward items into the slots, fills the count_bonus popup data and marks
 * each day the server lists. The Qiandao button and the Buqian slot buttons both post to "/sign"
 * through SignUpdateServer, and buqianAction decides whether the clicked slot's name is sent as
 * supply. Marking goes through updateCurrentQiandaoStation, which shares currentBuqianObj and the
 * hasQiandaoTimes counter with the handlers, while ChangeJinDu sizes the progress sprite from that
 * counter.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Boomlagoon.JSON;
using UnityEngine;

public class QiandaoController : MonoBehaviour 
{
	public UIEventListener CloseEvent;
	public UIEventListener QiandaoEvent;
    /// <summary>
    /// One entry per day slot, indexed from 0. Each entry's name is sent as the supply value, and
    /// its parent must hold a "Sprite" child and, once GetSignedInfo has run, an "item" child.
    /// </summary>
    public List<UIEventListener> BuqianEvent;
	/// <summary>
	/// Each entry's GameObject name must parse as an index into the count_bonus lists that
	/// GetSignedInfo fills.
	/// </summary>
	public List<UIEventListener> ShowAwardEvent;

    public UILabel QiandaoTimes;

	public GameObject AwardObj;

	public UISprite AwardIcon;
	public UILabel AwardNum;
	/// <summary>
	/// Needs at least as many labels as count_bonus entries, since each entry's count is written to
	/// the label at the same index.
	/// </summary>
	public UILabel[] AwardNums;
	public List<UISprite> SignAwardIcon;
	public List<UILabel> SignAwardNum;

	public UISprite JinDuTiao;

    /// <summary>
    /// True while the pending request is a Buqian one. SignUpdateServer reads it to add the supply
    /// parameter and to decide which slot gets marked.
    /// </summary>
    private bool buqianAction=false;
	private string buqianData=string.Empty;
	/// <summary>
	/// Click gate: handlers clear it and re-arm it through Invoke after UIClass.EventGap seconds,
	/// so further clicks within that gap are ignored.
	/// </summary>
	private bool eventAction = true;
	/// <summary>
	/// Slot object that updateCurrentQiandaoStation marks; it is set by the click handlers and by
	/// the list loop in GetSignedInfo.
	/// </summary>
	private GameObject currentBuqianObj;
	private List<string> awardIconList = new List<string>();
	private List<string> awardNumnList = new List<string>();
	
	private int hasQiandaoTimes=0;
	
	private int currentday=0;
	
	void Start()
	{
		QiandaoTimes.text = "0";
        CloseEvent.onClick = CloseEventFuncion;
        foreach(var temp in BuqianEvent)
		{
            temp.onClick = BuqianEventFunction;
        }
		
		QiandaoEvent.onClick = QiandaoEventFunction;
		foreach(var temp in ShowAwardEvent)
		{
			temp.onPress = ShowAwardEventFunction;
		}
		// A week value of 0 becomes index 6 and any other value v becomes v-1, so 3 gives index 2.
		// BuqianEvent must hold more entries than that index.
		int week = SystemTools.GetSystemWeek();
		currentday = week == 0? 7: week;
		currentday = currentday-1;

		BuqianEvent[currentday].transform.parent.FindChild("Sprite").GetComponent<UISprite>().spriteName="002_di1";

		// Only the slots before today's index are shown, e.g. index 2 activates slots 0 and 1.
		for(int i=0;i<currentday;i++)
		{
			BuqianEvent[i].gameObject.SetActive(true);
		}
		
		// Started after the buttons are wired, because its list loop disables the Qiandao button
		// when today is already marked.
		StartCoroutine("GetSignedInfo");
	}
	 private void ChangeJinDu()
	 {
		// Integer arithmetic scales the count to 744 at seven: a count of 2 gives 1488/7 = 212,
		// and 3 gives 318.
		int TiaoWidth = hasQiandaoTimes*744/7;
		this.JinDuTiao.width = TiaoWidth;
		Debug.Log(TiaoWidth);
	 }
	private void CloseEventFuncion(GameObject pt)
	{	
		MusicCtrl.PlayEffect("button");	
		if(eventAction)
		{
			eventAction =false;
			Invoke ("activeEventAction",UIClass.EventGap);
			MainSceneContoller.Instance.resetPetPanelPos();
			Destroy(this.gameObject);
		}
	}
	
	private void BuqianEventFunction(GameObject pt)
	{
		MusicCtrl.PlayEffect("button");			
		if(eventAction)
		{
			eventAction=false;
			Invoke ("activeEventAction",UIClass.EventGap);
			buqianData = pt.gameObject.name;
			currentBuqianObj = pt.gameObject;
			// The cost is parsed from config on each click. A cost of zero or less has no further
			// effect, a cost above the diamond balance opens the buy prompt, and otherwise a
			// confirm dialog calls BuqianServerAction.
			if(int.Parse(SystemConfig.ChargesInfo.Qiandao)>0)
			{	
				if(int.Parse(SystemConfig.ChargesInfo.Qiandao)>int.Parse(PlayerConfig.UserBasic.user_diamond))
					AlertController.BuyEventConfirm("buy daimond",null,MainSceneContoller.Instance.openshop,null);		
				else
				{			
					// The dialog is kept in UIClass.AlertObj so BuqianServerAction can destroy it
					// once confirmed.
					UIClass.AlertObj = AlertController.ErrorTwoBtn(string.Format(ChineseConfig.SignVar[UIClass.LanguangType][1],SystemConfig.ChargesInfo.Qiandao),BuqianServerAction,null,null,null);
					UIClass.AlertObj.transform.localPosition = Vector3.zero;
				}
			}		
		}
	}
	
	private void BuqianServerAction(GameObject pt)
	{
		if(UIClass.AlertObj!=null)
		{
			Destroy(UIClass.AlertObj);	
		}
		// Set before the coroutine starts so SignUpdateServer adds the supply value saved from the
		// clicked button.
		buqianAction = true;
		StartCoroutine("SignUpdateServer");
	}
	
	
	private void QiandaoEventFunction(GameObject pt)
	{
		MusicCtrl.PlayEffect("button");		
		if(eventAction)
		{
			eventAction = false;
			Invoke ("activeEventAction",UIClass.EventGap);
			
			buqianAction = false;
			// The Qiandao button itself is stored here. SignUpdateServer disables its collider on
			// success before switching to today's slot.
			currentBuqianObj = pt.gameObject;
			// The art is swapped before the request returns, to the same sprites GetSignedInfo
			// applies when today is already listed.
			UISprite qiandao = QiandaoEvent.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>();
				qiandao.spriteName = "002_wenzi42";
				qiandao.MakePixelPerfect();
			QiandaoEvent.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "004_anniu26";
			QiandaoEvent.transform.FindChild("Background").GetComponent<UISprite>().MakePixelPerfect();
			StartCoroutine("SignUpdateServer");
		}
	}
	
	private void ShowAwardEventFunction(GameObject pt,bool Press)
	{
		if(Press)
		{
            AwardObj.gameObject.SetActive(true);
            int index = int.Parse(pt.gameObject.name);
			// The popup sits 160 units left of the pressed entry's parent, and index must fall
			// inside the lists filled from count_bonus.
			AwardObj.transform.localPosition = pt.transform.parent.transform.localPosition - new Vector3(160f,0f,0f);
			
			AwardNum.text = "X"+ awardNumnList[index];
			AwardIcon.spriteName = awardIconList[index];
		}
		else
		{
			AwardObj.gameObject.SetActive(false);
		}
	}

	private void activeEventAction()
    {
		eventAction = true;
	}

    private IEnumerator SignUpdateServer()
	{
		string postString = "userid="+PlayerConfig.UserID;
		if(buqianAction)
		{
			postString += "&supply="+buqianData;
		}
	
		string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientActivityApi+"/sign",postString,false);			
        string requsetText = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],delegate(string value) {
            requsetText=value;
        },HttpParame[1],true,null));
        Debua.WANGHUAN("requsetText000 >>>>>>>>> " + requsetText, null);
        // A null result ends the coroutine without touching the UI.
        JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "SignUpdateServer");
        if (getBackJson == null)
            yield break;
        // The result is applied only when error is 0. Pet and item lists are reloaded only when
        // the response carries a non-null array for them.
        if (getBackJson["error"].Number == 0)
        {
            LoadData.LoadBasic(getBackJson["basic"].Array);
            if (getBackJson.ContainsKey("pet") && getBackJson.GetArray("pet") != null)
            {
                LoadData.ReLoadPetList(getBackJson["pet"].Array,false);
            }

            if (getBackJson.ContainsKey("item") && getBackJson.GetArray("item") != null)
            {
                LoadData.ReLoadItemList(getBackJson["item"].Array,false);
            }

			// The collider is disabled on the clicked object first. For a Qiandao request that
			// object is the Qiandao button, after which today's slot becomes the one marked.
			currentBuqianObj.GetComponent<BoxCollider>().enabled=false;
			if(!buqianAction)
			{
				currentBuqianObj = BuqianEvent[currentday].gameObject;
			}
            updateCurrentQiandaoStation();
			ChangeJinDu();
			PlayerConfig.UserBasic.Sign = false;
			MainSceneContoller.Instance.CheckRedIcon();
		}
	}
	
	private IEnumerator GetSignedInfo()
	{
		string postString = "userid="+PlayerConfig.UserID;		
		string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientActivityApi+"/signinfo",postString,false);			
        string requsetText = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],delegate(string value) {
            requsetText=value;
        },HttpParame[1],true,null));
		UIClass.Yululu("requsetText000 >>>>>>>>> " + requsetText);
        JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "GetSignedInfo");
		UIClass.Yululu("requsetText >>>>>>>>> " + requsetText);
        if (getBackJson == null)
            yield break;

        // Each sign_bonus element is an array whose index 1 is the icon and index 2 the count. The
        // nth element goes under the nth SignAwardNum label's parent.
        if (getBackJson.ContainsKey("sign_bonus") && getBackJson.GetArray("sign_bonus") != null)
        {
	        int index = 0;
	        foreach (JSONValue Event in getBackJson["sign_bonus"].Array)
	        {
	            JSONArray singleArray = JSONArray.Parse(Event.ToString());
	            GameObject GetItem = UIClass.GenerateCurrentObj("GetItem", SignAwardNum[index].transform.parent);
	            // updateCurrentQiandaoStation searches for the name "item", so slots can only be
	            // marked after this loop has run.
	            GetItem.gameObject.name = "item";
	            GetItem.transform.localPosition = new Vector3(0, -7, 0);
	            GetItem.GetComponent<UIPanel>().depth = 59;
	            // The slot's "cover" child moves under the new item, where
	            // updateCurrentQiandaoStation later shows it.
	            SignAwardNum[index].transform.parent.FindChild("cover").transform.parent = GetItem.transform;
	            TipItem currItem = GetItem.GetComponent<TipItem>();
	            currItem.BindIcon(singleArray[1].Str, 0);
	            SignAwardNum[index].text = "X" + singleArray[2].Str;
	            index++;
	        }
        }
		
		if(getBackJson.ContainsKey("count_bonus") && getBackJson.GetArray("count_bonus")!=null)
        {
            // Entries are appended, so each call adds to whatever earlier calls stored.
            foreach (var Event in getBackJson["count_bonus"].Array) 
            {
               JSONArray itemStr = JSONArray.Parse(Event.ToString());
               awardIconList.Add(itemStr[1].Str);
               awardNumnList.Add(itemStr[2].Str);
            }
            
            for(int i=0;i<awardNumnList.Count;i++)
            {
                AwardNums[i].text = "X" + awardNumnList[i];
            }
        }
		
		if(getBackJson.ContainsKey("list") && getBackJson.GetArray("list")!=null)
        {
            // Each value is a 1-based day number. For example, ["1","3"] with today's index 2
            // marks slots 0 and 2, counts 2 and, because 3 equals the index plus one, locks the
            // Qiandao button.
            foreach (var Event in getBackJson["list"].Array) 
            {
				int dayValue = int.Parse(Event.Str);
				
				currentBuqianObj = BuqianEvent[dayValue-1].gameObject;
				updateCurrentQiandaoStation();
				
		       if(dayValue == currentday+1)
				{
				   QiandaoEvent.GetComponent<BoxCollider>().enabled = false;
		           UISprite qiandao = QiandaoEvent.transform.FindChild("Sprite").gameObject.GetComponent<UISprite>();
		             qiandao.spriteName = "002_wenzi42";
		             qiandao.MakePixelPerfect();
		           QiandaoEvent.transform.FindChild("Background").GetComponent<UISprite>().spriteName = "004_anniu26";
		           QiandaoEvent.transform.FindChild("Background").GetComponent<UISprite>().MakePixelPerfect();
				}
            }
			
			ChangeJinDu();
						
        }

	}

    /// <summary>
    /// Shows the slot's cover, hides the slot button and adds one to the count. Each call counts
    /// once, so marking the same slot twice counts it twice.
    /// </summary>
    private void updateCurrentQiandaoStation()
    {
		currentBuqianObj.transform.parent.transform.FindChild("item").transform.FindChild("cover").gameObject.SetActive(true);
	    if(currentBuqianObj.gameObject.activeSelf){
	    	currentBuqianObj.gameObject.SetActive(false);
	    }

		hasQiandaoTimes++;
		QiandaoTimes.text = hasQiandaoTimes.ToString();
    }
}
