/*
 * Renders one award row and handles claiming it. AwardCtrl sets awardInfo, calls SetShow and then
 * sets awardGame. SetShow fills in the progress or done state, adds one bonus icon per entry in
 * AwardBonusList[task_id], sets the main icon from the first bonus and wires the claim button. A
 * claim posts the row's AutoTaskID, reloads pet, item and basic data from the reply and opens the
 * reward popup. It then has AwardCtrl mark the award claimed, rebuild its list and recheck the
 * dots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AwardShow : MonoBehaviour {
	
	public UILabel lblhuodejiangli;
	public GameObject getBtn;
	public UISprite icon;
	public UILabel lblname;
	public UILabel desc;
	public UILabel schedule;
	/// <summary>
	/// Set by AwardCtrl before SetShow runs. Its numeric fields are strings read with int.Parse.
	/// </summary>
	public PlayerStruct.Award awardInfo;
	
	
	public GameObject _Info_Obj;
	
	/// <summary>
	/// The AwardCtrl object. Popups are parented to it, and claims call back into it.
	/// </summary>
	public GameObject awardGame;
	
	public UIEventListener btnGetItem;
	/// <summary>
	/// Starting x by bonus count, indexed by count-1. One bonus starts at 0 and five start at -200.
	/// </summary>
	float[] itemx = new float[]{0,-50,-100,-150,-200};
	
	public UISprite sptiao;
	
	/// <summary>
	/// AutoTaskID of this award. It is sent as tid and passed to UpdateGetAward.
	/// </summary>
	string task_id;
	
	public TipPetIconModel petIcon;
	
	
	public void SetShow()
	{
		lblhuodejiangli.text = ChineseConfig.Award[UIClass.LanguangType][0];
		// A done award hides the progress text and shows the claim button. The button is hidden
		// again when the bonus has already been taken.
		if(int.Parse(awardInfo.is_done) == 1)
		{
			getBtn.SetActive(true);
			schedule.gameObject.SetActive(false);
            sptiao.spriteName = "006_wanchengkuang2";
			if(int.Parse(awardInfo.get_bonus) == 1)
			{
				getBtn.SetActive(false);
				getBtn.GetComponent<BoxCollider>().enabled  = false;
				icon.spriteName = "";
			}
		}
		else
		{
			string[] arr = awardInfo.target_value.Split(',');
			// Progress uses the last comma-separated target. With target_value "5,10" and
			// task_schedule_value "4", this gives 4*100/10, shown as "40%".
			schedule.text = (Mathf.RoundToInt(int.Parse(awardInfo.task_schedule_value) * 100f / int.Parse(arr[arr.Length - 1]))).ToString() + "%";
		}
		
		// The bonus table is keyed by task_id rather than AutoTaskID, and the cast expects a List
		// of AwardBonus there.
		List<PlayerStruct.AwardBonus> listBonus = (List<PlayerStruct.AwardBonus>)PlayerConfig.AwardBonusList[awardInfo.task_id];
        for (int i = 0; i < listBonus.Count; i++)
        {
            PlayerStruct.AwardBonus itemBonus = listBonus[i];

            GameObject go = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("Bonus") as GameObject);
            SystemStruct.ResourceType item = (SystemStruct.ResourceType)SystemConfig.ResTable[itemBonus.bonus_id];
            go.GetComponent<UISprite>().spriteName = item.Icon;
            go.transform.GetChild(0).GetComponent<UILabel>().text = "x " + itemBonus.bonus_amount;
			
			//经验
			if(itemBonus.bonus_id == "221")
			{
				// For ids 221 to 223, the amount label is replaced by a fixed percentage text.
				go.transform.GetChild(0).GetComponent<UILabel>().text = "+0.1%";
			}
			if(itemBonus.bonus_id == "222")
			{
				go.transform.GetChild(0).GetComponent<UILabel>().text = "+0.2%";
			}
			if(itemBonus.bonus_id == "223")
			{
				go.transform.GetChild(0).GetComponent<UILabel>().text = "+0.3%";
			}
			
            // Bonus icons sit 120 units apart from x=-150, so the third one is at x=90.
            go.transform.localPosition = new Vector3(-150 + i * 120, -28, 0);

        }
		task_id = awardInfo.AutoTaskID;
		// Renames the row GameObject to the task_id.
		name = awardInfo.task_id;

        // The main icon comes from the first bonus, so a task needs at least one bonus entry.
        // Resource type "1" switches to the pet icon, and either icon opens the preview popup.
        PlayerStruct.AwardBonus itembb = listBonus[0];
        SystemStruct.ResourceType banggg = (SystemStruct.ResourceType)SystemConfig.ResTable[itembb.bonus_id];
        if (banggg.Type == "1")
        {
            petIcon.SetPetInfo(itembb.bonus_id);
            NGUITools.SetActive(icon.gameObject, false);
            NGUITools.SetActive(petIcon.gameObject, true);
            petIcon.gameObject.AddComponent<UIEventListener>().onClick = ClickFace;
        }
        else
        {
            icon.spriteName = banggg.Icon;
            icon.gameObject.AddComponent<UIEventListener>().onClick = ClickFace;
        }
		btnGetItem.onClick = GetAward;
		
        //  新手引导
        if (awardInfo.task_id == "1001")
        {
            // Task 1001 also gets a newbie guide hand whose callback claims the award.
            AlertController.NewbieHand(btnGetItem.gameObject.transform.position, false, false, null, delegate { GetAward(); });
        }
		
		lblname.text = awardInfo.task_name;
		desc.text = awardInfo.target_desc;
		
	}
	
	void  ClickFace(GameObject o)
	{
		MusicCtrl.PlayEffect("button");
		InitNewInfo();
	}
	
	public void GetAward(GameObject o = null)
	{
		StartCoroutine("EntryTask");
	}
	
	
	/// <summary>
	/// Every panel update below runs only after a non-null reply.
	/// </summary>
	public System.Collections.IEnumerator EntryTask()
	{
		string postString = "userid=" + PlayerConfig.UserID + "&tid=" + task_id;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientTaskApi + "/award",postString,false);
		
		string requestString = string.Empty;
		
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],( value)=> requestString = value,httpString[1]));
		Debua.TORVEFEN(requestString, null);
		
		Boomlagoon.JSON.JSONObject json = HttpClass.WebReturnDelegate(requestString, this,"EntryTask");
		
		if(json == null)
			yield break;
		if(json.ContainsKey("pet") && json.GetArray("pet") != null)
		{
			LoadData.ReLoadPetList(json.GetArray("pet"),false);
		}
		if(json.ContainsKey("item") && json.GetArray("item") != null)
		{
			LoadData.ReLoadItemList(json.GetArray("item"),false);
		}
		// The basic section is loaded unconditionally, unlike the pet and item sections.
		LoadData.LoadBasic(json.GetArray("basic"));
		//领取奖励成功界面
		InitNewInfo(false);
		
		//全局更新领取奖励
		awardGame.GetComponent<AwardCtrl>().UpdateGetAward(task_id);
		
		//刷新奖励界面
		awardGame.GetComponent<AwardCtrl>().Refresh();
		Debug.Log(1);
		awardGame.GetComponent<AwardCtrl>().CheckAllTypeRed();
		Debug.Log(11);
		//极速新手
		if(PlayerConfig.UserBasic.newbie_state== 6)
		{
			NewbieController.Instance.Callback();	
		}
		Debug.Log("do it");
		
	}
	
	
	
	/// <summary>
	/// An icon click passes true and loads the AwardGetInfo prefab. A finished claim passes false
	/// and loads AwardInfo.
	/// </summary>
	void InitNewInfo(bool isFace = true)
	{
		string str = string.Empty;
		if(isFace)
		{
			str = "AwardGetInfo";
			Debug.Log("AwardGetInfo");
		}
		else{
			str = "AwardInfo";
			Debug.Log("AwardInfo");
		}
		
		
		_Info_Obj = 
			NGUITools.AddChild(awardGame, NetworkResources.GetInstance().UIBundle.Load(str) as GameObject);
		AwardInfo info = _Info_Obj.GetComponent<AwardInfo>();
		
		List<PlayerStruct.AwardBonus> awardBonusList = (List<PlayerStruct.AwardBonus>)PlayerConfig.AwardBonusList[awardInfo.task_id];
		int idex = awardBonusList.Count - 1;
		for (int i = 0; i < awardBonusList.Count; i++)
		{
			GameObject go = NGUITools.AddChild(info.insParent, NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
			// itemx covers one to five bonuses. With three bonuses, idex is 2 and the icons land
			// at -100, 0 and 100.
			float x = itemx[idex] + i * 100;
			go.transform.localPosition = new Vector3(x,0,0);
			PlayerStruct.AwardBonus item = awardBonusList[i];
			go.GetComponent<TipItem>().BindIcon(item.bonus_id, int.Parse(item.bonus_amount));
		}
		
		// The popup's button closes it through Confirm.
		info.listener.onClick = Confirm;
	}
	
	void Confirm(GameObject o)
	{
		MusicCtrl.PlayEffect("button");
		
		Destroy(_Info_Obj);
	}
}
