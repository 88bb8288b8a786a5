/*
 * Shows one online-bonus row. Bind compares the row's threshold data[0] with
 * PlayerConfig.UserBasic.Online to choose one of four states: not claimable, already passed,
 * currently counting down, or future. It also fills the icon from data[1] and the amount from
 * data[2]. Claiming calls the main scene and then rebinds the row 2 seconds later so it reflects
 * the updated value.
 */
using UnityEngine;
using System;

public class OnlineAwardItem : MonoBehaviour {
	
	public UIEventListener Btn_Get;
	public ChangeLanguageTypeSp01 btnwenzi;
	public UISprite IsGetAward,Icon;
	public UILabel IconAmount,Lbl_DaoJiShi;
	// Use this for initialization
	void Start () 
	{
		Btn_Get.onClick=GetBouns;
	}
	
	string[] currentdata;
	public void Bind(string[] data)
	{
		currentdata=data;
		Debug.LogError(data[0]);
		
		// An Online value of 0 disables every row: the sprite is swapped and the collider is
		// turned off, so the button cannot be clicked.
		if(int.Parse(PlayerConfig.UserBasic.Online)==0)
		{
			Btn_Get.gameObject.GetComponent<UISprite>().spriteName="004_anniu26";
			Btn_Get.gameObject.GetComponent<BoxCollider>().enabled=false;
			btnwenzi.UispName="002_wenzi60";
		}
		else if(int.Parse(data[0])<int.Parse(PlayerConfig.UserBasic.Online))
		{
			Btn_Get.gameObject.SetActive(true);
			NGUITools.SetActive(Lbl_DaoJiShi.gameObject,false);
			Btn_Get.gameObject.GetComponent<UISprite>().spriteName="004_anniu26";
			Btn_Get.gameObject.GetComponent<BoxCollider>().enabled=false;
			btnwenzi.UispName="002_wenzi60";
		}
		else if(int.Parse(data[0])==int.Parse(PlayerConfig.UserBasic.Online))
		{
			// When the main scene already allows the claim, the button is left as the prefab or an
			// earlier bind set it.
			if(MainSceneContoller.Instance.isCanGetOnlineBouns)
			{
				
			}
			else
			{
				NGUITools.SetActive(Btn_Get.gameObject,false);
				NGUITools.SetActive(Lbl_DaoJiShi.gameObject,true);
				
				// Repeats every second with no initial delay until the main scene reports that the
				// bonus can be claimed.
				InvokeRepeating("GetCurrentDJSTime",0,1);
			}
		}
		else
		{
			NGUITools.SetActive(Btn_Get.gameObject,false);
			NGUITools.SetActive(Lbl_DaoJiShi.gameObject,true);
			// Shows a time data[0] minutes plus 1 second from now, e.g. data[0] "5" gives 301
			// seconds.
			DateTime stime=DateTime.Now.AddSeconds(int.Parse(data[0])*60+1);
			Lbl_DaoJiShi.text=MusicController.Instance.DaoJiTime(stime);
			
			
		}
		
		SystemStruct.ResourceType  item=(SystemStruct.ResourceType)SystemConfig.ResTable[data[1]];
		Icon.spriteName=item.Icon;
		IconAmount.text=data[2];
		
	}
	
	public void GetCurrentDJSTime()
	{
		
		// The text mirrors the main scene's countdown label, prefixed with "00:".
		Lbl_DaoJiShi.text="00:"+MainSceneContoller.Instance.lblonlineDJS.text;
		
		if(MainSceneContoller.Instance.isCanGetOnlineBouns)
		{
			// Stops the repeat and swaps the countdown label for the claim button.
			CancelInvoke("GetCurrentDJSTime");
			NGUITools.SetActive(Btn_Get.gameObject,true);
			NGUITools.SetActive(Lbl_DaoJiShi.gameObject,false);
		}
		else
		{
			Lbl_DaoJiShi.text="00:"+MainSceneContoller.Instance.lblonlineDJS.text;
		}
		
	}
	
	void GetBouns(GameObject go)
	{
		MainSceneContoller.Instance.Getzaixianjiangli();
		Btn_Get.gameObject.GetComponent<UISprite>().spriteName="004_anniu26";
		Btn_Get.gameObject.GetComponent<BoxCollider>().enabled=false;
		
		// Changes the first child's sprite directly and resizes it, instead of going through
		// btnwenzi.UispName as Bind does.
		btnwenzi.transform.GetChild(0).GetComponent<UISprite>().spriteName="002_wenzi60";
		btnwenzi.transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
		Debug.Log(PlayerConfig.UserBasic.Online);
		Invoke("delayReBind",2);
	}
	
	void delayReBind()
	{
		Bind(currentdata);
	}
}
