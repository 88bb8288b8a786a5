/*
 * Drives the award panel. On Start it hides the five category red dots, and a coroutine posts the
 * user id to the task endpoint. When the reply parses, the coroutine loads the award and bonus
 * lists into PlayerConfig, wires the category buttons, shows category index 0 and recomputes the
 * red dots. A button click maps the button's name to a category index. That index picks both the
 * highlighted button and the task_type whose awards are rebuilt as AwardShow rows under addParent.
 * A claim in a row calls back UpdateGetAward, Refresh and CheckAllTypeRed, in that order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Boomlagoon.JSON;

public class AwardCtrl : MonoBehaviour {
	
	/// <summary>
	/// RightPanelShow always indexes entries 0 to 3 of this list, and entry 4 as well for the last
	/// category.
	/// </summary>
	public List<GameObject> btnList = new List<GameObject>();
	
	/// <summary>
	/// Last selected category index, from 0 to 4. Refresh reuses it so that a rebuild stays on the
	/// same tab.
	/// </summary>
	private int index = 0;
	/// <summary>
	/// Holds the award rows. Its parent carries the UIScrollView that is reset on each tab click.
	/// </summary>
	public GameObject addParent;
	
	/// <summary>
	/// CheckAllTypeRed maps task_type 3, 1, 2, 4 and 5 onto these five dots, in field order.
	/// </summary>
	public GameObject richangRed;
	public GameObject renwuRed;
	public GameObject huodongRed; 
	public GameObject chengjiuRed;
	public GameObject collectRed;
	
	private bool isShowrichangRed;
	private bool isShowrenwuRed;
	private bool isShowhuodongRed;
	private bool isShowchengjiuRed;
	private bool isShowCollectRed;
	
	/// <summary>
	/// Its first child sprite is swapped for each category. Category 4 leaves it unchanged.
	/// </summary>
	public GameObject biaoti;
	
	// Use this for initialization
	void Start () {
		
		// Every dot starts hidden until the server reply arrives and CheckAllTypeRed sets it.
		NGUITools.SetActive(richangRed, false);
		NGUITools.SetActive(renwuRed, false);
		NGUITools.SetActive(huodongRed, false);
		NGUITools.SetActive(chengjiuRed, false);
		NGUITools.SetActive(collectRed, false);
		
		RefreshAwardList();
	}
	
	/// <summary>
	/// Recomputes every dot from PlayerConfig.AwardList. A category lights when any of its awards
	/// has is_done "1" and get_bonus "0". The flags are reset first, so an award claimed since the
	/// last call clears its dot.
	/// </summary>
	public void CheckAllTypeRed()
	{
		
		isShowrichangRed = false;
		isShowrenwuRed = false;
		isShowhuodongRed = false;
		isShowchengjiuRed = false;
		isShowCollectRed = false;
		
		foreach (PlayerStruct.Award award in PlayerConfig.AwardList)
		{
			if(award.task_type == "1")
			{
				if(award.is_done == "1" && award.get_bonus == "0")
				{
					isShowrenwuRed = true;
					Debug.Log("1 done");
				}
				
			}
			else if(award.task_type == "2")
			{
				if(award.is_done == "1" && award.get_bonus == "0")
				{
					isShowhuodongRed = true;
					
					Debug.Log("2 done");
				}
				
			}
			else if(award.task_type == "3")
			{
				if(award.is_done == "1" && award.get_bonus == "0")
				{
					isShowrichangRed = true;
					
					Debug.Log("3 done");
				}
			}
			else if(award.task_type == "4")
			{
				if(award.is_done == "1" && award.get_bonus == "0")
				{
					isShowchengjiuRed = true;
					
					Debug.Log("4 done");
				}
			}
			else if(award.task_type == "5")
			{
				if(award.is_done == "1" && award.get_bonus == "0")
				{
					isShowCollectRed = true;
					
					Debug.Log("5 done");
				}
			}
		}
		NGUITools.SetActive(richangRed, isShowrichangRed);
		NGUITools.SetActive(renwuRed, isShowrenwuRed);
		NGUITools.SetActive(huodongRed, isShowhuodongRed);
		NGUITools.SetActive(chengjiuRed, isShowchengjiuRed);
		NGUITools.SetActive(collectRed, isShowCollectRed);
		
		// Only the all-clear case touches the global flag. This method clears NewBonus but never
		// sets it, and then asks the main scene to refresh its own red icon.
		if(!isShowrichangRed && !isShowrenwuRed && !isShowhuodongRed && !isShowchengjiuRed && !isShowCollectRed)
		{
			PlayerConfig.UserBasic.NewBonus = false;
			MainSceneContoller.Instance.CheckRedIcon();
		}
		
	}
	
	/// <summary>
	/// Runs after each successful download. It adds a UIEventListener to every button each time and
	/// opens the panel on category index 0.
	/// </summary>
	public void InitAward()
	{
		
		foreach(GameObject item in btnList)
		{
			
			item.AddComponent<UIEventListener>().onClick = ClickFunction;
		}
		RightPanelShow();
		
	}
	public void ClickFunction(GameObject o)
	{
		MusicCtrl.PlayEffect("button");
		
		// IndexOf gives the clicked button's list position. The name switch below overrides it for
		// the five known names, so only an unrecognised button keeps its position as the index.
		index = btnList.IndexOf(o);
		// Scrolls the list back to its start before the rows are rebuilt.
		addParent.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
		
		switch(o.name)
		{
		case "richang_btn":
			index = 2;
			break;
		case "renwu_btn":
			index = 0;
			break;
		case "huodong_btn":
			index = 1;
			break;
		case "chengjiu_btn":
			index = 3;
			break;
		case "collect_btn":
			index = 4;
			break;
		}
		
		RightPanelShow(index);
		
	}
	
	
	
	
	/// <summary>
	/// Takes a category index from 0 to 4. key is the btnList position to highlight: 0 maps to 1, 1
	/// to 3, 2 to 0, 3 to 2 and 4 to 4. The rows shown are the awards whose task_type equals
	/// index+1, so index 0 lists type "1".
	/// </summary>
	public void RightPanelShow(int index = 0)
	{
		
		List<PlayerStruct.Award> list = new List<PlayerStruct.Award>();
		int key = 0;
		string btnName = "";
		switch(index)
		{
		case 0:
			key = 1;
			biaoti.transform.GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi16";
			break;
		case 1:
			key = 3;
			biaoti.transform.GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi18" ;
			break;
		case 2:
			key = 0;
			biaoti.transform.GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi15";
			break;
		case 3:
			key = 2;
			biaoti.transform.GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi17";
			break;
		case 4:
			key = 4;
			break;
		}
		
		
		for(int i = 0; i < btnList.Count; i++)
		{
			// The selected button gets background 004_anniu1 and every other button gets
			// 004_anniu2.
			btnName = "004_anniu2";
			if( i == key)
			{
				btnName = "004_anniu1";
			}
			btnList[i].transform.FindChild("Background").GetComponent<UISprite>().spriteName = btnName;
			btnList[i].transform.FindChild("Background").GetComponent<UISprite>().MakePixelPerfect();
		}
		
		// Labels 0 to 3 are reset to their defaults, then the selected label is swapped. For key 1
		// the sprite becomes "006_wenzi2", and key 4 uses "006_wenzi12" on button 4.
		btnList[0].transform.FindChild("aLanguageSp").GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi5";
		btnList[1].transform.FindChild("aLanguageSp").GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi6";
		btnList[2].transform.FindChild("aLanguageSp").GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi7";
		btnList[3].transform.FindChild("aLanguageSp").GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi8";
		
		
		if(key == 4)
			 btnList[4].transform.FindChild("aLanguageSp").GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi12";
		else
			 btnList[key].transform.FindChild("aLanguageSp").GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi" + (key + 1);
		
		
		foreach(PlayerStruct.Award award in PlayerConfig.AwardList)
		{
			if( award.task_type == (index + 1).ToString() )
			{
				// Type "4" awards are listed whether they have been claimed or not.
				if(award.task_type == "4")
				{
					list.Add(award);
				}
				else
				{
					if(int.Parse(award.get_bonus) != 1)
					{
						//已经领取的不显示在列表中
						list.Add(award);
					}
				}
				
			} 
		}
		
		// Destroy is deferred to the end of the frame, so childCount stays fixed during this loop
		// and every old row is removed.
		for(int i = 0; i < addParent.transform.childCount; i++)
		{
			GameObject.Destroy(addParent.transform.GetChild(i).gameObject);
		}
		
		for(int i = 0; i < list.Count; i++)
		{
			Debug.Log(NetworkResources.GetInstance().UIBundle.Load("AwardShow",typeof(GameObject)));
			GameObject showBar = NGUITools.AddChild(addParent,NetworkResources.GetInstance().UIBundle.Load("AwardShow",typeof(GameObject)) as GameObject);
			// Rows are stacked 125 units apart, starting at y=150. For example, the third row
			// (i=2) sits at y=-100.
			showBar.transform.localPosition = new Vector3(-90 ,150 -125* i , 0); 
			AwardShow awardShow = showBar.GetComponent<AwardShow>();
			awardShow.awardInfo = list[i];
			awardShow.SetShow();
			// The row calls back into this controller through awardGame after a claim.
			awardShow.awardGame = gameObject;
		}
		
	}
	
	
	
	
	/// <summary>
	/// Marks the award with this AutoTaskID as claimed, and the id must be present in AwardList.
	/// The entry is removed and appended, so claimed awards move to the end of the list order.
	/// </summary>
	public void UpdateGetAward(string id)
	{
		int num = -1;
		for(int i = 0; i < PlayerConfig.AwardList.Count;i++)
		{
			if(PlayerConfig.AwardList[i].AutoTaskID == id)
			{
				num = i;
				break;
			}
		}
		PlayerStruct.Award Item = PlayerConfig.AwardList[num];
		Item.get_bonus = "1";
		
		PlayerConfig.AwardList.RemoveAt(num);
		
		PlayerConfig.AwardList.Add(Item);
	}
	
	
	/// <summary>
	/// Clears the current rows and rebuilds the category held in the index field.
	/// </summary>
	public void Refresh()
	{
		for(int i = 0; i < addParent.transform.childCount; i++)
		{
			GameObject.Destroy(addParent.transform.GetChild(i).gameObject);
		}
		RightPanelShow(index);
	}
	
	public void RefreshAwardList()
	{
		StartCoroutine("AwardRefresh");
	}
	
	/// <summary>
	/// Posts userid to the /task endpoint and waits for the nested request to fill requestString.
	/// If the parsed reply is null, it stops before any buttons are wired or dots computed.
	/// </summary>
	System.Collections.IEnumerator AwardRefresh()
	{
		
		string postString ="userid=" + PlayerConfig.UserID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/task",postString,false);
		
		string requestString = string.Empty;
		
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],( value)=>	requestString = value,httpString[1]));
		Debua.TORVEFEN(requestString, null);
		JSONObject json = HttpClass.WebReturnDelegate(requestString, this,"DownPlayerAwardList");
		
		if(json == null)
			yield break;
		// Each section is loaded only when its key exists and holds a non-null array.
		if(json.ContainsKey("list") && json.GetArray("list") != null)
		{
			LoadData.LoadAwardList(json["list"].Array);
		}
		if(json.ContainsKey("bonus") && json.GetArray("bonus") != null)
		{
			LoadData.LoadAwardBonusList(json["bonus"].Array);
		}
		InitAward();
		
		CheckAllTypeRed();	
	}
	
	
}
