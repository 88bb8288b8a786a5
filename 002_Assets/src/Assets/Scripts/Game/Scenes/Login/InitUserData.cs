/*
 * Two login-flow coroutines post PlayerConfig's user name and password to the client user API.
 * SimpleLogin posts to /login and parses the reply as JSON to check its error code. UserRegister
 * posts to /register with a fixed mobile value and reads the reply as a string. Each stops early
 * when its reply handler returns null or empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class InitUserData : MonoBehaviour {

	void Start () {
	}

	void Update () {
	}

    public IEnumerator SimpleLogin()
    {    

        string postString = "uname="+ PlayerConfig.UserName + "&pwd="+ PlayerConfig.PassWord;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/login", postString);
        string requestString = string.Empty;     
        // Execution waits until WebAsync finishes. The lambda writes the response text into
        // requestString.
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],(value) => requestString=value,httpString[1],true));
        Debua.TORVEFEN(requestString);
        JSONObject requestJson = HttpClass.WebReturnDelegate(requestString,this,"SimpleLogin");
        if(requestJson == null)yield break;
        if(int.Parse(requestJson["error"].Str)==0)
        {
         
        }

    }
    public IEnumerator UserRegister()
    {
        string postString = "uname="+ PlayerConfig.UserName+"&mobile=111&pwd="+PlayerConfig.PassWord;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/register",postString);
        string requestString = string.Empty;
        // Same request pattern as SimpleLogin, with the result read as a string by
        // WebReturnDelegateString.
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],(value) => requestString=value,httpString[1],true));
        Debua.TORVEFEN(requestString);
        
        string request = HttpClass.WebReturnDelegateString(requestString, this, "UserRegister");
        if(string.IsNullOrEmpty(request))yield break;
    }
}
