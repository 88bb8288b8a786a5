/*
 * Fetches activity maps from the server and lays them out as a two-column list. Start stores the
 * component in Instance and runs GetActivityMapInfo. That coroutine parses each "list" row into a
 * World keyed by map_id and copies per-map daily counts into a second table. It also schedules PVP
 * and energy notifications, then calls InitMapInfo. InitMapInfo keeps map types "3" and "5" in
 * SystemConfig.AcitvityNormalList, marking the ones active now, and starts InitMapList.
 * InitMapList builds one item per map, setting its counters and times, and OpenGuanQia replaces
 * the list with the stage panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public class UIGuanQiaAct : MonoBehaviour
{
	public enum ActivityType
	{
		normal,
		boss
	}

	/// <summary>
	/// Set in Start, so it points at the most recently started instance.
	/// </summary>
	public static UIGuanQiaAct Instance;

	public GameObject MapListRoot;

	public ActivityType _ActivityType;

	/// <summary>
	/// Top-left slot position; _offsetX is negative, so subtracting it moves the right column 444
	/// to the right, and each row moves down by _offsetY.
	/// </summary>
	private Vector2 _initPos = new Vector2(-210f, 144f);

	private int _offsetX = -444;

	private int _offsetY = 166;

	/// <summary>
	/// map_id → boxed SystemStruct.World, filled by GetActivityMapInfo and handed to the stage
	/// panel in OpenGuanQia.
	/// </summary>
	private Hashtable _acitivtyWorldTable = new Hashtable();

	/// <summary>
	/// map_id → daily count string from the server's "daily" object, used to work out how many
	/// tries are left.
	/// </summary>
	private Hashtable _acitivtyWorldTableDaily = new Hashtable();

	/// <summary>
	/// Spawned list items, searched by name to find map "1069" during the newbie flow.
	/// </summary>
	private ArrayList allstage=new ArrayList();

	private void Start()
	{
		Instance = this;
		StartCoroutine("GetActivityMapInfo");
	}

	private void InitMapInfo()
	{
		// Cleared before the empty check, so an empty table leaves an empty list and InitMapList
		// is not started.
		SystemConfig.AcitvityNormalList.Clear();
		if (_acitivtyWorldTable.Count <= 0)
		{
			return;
		}
		List<string> list = new List<string>();
		foreach (string key in _acitivtyWorldTable.Keys)
		{
			list.Add(key);
		}
		for (int i = 0; i < list.Count; i++)
		{
			string key2 = list[i];
			// Unboxing gives a copy, so setting isHightlight changes only the copy added to the
			// list, not the table entry.
			SystemStruct.World world = (SystemStruct.World)_acitivtyWorldTable[key2];
			// Keeps only worlds whose map_type is "3" or "5".
			if (!(world.map_type != "3") || !(world.map_type != "5"))
			{
				// "0000-00-00" means no fixed date: the map repeats daily ("0") or on the weekday
				// given in open_daily.
				if (world.open_date == "0000-00-00")
				{
					if (world.open_daily == "0")
					{
						int systemTime = SystemTools.GetSystemTime();
						int configHourMinute = SystemTools.GetConfigHourMinute(world.open_time);
						if (configHourMinute <= systemTime && systemTime <= configHourMinute + int.Parse(world.time_duration))
						{
							world.isHightlight = true;
						}
						else
						{
							world.isHightlight = true;
						}
					}
					else
					{
						int num = int.Parse(world.open_daily);
						// A week value of 0 is treated as 7 before the compare, so open_daily "7"
						// matches when GetSystemWeek returns 0.
						int num2 = ((SystemTools.GetSystemWeek() != 0) ? SystemTools.GetSystemWeek() : 7);
						if (num == num2)
						{
							world.isHightlight = true;
						}
					}
				}
				else if (world.open_date == SystemTools.GetSystemYmd())
				{
					world.isHightlight = true;
				}
				// Listed when the server marks it to show or when it was highlighted above.
				if (world.isNeedShow == "1" || world.isHightlight)
				{
					SystemConfig.AcitvityNormalList.Add(world);
				}
			}
		}
		StartCoroutine("InitMapList");
	}

	private IEnumerator InitMapList()
	{
		// Highlighted worlds sort first; List.Sort is not stable, so the order among equal entries
		// may change.
		SystemConfig.AcitvityNormalList.Sort((SystemStruct.World x, SystemStruct.World y) => (y.isHightlight ? 1 : 0).CompareTo(x.isHightlight ? 1 : 0));
		// The map "1069" entry is taken out of the list; it is put back at index 0 only while a
		// NewbieController exists, and then a default World goes in if no such map was found.
		SystemStruct.World ewbie=new SystemStruct.World();
		for(int i=0;i<SystemConfig.AcitvityNormalList.Count;i++){
			SystemStruct.World stage=SystemConfig.AcitvityNormalList[i];
			if(stage.map_id=="1069"){
				ewbie=SystemConfig.AcitvityNormalList[i];
				SystemConfig.AcitvityNormalList.RemoveAt(i);
				break;
			}
		}
		if(NewbieController.Instance!=null)
			SystemConfig.AcitvityNormalList.Insert(0,ewbie);
		// Items are only built for the normal type; the boss type creates none.
		if (_ActivityType == ActivityType.normal)
		{
			for (int i = 0; i < SystemConfig.AcitvityNormalList.Count; i++)
			{
				GameObject prefab = NetworkResources.GetInstance().UIBundle.Load("act") as GameObject;
				GameObject item = NGUITools.AddChild(MapListRoot, prefab);
				SystemStruct.World world = SystemConfig.AcitvityNormalList[i];
				// Highlighted maps use world_name as the sprite name; others use the same name
				// with "_1" appended.
				if (world.isHightlight)
				{
					item.GetComponent<ChangeLanguageTypeSp01>().UispName=SystemConfig.AcitvityNormalList[i].world_name;
				}
				else
				{
					item.GetComponent<ChangeLanguageTypeSp01>().UispName=SystemConfig.AcitvityNormalList[i].world_name+"_1";
				}
				// The item is named by map_id because OpenGuanQia and openxsydstage read the map
				// ID back from the name.
				item.name = SystemConfig.AcitvityNormalList[i].map_id;
				int current_time = SystemTools.GetSystemTime();
				int map_time = SystemTools.GetConfigHourMinute(SystemConfig.AcitvityNormalList[i].open_time);
				int limit = int.Parse(SystemConfig.AcitvityNormalList[i].time_duration);
				UIActTimeShow uiats = item.GetComponent<UIActTimeShow>();
				string _nums = "0";
				// A map with no daily entry counts as "0" tries used.
				if (_acitivtyWorldTableDaily.ContainsKey(SystemConfig.AcitvityNormalList[i].map_id))
				{
					_nums = (string)_acitivtyWorldTableDaily[SystemConfig.AcitvityNormalList[i].map_id];
				}
				// A times_limit of "0" shows a fixed label text instead of a count; otherwise
				// tries left = limit − used, clamped at 0, so limit "3" with "5" used shows 0.
				if (SystemConfig.AcitvityNormalList[i].times_limit == "0")
				{
					uiats.lblNums.text = ChineseConfig.StageInfo[UIClass.LanguangType][1];
				}
				else
				{
					int nums = int.Parse(SystemConfig.AcitvityNormalList[i].times_limit) - int.Parse(_nums);
					if (nums < 0)
					{
						nums = 0;
					}
					uiats.lblNums.text = nums.ToString();
				}
				UIActTimeShow at = uiats;
				SystemStruct.World world2 = SystemConfig.AcitvityNormalList[i];
				at.WorldType = world2.map_type;
				// Before opening, Duration is the wait until open, for example 3600 − 3000 = 600,
				// and a notification is scheduled: "BOSS" for type "5", otherwise "HALUO" with the
				// map ID.
				if (map_time > current_time)
				{
					uiats.Duration = map_time - current_time;
					uiats.Limit = limit;
					if (uiats.WorldType == "5")
					{
						UIClass.addTimeNotification("BOSS", ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][6], ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][7], uiats.Duration);
					}
					else
					{
						UIClass.addTimeNotification("HALUO", SystemConfig.AcitvityNormalList[i].map_name, ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][9], uiats.Duration, SystemConfig.AcitvityNormalList[i].map_id);
					}
				}
				else
				{
					// After opening, the time left is open + duration − now; for example 3600 +
					// 1800 − 4000 = 1400 > 0, so the map is open and gets a click handler. During
					// the newbie flow only map "1069" becomes clickable.
					int _time = map_time + limit - current_time;
					if (_time > 0)
					{
						uiats.IsOpen = true;
						uiats.Duration = _time;
						if(NewbieController.Instance!=null&&world.map_id=="1069"){
							item.AddComponent<UIEventListener>().onClick = OpenGuanQia;
						}else if (NewbieController.Instance==null)
						{
							item.AddComponent<UIEventListener>().onClick = OpenGuanQia;
						}

					}
					else
					{
						uiats.IsClose = true;
					}
				}
				// Highlighted maps show a countdown; others show their schedule as text.
				if (world.isHightlight)
				{
					uiats.IsNeedShowTime = true;
				}
				else
				{
					string timestr = string.Empty;
					if (world.open_date == "0000-00-00")
					{
						if (world.open_daily == "0")
						{
							// Drops the last three characters of open_time, so a value like
							// "20:30:00" shows as "20:30"; a string shorter than three characters
							// throws.
							timestr = world.open_time.Substring(0, world.open_time.Length - 3);
						}
						else
						{
							timestr = GetWeekChinese(int.Parse(world.open_daily)) + world.open_time.Substring(0, world.open_time.Length - 3);
						}
					}
					else
					{
						timestr = world.open_date + " " + world.open_time.Substring(0, world.open_time.Length - 3);
					}
					uiats.lblTime.text = timestr;
				}
				// Yielding a plain object waits one frame before the item is placed.
				yield return item;
				// Even indices go in the left column and odd ones in the right, row i/2; for
				// example i = 3 gives (-210 + 444, 144 − 166) = (234, -22).
				if (i % 2 == 0)
				{
					item.transform.localPosition = _initPos - new Vector2(0f, _offsetY * i / 2);
				}
				else
				{
					item.transform.localPosition = _initPos - new Vector2(_offsetX, _offsetY * Mathf.FloorToInt(i / 2));
				}
				allstage.Add(item);
			}
		}
		// In the newbie flow the hand points at the map "1069" item, and its callback opens that
		// stage.
		if(NewbieController.Instance!=null){
			foreach(GameObject itemStage in allstage){
				if(itemStage.name=="1069"){
					AlertController.NewbieHand(itemStage.transform.position,false,false,null,new NewbieHandController.NewbieDelegate(openxsydstage));
					break;
				}
			}
		}
	}
	void openxsydstage(){
		foreach(GameObject itemStage in allstage){
			if(itemStage.name=="1069"){
				OpenGuanQia(itemStage);
				break;
			}
		}

	}

	private string GetWeekChinese(int day)
	{
		// Index 4 is the format string and day + 4 the day name, so day 1 reads entry 5.
		string Result = string.Format(ChineseConfig.ActivityTips[UIClass.LanguangType][4], ChineseConfig.ActivityTips[UIClass.LanguangType][day + 4]);
		return Result;
	}

	/// <summary>
	/// Uses the item's name as the map ID and its lblNums text as the tries left, passes the world
	/// table, then destroys this list.
	/// </summary>
	public void OpenGuanQia(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		UIClass.showVideoBtn=false;
		string actmapID = go.name;
		GameObject ActStagePanel = NGUITools.AddChild(MainSceneContoller.Instance.gameObject, NetworkResources.GetInstance().UIBundle.Load("ActStagePanel") as GameObject);
		MainSceneContoller.Instance.currentPanel = ActStagePanel;
		ActStagePanel.GetComponent<ActStageContoller>().actmapID = actmapID;
		ActStagePanel.GetComponent<ActStageContoller>().acitivtyWorldTable = _acitivtyWorldTable;
		ActStagePanel.GetComponent<ActStageContoller>().RestTime = go.GetComponent<UIActTimeShow>().lblNums.text;
		ActStagePanel.GetComponent<ActStageContoller>().ActivityWorldType = go.GetComponent<UIActTimeShow>().WorldType;
		MainSceneContoller.Instance.currentPanel = ActStagePanel;
		Destroy(gameObject);
	}

	public IEnumerator GetActivityMapInfo()
	{
		string postString = "userid=" + PlayerConfig.UserID;
		string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/activitymap", postString, false);
		string requsetText = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], delegate(string value)
		{
			requsetText = value;
		}, HttpParame[1]));
		Debua.TORVEFEN("map >>>>>>>>> "+requsetText);
		JSONObject request = HttpClass.WebReturnDelegate(requsetText, this, "GetActivityMapInfo");
		if (request != null)
		{
			// Both tables are cleared only after a non-null reply, so a failed request leaves the
			// old data in place.
			_acitivtyWorldTable.Clear();
			_acitivtyWorldTableDaily.Clear();
			if (request.ContainsKey("list"))
			{
				JSONArray json = request.GetArray("list");
				foreach (JSONValue item in json)
				{
					// Fields are read by position 0–13; a row with fewer elements throws.
					JSONArray entry = JSONArray.Parse(item.ToString());
					SystemStruct.World world = default(SystemStruct.World);
					world.map_id = entry[0].Str;
					world.map_type = entry[1].Str;
					world.map_name = entry[2].Str;
					world.pre_map = entry[3].Str;
					world.bonus_amount = entry[4].Str;
					world.times_limit = entry[5].Str;
					world.open_date = entry[6].Str;
					world.open_time = entry[7].Str;
					world.time_duration = entry[8].Str;
					world.open_daily = entry[9].Str;
					world.is_loop = entry[10].Str;
					world.world_id = entry[11].Str;
					world.world_name = entry[12].Str;
					world.isNeedShow = entry[13].Str;
					// Hashtable.Add throws if the same map_id appears twice.
					_acitivtyWorldTable.Add(world.map_id, world);
				}
			}
			if (request.ContainsKey("daily"))
			{
				JSONObject daily = request.GetObject("daily");
				if (daily != null)
				{
					// Runs after the list is filled, because daily counts are copied only for map
					// IDs already in the table.
					foreach (string key in _acitivtyWorldTable.Keys)
					{
						if (daily.ContainsKey(key))
						{
							_acitivtyWorldTableDaily.Add(key, daily[key].Str);
						}
					}
				}
			}
			if (request.ContainsKey("pvp_time"))
			{
				// A PVP notification is scheduled only when the value is positive.
				UIClass.PVPOpenTime = int.Parse(request["pvp_time"].Str);
				if (UIClass.PVPOpenTime > 0)
				{
					UIClass.addTimeNotification("PVP", ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][0], ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][1], UIClass.PVPOpenTime);
				}
			}
			if (request.ContainsKey("energy_time"))
			{
				JSONArray energyTime = request.GetArray("energy_time");
				// Hours until each energy time; for example "12" at hour 10 gives 2, so the
				// ENERGY12 notification is scheduled if its flag is set.
				int d12 = int.Parse(energyTime[0].Str) - int.Parse(DateTime.Now.ToString("HH"));
				int d18 = int.Parse(energyTime[1].Str) - int.Parse(DateTime.Now.ToString("HH"));
				if (d12 > 0 && UIClass.ActivityEnergy12)
				{
					UIClass.addTimeNotification("ENERGY12", ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][2], ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][3], SystemTools.GetConfigHourMinute(energyTime[0].Str + ":00") - SystemTools.GetSystemTime());
				}
				if (d18 > 0 && UIClass.ActivityEnergy18)
				{
					UIClass.addTimeNotification("ENERGY18", ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][4], ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][5], SystemTools.GetConfigHourMinute(energyTime[1].Str + ":00") - SystemTools.GetSystemTime());
				}
			}
			Debua.TORVEFEN(_acitivtyWorldTable.Count);
			request = null;
			// The list is only rebuilt after a non-null reply.
			InitMapInfo();
		}
	}
}
