/*
 * Runs a three-tab ladder ranking panel for streak, times and score. The tabs are held by index 0
 * to 2, and index picks the matching titles entry and the allkeys entry of
 * SystemConfig.PvpRankTable. Start either downloads fresh rankings through DownRankList, which
 * rebuilds the table and then binds, or binds straight from the cached table. Each tab change
 * disables the five navigation colliders and starts BindTopShowData. That coroutine restyles the
 * tabs, fills the player's own summary in playermassage and rebuilds the rows one frame at a time.
 * Only after the last row does it re-enable the colliders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;


public class UITopShow : MonoBehaviour {
	
	public UIEventListener btnClose;
	public UIEventListener btnLeft;
	public UIEventListener btnRight;
	public UIEventListener btnTop_streak;
	public UIEventListener btnTop_score;
	public UIEventListener btnTop_times;
	public UILabel lblChangeTitle;
	public GameObject itemTagert;
	public GameObject playermassage;

	/// <summary>
	/// Copied from LadderMatchController in Start; a value of 10 or more unlocks the tier display
	/// and the score in the player summary.
	/// </summary>
	private int selfTimes;//保存个人天梯赛次数.
	public UILabel DiJiShow1;
	
	public UILabel[] ShowLbl;
	public UILabel[] CHangeLbl;

	/// <summary>
	/// Current tab: 0 is streak, 1 is times, 2 is score. It starts on 1 to match the initial title
	/// set in Start. BindTopShowData hides btnLeft at 0 and btnRight at 2, which keeps the arrows
	/// inside that range.
	/// </summary>
	private int index = 1;
	
	/// <summary>
	/// Indexed by index, so this order pairs AllListBang entries 1, 2 and 0 with tabs 0, 1 and 2.
	/// </summary>
	private string[] titles = 
	{	      
		ChineseConfig.AllListBang[UIClass.LanguangType][1],
		ChineseConfig.AllListBang[UIClass.LanguangType][2], 
		ChineseConfig.AllListBang[UIClass.LanguangType][0],	
	};
	
	/// <summary>
	/// Also indexed by index. Each string is both a PvpRankTable key filled by DownRankList and the
	/// list type passed to TopShowItem.Bind.
	/// </summary>
	private string[] allkeys = 
	{
		"top_streak", 
		"top_times",
		"top_score", 
		
		
	};
	
	private List<GameObject> allgo = new List<GameObject>();
	
	// Use this for initialization
	void Start () {
		
		for (int i = 0; i < ShowLbl.Length; i++) {
			ShowLbl[i].text = ChineseConfig.WarshipLbl[UIClass.LanguangType][i+4];
		}
		CHangeLbl[0].text = ChineseConfig.PveLbl[UIClass.LanguangType][8];
		CHangeLbl[1].text = ChineseConfig.Panhangbang[UIClass.LanguangType][10];
		
		lblChangeTitle.text = titles[1];
		
		
		btnRight.onClick = ChangeTopListTab;
		btnLeft.onClick = ChangeTopListTab;
		selfTimes = LadderMatchController.Instance.selfTimes;
		btnClose.onClick = Close;
		btnTop_score.onClick = ChangeTabs;
		btnTop_times.onClick = ChangeTabs;
		btnTop_streak.onClick = ChangeTabs;
		
		// Rankings are fetched again only when the current timestamp is more than 60 ahead of
		// UIClass.RankCD. RankCD is stamped before the request starts, so reopening the panel
		// inside that window reuses the cached table.
		if (SystemTools.GetSystemTimestamp() - UIClass.RankCD > 60) {
			UIClass.RankCD = SystemTools.GetSystemTimestamp();
			StartCoroutine("DownRankList");
		}
		else {
			StartCoroutine("BindTopShowData");
		}
		
		string user_pteam_id = string.Empty;
		// The player's leader pet is the member of team "1" whose Leader is "1". Its AutoPetID is
		// the key into UserPetList for the player's own icon.
		List<PlayerStruct.PetTeam> teamList = (List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList["1"];
		foreach(PlayerStruct.PetTeam pt in teamList)
		{
			if(pt.Leader == "1")
			{
				user_pteam_id = pt.AutoPetID;
				break;
			}
		}
		PlayerStruct.Pet tempPet =(PlayerStruct.Pet)PlayerConfig.UserPetList[user_pteam_id];
		playermassage.GetComponent<TopShowPlayerMassage>().playericon.Pet = tempPet;
		playermassage.GetComponent<TopShowPlayerMassage>().playericon.SetPetInfo();
		playermassage.GetComponent<TopShowPlayerMassage>().playericon.State.gameObject.SetActive(false);
	}
	
	private void ChangeTabs (GameObject go) {
		// All five colliders stay off until BindTopShowData finishes, so a second click cannot
		// start an overlapping rebuild of the list.
		btnLeft.gameObject.collider.enabled = false;
		btnRight.gameObject.collider.enabled = false;
		btnTop_streak.gameObject.collider.enabled = false;
		btnTop_score.gameObject.collider.enabled = false;
		btnTop_times.gameObject.collider.enabled = false;
		
		// These are the tab GameObjects' names, not the field names. A name that matches no case
		// leaves index unchanged and simply rebinds the current tab.
		switch (go.name) {
		case "WinTimes" : 
			index = 0;
			break;
		case "StearTimes" : 
			index = 1;
			break;
		
			
		case "Scores" : 
			index = 2;
			break;
		}
		StartCoroutine("BindTopShowData");
		
	}
	
	public IEnumerator DownRankList()
	{
		string postString = "userid=" + PlayerConfig.UserID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.PvpApi + "/rank", postString, false);	
		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],
		(string value) => {
			requestString = value;
		},
		httpString[1]));
		
		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "DownRankList");
		// On a failed reply the player summary is hidden, no binding starts and the cached table
		// is left as it was.
		if(json == null) {
			NGUITools.SetActive(playermassage, false);
			yield break;
		}
		
		
		//先移除所有一次缓存
		SystemConfig.PvpRankTable.Clear();
		
		
		// One list per tab. Each is added to the table even when its key is missing from the
		// reply, so BindTopShowData finds a list under every allkeys entry.
		List<SystemStruct.PvpRank> plTemp1 = new List<SystemStruct.PvpRank>();
		List<SystemStruct.PvpRank> plTemp2 = new List<SystemStruct.PvpRank>();
		
		List<SystemStruct.PvpRank> plTemp3 = new List<SystemStruct.PvpRank>();
		
		if (json.ContainsKey("top_streak")) {
			foreach (JSONValue jv in json.GetArray("top_streak")) {
				// Each entry is itself an array read by position: nickname, value, captain pet id,
				// level, rate and score at 0 to 5.
				JSONArray json2g = JSONArray.Parse(jv.ToString());
				SystemStruct.PvpRank tempRank = new SystemStruct.PvpRank();
				tempRank.nickname = json2g[0].Str;
				tempRank.value = json2g[1].Str;
				tempRank.captainPetID = json2g[2].Str;
				tempRank.level = json2g[3].Str;
				tempRank.rate = json2g[4].Str;
				tempRank.score = json2g[5].Str;
				plTemp1.Add(tempRank);
			}
		}
		SystemConfig.PvpRankTable.Add("top_streak", plTemp1);


		if (json.ContainsKey("top_score")) {
			foreach (JSONValue jv in json.GetArray("top_score")) {
				JSONArray json2g = JSONArray.Parse(jv.ToString());
				SystemStruct.PvpRank tempRank = new SystemStruct.PvpRank();
				tempRank.nickname = json2g[0].Str;
				tempRank.value = json2g[1].Str;
				tempRank.captainPetID = json2g[2].Str;
				tempRank.level = json2g[3].Str;
				tempRank.rate = json2g[4].Str;
				tempRank.score = json2g[5].Str;
				plTemp2.Add(tempRank);
			}
		}
		SystemConfig.PvpRankTable.Add("top_score", plTemp2);
		
		if (json.ContainsKey("top_times")) {
			foreach (JSONValue jv in json.GetArray("top_times")) {
				JSONArray json2g = JSONArray.Parse(jv.ToString());
				SystemStruct.PvpRank tempRank = new SystemStruct.PvpRank();
				tempRank.nickname = json2g[0].Str;
				tempRank.value = json2g[1].Str;
				tempRank.captainPetID = json2g[2].Str;
				tempRank.level = json2g[3].Str;
				tempRank.rate = json2g[4].Str;
				tempRank.score = json2g[5].Str;
				plTemp3.Add(tempRank);
			}
		}
		SystemConfig.PvpRankTable.Add("top_times", plTemp3);
		// Binding starts only after all three lists are stored, whichever tab is current.
		StartCoroutine("BindTopShowData");
	}
	
	private void ChangeTopListTab (GameObject go)
	{
		
		btnLeft.gameObject.collider.enabled = false;
		btnRight.gameObject.collider.enabled = false;
		btnTop_streak.gameObject.collider.enabled = false;
		btnTop_score.gameObject.collider.enabled = false;
		btnTop_times.gameObject.collider.enabled = false;
		switch (go.name) {
		case "btnLeft" :
			index--;
			break;
		case "btnRight" :
			index++;
			break;
		}
		StartCoroutine("BindTopShowData");
	}
	
	private IEnumerator BindTopShowData () 
	{

		Debug.Log(selfTimes);
		// With no entry in playma the coroutine ends here, before the title, list and collider
		// steps below.
		if(LadderMatchController.Instance.playma.Count == 0)
		{
			yield break;
		}
		NGUITools.SetActive(playermassage,true);
		TopShowPlayerMassage tspm=playermassage.GetComponent<TopShowPlayerMassage>();
		// Each tab branch enlarges its own tab sprite to 98x30 and shrinks the other two to 84x28.
		// It then tweens the selected tab to the centre over 0.5 seconds, with the other two to
		// either side.
		if (index == 0) {
			btnTop_streak.gameObject.transform.GetChild(0).GetComponent<UISprite>().width = 98;
			btnTop_streak.gameObject.transform.GetChild(0).GetComponent<UISprite>().height = 30;
			btnTop_times.gameObject.transform.GetChild(0).GetComponent<UISprite>().width = 84;
			btnTop_times.gameObject.transform.GetChild(0).GetComponent<UISprite>().height = 28;
			btnTop_score.gameObject.transform.GetChild(0).GetComponent<UISprite>().width = 84;
			btnTop_score.gameObject.transform.GetChild(0).GetComponent<UISprite>().height = 28;
			btnLeft.gameObject.SetActive(false);
			NGUITools.SetActive(DiJiShow1.gameObject,false);
			TweenPosition.Begin(btnTop_streak.gameObject, 0.5f, new Vector3(0f,-5f,0f));
			TweenPosition.Begin(btnTop_times.gameObject, 0.5f, new Vector3(129f,3f,0f));
			TweenPosition.Begin(btnTop_score.gameObject, 0.5f, new Vector3(300f,3f,0f));
			
			
			tspm =playermassage.GetComponent<TopShowPlayerMassage>();
			tspm.tubiao.gameObject.SetActive(false);
			tspm.duanwei.gameObject.SetActive(false);
			tspm.player_itemchange.gameObject.SetActive(true);
			tspm.player_itemchange.text=LadderMatchController.Instance.playma[0].Streak;	
		}
		if (index == 1) {
			// When btnTop_streak has no child sprite, the sizes go to
			// ChangeLanguageTypeSp01.WiAndG on each tab instead.
			if(btnTop_streak.transform.childCount>0){
				btnTop_streak.transform.GetChild(0).gameObject.GetComponent<UISprite>().width = 84;
				btnTop_streak.transform.GetChild(0).gameObject.GetComponent<UISprite>().height = 28;
				btnTop_times.transform.GetChild(0).gameObject.GetComponent<UISprite>().width = 98;
				btnTop_times.transform.GetChild(0).gameObject.GetComponent<UISprite>().height = 30;
				btnTop_score.transform.GetChild(0).gameObject.GetComponent<UISprite>().width = 84;
				btnTop_score.transform.GetChild(0).gameObject.GetComponent<UISprite>().height = 28;
			}
			else{
				btnTop_streak.GetComponent<ChangeLanguageTypeSp01>().WiAndG=new Vector2(84,28);
				btnTop_times.GetComponent<ChangeLanguageTypeSp01>().WiAndG=new Vector2(98,30);
				btnTop_score.GetComponent<ChangeLanguageTypeSp01>().WiAndG=new Vector2(84,28);
			}
			btnLeft.gameObject.SetActive(true);
			btnRight.gameObject.SetActive(true);
			NGUITools.SetActive(DiJiShow1.gameObject,false);
			TweenPosition.Begin(btnTop_streak.gameObject, 0.5f, new Vector3(-129f,3f,0f));
			TweenPosition.Begin(btnTop_times.gameObject, 0.5f, new Vector3(0f,-5f,0f));
			TweenPosition.Begin(btnTop_score.gameObject, 0.5f, new Vector3(129f,3f,0f));
			
			tspm.tubiao.gameObject.SetActive(false);
			tspm.duanwei.gameObject.SetActive(false);
			tspm.player_itemchange.gameObject.SetActive(true);
			tspm.player_itemchange.text=LadderMatchController.Instance.playma[0].Wintime;	
		}
		else if(index == 2) {
			btnTop_streak.transform.GetChild(0).gameObject.GetComponent<UISprite>().width = 84;
			btnTop_streak.transform.GetChild(0).gameObject.GetComponent<UISprite>().height = 28;
			btnTop_times.transform.GetChild(0).gameObject.GetComponent<UISprite>().width = 84;
			btnTop_times.transform.GetChild(0).gameObject.GetComponent<UISprite>().height = 28;
			btnTop_score.transform.GetChild(0).gameObject.GetComponent<UISprite>().width = 98;
			btnTop_score.transform.GetChild(0).gameObject.GetComponent<UISprite>().height = 30;
			btnRight.gameObject.SetActive(false);
			TweenPosition.Begin(btnTop_streak.gameObject, 0.5f, new Vector3(-300f,3f,0f));
			TweenPosition.Begin(btnTop_times.gameObject, 0.5f, new Vector3(-129f,3f,0f));
			TweenPosition.Begin(btnTop_score.gameObject, 0.5f, new Vector3(0f,-5f,0f));
			
			tspm =playermassage.GetComponent<TopShowPlayerMassage>();
			// Below 10 ladder matches the tier is not shown. DiJiShow1 instead states the count
			// still needed: selfTimes 7 formats 3 into the PVPResult text.
			if(selfTimes >= 10)
			{
				// The tier comes from the player's Jifen score, and its level picks the sprite
				// named 009_duanwei followed by that level.
				SystemStruct.PvpLevel pl = UIClass.GetCurrentLadderLevel(int.Parse(LadderMatchController.Instance.playma[0].Jifen)); 
				tspm.tubiao.spriteName="009_duanwei"+pl.level;
				tspm.tubiao.gameObject.SetActive(true);
				tspm.duanwei.gameObject.SetActive(true);
				tspm.duanwei.text=pl.name;
			}
			else
			{
				NGUITools.SetActive(DiJiShow1.gameObject,true);
				DiJiShow1.text = string.Format(ChineseConfig.PVPResult[UIClass.LanguangType][2], (10-selfTimes).ToString());
			}
			tspm.player_itemchange.gameObject.SetActive(false);
			tspm.tubiao.MakePixelPerfect();
			tspm.tubiao.transform.localScale=new Vector3(0.4f,0.4f,0);

		}
		
		lblChangeTitle.text = titles[index];
		string key = allkeys[index];
		// Read from the shared table, so on the cached path these are the lists stored by the last
		// DownRankList run.
		List<SystemStruct.PvpRank> currentList = (List<SystemStruct.PvpRank>)SystemConfig.PvpRankTable[key];
		itemTagert.GetComponent<UIScrollView>().ResetPosition();
		
		// An empty ranking hides the player summary. Otherwise the score cell shows Jifen at 10 or
		// more matches and a placeholder text below that.
		if(currentList.Count > 0)
		{
			//设定自己的位置;
			if(selfTimes >= 10)
			{
				playermassage.GetComponent<TopShowPlayerMassage>().player_jifen.text=LadderMatchController.Instance.playma[0].Jifen;
				
			}
			else
			{
				playermassage.GetComponent<TopShowPlayerMassage>().player_jifen.text=ChineseConfig.CompeteBeginTime[UIClass.LanguangType][2];
				
			}
			playermassage.GetComponent<TopShowPlayerMassage>().player_shenglv.text=LadderMatchController.Instance.playma[0].Shenglv;
			playermassage.GetComponent<TopShowPlayerMassage>().player_name.text=PlayerConfig.UserBasic.nickname;
		}
		else
		{
			NGUITools.SetActive(playermassage,false);
		}
		// Destroy is deferred to the end of the frame, so childCount and the child indices stay
		// stable while this loop walks the old rows.
		for (int i = 0; i < itemTagert.transform.childCount; i++) {
			GameObject item = itemTagert.transform.GetChild(i).gameObject;
			Destroy(item);
		}
		for (int i = 0; i < currentList.Count; i++) {
			SystemStruct.PvpRank pr = currentList[i];
			GameObject item = null;
			item = NGUITools.AddChild(itemTagert, NetworkResources.GetInstance().UIBundle.Load("pvpTopShowItem") as GameObject);
			// Bind gets rank i + 1, and the row is then placed at y = 144 - 90 i, so rank 1 sits
			// at 144 and rank 4 at -126.
			item.GetComponent<TopShowItem>().Bind(pr, i + 1, allkeys[index]);
			
			//让项目处于应有的位置
			item.transform.localPosition = new Vector3(0, 144 - (i * 90), 0);
			//如果是自己的排名改变数据;
			if(pr.nickname == PlayerConfig.UserBasic.nickname)
			{
				// The player's own row is found by nickname, and its rank digit sprites are copied
				// into the summary.
				tspm =playermassage.GetComponent<TopShowPlayerMassage>();
				if(tspm.mingci.transform.childCount==0){
					tspm.mingci.UispName=item.GetComponent<TopShowItem>().number.spriteName;
				}else{
					tspm.mingci.transform.GetChild(0).GetComponent<UISprite>().spriteName=item.GetComponent<TopShowItem>().number.spriteName;					
				}
				tspm.mingci1.spriteName=item.GetComponent<TopShowItem>().number1.spriteName;
				tspm.mingci2.spriteName=item.GetComponent<TopShowItem>().number2.spriteName;
				tspm.mingci1.MakePixelPerfect();				
				tspm.mingci2.MakePixelPerfect();
					
				
				// i above 9 means rank 11 or lower, shown with the two-digit sprites mingci1 and
				// mingci2; ranks 1 to 10 use the single mingci sprite.
				if(i>9){
					NGUITools.SetActive(tspm.mingci.gameObject,false);
					NGUITools.SetActive(tspm.mingci1.gameObject,true);
					NGUITools.SetActive(tspm.mingci2.gameObject,true);					
				}else{
					NGUITools.SetActive(tspm.mingci.gameObject,true);
					NGUITools.SetActive(tspm.mingci1.gameObject,false);
					NGUITools.SetActive(tspm.mingci2.gameObject,false);	
				}
			}
			
			// Yielding a plain object waits one frame, so rows appear one per frame and the
			// colliders below stay off until the last row is built.
			yield return item;
		}
		btnLeft.gameObject.collider.enabled = true;
		btnRight.gameObject.collider.enabled = true;
		btnTop_streak.gameObject.collider.enabled = true;
		btnTop_score.gameObject.collider.enabled = true;
		btnTop_times.gameObject.collider.enabled = true;
		
	}
	
	private void Close(GameObject go)
	{
		Destroy(gameObject);
	}
	
}
