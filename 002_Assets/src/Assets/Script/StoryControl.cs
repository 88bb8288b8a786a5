/*
 * Decides which configured stories to play and opens the story UI for them. CheckStory stores the
 * callback, filters configs by type and matches each against the current stage and screen (types 1
 * and 2), player level (3) or task id (4); other types match nothing. PlayerStoryByType plays a
 * match once per user through a PlayerPrefs flag, and PlayerStory adds the "UIStory" prefab under
 * the UIParent-tagged object with the story index and stored callback.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;


public class StoryController : MonoBehaviour
{
	
	public static StoryController Instance;
	
	public StoryConfigXML storyconfigxml;
	
	public voidDelegate tempcallback;
	// Use this for initialization
	void Start ()
	{
		Instance=this;	
		storyconfigxml = new StoryConfigXML();
	}
	
	private bool PlayerStoryByType(string key,int  storyid)
	{
		bool r=false;
		// The user id is appended, so "sotry12" with user "1001" becomes "sotry121001"; an absent
		// key plays the story and stores 1, and a stored value other than 1 plays it again without
		// changing the value.
		key+=PlayerConfig.UserBasic.user_id;
		if(!PlayerPrefs.HasKey(key))
		{
			r=PlayerStory(storyid);
			PlayerPrefs.SetInt(key,1);
		}
		else
		{
			if(PlayerPrefs.GetInt(key)!=1)
			{
				r=PlayerStory(storyid);
			}
		}
		return r;
	}
	
	///0 世界地图 1 精英关卡 2 极限关卡 3 用户升级 4 进入世界地图前的第一个对话 5 配表2.6版本前的关卡剧情 
	public bool CheckStory(int type,string taskid="-1",voidDelegate callback=null)
	{
		bool r=false;
		tempcallback=callback;
		List<SystemStruct.StoryConfig> temp=SortList(type);
		
		if(type==1||type==2)
		{
			
			foreach (SystemStruct.StoryConfig item in temp) {
			//检查 当前关ID 与章节ID 是否与配置相同
			if(int.Parse(item.parma1)==UIClass.CurrentStageID)
			{
				// Compared with currentScreen plus one, so a configured 1 matches currentScreen 0.
				if(int.Parse(item.parma2)==Cloud.instance.currentScreen+1)
				{
					string key="sotry"+item.id;
					r=PlayerStoryByType(key,int.Parse(item.id));
				}
			}
		}
			
		}
		else if(type==3)
		{
			foreach (SystemStruct.StoryConfig item in temp) {
				if(item.parma1==PlayerConfig.UserBasic.user_level)
				{
					string key="sotry"+item.id;
					r=PlayerStoryByType(key,int.Parse(item.id));			  
				}
			}
		}
		else if(type==4)
		{
			foreach (SystemStruct.StoryConfig item in temp) {
				if(item.parma1==taskid)
				{
					string key="sotry"+item.id;
					r=PlayerStoryByType(key,int.Parse(item.id));			  
				}
			}
		}
		return r;
		
	}
	
	/// <summary>
	/// 分类每条剧情的类型，便于查找
	/// </summary>
	private List<SystemStruct.StoryConfig> SortList(int t)
	{
		List<SystemStruct.StoryConfig> mytemp=new List<SystemStruct.StoryConfig>();
		foreach (SystemStruct.StoryConfig item in storyconfigxml.list) {
			if(int.Parse(item.type)==t)
			{
				mytemp.Add(item);
			}
		}
		
		return mytemp;
	}
	
	
	public bool PlayerStory(int  index)
	{
		GameObject uiParent ; 
		uiParent = GameObject.FindGameObjectWithTag("UIParent");
		bool r=false;
		if (uiParent)
		{
			r=true;
			GameObject rep=NetworkResources.GetInstance().UIBundle.Load("UIStory") as GameObject;
			GameObject go= NGUITools.AddChild(uiParent,rep);
			go.GetComponent<StoryDemo>().PlayStory(index);
			go.GetComponent<StoryDemo>().callback=tempcallback;
		}
		return r;
	}  
	private void TestFinish(GameObject go)
	{
		NewbieController.Instance.Callback();	
	}
}
