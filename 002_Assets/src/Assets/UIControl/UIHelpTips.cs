/*
 * Runs the help screen. Start wires the close and top-menu buttons, opens a native help page
 * through the Android activity after 0.2 seconds, and fetches the help menu into MenuDataList as
 * id, type and title triples. Clicking a top button rebuilds an accordion of title labels for that
 * type beneath it. Clicking a label opens the matching page natively. The native calls are skipped
 * only in the macOS editor.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System;
public class UIHelpTipsController : MonoBehaviour {
	/// <summary>
	/// Stays null until the menu reply arrives, so top-menu clicks before then are ignored.
	/// </summary>
	private System.Collections.ArrayList MenuDataList = null;
	public UnityEngine.GameObject closeBtn = null;
	public UIEventListener[] topMenuBtn = null;

	public UnityEngine.GameObject menuPanel = null;
	public UnityEngine.GameObject menuPrefab = null;
	
	public UILabel TipsTitle = null;

	/// <summary>
	/// Label objects shown for the open type, rebuilt on each top-menu click.
	/// </summary>
	private System.Collections.ArrayList MenuList = null;

    /// <summary>
    /// Type of the open section. It starts at 0, and clicking the open type again does nothing.
    /// </summary>
    private int current_type ;

	void Start () 
	{
		UIEventListener.Get(closeBtn).onClick = new UIEventListener.VoidDelegate(closeDelegate);
		MenuList = new System.Collections.ArrayList();
		transform.name = "HelpTipsViewPanel" ;

		Invoke("loadingWebHelpTips",0.2f) ;
		StartCoroutine("loadHelpTipsMenu");
		foreach(UIEventListener btn in topMenuBtn) btn.onClick = topMenuClickDelegate;

	}

	void loadingWebHelpTips()
	{
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("OpenHelpView",BasicConfig.GameDomain + "/init/HelpTipsFrame.php?id=39");
		}
	}


	//加载在线帮助菜单
	IEnumerator loadHelpTipsMenu()
	{
		var request = string.Empty;

		string[] httpString = HttpClass.FilterPostString(
            BasicConfig.SystemApi + "/helptips",
			string.Empty, false) ;
		string requestString = string.Empty;

		yield return StartCoroutine(WebAsync.CheckForMissingURL(
			httpString[0],	(string value) => requestString = value, httpString[1], true));
	
        Debua.TORVEFEN(requestString);
		request = HttpClass.WebReturnDelegateString(requestString, this, "loadHelpTipsMenu") ;

		MenuDataList = new System.Collections.ArrayList();
		JSONObject json = JSONObject.Parse(request);
		// Each list entry is parsed as a JSON array whose first three values become id, type and
		// title. An absent or null list leaves MenuDataList empty but non-null.
		if(json.ContainsKey("list") && json["list"] != null && json["list"].ToString() != "null")
		{
			foreach(JSONValue js in json["list"].Array)
			{
				JSONArray par = JSONArray.Parse(js.ToString());
				string[] menu = new string[]{par[0].Str,par[1].Str,par[2].Str};
				MenuDataList.Add(menu);
			}
		}

	}


	void topMenuClickDelegate(GameObject go)
	{

        // The type number must be the third underscore-separated part of the button name, and it
        // is 1-based because topMenuBtn[type-1] is read below.
        string[] arr = go.name.Split(new char[]{'_'});
        int type = int.Parse(arr[2]);
        if (type == current_type || MenuDataList == null)
            return;
		for( int i=0;i<topMenuBtn.Length;i++)
		{
			// Reset: button i sits at y 180 - 65 * i before the open section pushes later buttons
			// down.
			topMenuBtn[i].gameObject.transform.localPosition = new Vector3(0,180-65*i,0);
		}
		foreach(GameObject go1 in MenuList)
		{
			NGUITools.Destroy(go1);
		}

		MenuList.Clear();
		int cot = 0;
		foreach(string[] menu in MenuDataList)
		{

			if(int.Parse(menu[1]) == type)
			{
				
				GameObject newMenuItem = NGUITools.AddChild(menuPanel,menuPrefab);
				// Labels stack 35 units apart, the same step used to push the following buttons
				// down.
				newMenuItem.transform.localPosition = new Vector3(-89,0-cot*35,0);
				
				// The id after helpTips_ is what ShowHelptipsDelegate sends to the native view.
				newMenuItem.name = "helpTips_" + menu[0];
				UIEventListener.Get(newMenuItem).onClick = new UIEventListener.VoidDelegate(ShowHelptipsDelegate);
				
				UILabel label = newMenuItem.GetComponent<UILabel>();
				label.text = menu[2];
				cot++;
				
				MenuList.Add(newMenuItem);
			}

		}



		// For type 2 with three labels, button 1 sits at y 115, so the panel goes to 60. Buttons
		// from index 2 drop by 105, which moves button 2 from 50 to -55.
		menuPanel.transform.localPosition = topMenuBtn[type-1].gameObject.transform.localPosition - new Vector3(0,55,0);
		
		for( int i=0;i<topMenuBtn.Length;i++)
		{
			if( i >= type)
			{
				topMenuBtn[i].gameObject.transform.localPosition -= new Vector3(0,MenuList.Count*35,0);
			}
		}

        current_type = type;
	}


	void ShowHelptipsDelegate(GameObject go)
	{
		UnityEngine.Debug.LogError(go.name);
		Debua.TORVEFEN(go.name);
		TipsTitle.text = go.GetComponent<UILabel>().text;
		
		
		string[] arr = go.name.Split(new char[]{'_'});
		foreach(GameObject gh in MenuList)
		{
			gh.GetComponent<UILabel>().color = new Color(1,1,1,1);
		}
		// Only the clicked label is tinted cyan; all the others are reset to white first.
		go.GetComponent<UILabel>().color = new Color(0,1,1,1);

		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("OpenHelpView",BasicConfig.GameDomain +"/init/HelpTips.php"+"?id="+arr[1]);
		}
	
	}
	void closeDelegate(GameObject go)
	{
		
		if(Application.platform != RuntimePlatform.OSXEditor)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("CloseHelpView");
		}
		NGUITools.Destroy(gameObject);
		
	}
	/// <summary>
	/// Unlike closeDelegate, this destroys the panel without asking the native side to close its
	/// view.
	/// </summary>
	public void sdkCloseCallback(string param)
	{
		NGUITools.Destroy(gameObject);
		
	}
	
}
