/*
 * Builds a scrollable map of the stages for the first world whose map_type is "6", and lets the
 * player enter a stage or sweep through the ones already passed. Start sets up labels and buttons,
 * picks the map id, then calls BindStage. BindStage places one node per entry of
 * MusicController.Instance.yzconifglist and joins neighbouring nodes with lines through BindLine.
 * BindPlayerData then marks progress from WarshipContoller.Instance.lastStageCount. The lists
 * allstagegameobject and allline share stage order: node k is the k-th stage, and line k joins
 * node k to node k+1. Clicking the current node opens the info panel; GameStart checks the
 * player's resources, and the EntryStage coroutine then posts to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Boomlagoon.JSON;

public class NebulaContoller : MonoBehaviour
{
	
	
	/// <summary>
	/// Stage records in map order; index i must match the i-th layout entry used in BindStage.
	/// </summary>
	public  List<SystemStruct.Stage> allstage = new List<SystemStruct.Stage>();
	/// <summary>
	/// Line sprites, where entry k joins node k to node k+1, so there is one fewer line than there
	/// are nodes.
	/// </summary>
	ArrayList allline = new ArrayList();
	public UILabel lblFuHuoCount;
	/// <summary>
	/// Node GameObjects in stage order; the index here is the stage index that progress and
	/// positioning rely on.
	/// </summary>
	ArrayList allstagegameobject=new ArrayList();
	List<SystemStruct.StageMapConfig> stagelist = new List<SystemStruct.StageMapConfig>();
	public GameObject Grid;
	public GameObject stagePrefab;
	public GameObject stageLinePrefab;
	public GameObject current;
	string yuanzhengMapID;
	
	string shipid="1001";
	private GameObject UIAlertGo;
	
	public string currentSelectStageID=string.Empty;
	GameObject currentstageinfoPanel;
	
	public UILabel FuHuoLbl;
	public UIEventListener Btn_Dingwei;
	public UIEventListener btnBack,btnQuickPlay;
	public GameObject current_fx_UI_10;
	GameObject yindaoalert;
	ArrayList getItems=new ArrayList();
	void Start ()
	{
		// Key is per user, so the intro tip shows once per user on this device; the marker stays
		// hidden until showfx10 closes the tip.
		string keys=PlayerConfig.UserBasic.user_id+"Firstxingyun";
		if(!PlayerPrefs.HasKey(keys))
		{
			NGUITools.SetActive(current_fx_UI_10,false);
			yindaoalert=AlertController.Tips("XingYunDesc",showfx10);
			PlayerPrefs.SetInt(keys,1);
		}
		// Ship id is 1000 plus the selected tab, e.g. tab 3 gives "1003"; it is sent with both
		// server requests.
		shipid=(1000+WarshipContoller.Instance.currentSelectTab).ToString();
		if(PlayerConfig.WarshipStatusTable.ContainsKey(shipid))
		{
			SystemStruct.WarshipStatus shipstatus=(SystemStruct.WarshipStatus)PlayerConfig.WarshipStatusTable[shipid];
			// Shows 1 minus the ship's fail count, e.g. fail "0" shows "1" and fail "1" shows "0";
			// a ship with no status record shows "1".
			lblFuHuoCount.text=(1-int.Parse(shipstatus.fail)).ToString();
		}
		else
		{
			lblFuHuoCount.text="1";
		}
		FuHuoLbl.text=ChineseConfig.WarshipLbl[UIClass.LanguangType][3];
		btnBack.onClick=Close;
		btnQuickPlay.onClick=RushPlayedStage;
		Btn_Dingwei.onClick=LocationCurrentStage;
		
		// Takes the first world with map_type "6"; later matches are ignored because of the break.
		foreach(SystemStruct.World infor in SystemConfig.WorldTable.Values)
		{
			if(infor.map_type=="6")
			{
				yuanzhengMapID=infor.map_id;
				break;
			}
		}
		List<SystemStruct.Stage> stagelist=SystemConfig.StageTable[yuanzhengMapID] as List<SystemStruct.Stage>;
		
		// Adds a history record with value "0" for each stage already passed. This needs the stage
		// list to hold at least lastStageCount entries.
		for(int k=0;k<WarshipContoller.Instance.lastStageCount;k++)
		{
			SystemStruct.Stage infostage=(SystemStruct.Stage)stagelist[k];
			LoadData.LoadStageHistoryAddPlus(infostage.stage_id,"0");
		}
		
		allstage=SystemConfig.StageTable[yuanzhengMapID] as List<SystemStruct.Stage>;
		BindStage();
	}
	
	void showfx10(GameObject go)
	{
		Destroy(yindaoalert);
		NGUITools.SetActive(current_fx_UI_10,true);
	}
	
	void Update ()
	{
		
	}
	
	/// <summary>
	/// Scrolls the clipped child "GameObject" to the last node when every stage is done, or
	/// otherwise to the node that holds the marker.
	/// </summary>
	void LocationCurrentStage(GameObject go)
	{
		int finishcount= WarshipContoller.Instance.lastStageCount;
		if(finishcount==allstage.Count)
		{
			GameObject fatherobject=allstagegameobject[allstagegameobject.Count-1] as GameObject;
			Vector3 position=fatherobject.transform.localPosition;
			
			// Offset is the node's y minus 320, capped at 1920, e.g. y 1000 gives 680. The tween
			// moves the child to -680 and the clip offset becomes +680, so content and clip region
			// move together.
			float movey=position.y-320f;
			if(movey>1920)
				movey=1920;
			TweenPosition.Begin(gameObject.transform.FindChild("GameObject").gameObject, 0.5f, new Vector3(0, -movey, 0));
			gameObject.transform.FindChild("GameObject").gameObject.GetComponent<UIPanel>().clipOffset=new Vector2(0, movey);
			Debug.LogError(movey);
		}
		else
		{
			Vector3 position=current_fx_UI_10.transform.parent.gameObject.transform.localPosition;
			
			float movey=position.y-320f;
			// This branch also floors the offset at 0, so nodes near the bottom do not scroll past
			// the start.
			if(movey<0)
				movey=0;
			if(movey>1920)
				movey=1920;
			TweenPosition.Begin(gameObject.transform.FindChild("GameObject").gameObject, 0.5f, new Vector3(0, -movey, 0));
			gameObject.transform.FindChild("GameObject").gameObject.GetComponent<UIPanel>().clipOffset=new Vector2(0, movey);
		}
		
		
	}
	
	/// <summary>
	/// Each node gets needFinishPreStage as its click handler at first; BindPlayerData then removes
	/// or replaces it for finished nodes and for the current node.
	/// </summary>
	void BindStage()
	{
		allline.Clear();
		stagelist=MusicController.Instance.yzconifglist;
		for(int i=0;i<stagelist.Count;i++)
		{
			SystemStruct.StageMapConfig map=stagelist[i];
			GameObject obje= NGUITools.AddChild(Grid,stagePrefab);
			obje.GetComponent<UISprite>().spriteName=map.useimage;
			obje.GetComponent<UISprite>().MakePixelPerfect();
			// Subtracting from the map height flips the config's y axis, e.g. height 2400 and y
			// 100 give local y 2300.
			obje.transform.localPosition=new Vector3(map.x,UIClass.yzstageMapHeight-map.y,0);
			SystemStruct.Stage stage=allstage[i];
			
			// The stage id is stored as the node's name; showstageinfo reads go.name back as the
			// key into SystemConfig.StageList.
			obje.name=stage.stage_id;
			allstagegameobject.Add(obje);
			obje.GetComponent<UIEventListener>().onClick=needFinishPreStage;
			
			if(i>0)
			{
				SystemStruct.StageMapConfig prevstagemap=stagelist[i-1];
				Vector3 v1=new Vector3(prevstagemap.x,UIClass.yzstageMapHeight-prevstagemap.y,0);
				Vector3 v2=new Vector3(map.x,UIClass.yzstageMapHeight-map.y,0);
				// Index i names the line "Line" plus (i-1) and appends it to allline at position
				// i-1, joining node i-1 to node i.
				BindLine(i,v1,v2);
			}
		}
		BindPlayerData();
	}
	
	void BindPlayerData()
	{
		int finishcount= WarshipContoller.Instance.lastStageCount;
		Debug.LogError(finishcount);
		//已经完成
		if(finishcount>0)
		{
			// Each finished node gets the finished sprite and loses its listener, so clicking it
			// does nothing. Its outgoing line is filled; the guard skips the last node, which has
			// no outgoing line.
			for(int i=0;i<finishcount;i++)
			{
				GameObject fatherobject=allstagegameobject[i] as GameObject;
				fatherobject.GetComponent<UISprite>().spriteName="016_guanka1";
				Destroy(fatherobject.GetComponent<UIEventListener>());
				if(i<allline.Count)
				{
					GameObject line=allline[i] as GameObject;
					line.GetComponent<UISprite>().fillAmount=1;
				}
				
			}
			// When every stage is finished, no node is current, so the marker is hidden.
			if(finishcount==allstage.Count)
			{
				NGUITools.SetActive(current_fx_UI_10,false);
			}
			
			if(finishcount<allstage.Count)
			{
				GameObject fatherobject=allstagegameobject[finishcount] as GameObject;
				// Re-parenting and zeroing the local position puts the marker exactly on the first
				// unfinished node.
				current_fx_UI_10.transform.parent=fatherobject.transform;
				current_fx_UI_10.transform.localPosition=Vector3.zero;
				//添加点击当前通关时触发
				fatherobject.GetComponent<UISprite>().spriteName="016_guanka2";
				fatherobject.GetComponent<UIEventListener>().onClick=showstageinfo;
			}
		}
		//探索玩家到哪一步
		else
		{
			// With no progress, node 0 becomes the current node and takes the marker.
			GameObject fatherobject=allstagegameobject[0] as GameObject;
			current_fx_UI_10.transform.parent=fatherobject.transform;
			fatherobject.GetComponent<UISprite>().spriteName="016_guanka2";
			
			current_fx_UI_10.transform.localPosition=Vector3.zero;
			fatherobject.GetComponent<UIEventListener>().onClick=showstageinfo;
		}
		
	}
	
	/// <summary>
	/// Places a line sprite at v1 whose height equals the distance to v2, then rotates it around z
	/// so that its length points at v2.
	/// </summary>
	void BindLine(int index,Vector3 v1,Vector3 v2)
	{
		GameObject line= NGUITools.AddChild(Grid,stageLinePrefab);
		line.transform.localPosition=v1;
		line.name="Line"+(index-1).ToString();
		
		float x=Mathf.Abs(v2.x-v1.x);
		float y=Mathf.Abs(v2.y-v1.y);
		// Euclidean length, e.g. dx 30 and dy 40 give a height of 50.
		float h=Mathf.Sqrt(x*x+y*y);
		line.GetComponent<UISprite>().height=(int)h;
		// Fill starts at 0 so the line is hidden until BindPlayerData fills it for a finished
		// stage.
		line.GetComponent<UISprite>().fillAmount=0;
		float x1=v1.x;
		float x2=v2.x;
		
		float y1=v1.y;
		float y2=v2.y;
		float jianxie=0;
		
		// Angle of the segment above horizontal in degrees, using absolute deltas, so it lies in
		// 0..90.
		float ab=Mathf.Atan2(y,x)*(180/3.1415926f);
		// Chooses the rotation by quadrant. For v1 (0,0) and v2 (100,100), ab is 45 and the
		// rotation is -45, which turns the sprite's +y length toward +x. When the two x values or
		// the two y values are equal, no branch matches and the rotation stays 0.
		if((x2>x1)&&(y2>y1))
		{
			jianxie = -90 + ab ;
		}
		else if((x2>x1)&&(y2<y1))
		{
			jianxie= -90 - ab ;
		}
		else if((x2<x1)&&(y2>y1))
		{
			jianxie = 90 - ab ;
		}
		else if((x2<x1)&&(y2<y1))
		{
			jianxie = 90 + ab ;
		}
		line.transform.localRotation=Quaternion.Euler(0f,0f,jianxie);
		allline.Add(line);
	}
	
	/// <summary>
	/// Opens the info panel for the clicked node and hides the marker while the panel is open;
	/// DeleteStageInfoPanel shows the marker again.
	/// </summary>
	void showstageinfo(GameObject go)
	{
		NGUITools.SetActive(current_fx_UI_10,false);
		currentSelectStageID=go.name;
		currentstageinfoPanel=NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("WarGuanQiaPanel")as GameObject);
		YZStageInfo panel=currentstageinfoPanel.GetComponent<YZStageInfo>();
		SystemStruct.Stage stage=(SystemStruct.Stage)SystemConfig.StageList[go.name];
		panel.lblstageName.text=stage.stage_name;
		panel.lblstageDesc.text=stage.stage_desc;
		panel.btnClose.onClick=DeleteStageInfoPanel;
		panel.btnGameStart.onClick=GameStart;
		List<string> items=SystemConfig.StageDropTable[stage.stage_id] as List<string>;
		if(items!=null)
		{
			
			// Shows at most 6 drop icons.
			int maxcount=0;
			if(items.Count>6)
			{
				maxcount=6;
			}
			else
			{
				maxcount=items.Count;
			}
			
			for(int i=0;i<maxcount;i++)
			{
				GameObject atip= NGUITools.AddChild(panel.Grid,  NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
				atip.GetComponent<TipItem>().BindIcon(items[i],0);
				atip.GetComponent<TipItem>().spIcon.gameObject.transform.localScale=new Vector3(0.7f,0.7f,1);
				atip.GetComponent<TipItem>().SuiPianTitle.transform.localPosition=new Vector3(10, 11f, 0);
				atip.GetComponent<TipItem>().SuiPianTitle.transform.localScale=new Vector3(0.7f,0.7f,1);
				atip.GetComponent<TipItem>().btnShowPetTip.gameObject.transform.localScale=new Vector3(0.52f,0.52f,1);
				// Icons are spaced 70 apart starting at x -173, so icon 5 sits at 177.
				atip.transform.localPosition=new Vector3(-173+i*70,-20,0);
				atip.GetComponent<UIPanel>().depth=100;
				// Icons are tracked here so that EntryStage can destroy them before the scene
				// changes.
				getItems.Add(atip);
			}
			
		}
		
	}
	
	void DeleteStageInfoPanel(GameObject go)
	{
		NGUITools.SetActive(current_fx_UI_10,true);
		Destroy(currentstageinfoPanel);
	}
	
	void needFinishPreStage(GameObject go)
	{
		AlertController.ErrorBtn("请先完成前置关卡");
	}
	
	void Close(GameObject go)
	{
		Destroy(gameObject);
	}
	
	
	
	void RushPlayedStage(GameObject go)
	{
		// The game mode is set before the request so that the following win screen runs in the
		// quick-fight mode.
		UIClass.GameMethod=SystemStruct.GameMethod.QuickFightET;
		StartCoroutine("rushyzstage");
	}
	
	public IEnumerator rushyzstage()
	{
		string requestString = string.Empty;
		// The sweep request sends only the user and the ship id; the server decides which stages
		// it covers.
		string keys="userid="+PlayerConfig.UserID+"&wid="+shipid;
		
		string[] httpString=HttpClass.FilterPostString(BasicConfig.ClientStageApi+"/autofetch",keys,false);
		
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],delegate(string value) {
			requestString = value;
		},httpString[1],true));
		Debua.TORVEFEN(requestString);
		JSONObject jsonData = HttpClass.WebReturnDelegate(requestString,this,"rushyzstage");
		
		// A null result means HttpClass.WebReturnDelegate did not produce usable data, so nothing
		// is loaded and the screen stays open.
		if (jsonData == null)
		{
			yield break;
		}
		
		#region UI数据基础	
		LoadData.LoadBasic(jsonData.GetArray("basic"));
		#endregion
		
		#region UI数据宠物系统
		if (jsonData.ContainsKey("pet")&&jsonData.GetArray("pet")!=null)
		{
			LoadData.ReLoadPetList(jsonData.GetArray("pet"),false);
		}
		#endregion
		
		#region UI数据道具系统
		if (jsonData.ContainsKey("item")&&jsonData.GetArray("item")!=null)
		{
			LoadData.ReLoadItemList(jsonData.GetArray("item"),false);
		}
		if (jsonData.ContainsKey("get_items")&&jsonData.GetArray("get_items")!=null)
		{
			JSONArray jsonarr=jsonData.GetArray("get_items");
			// Each get_items entry is parsed as an array, and its first two elements are appended
			// as a string pair to UIClass.CurrentStageDropItem.
			foreach(JSONValue itemstr in jsonarr)
			{
				string[] drop_item=new string[2];
				
				JSONArray currentstr=JSONArray.Parse(itemstr.ToString());
				drop_item[0]=currentstr[0].Str;
				drop_item[1]=currentstr[1].Str;
				UIClass.CurrentStageDropItem.Add(drop_item);   
				
			}
		}
		#endregion
		
		GameObject targert=GameObject.FindWithTag("UIParent");
		//实例化UI物体，加载UI脚本
		GameObject UIFightWinobj=(GameObject)NGUITools.AddChild (targert,NetworkResources.GetInstance().UIBundle.Load("UIFightWin", typeof(GameObject)) as GameObject);
		//通过脚本调用其他方法
		UIFightWinobj.GetComponent<UIFightWin>().ShowWin(0,0,0);
		// The screen is destroyed 3 seconds after the win panel is added, leaving the win panel on
		// the UIParent-tagged object.
		Invoke("Delete", 3f);
		yield break;
		
	}
	
	void Delete()
	{
		Destroy(gameObject);
	}
	
	//开始大宇宙关卡
	void GameStart(GameObject go)
	{
		
		MusicCtrl.PlayEffect("button");
		SystemStruct.UserLevelProperty userlvproperty=(SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level];
		int battlePetCount=int.Parse(userlvproperty.MaxLeadership);
		string stageid =currentSelectStageID;
		UIClass.CurrentStageID=int.Parse(stageid);
		SystemStruct.Stage stageinfor=(SystemStruct.Stage)SystemConfig.StageList[currentSelectStageID];
		
		// Blocks entry when current energy plus UIClass.AddVal is below the stage cost, e.g. 5 + 0
		// < 6. The alert's button only closes the alert.
		if ((int.Parse(PlayerConfig.UserBasic.energy)+UIClass.AddVal)<int.Parse(stageinfor.energy))
		{
			UIAlertGo=AlertController.ErrorTwoBtn(ChineseConfig.AlertInfo[UIClass.LanguangType][0],ShowBuyEnergy);
			return;
		}
		
		//检查背包
		if(!PlayerConfig.CheckBagSpace())
		{
			string domesg=string.Format(ChineseConfig.AlertInfo[UIClass.LanguangType][4],SystemConfig.ChargesInfo.BagExpansion);
			AlertController.ErrorTwoBtn(domesg,MainSceneContoller.Instance.BuyBag);
			return;
		}
		UIClass.CurrentStageID=int.Parse(currentSelectStageID);
		
		// Coins, experience and level are recorded before entry so that later code can read the
		// values from before the fight.
		UIClass.CurrentMoney=int.Parse(PlayerConfig.UserBasic.user_coins);
		UIClass.CurrentEXP=int.Parse(PlayerConfig.UserBasic.current_exp);
		UIClass.CurrentUserLV=int.Parse(PlayerConfig.UserBasic.user_level);
		
		//进行关卡
		
		StartCoroutine ("EntryStage");
	}
	
	public IEnumerator EntryStage()
	{
		UIClass.GameMethod=SystemStruct.GameMethod.FightET;
		string requestString = string.Empty;
		// The stage id comes from UIClass.CurrentStageID, which GameStart set from
		// currentSelectStageID.
		string postString="userid="+PlayerConfig.UserID+"&stageid="+UIClass.CurrentStageID.ToString()+"&shipid="+shipid;
		string[] httpString=HttpClass.FilterPostString(BasicConfig.ClientStageApi+"/entry",postString,false);
		
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],delegate(string value) {
			requestString = value;
		},httpString[1],true));
		Debua.TORVEFEN(requestString);
		JSONObject jsonData = HttpClass.WebReturnDelegate(requestString,this,"EntryStage");
		
		if (jsonData == null)
		{
			yield break;
		}
		
		LoadData.LoadStageEntry(jsonData,false);
		
		UIClass.LastWarShip=int.Parse(shipid);
		
		Debug.LogError(WarshipContoller.Instance.userLastSelectTeamNo);
		// The same team number from WarshipContoller is used for both team indexes and for
		// building the fight team properties.
		UIClass.currentTeamIndex=WarshipContoller.Instance.userLastSelectTeamNo;
		UIClass.currentYuanZhengTeamIndex=WarshipContoller.Instance.userLastSelectTeamNo;
		LoadData.InitFightTeamPropertyList(WarshipContoller.Instance.userLastSelectTeamNo);
		
		foreach(GameObject go in getItems)
		{
			Destroy(go);
		}
		
		// The loading object goes under this screen's parent, not under this screen, with ScenesID
		// 2.
		GameObject loadingclose=NGUITools.AddChild(gameObject.transform.parent.gameObject,NetworkResources.GetInstance().UIBundle.Load("UILoadingClose") as GameObject);
		loadingclose.GetComponent<UILoading>().ScenesID=2;
		yield break;
	}
	
	
	
	void ShowBuyEnergy(GameObject go)
	{
		Debug.Log("ShowBuyEnergy");
		if(UIAlertGo)
		{
			NGUITools.Destroy(UIAlertGo);
		}
	}
	
}
