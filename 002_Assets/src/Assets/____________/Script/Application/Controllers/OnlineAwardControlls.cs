/*
 * Shows the list of online-time bonuses for the current day. On Start it registers the static
 * Instance and uses today's yyyyMMdd string as the key into PlayerConfig.onlineBonus. When no
 * entry exists for that key, it fetches the list from the server first; in either case Bind then
 * creates one OnlineAwardItem row per entry. ReFresh rebinds the existing rows against the same
 * stored list.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class OnlineAwardControlls : MonoBehaviour 
{
	public GameObject Gird;
	public UIEventListener Btn_quit,Btn_destory;
	public static OnlineAwardControlls Instance;
	List<OnlineAwardItem> AllAward=new List<OnlineAwardItem>();
	string keys;
	// Use this for initialization
	void Start () 
	{
		Instance=this;
		Btn_quit.onClick=Quit;
		Btn_destory.onClick=Quit;
		// The date key means the list fetched for one day is reused for the rest of that day and
		// is not found on the next day.
		keys=DateTime.Now.ToString("yyyyMMdd");
		if(UIClass.OnlineAwardTime==null)
		{
			UIClass.OnlineAwardTime=keys;
		}
		CheckData();
	}
	
	void Quit(GameObject go)
	{
		Destroy(gameObject);
		MainSceneContoller.Instance.resetPetPanelPos();
	}
	
	void CheckData()
	{
		if(!PlayerConfig.onlineBonus.ContainsKey(keys))
		{
			Debug.LogError(PlayerConfig.UserBasic.Online);
			StartCoroutine("GetOnlineAwardDate");
		}
		else
		{
			Bind();	
		}
		
	}
	
	
	IEnumerator  GetOnlineAwardDate()
	{
		string requestString = string.Empty;
		string postString="userid="+PlayerConfig.UserID;
		
		string[] httpString=HttpClass.FilterPostString(BasicConfig.ClientActivityApi+"/onlinetime",postString,false);
		
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],delegate(string value) {
			requestString = value;
		},httpString[1],true));
		Debua.TORVEFEN(requestString);
		JSONObject jsonData = HttpClass.WebReturnDelegate(requestString,this,"GetOnlineAwardDate");
		
		if (jsonData == null)
		{
			yield break;
		}
		// A positive error value stops the coroutine before anything is stored or bound.
		if(jsonData.ContainsKey("error"))
		{
			if(jsonData.GetNumber("error")>0)
			{
				yield break;
			}
		}
		
		
		
		if(jsonData.ContainsKey("bonus")&&jsonData.GetArray("bonus")!=null)
		{
			List<string[]> itemb=new List<string[]>();
			JSONArray jsonarr=jsonData.GetArray("bonus");
			foreach(JSONValue itemstr in jsonarr)
			{
				JSONArray str=JSONArray.Parse(itemstr.ToString());
				// Each bonus entry is kept as three strings, which OnlineAwardItem.Bind reads by
				// position.
				string[] itembouns=new string[3];
				itembouns[0]=str[0].Str;
				itembouns[1]=str[1].Str;
				itembouns[2]=str[2].Str;
				itemb.Add(itembouns);
			}
			
			PlayerConfig.onlineBonus.Add(keys,itemb);
		}
		
		// Comparing yyyyMMdd strings as integers follows calendar order, so the stored time only
		// moves forward.
		if(int.Parse(DateTime.Now.ToString("yyyyMMdd"))>int.Parse(UIClass.OnlineAwardTime))
		{
			UIClass.OnlineAwardTime=DateTime.Now.ToString("yyyyMMdd");	
		}
		
		Bind();
		yield break;
		
	}
	
	void Bind()
	{
		AllAward.Clear();
		List<string[]> AllAwaitems=	PlayerConfig.onlineBonus[keys] as List<string[]>;
		for(int i=0;i<AllAwaitems.Count;i++)
		{
			GameObject obj=NGUITools.AddChild(Gird,  NetworkResources.GetInstance().UIBundle.Load("OnlineAwardItems") as GameObject);
			// Rows are stacked 110 apart from y 125, giving 125, 15, -95 and so on.
			obj.transform.localPosition=new Vector3(0,125-110*i,0);
			//添加数据
			OnlineAwardItem item= obj.GetComponent<OnlineAwardItem>();
			string[] awardStr=AllAwaitems[i];
			item.Bind(awardStr);
			AllAward.Add(item);
		}
		
	}
	
	public void ReFresh()
	{
		List<string[]> AllAwaitems=	PlayerConfig.onlineBonus[keys] as List<string[]>;
		// Rows and list entries are paired by index, so the stored list needs at least as many
		// entries as there are rows.
		for(int i=0;i<AllAward.Count;i++)
		{
			OnlineAwardItem item=AllAward[i];
			string[] awardStr=AllAwaitems[i];
			item.Bind(awardStr);
		}
		
	}
}
