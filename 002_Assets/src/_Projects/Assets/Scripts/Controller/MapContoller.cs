/*
 * Builds the stage map and handles taps and pinch zoom on it. Start sorts the map config entries
 * into stage, award and other lists, then ParsePosition places one sprite per stage with arrow
 * lines between them, unlocks stages from the play history, adds up the stars earned, and places
 * the star-bonus chests. It then sizes the background to the highest visible stage, adds a fog
 * sprite, and hides stages, lines and chests beyond the player's reach. The lists
 * AllStageGameobject, allline and allawarditem are filled in step with stagelist, allstage and
 * SystemConfig.WorldBonus, and later code reads them by the same index. Update handles pinch zoom,
 * and tapping a chest either shows its reward or posts a claim and reloads player data from the
 * JSON reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;

public class MapContoller : MonoBehaviour
{
	public UISprite spBG;
	public GameObject miwu;
	/// <summary>
	/// Set in Start, so it is null until this component has started.
	/// </summary>
	public static MapContoller Instance;
	
	/// <summary>
	/// Filled and sorted by stage_order in ParsePosition; entry i is paired with stagelist[i], so
	/// it needs at least as many entries as stagelist.
	/// </summary>
	public List<SystemStruct.Stage> allstage=new List<SystemStruct.Stage>();
	List<SystemStruct.StageMapConfig> stagelist=new List<SystemStruct.StageMapConfig>();
	List<SystemStruct.StageMapConfig> awardlist=new List<SystemStruct.StageMapConfig>();
	List<SystemStruct.StageMapConfig> otherlist=new List<SystemStruct.StageMapConfig>();
	
	//Slot插入点
	public GameObject Grid;
	//滑动Panel
	public GameObject scrollPanel;
	//关卡内容
	public GameObject stagePrefab;
	//关卡之间连接线
	public GameObject stageLinePrefab;
	//关卡结果
	public GameObject stageResultPrefab;
	//其它元素
	public GameObject otherPrefab;
	//奖励
	public GameObject awardPrefab;
	//缩放物体
	public GameObject suofangobj;
	//定位按钮
	public UIEventListener btnlocationCurrentStage;
	//总分数label
	public UILabel lblUserGetAllStarCount;
	//Gameobject集合
	ArrayList allawarditem=new ArrayList();
	GameObject currencClickStarItem;
	GameObject getGetItemObj;
	/// <summary>
	/// -1 means there is no earlier two-finger sample to compare against.
	/// </summary>
	float preDistanceBetween=-1;  //用于多指判断缩小
	Vector2 oldPosition1;
	Vector2 oldPosition2;
	/// <summary>
	/// Divisor turning a change in finger distance into a change of scale: spreading the fingers 60
	/// pixels adds 60/300 = 0.2 to the scale.
	/// </summary>
	float distance_xi=300f;
	public string currentstageid=string.Empty;//当前需要显示的关卡ID
	/// <summary>
	/// Holds one object per stagelist entry, in the same order, each named by its stage_id.
	/// </summary>
	ArrayList AllStageGameobject=new ArrayList();//当前关卡以及之前关卡存的所有Gameobject
	ArrayList allline=new ArrayList();
	/// <summary>
	/// Stage id saved by showHand so that the XSYDShowStage callback can open that stage.
	/// </summary>
	string xsydstageid=string.Empty;
	int userGetAllStars;//玩家一共获得多少颗星
	/// <summary>
	/// Counts the stages unlocked in ParsePosition; it sets how many stages, lines and chests stay
	/// visible.
	/// </summary>
	int currentstageindex;
	void Start()
	{
		Instance=this;
		// While a NewbieController instance exists, Update returns at once, so pinch zoom is off
		// during the newbie flow.
		if(NewbieController.Instance!=null)
		{
			NewbieController.Instance.Callback();
		}
		btnlocationCurrentStage.onClick=LocationCurrentStage;
		// Builds the whole map; it runs after Instance is set.
		FilterStageConfig();
	}
	void Update()
	{
		if(NewbieController.Instance!=null)
			return;
		if(Input.touchCount>1)
		{
			if(Input.GetTouch(0).phase==TouchPhase.Moved || Input.GetTouch(1).phase==TouchPhase.Moved)
			{
				Vector2 tempPosition1 = Input.GetTouch(0).position;  
                Vector2 tempPosition2 = Input.GetTouch(1).position; 
				
				float currentDistance=Vector2.Distance(tempPosition1,tempPosition2);
				
				if (preDistanceBetween != -1)  
                { 
					float currentX=suofangobj.transform.localScale.x;
					float changex=currentDistance-preDistanceBetween;
					// A zoom-in is only taken while the scale is below 2, and a zoom-out only
					// while it is above 1.
					if((changex>0 && currentX<2)||(changex<0 && currentX>1))
					{
						// Example: at scale 1.2 with the fingers moving 60 pixels apart, 1.2 + 0.2
						// = 1.4; a 150-pixel spread gives 1.7, which is clamped to 1.5.
						float selectX=currentX+changex/distance_xi;
						if(selectX>1.5f)
						   selectX=1.5f;
						else if(selectX<1)
						   selectX=1;
						suofangobj.transform.localScale=new Vector3(selectX,selectX,0);
						// The scroll view's bounds are refreshed so its drag limits match the new
						// content size.
						scrollPanel.GetComponent<UIScrollView>().refreshBounds();
					}
				}  
				preDistanceBetween=currentDistance;
			}
			// Resetting to -1 keeps the next pinch from being compared with a stale distance from
			// the last one.
			if(Input.GetTouch(0).phase==TouchPhase.Ended || Input.GetTouch(1).phase==TouchPhase.Ended)
			{
				preDistanceBetween=-1;
			}
		}
	}
	#region 定位当前关卡
	void LocationCurrentStage(GameObject go)
	{
		if(currentstageid==string.Empty) //没有当前关卡 显示最后一关
		{
			// Takes the last stage object, so AllStageGameobject must not be empty here.
			GameObject gobj=AllStageGameobject[AllStageGameobject.Count-1] as GameObject;
			Vector3 m3Postion=gobj.transform.localPosition;
			// Positions are doubled to match the scale of 2 set below, then offset by 570 and 320
			// to centre the view. Example: a stage at (400, 300) gives changex 230 and changey
			// 280. x is clamped to 0–1140, while y is only kept from going below 0.
			float changex=m3Postion.x*2-570;
			float changey=m3Postion.y*2-320;
			if(changex<0) 	changex=0;
			if(changex>1140) changex=1140;
			if(changey<0) changey=0;
			suofangobj.transform.localScale=new Vector3(2,2,1);
			// The panel moves by the negative offset while its clipOffset moves by the positive
			// one, so the clipped region follows the content.
			TweenPosition.Begin(gameObject.transform.FindChild("GameObject").gameObject,0.5f,new Vector3(-changex,-changey,0));
			gameObject.transform.FindChild("GameObject").gameObject.GetComponent<UIPanel>().clipOffset=new Vector2(changex,changey);
		}else
		{
			//有当前关卡 显示当前关卡
			foreach(GameObject stagego in AllStageGameobject)
			{
				// Stage objects are named by stage_id, so this matches the stage to centre on; the
				// loop goes on through every object.
				if(stagego.name==currentstageid)
				{
					Vector3 m3Postion=stagego.transform.localPosition;
					float changex=m3Postion.x*2-570;
					float changey=m3Postion.y*2-320;
					if(changex<0) 	changex=0;
					if(changex>1140) changex=1140;
					if(changey<0) changey=0;
					suofangobj.transform.localScale=new Vector3(2,2,1);
					TweenPosition.Begin(gameObject.transform.FindChild("GameObject").gameObject,0.5f,new Vector3(-changex,-changey,0));
					gameObject.transform.FindChild("GameObject").gameObject.GetComponent<UIPanel>().clipOffset=new Vector2(changex,changey);
				}
			}
		}
	}
	#endregion
	#region 判断是否放大
	/// <summary>
	/// Compares the distance between the two old touch points with the distance between the two new
	/// ones; equal distances count as shrinking.
	/// </summary>
	bool isEnlarge( Vector2 oP1, Vector2 oP2, Vector2 nP1, Vector2 nP2)  
    {  
        //函数传入上一次触摸两点的位置与本次触摸两点的位置计算出用户的手势  
        float leng1 = Mathf.Sqrt((oP1.x - oP2.x) * (oP1.x - oP2.x) + (oP1.y - oP2.y) * (oP1.y - oP2.y));  
        float leng2 = Mathf.Sqrt((nP1.x - nP2.x) * (nP1.x - nP2.x) + (nP1.y - nP2.y) * (nP1.y - nP2.y));  
        if (leng1<leng2)  
        {  
            //放大手势  
            return true;  
        }  
        else  
        {  
            //缩小手势  
            return false;  
        }  
    }
	#endregion
	#region  把关卡分类处理
	void FilterStageConfig()
	{
		// Entries whose type matches none of the three cases are ignored.
		foreach(SystemStruct.StageMapConfig item in MusicController.Instance.stageconfiglist)
		{
			switch(item.type){
			case (int)EnumMapConfig.eStage:
				stagelist.Add(item);
				break;
			case (int)EnumMapConfig.eAward:
				awardlist.Add(item);
				break;
			case (int)EnumMapConfig.eOther:
				otherlist.Add(item);
				break;
			}
		}
		ParsePosition();

	}
	#endregion
	#region 分析位置
	void ParsePosition()
	{
		int minHeight=0;
		int minHeightXValue=0;
		foreach(SystemStruct.World item in SystemConfig.WorldTable.Values)
		{
			// Only worlds with map_type "1" or "2" are used; world 1054 is skipped, and a missing
			// or empty stage list for a world adds nothing.
			if(item.map_type=="1" || item.map_type=="2")
			{
					if(item.map_id!="1054")//去除公测关卡
					{
				       List<SystemStruct.Stage> members = (List<SystemStruct.Stage>)SystemConfig.StageTable[item.map_id];
				        if (members != null && members.Count>0)
				        {
					      allstage.AddRange(members);
				         }
					}
			}
		}
		// Sorts by stage_order parsed as an int, so a value that is not a number throws
		// FormatException here.
		allstage.Sort(delegate(SystemStruct.Stage val1,SystemStruct.Stage val2)
		{
			return int.Parse(val1.stage_order).CompareTo(int.Parse(val2.stage_order));
		}
		);
		if(stagelist.Count>0)
		{
			bool isfind=false;
			AllStageGameobject.Clear();
			for(int i=0;i<stagelist.Count;i++)
			{
				SystemStruct.StageMapConfig itemconfig=stagelist[i];
				GameObject stageobj=NGUITools.AddChild(Grid,stagePrefab);
				stageobj.GetComponent<UISprite>().spriteName=itemconfig.useimage;
				stageobj.GetComponent<UISprite>().MakePixelPerfect();
				// The collider size depends on the sprite name; any other sprite gets 120×120.
				if(itemconfig.useimage=="003_xiaojudian")
				    stageobj.GetComponent<BoxCollider>().size=new Vector3(76,44,0);
				else if(itemconfig.useimage=="003_zhongjudian")
					stageobj.GetComponent<BoxCollider>().size=new Vector3(88,78,0);
				else
					stageobj.GetComponent<BoxCollider>().size=new Vector3(120,120,0);
				// Config y counts down from the top of the map, so it is flipped against
				// UIClass.stageMapHeight.
				stageobj.transform.localPosition=new Vector3(itemconfig.x,UIClass.stageMapHeight-itemconfig.y,0);
				AllStageGameobject.Add(stageobj);
				SystemStruct.Stage stage=allstage[i];
				stageobj.name=stage.stage_id;
				// Each stage after the first gets a line from the previous stage, so allline[k]
				// links stage k to stage k+1.
				if(i>0) //绑定线段
				{
					SystemStruct.StageMapConfig lastStageConfig=stagelist[i-1];
					Vector3 begin=new Vector3(lastStageConfig.x,UIClass.stageMapHeight-lastStageConfig.y,0);
					Vector3 end=new Vector3(itemconfig.x,UIClass.stageMapHeight-itemconfig.y,0);
					BindLine(i,begin,end);
				}
				// Stages are unlocked while each one's pre_stage appears in the play history.
				// After the first stage that fails this, isfind is set, and later stages unlock
				// only if their pre_stage is 0.
				if((!isfind && PlayerConfig.StageHistory.ContainsKey(stage.pre_stage)) || int.Parse(stage.pre_stage)==0)
				{
					stageobj.AddComponent<UIEventListener>().onClick=ShowStage;
					string spritename=stageobj.GetComponent<UISprite>().spriteName;
					// Drops the last seven characters of the sprite name to switch to the unlocked
					// look.
					stageobj.GetComponent<UISprite>().spriteName=spritename.Substring(0,spritename.Length-7);//变成选过关的关卡
					GameObject getresultobj=NGUITools.AddChild(Grid,stageResultPrefab);
					// The result widget sits 25 units below its stage and keeps the stage and its
					// index.
					getresultobj.transform.localPosition=new Vector3(itemconfig.x,UIClass.stageMapHeight-itemconfig.y-25,0);
					StageResult result=getresultobj.GetComponent<StageResult>();
					result.stage=stage;
					result.index=i;
					userGetAllStars+=CalculateGetStageStar(stage);
					currentstageindex++;
					Debug.Log("currentstageindex "+currentstageindex);
				}else{
					isfind=true;
				}
			}
			lblUserGetAllStarCount.text=userGetAllStars.ToString();
		}

		// From here, one chest is made per award config entry, placed with the same y flip as the
		// stages.
		allawarditem.Clear();
		//清除之前分析的卷轴item
		foreach(GameObject go in allawarditem)
		{
			Destroy(go);
		}
		for(int i=0;i<awardlist.Count;i++)
		{   
				SystemStruct.StageMapConfig itemconfig=awardlist[i];
				GameObject stageobj=NGUITools.AddChild(Grid,awardPrefab);
			    stageobj.transform.localPosition=new Vector3(itemconfig.x,UIClass.stageMapHeight-itemconfig.y,0);
			    allawarditem.Add(stageobj);
		}
		//组装道具
		for(int i=0;i<allawarditem.Count;i++)
		{
			// Chest i is paired by index with SystemConfig.WorldBonus[i], so that table needs at
			// least as many entries as there are chests.
			SystemStruct.WorldBonus worldbonu=SystemConfig.WorldBonus[i];
			GameObject awarditem=allawarditem[i] as GameObject;
			// The chest's name is its star threshold; GetStarBounsShow sends this name as the star
			// parameter and saves it in MapStarBonusHistory.
			awarditem.name=worldbonu.bonus_1_star;
			awarditem.GetComponent<StageStarItem>().worldbonus=worldbonu;
			awarditem.GetComponent<StageStarItem>().lblneedstar.text=worldbonu.bonus_1_star;
			awarditem.GetComponent<UIEventListener>().onClick=GetStarBouns;
			// A chest whose threshold has been reached becomes claimable; if its threshold is
			// already in MapStarBonusHistory, it is marked as taken instead.
			if(userGetAllStars>=int.Parse(worldbonu.bonus_1_star))
			{
				awarditem.GetComponent<StageStarItem>().SetCanGet();
				foreach(string alreadystar in PlayerConfig.MapStarBonusHistory)
				{
					if(alreadystar==worldbonu.bonus_1_star)
					{
						awarditem.GetComponent<StageStarItem>().alreadyGet();
						break;
					}
				}
			}

		}

        // Shows up to ten stages past the unlocked count. Example: 5 of 40 unlocked shows 15
        // stages; 35 of 40 shows all 40.
        int i_bgID = 0;
        if (currentstageindex + 10 <= AllStageGameobject.Count)
        {
            i_bgID = currentstageindex + 10;
        }
        else
        {
            i_bgID = AllStageGameobject.Count;
        }
        // Leaves minHeight holding the largest local y among the visible stages.
        for (int i = 0; i < i_bgID; i++)
        {
            GameObject gobj = (GameObject)AllStageGameobject[i];
            if (i == 0)
            {
                minHeight = (int)gobj.transform.localPosition.y;
                minHeightXValue = (int)gobj.transform.localPosition.x;
            }
            else if (minHeight < gobj.transform.localPosition.y)
            {
                minHeight = (int)gobj.transform.localPosition.y;
                minHeightXValue = (int)gobj.transform.localPosition.x;
            }
        }
		//跨步调整高度
		if (minHeight > 500 && minHeight < 640)
			minHeight = 700;
		if (minHeight < 640)
			minHeight = 640;
		//设置Slot高度
		{
			if(minHeight == 640)
			{
                Grid.GetComponent<UISprite>().height = minHeight;
                spBG.height = minHeight;
                //此处的Anchor为Panel的上面 特此获得Anchor里面的Sprite的高度
                spBG.transform.GetChild(0).gameObject.GetComponent<UISprite>().height = minHeight;
			}
			else
			{
                Grid.GetComponent<UISprite>().height = minHeight + 100;
			    spBG.height = minHeight + 100;
                spBG.transform.GetChild(0).gameObject.GetComponent<UISprite>().height = minHeight + 100;
			}
		}
		// Below 1700 a fog sprite is placed at y 134 for a 640-high map, or at minHeight − 416
		// otherwise (1000 gives 584). Otherwise, the map is set to 2048 high and no fog is added.
		if (minHeight < 1700)
		{
			GameObject miwugo = NGUITools.AddChild(Grid, miwu);
			miwugo.transform.localPosition = new Vector3(0, minHeight == 640 ? 134 : minHeight - 416, 0); ;
			miwugo.GetComponent<UISprite>().depth = 8;
		}
		else
		{
            Grid.GetComponent<UISprite>().height = 2048;
            spBG.height = 2048;
            spBG.transform.GetChild(0).gameObject.GetComponent<UISprite>().height = 2048;
		}
		// Hides every stage past the visible window.
		for (int i = i_bgID; i < AllStageGameobject.Count; i++)
		{
			GameObject stagego=AllStageGameobject[i] as GameObject;
			NGUITools.SetActive(stagego,false);
		}
		// Starting at i_bgID − 1 also hides the line that leads into the first hidden stage.
		for (int i = i_bgID - 1; i < allline.Count; i++)
		{
			GameObject stagego = allline[i] as GameObject;
			NGUITools.SetActive(stagego, false);
		}
		for(int i=0;i<allawarditem.Count;i++)
		{
			SystemStruct.WorldBonus worldbonu=SystemConfig.WorldBonus[i];
			GameObject awarditem=allawarditem[i] as GameObject;
			// Hides chests that need more than three stars per unlocked stage. Example: with 4
			// stages unlocked, at most 12 stars can be earned, so a chest needing 15 is hidden.
			if(int.Parse(worldbonu.bonus_1_star)>currentstageindex*3)
			{
			   NGUITools.SetActive(awarditem,false);
			}
		}
		BindFinfishLine();
	}
	public void BindFinfishLine()
	{
		for (int i = 0; i < currentstageindex - 1; i++)
		{
			GameObject stagego = allline[i] as GameObject;
			stagego.gameObject.GetComponent<UISprite>().depth = 3;
			stagego.gameObject.GetComponent<UISprite>().spriteName = "004_jiantou";
		}
	}
	#endregion

	#region 新手特殊处理
	public void showHand(int stageindex)
	{
		// stageindex counts from 1.
		GameObject  go=AllStageGameobject[stageindex-1] as GameObject;
		xsydstageid=go.name;
		// Points the newbie hand at the stage's world position and opens it through XSYDShowStage
		// when tapped.
		AlertController.NewbieHand(go.gameObject.transform.position,false,false,gameObject,XSYDShowStage);
	}
	void XSYDShowStage()
	{
		MusicCtrl.PlayEffect("button");
		UIClass.showVideoBtn=true;
		GameObject UIParent = GameObject.FindWithTag("UIParent");
		GameObject MessageList = NGUITools.AddChild(gameObject,NetworkResources.GetInstance().UIBundle.Load("GuanQiaPanel") as GameObject);
		MessageList.GetComponent<UIStagePanel>().stageID=xsydstageid;
	}
	#endregion

	#region 领取星星奖励

	void GetStarBouns(GameObject go)
	{
		if(go.GetComponent<StageStarItem>().iscanget) //可领取
		{
		    // The tapped chest is stored because the coroutine reads its name and marks it only
		    // after the request returns.
		    currencClickStarItem=go;
			StartCoroutine("GetStarBounsShow");
		}else{
			//显示道具奖励
			getGetItemObj=NGUITools.AddChild(gameObject,NetworkResources.GetInstance().UIBundle.Load("AwardGetInfo")as GameObject);
			AwardInfo component=getGetItemObj.GetComponent<AwardInfo>();
			SystemStruct.WorldBonus worldbonus=go.GetComponent<StageStarItem>().worldbonus;
			// Adds the bonus item's icon and amount to the popup; Confirm destroys the popup.
			GameObject itemobj= NGUITools.AddChild(component.insParent,NetworkResources.GetInstance().UIBundle.Load("GetItem")as GameObject);
			itemobj.transform.localPosition=new Vector3(0,0,0);
			itemobj.GetComponent<TipItem>().BindIcon(worldbonus.bonus_1_item,int.Parse(worldbonus.bonus_1_amount));
			component.listener.onClick=Confirm;
		}
	}
	void Confirm(GameObject o)
	{
		MusicCtrl.PlayEffect("button");
		Destroy(getGetItemObj);
	}
	IEnumerator GetStarBounsShow()
	{
		// The star value sent is the chest's threshold, taken from its name.
		string postString="userid="+PlayerConfig.UserID+"&star="+currencClickStarItem.name;
		String[] HttpParame = HttpClass.FilterPostString( BasicConfig.ClientStageApi+"/mapaward", postString ,false);
		string requsetText=string.Empty;
		// Waits for the request to finish; the response text arrives through the lambda.
		yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],value=>requsetText=value,HttpParame[1],true,null));

		Debug.Log("ladder data >>>>>>>>> " +requsetText);
		// A null result stops the coroutine before any player data is changed.
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"GetStarBounsShow");
		if(getBackJson==null)
			yield break;
		// Items, basic data and pets are each reloaded only when the reply contains them.
		if (getBackJson.ContainsKey("item"))
		{
			LoadData.ReLoadItemList(getBackJson["item"].Array,false);
		}
		if (getBackJson.ContainsKey("basic"))
		{
			LoadData.LoadBasic(getBackJson["basic"].Array);
		}
		if (getBackJson.ContainsKey("pet") && getBackJson.GetArray("pet")!=null)
		{
			LoadData.ReLoadPetList(getBackJson["pet"].Array,true);
		}
		// Only a reply with get_items marks the chest as taken and saves it in history; without it
		// the chest stays claimable. Each entry is parsed as a pair of item id and count.
		if(getBackJson.ContainsKey("get_items"))
		{
				List<string[]> getBouns=new List<string[]>();
				foreach(JSONValue item in getBackJson.GetArray("get_items"))
				{
					JSONArray bonusItem=JSONArray.Parse(item.ToString());
					string[] itembouns=new string[2];
					Debug.Log("itemid ="+bonusItem[0].Str);
					Debug.Log("Count="+bonusItem[1].Str);
					itembouns[0]=bonusItem[0].Str;
					itembouns[1]=bonusItem[1].Str;
					getBouns.Add(itembouns);
				}
				currencClickStarItem.GetComponent<StageStarItem>().alreadyGet();
				PlayerConfig.MapStarBonusHistory.Add(currencClickStarItem.name);
				GameObject UIParent = GameObject.FindWithTag("UIParent");
				GameObject OnlineGiftPlane= NGUITools.AddChild(UIParent,NetworkResources.GetInstance().UIBundle.Load("GiftPlane") as GameObject);
				OnlineGiftPlane.GetComponent<GiftAlert>().Bind(getBouns);
		}


	}
	#endregion
	#region 计算单个关卡获得的星星数
	/// <summary>
	/// A stage missing from the history, or with a star value not listed below, counts for 0 stars.
	/// </summary>
	int CalculateGetStageStar(SystemStruct.Stage stage)
	{
		int getstar=0;
		if(PlayerConfig.StageHistory.ContainsKey(stage.stage_id))
		{
			switch(int.Parse(((PlayerStruct.Stage)PlayerConfig.StageHistory[stage.stage_id]).stage_star))
			{
			
			case (int)EnumStageStar.lose:
			case (int)EnumStageStar.win:
			case (int)EnumStageStar.win2:
				getstar=1;
				break;
			case (int)EnumStageStar.countwin:
			case (int)EnumStageStar.countwin2:
			case (int)EnumStageStar.countwin3:
				getstar=2;
				break;
			case (int)EnumStageStar.allwin:
				getstar=3;
				break;
			}
		}
		return getstar;
	}
	#endregion
	#region 组装连接线
	/// <summary>
	/// Adds an arrow sprite placed at v1, named by index, and adds it to allline.
	/// </summary>
	void BindLine(int index,Vector3 v1,Vector3 v2)
	{
		GameObject linego=NGUITools.AddChild(Grid,stageLinePrefab);
		linego.transform.localPosition=v1;
		linego.name=index.ToString();
		float width=Mathf.Abs(v2.x-v1.x);
		float height=Mathf.Abs(v2.y-v1.y);
		float dis=Mathf.Sqrt(width*width+height*height);
		// The cast applies to dis before multiplying: a length of 50.7 gives a height of 150,
		// which the 0.3 scale below shows as 45 units.
		linego.GetComponent<UISprite>().height=(int)dis*3;  //这种单位竟然是和dpi相关的...
		linego.GetComponent<UISprite>().depth=3;
		linego.transform.GetChild(0).gameObject.GetComponent<UISprite>().depth=2;
		// The arrow's child sprite starts hidden.
		NGUITools.SetActive(linego.transform.GetChild(0).gameObject, false);
		//开始计算旋转角度
		float stagex=v1.x;
		float endx=v2.x;
		float stagey=v1.y;
		float endy=v2.y;
		float jiaodu=0;
		// angle is the segment's slope from the horizontal, from 0 to 90 degrees. Example: from
		// (0,0) to (30,40) it is 53.13, and since the end is right of and above the start, the
		// rotation is −36.87.
		float angle=(Mathf.Atan2(height,width))*Mathf.Rad2Deg;
		// When the two points share an x or a y value, none of the four cases matches and the
		// rotation stays 0.
		if(endx>stagex &&endy>stagey)
            jiaodu=-90+angle;
		else if(endx>stagex && endy<stagey)
            jiaodu=-90-angle;
		else if(endx<stagex && endy>stagey)
            jiaodu=90-angle;
		else if(endx<stagex && endy<stagey)
            jiaodu=90+angle;
		linego.transform.localRotation=Quaternion.Euler(0,0,jiaodu);
		//压缩箭头大小
		linego.transform.localScale=(new Vector3(0.3f,0.3f,1));
        allline.Add(linego);
	}
	#endregion
	#region 显示关卡信息
	/// <summary>
	/// Opens the stage panel for the tapped stage, whose object name is its stage_id.
	/// </summary>
	public void ShowStage(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		UIClass.showVideoBtn=true;
		GameObject UIParent = GameObject.FindWithTag("UIParent");
		GameObject MessageList = NGUITools.AddChild(gameObject,NetworkResources.GetInstance().UIBundle.Load("GuanQiaPanel") as GameObject);
		MessageList.GetComponent<UIStagePanel>().stageID=go.name;
	}
	#endregion
	
}
