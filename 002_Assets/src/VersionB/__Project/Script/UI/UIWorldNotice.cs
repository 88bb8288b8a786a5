/*
 * Scrolls server world notices across a banner. Start schedules RequestWorldNotice after 5 seconds
 * and then every 5 minutes, and GetWorldNotice appends each fetched notice text to allnotice. Move
 * plays the notices one after another, and each tween calls Move again when it finishes. Once the
 * list runs out, Move clears it, hides the banner and lets the next poll fetch again.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;
using System.Collections.Generic;

public class UIWorldNotice : MonoBehaviour {
	
	private int currentPlayerCount;
	//滚动条上的字
	public UILabel lblNotice;
	public GameObject showorhidego;
	
	public List<string> allnotice = new List<string>();
	
	/// <summary>
	/// True while a scroll cycle runs; polls in that time are skipped, so no notices are added
	/// mid-cycle.
	/// </summary>
	private bool isrun = false;
	
	//X的起始坐标
	private float startX;
	private float endX;
	
	// Use this for initialization
	void Start ()
	{
		startX = Screen.width /2;
		endX = -(Screen.width /2);
		
		this.InvokeRepeating("RequestWorldNotice", 5, 5 * 60);
		
	}
	
	//请求数据
	private void RequestWorldNotice()
	{
		if(!isrun)
		{
			StartCoroutine("GetWorldNotice");
		}
		
	}
	
	private IEnumerator GetWorldNotice()
	{
		string postString = "userid=" + PlayerConfig.UserID + "&sid=" + PlayerConfig.ServerID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/worldnews", postString, false);	
		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],
		(string value) => {
			requestString = value;
		},
		httpString[1], false));
		
		Debua.TORVEFEN(requestString);
		
		if (requestString == null || requestString.Contains("Aborted")) {	
			yield break;
		}
		
		JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "GetWorldNotice");
		if(json == null) {
			yield break;
		}
		//把基础数据填入，兼容
		if (json.ContainsKey("list") && json.GetArray("list") != null) {
			
			JSONArray jsonarr = json.GetArray("list");
			
			foreach(JSONValue jsonM in jsonarr)
			{
				JSONArray jsonn = JSONArray.Parse(jsonM.ToString());
				// Each list entry is an array whose element 1 holds the notice text.
				allnotice.Add(jsonn[1].Str);
			}
		}
		if(allnotice.Count > 0)
		{
			isrun = true;
			Move();
		}
	}
	
	/// <summary>
	/// Move this instance.
	/// </summary>
	private void Move()
	{
		Debug.LogError(allnotice.Count);
		Debug.LogError(currentPlayerCount);
		//判断当前的播放的是哪个，如果播完了就跳出播放栏
		lblNotice.gameObject.transform.localPosition = new Vector3(startX, 0, 0);
		// With two notices, calls show entries 0 and 1, and the third call finds
		// currentPlayerCount 2 above 1 and resets.
		if(currentPlayerCount > allnotice.Count - 1)
		{
			currentPlayerCount = 0;
			allnotice.Clear();
			NGUITools.SetActive(showorhidego, false);
			isrun = false;
			
		}
		else
		{
			NGUITools.SetActive(showorhidego, true);
			lblNotice.text = allnotice[currentPlayerCount];
			//计算数值，让每个字的长度设定为1.5秒钟
			float times = lblNotice.text.Length * 1.5f;
			currentPlayerCount ++;
			TweenPosition tp = TweenPosition.Begin(lblNotice.gameObject, times, new Vector3(endX, 0, 0));
			tp.from = new Vector3(startX, 0, 0);
			tp.to = new Vector3(endX, 0, 0);
			tp.eventReceiver = gameObject;
			// NGUI calls Move on this GameObject when the tween ends, which moves on to the next
			// notice.
			tp.callWhenFinished = "Move";
		}
		
	}
	
}
