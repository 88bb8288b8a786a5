/*
 * Replay list for the current stage. On start it requests the stage's records, fills the static
 * LuXiangList with one entry per returned array, then adds a LuXiangItem row per entry. Clicking a
 * row stores its replay type in UIClass and starts CloudVideo with the stage id and that row's
 * record id.
 */
using Boomlagoon.JSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LUXiangControlls : MonoBehaviour
{

	/// <summary>
	/// Shared across instances and cleared at the start of each fetch, so after a fetch it holds
	/// only the latest stage's records.
	/// </summary>
	public static List<SystemStruct.LuXiangVideo> LuXiangList = new List<SystemStruct.LuXiangVideo>();

	public UIEventListener BtnQuit;

	public GameObject VideoList;

	

	private void Start()
	{
		this.BtnQuit.onClick = new UIEventListener.VoidDelegate(this.Quit);
		base.StartCoroutine("VideoListcon");
	}
	
	private void Update()
	{
	}
	
	private void Bind()
	{
		for (int i = 0; i < LUXiangControlls.LuXiangList.Count; i++)
		{
			SystemStruct.LuXiangVideo luxiang = LUXiangControlls.LuXiangList[i];
			GameObject gameObject = NGUITools.AddChild(this.VideoList, NetworkResources.GetInstance().UIBundle.Load("LuxiangItem", typeof(GameObject)) as GameObject);
			// Rows go down from y = 140 in steps of 140: 140, 0, -140 and so on.
			gameObject.transform.localPosition = new Vector3(0f, (float)(140 - 140 * i), 0f);
			gameObject.GetComponent<LuXiangItem>().Bind(luxiang);
			// Each row's own listener is wired, so VideoPlay receives the clicked row and reads
			// its LuXiangItem.
			gameObject.GetComponent<UIEventListener>().onClick = new UIEventListener.VoidDelegate(this.VideoPlay);
		}
	}
	
	private void Quit(GameObject go)
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
	
	private void VideoPlay(GameObject go)
	{
		UIClass.IsNeedOpenFuBen = true;
		// The type is the row's luxiangType, 0 to 2 as mapped by LuXiangItem.Bind.
		UIClass.LuXiangType = go.GetComponent<LuXiangItem>().luxiangType;
		new CloudVideo().init(UIClass.CurrentStageID.ToString(), go.GetComponent<LuXiangItem>().recordId);
	}
	
	private IEnumerator VideoListcon()
	{
	
		LUXiangControlls.LuXiangList.Clear();
		string postString = "userid=" + PlayerConfig.UserID + "&stageid=" + UIClass.CurrentStageID;
		string[] HttpString = HttpClass.FilterPostString(BasicConfig.ClientStageApi + "/record", postString, false);
		string RequestString = string.Empty;
		yield return base.StartCoroutine(WebAsync.CheckForMissingURL(HttpString[0], delegate(string value)
		{
			RequestString = value;

		}, HttpString[1], true, null));
		Debua.TORVEFEN(RequestString, null);
		JSONObject json = HttpClass.WebReturnDelegate(RequestString, this, "VideoListcon");
		if (json == null)
		{
			yield break;
		}
		if (json.ContainsKey("list"))
		{
			foreach (JSONValue current in json.GetArray("list"))
			{
				// Each list entry is reparsed as a positional array: id, type, type value, name,
				// level, sex, first time.
				JSONArray jSONArray = JSONArray.Parse(current.ToString());
				SystemStruct.LuXiangVideo item = default(SystemStruct.LuXiangVideo);
				item.recordId = jSONArray[0].Str;
				item.recordType = jSONArray[1].Str;
				item.TypeValue = jSONArray[2].Str;
				item.playerName = jSONArray[3].Str;
				item.playerLevel = jSONArray[4].Str;
				item.PlayerSex = jSONArray[5].Str;
				item.FirstTime = jSONArray[6].Str;
				LUXiangControlls.LuXiangList.Add(item);
			}
		}
		// Bind runs only after a non-null reply. On null the coroutine exits and no rows appear.
		this.Bind();
	}
}
