/*
 * Runs the seven-day sign-in panel. Start localizes the labels, wires the buttons and loads the
 * signed-day count and today's flag from PlayerConfig. If today's date stamp is already cached,
 * Bind draws the slots directly; otherwise GetSignedInfo refreshes PlayerConfig from the server
 * first. Claiming posts a sign request, reloads player data, marks the claimable slot and advances
 * PlayerConfig's counters. Pressing an icon shows a popup for that day's award.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

public class SevenDaysQianDaoControlls : MonoBehaviour {

	public UISprite[] AwardIcon;
	public UIEventListener[] Btn_getaward;
	public UIEventListener Btn_quit;
	public UILabel[] Amount;
	public GameObject ShowList;
	public UILabel QiandaoDesLbl;
	
	/// <summary>
	/// Number of days already signed. Bind clamps it and then uses it as the index of today's slot.
	/// </summary>
	int Days;
	/// <summary>
	/// Today's signed flag as a string. "0" means today's reward is still unclaimed.
	/// </summary>
	string IsToday;
	
	/// <summary>
	/// The icon last pressed. AddShow reads its name, which Bind set to the award's first field, as
	/// a 1-based day number.
	/// </summary>
	GameObject PressThings;
	
	public UILabel[] DaysLbl;

	// Use this for initialization
	void Start () {
		for(int i = 0;i<DaysLbl.Length;i++)
		{
			DaysLbl[i].text = string.Format(ChineseConfig.QianDaoDes[UIClass.LanguangType][1],(i+1).ToString());
		}
		QiandaoDesLbl.text = ChineseConfig.QiandaoLbl[UIClass.LanguangType][0];
		Btn_quit.onClick = Quit;
		
		foreach(UIEventListener evl in Btn_getaward)
		{
			evl.onClick = GetAward;
		}
		foreach(UISprite awa in AwardIcon)
		{
			awa.gameObject.GetComponent<UIEventListener>().onPress = ShowAward;
		}
		
		Days = PlayerConfig.SevenDays;
		IsToday = PlayerConfig.SevenToday;
		// The stamp joins year, month and day as strings. When it matches today, the award list
		// and counts already in PlayerConfig are reused without a request.
		if(UIClass.SevenDaysQianDaoTime == System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString() + System.DateTime.Now.Day.ToString())
		{
			Bind();
		}
		else
		{
			StartCoroutine("GetSignedInfo");
		}
	}
	
	void Quit(GameObject gp)
	{
		Destroy(gameObject);
	}
	
	void GetAward(GameObject go)
	{
		// Disabling the collider first blocks repeated taps while the request is in flight. On a
		// null reply the button stays disabled.
		go.collider.enabled = false;
		StartCoroutine("SignUpdateServer");
	}
	
	void ShowAward(GameObject go,bool ispress)
	{
		if(ispress){
			PressThings = go;
			ShowList.SetActive(true);
			// The popup takes the x of the pressed icon's parent at a fixed height. Any resulting
			// world x above 1 is replaced with 1.2.
			ShowList.transform.localPosition = new Vector3(go.transform.parent.localPosition.x,130f,0f);
			if(ShowList.transform.position.x>1f)
			{
				ShowList.transform.position = new Vector3(1.2f,ShowList.transform.position.y,ShowList.transform.position.z);
			}
			AddShow();
		}else{
			ShowList.SetActive(false);
		}
	}
	
	void AddShow()
	{
		// Destroy takes effect at the end of the frame, so childCount doesn't shrink during this
		// loop and every old entry is removed.
		for(int i =0;i<ShowList.transform.GetChild(0).childCount;i++)
		{
			GameObject box = ShowList.transform.GetChild(0).GetChild(i).gameObject;
			Destroy(box);
		}
		GameObject BG = NGUITools.AddChild(ShowList.transform.GetChild(0).gameObject,NetworkResources.GetInstance().UIBundle.Load("QianDaoItem") as GameObject);
		BG.transform.localPosition = Vector3.zero;
		int Index = int.Parse(PressThings.name)-1;
		string[] str = PlayerConfig.SevenDaysQiandaoAward[Index];
		// str holds day, resource key and amount. The key must exist in SystemConfig.ResTable.
		SystemStruct.ResourceType type = (SystemStruct.ResourceType)SystemConfig.ResTable[str[1]];
		
		BG.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = type.Icon;
		BG.transform.FindChild("Amount").GetComponent<UILabel>().text =str[2];
		BG.transform.FindChild("Name").GetComponent<UILabel>().text = type.Name;
		
	}
	
	void Bind()
	{
		// At seven or more days, Days becomes 7, or 6 when today is unsigned, so the claimable
		// slot is the last one. For example, 9 days with IsToday "0" marks slots 0 to 5 as signed
		// and offers slot 6.
		if(Days>=7)
		{
			Days = 7;
			if(IsToday=="0")
			{
				Days = 6;
			}
		}
		// Slots 0 to Days-1 show as signed, with their buttons disabled. AwardIcon, Amount and
		// Btn_getaward need at least as many entries as the award list.
		for(int i=0;i<PlayerConfig.SevenDaysQiandaoAward.Count;i++)
		{
			string[] str = PlayerConfig.SevenDaysQiandaoAward[i];
			SystemStruct.ResourceType type = (SystemStruct.ResourceType)SystemConfig.ResTable[str[1]];
			
			AwardIcon[i].spriteName = type.Icon;
			Amount[i].text = "x" + str[2];
			AwardIcon[i].gameObject.name = str[0];
			
			if(i < Days )
			{
				Btn_getaward[i].gameObject.SetActive(true);
				Btn_getaward[i].gameObject.collider.enabled = false;
				AwardIcon[i].transform.parent.FindChild("IsQian").gameObject.SetActive(true);	
			}
		}
		
		// Only an unsigned day turns slot Days into a claim button. With Days 3, slots 0 to 2 show
		// as signed and slot 3 becomes claimable.
		if(IsToday == "0")
		{
			Btn_getaward[Days].gameObject.SetActive(true);
			Btn_getaward[Days].gameObject.GetComponent<UISprite>().spriteName = "004_anniu10";
			Btn_getaward[Days].gameObject.GetComponent<UISprite>().MakePixelPerfect();
			Btn_getaward[Days].gameObject.transform.GetChild(0).GetComponent<ChangeLanguageTypeSp01>().UispName = "003_wenzi3";
			Btn_getaward[Days].transform.parent.FindChild("Bg").GetComponent<UISprite>().spriteName = "002_di1";
			Btn_getaward[Days].transform.parent.FindChild("Bg").GetComponent<UISprite>().MakePixelPerfect();
		}
	}
	
	IEnumerator SignUpdateServer()
	{
		string postString = "userid=" + PlayerConfig.UserID ;
		string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientActivityApi + "/sign",postString,false);
		
		string requsetText = string.Empty;
	
		yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],(string value) => requsetText = value, HttpParame[1], true));
		Debua.TORVEFEN("requsetText000 >>>>>>>>> " + requsetText);
		// A null result ends the coroutine before any player data or slot is touched.
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"SignUpdateServer") ;
		if(getBackJson == null)
		{
			yield break ;
		}
		
		// basic is read without a presence check, while pet and item are applied only when present
		// and non-null.
		LoadData.LoadBasic(getBackJson["basic"].Array) ;
		if(getBackJson.ContainsKey("pet") && getBackJson.GetArray("pet") != null)//添加新宠物
		{
			LoadData.ReLoadPetList(getBackJson["pet"].Array,false) ;
		}
		if(getBackJson.ContainsKey("item") && getBackJson.GetArray("item") != null)
		{
			LoadData.ReLoadItemList(getBackJson["item"].Array,false) ;
		}
		// Slot Days, the one that was claimable, switches to the claimed look and gets its signed
		// marker.
		Btn_getaward[Days].gameObject.SetActive(true);
		Btn_getaward[Days].gameObject.GetComponent<UISprite>().spriteName = "004_anniu26";
		Btn_getaward[Days].gameObject.GetComponent<UISprite>().MakePixelPerfect();
		Btn_getaward[Days].gameObject.transform.GetChild(0).GetChild(0).GetComponent<UISprite>().spriteName = "002_wenzi60";
		Btn_getaward[Days].gameObject.transform.GetChild(0).GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
		
		Btn_getaward[Days].gameObject.collider.enabled = false;
		Btn_getaward[Days].transform.parent.FindChild("Bg").GetComponent<UISprite>().spriteName = "002_di2";
		Btn_getaward[Days].transform.parent.FindChild("Bg").GetComponent<UISprite>().MakePixelPerfect();
		AwardIcon[Days].transform.parent.FindChild("IsQian").gameObject.SetActive(true);
		// Only PlayerConfig.SevenDays advances. The Days field keeps its value until Start or
		// GetSignedInfo reloads it.
		PlayerConfig.SevenMonthQiandao = false;
		PlayerConfig.SevenDays ++;
		PlayerConfig.SevenToday = "1";
		MainSceneContoller.Instance.CheckRedIcon();
	}
	
	IEnumerator GetSignedInfo()
	{
		Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
		string postString = "userid=" + PlayerConfig.UserID ;
		string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientActivityApi + "/signinfo",postString,false);
		
		string requsetText = string.Empty;
		
		yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],(string value) => requsetText = value, HttpParame[1], true));
		
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"GetSignedInfo") ;
		Debug.Log("requsetText >>>>>>>>> " + requsetText);
		if(getBackJson == null)
		{
			yield break ;
		}
		// A signed value of "0" sets SevenMonthQiandao true, and any other value sets it false.
		// The raw string is also kept as SevenToday.
		if(getBackJson["signed"].Str == "0")
		{
			PlayerConfig.SevenMonthQiandao = true;
		}
		else
		{
			PlayerConfig.SevenMonthQiandao = false;
		}
		PlayerConfig.SevenToday = getBackJson["signed"].Str;
		// condition must parse as an integer, and it becomes the signed-day count.
		PlayerConfig.SevenDays = int.Parse(getBackJson["condition"].Str);
		
		if(getBackJson.ContainsKey("sign_bonus") && getBackJson.GetArray("sign_bonus") != null)//七日签到的礼品
		{
			int Index = 0;
				
			// Clearing first means a repeat fetch replaces the list instead of appending to it.
			// Each entry is a JSON array whose first three values are copied as strings.
			PlayerConfig.SevenDaysQiandaoAward.Clear();
			
			foreach(JSONValue sf in getBackJson["sign_bonus"].Array)
			{
				string[] getString = new string[3];
				JSONArray compressAward = JSONArray.Parse(sf.ToString()) ;
				getString[0] = compressAward[0].Str;
				getString[1] = compressAward[1].Str;
				getString[2] = compressAward[2].Str;
				PlayerConfig.SevenDaysQiandaoAward.Add(getString);
				Index ++;
				
			}
		}
		
		
		// Stamping the date only after a non-null reply lets later openings on the same day skip
		// this request.
		UIClass.SevenDaysQianDaoTime = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString() + System.DateTime.Now.Day.ToString();
		Days = PlayerConfig.SevenDays;
		IsToday = PlayerConfig.SevenToday;
		Bind();
		
	}
	
}
