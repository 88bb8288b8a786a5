/*
 * Runs as a single persistent scene object that owns background music and also hosts the game's
 * coroutine-based server calls: status refresh, PvP matchmaking, SDK login and charge polling,
 * tutorial steps and shop purchases. Each request follows one pattern: HttpClass.FilterPostString
 * builds the URL and body, WebAsync.CheckForMissingURL fills a local string through a callback,
 * and HttpClass.WebReturnDelegate turns it into JSON, returning null when the call should stop.
 * Results go into shared static state (PlayerConfig, UIClass, PvpConfig, LoadData). Several flows
 * rely on Invoke or InvokeRepeating timers started and cancelled by name, so the strings passed
 * there must match method names exactly. When Debua.show is on, it also captures Unity log output,
 * draws it on screen and appends it to a per-client file.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Boomlagoon.JSON;
using System.Security.Cryptography;
using Spine;
public class MusicController : MonoBehaviour
{
    /// <summary>
    /// Name of the track last started; Play returns early when asked for the same name, and Stop
    /// clears it so the same track can restart.
    /// </summary>
    string curMusicName = string.Empty;
    public AudioSource audioMgr;
    AudioClip ac;
    /// <summary>
    /// Error and exception text, newest first, drawn in red by OnGUI; it is never trimmed.
    /// </summary>
    string process_error_log = string.Empty;
    /// <summary>
    /// Flipped on every OnApplicationPause call, so it tracks pause and resume only while calls
    /// alternate.
    /// </summary>
    bool pauseStatus = false;
    /// <summary>
    /// System time recorded when pausing; on resume it is used to tell whether more than 60 seconds
    /// passed.
    /// </summary>
    int pauseEventTime = 0;
    /// <summary>
    /// Recent non-error log lines, newest at index 0, limited to 15 by HandleLog.
    /// </summary>
    System.Collections.ArrayList process_log_message;

    /// <summary>
    /// Set while the Android exit dialog is open so that repeated Escape presses open no second
    /// dialog; cleared by androidExitCancel and on resume.
    /// </summary>
    bool escapeConfirmState = false;
    GameObject AlertTips;
    /// <summary>
    /// Request flag read by Update: 1 shows the waiting alert, 2 cancels it, and Update resets it
    /// to 0 after acting.
    /// </summary>
    public int showWebAsyncLoadingAlertState;

    public List<SystemStruct.StageMapConfig> stageconfiglist = new List<SystemStruct.StageMapConfig>();
    public List<SystemStruct.StageMapConfig> yzconifglist = new List<SystemStruct.StageMapConfig>();
    /// <summary>
    /// Date string saved at pause; updateBasic compares it with today to decide whether daily local
    /// info must be reset.
    /// </summary>
    private string currentDay = string.Empty;

    //sdk Interface
    bool FirstShowBool = true;
    string login_info = string.Empty;
    #region StageConfig TextAsset

    //读取 stageConfig  xml
    public StageConfigXML stageconfig;

    #endregion
    /// <summary>
    /// True while the click animation is running; cleared by the Spine End handler attached in
    /// Update.
    /// </summary>
    public bool isPlay;
    public SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Ticks counted by AddPresstime; the debug toggle fires once it reaches 5.
    /// </summary>
    int PressTimes = 0;

    public Camera animationCamera;

    #region sigleton instance
    private static MusicController instance = null;

    public static MusicController Instance
    {
        get
        {
            return MusicController.instance;
        }
    }
    #endregion
    //程序第一个进入逻辑
    private void Awake()
    {
        FirstShowBool = true;
        process_log_message = new System.Collections.ArrayList();
        if (Debua.show == true)
        {
            FirstShowBool = false;
            Application.RegisterLogCallback(new Application.LogCallback(HandleLog));
        }
       

        if (MusicController.instance != null && MusicController.instance != this)
        {
            UnityEngine.Debug.Log("<><><><><><><><><><><><><><><><><><><>");
            UnityEngine.Object.Destroy(base.gameObject);
        }
        else
        {
            MusicController.instance = this;
        }
        UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
    }

    private void Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
    }
	// Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0) && !isPlay)
        {
            // The animation object is moved to the pointer converted through animationCamera, and
            // it plays track 0 once without looping; isPlay blocks new clicks until the End
            // callback clears it.
            NGUITools.SetActive(skeletonAnimation.gameObject, true);
            isPlay = true;
            skeletonAnimation.gameObject.transform.position = animationCamera.ScreenToWorldPoint(Input.mousePosition);
            skeletonAnimation.state.SetAnimation(0, "animation", false);

            skeletonAnimation.state.Event += Event;
            skeletonAnimation.state.End += delegate { isPlay = false; };
        }
        //刷新等待中提示
        if (showWebAsyncLoadingAlertState == 1)     //init
        {
            showWebAsyncLoadingAlertState = 0;
            AlertController.Waiting();
        }
        else if (showWebAsyncLoadingAlertState == 2)    //cancle
        {
            showWebAsyncLoadingAlertState = 0;
            AlertController.CancelWaiting();
        }

        if (Application.platform == RuntimePlatform.Android)
        {
			// The exit dialog is skipped when the platform is "test", and it is not opened again
			// while one is already showing.
			if ((Input.GetKeyDown(KeyCode.Escape)) && BasicConfig.Platform != "test" && !escapeConfirmState)
				{
	                    escapeConfirmState = true;
	                    AlertController.ErrorTwoBtn(ChineseConfig.AndroidTips[UIClass.LanguangType][0],
	                     	androidSdkExit, androidExitCancel, ChineseConfig.ErrorBtnName[UIClass.LanguangType][1],
	                     	ChineseConfig.ErrorBtnName[UIClass.LanguangType][0]);
				}
        }
    }
    //显示BUG
    private void ShowDebug()
    {
        //显示debug
        InvokeRepeating("AddPresstime", 0, 1f);
    }

    private void AddPresstime()
    {
        PressTimes++;
        if (PressTimes >= 5)
        {
            if (Debua.show)
            {
                Debua.show = false;
                UnityEngine.Debug.Log("Now CanNot Debug.Log");
            }
            else
            {
                Debua.show = true;
                if (FirstShowBool)
                {
                    FirstShowBool = false;
                    Application.RegisterLogCallback(new Application.LogCallback(HandleLog));
                }
                UnityEngine.Debug.Log("Now Can Debug.Log");
            }
            CancelInvoke("AddPresstime");
        }
    }
    void Start()
    {
        pauseStatus = false;
        showWebAsyncLoadingAlertState = 0;
		Play("main");
    }

    void HandleLog(string logString, string stackTrace, LogType logType)
    {
        if (process_log_message.Count >= 15)
        {
            process_log_message.RemoveAt(process_log_message.Count - 1);
        }

        if (logType == LogType.Error || logType == LogType.Exception)
        {
            process_error_log = logString + "\n" + stackTrace + "\n" + process_error_log + "\n";
            WriteDebugLog(logString + "\n" + stackTrace);
        }
        else
        {
            process_log_message.Insert(0, logString);
            WriteDebugLog(logString + "\n");
        }
    }

    public void Play(string fileName)
    {
        UnityEngine.Debug.Log("play music   " + fileName);
        if (fileName == null || fileName == string.Empty)
        {
            fileName = "main";
        }

        if (fileName.Equals(curMusicName))
        {
            return;
        }
		if(fileName == "main")
		{
			ac = Resources.Load("MainMusic/" + fileName) as AudioClip;
		}else{
	        ac = NetworkResources.GetInstance().MusicBundle.Load(fileName) as AudioClip;

		}
        audioMgr.clip = ac;
        audioMgr.loop = true;
        UnityEngine.Debug.Log("UIClass.MusicActive   " + UIClass.MusicActive + "  name :  " + fileName);
        if (UIClass.MusicActive == 1)
        {
            audioMgr.Play();
            curMusicName = fileName;
        }
    }

    public void Play(AudioClip clip)
    {
        audioMgr.clip = clip;
        audioMgr.loop = true;

        if (UIClass.MusicActive == 1)
        {
            audioMgr.Play();
            curMusicName = clip.ToString();
        }

    }

    public void Stop()
    {
        audioMgr.Stop();
        curMusicName = string.Empty;
    }

    /// <summary>
    /// The stage ID argument is not used; every fight plays the same "stage" track.
    /// </summary>
    public void PlayFight(string stageID = null)
    {
		Play("stage");
    }

    /// <summary>
    /// The stage ID argument is not used; every boss fight plays "boss".
    /// </summary>
    public void PlayBoss(string stageID = "1")
    {
        Play("boss");
    }

    public void PlayLogin()
    {
        Play("main");
    }



    public void PlayMain()
    {
        Play("main");
    }

    //游戏暂停
    public void OnApplicationPause()
    {
        pauseStatus = !pauseStatus;

        int NowTime = SystemTools.GetSystemTime();

        if (pauseStatus)
        {
            pauseEventTime = NowTime;
            currentDay = SystemTools.GetSystemYMD();
            if (!string.IsNullOrEmpty(PlayerConfig.UserBasic.Online) && int.Parse(PlayerConfig.UserBasic.Online) > 0)
            {
                PlayerPrefs.SetInt(PlayerConfig.UserID + System.DateTime.Now.ToString("yyyyMMdd") + "OTA",
                               SystemTools.GetSystemTimestamp() - UIClass.TimeCount);
                PlayerPrefs.Save();
            }
            if (!string.IsNullOrEmpty(PlayerConfig.UserID) && !string.IsNullOrEmpty(PlayerConfig.UserBasic.user_level))
            {
                // The delay is (max energy − current energy − UIClass.AddVal) ×
                // energy_auto_add_times. For example, max 100, energy 80, AddVal 0 and 300 per
                // point give 6000; no notification is scheduled when the result is 0 or less.
                SystemStruct.UserLevelProperty LevelInfo = (SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level];
                int AddVal = ((int.Parse(LevelInfo.MaxEnergy) - int.Parse(PlayerConfig.UserBasic.energy)) -
                            UIClass.AddVal) * SystemConfig.ConfigInfo.energy_auto_add_times;
                if (AddVal > 0)
                    UIClass.addTimeNotification("MaxTiLi", ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][10], ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][11], AddVal);
            }
        }
        else
        {
        	escapeConfirmState = false;
            if (!string.IsNullOrEmpty(PlayerConfig.UserID))
                UIClass.addTimeNotification("MaxTiLi", ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][10], ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][11], 86400);

            if ((GameController.instance != null) && (GameController.instance.pvpConnect != null) && (GameController.instance.GameState != EGameState.GameOver))
            {
                GameController.instance.pvpConnect.waitRoundData();
            }

            //超过60秒
            if ((NowTime - pauseEventTime) > 60 || NowTime < pauseEventTime)
            {
                if (Application.loadedLevelName == "Main")
                {
                    UnityEngine.Debug.Log("updateBasic");
                    StartCoroutine("updateBasic");
                }
            }
        }
    }
    public void OpenUmeng()
    {
        if (!string.IsNullOrEmpty(BasicConfig.UmengChannelId))
            Umeng.Analytics.StartWithAppKeyAndChannelId(BasicConfig.UmengChannelId, BasicConfig.Platform);
    }
    /// <summary>
    /// Closes the exit dialog by destroying the button's grandparent, which is the dialog root, and
    /// allows Escape to open a new one.
    /// </summary>
    public void androidExitCancel(GameObject go = null)
    {
    	escapeConfirmState = false;
        if (go != null)
        {
            NGUITools.Destroy(go.transform.parent.parent.gameObject);
        }
    }
    public void androidSdkExit(GameObject go = null)
    {
        Application.Quit();
    }

    public IEnumerator updateBasic()
    {
        string postString = "userid=" + PlayerConfig.UserID
            + "&back=1";
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/basic", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
        {
            requestString = value;
        },
       httpString[1], true));
        Debua.TORVEFEN(requestString, null);
        Boomlagoon.JSON.JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "updateBasic");
        if (json == null)
        {
            yield break;
        }

        LoadData.LoadBasic(json["basic"].Array);
        if (currentDay != SystemTools.GetSystemYMD())
        {
            UIClass.ResetLocalInfoWithNextDay();
        }
        json = null;
    }

    void OnGUI()
    {
        if (Debua.show)
        {
            if (Application.platform != RuntimePlatform.OSXEditor)
            {
                string LogStr = string.Empty;

                //绘制日志
                foreach (string s in process_log_message)
                {
                    LogStr = LogStr + s + '\n';
                }

                GUI.Label(new Rect(0, Screen.height - 250, 500, 1 * 250), LogStr);

                GUIStyle fontStyle = new GUIStyle();
                fontStyle.normal.textColor = new Color(1.0f, 0.0f, 0.0f);

                //绘制报错信息
                GUI.Label(new Rect(0, 0, 500, 1 * 500), process_error_log, fontStyle);
                //版本号
                GUIStyle fs = new GUIStyle();
                fs.alignment = TextAnchor.UpperLeft;
                fs.fontSize = 22;
                fs.normal.textColor = Color.white;
                GUI.Label(new Rect(Screen.width - 200, 0, 100, 1 * 50), "V: a0.3.0", fs);
            }
        }
    }
    private void WriteDebugLog(string txt)
    {
        if (string.IsNullOrEmpty(PlayerConfig.ClientKey))
        {
            return;
        }

        try
        {
            txt = System.DateTime.Now.ToString() + " " + txt;
            string path = Application.persistentDataPath + "/debuglog_" + PlayerConfig.ClientKey + ".dlv";
            if (!File.Exists(path))
            {
                FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write);
                fs.Close();
            }
            else
            {
                StreamWriter sw = new StreamWriter(path, true);
                sw.WriteLine(txt);
                sw.Close();
            }
        }
        catch (IOException e)
        {
            print(e.StackTrace);
        }
    }

    //等待超时后，可以点击开始战斗按钮
    public void PvpReadyOk()
    {
        // The stored ladder team index is used plus one, and it defaults to 0, which gives team 1.
        LoadData.InitFightTeamPropertyList(PlayerPrefs.GetInt(PlayerConfig.UserID + "LadderTeamID", 0) + 1);

        UIClass.GameMethod = SystemStruct.GameMethod.Pvp;
        UIClass.LoadingClose(2);
    }

    //开始匹配
    public void JoinPvpGame()
    {
        UIClass.LadderPPStationDone = false;
        StartCoroutine("JoinConnect");
    }

    //匹配活动
    public IEnumerator JoinConnect()
    {
        int team_select = PlayerPrefs.GetInt(PlayerConfig.UserID + "LadderTeamID") + 1;
        string postString = "userid=" + PlayerConfig.UserID + "&team=" + team_select;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.PvpApi + "/match", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
        {
            requestString = value;
        },
        httpString[1], true));
        Debua.TORVEFEN(requestString, null);
        Boomlagoon.JSON.JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "JoinConnect");
        if (json != null)
        {
            if (json["state"].Str == "join")
            {
                PvpConfig.actIndex = 0;
                PvpConfig.PvpId = int.Parse(json["pvpid"].Str);
                PvpConfig.Role = int.Parse(json["role"].Str);
                PvpConfig.Ahead = int.Parse(json["ahead"].Str);
                PvpConfig.LoadOpponentData(json["opponent"].Array);
                PvpConfig.WinRate = json["rate"].Str;
                PvpConfig.RandNumber = new List<int>();
                Boomlagoon.JSON.JSONArray jsarr = json["rand"].Array;
                foreach (JSONValue j in jsarr)
                {
                    PvpConfig.RandNumber.Add(int.Parse(j.Str));
                }
                UIClass.pvp_end = true;
                LoadData.LoadPlayer2Info(json["pet_team"].Array, json["refit_part"].Obj);
                UIClass.LadderPPCountValue = 5;
                UIClass.LadderPPStationDone = true;
                UIClass.LadderPPing = false;
            }
            else if (json["state"].Str == "wait")
            {
                if (json.ContainsKey("first_connect"))
                {
                    UIClass.GenerateCurrentObj("LadderFitPanel", MainSceneContoller.Instance.transform);
                }

                Invoke("JoinPvpGame", 5);
            }
        }
        else
        {
            UIClass.LadderPPing = false;
        }
    }

    public void cancelWaitPvp()
    {
        StartCoroutine("cancelWait");
    }

    public IEnumerator cancelWait()
    {
        string postString = "userid=" + PlayerConfig.UserID;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.PvpApi + "/out", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
        {
            requestString = value;
        },
        httpString[1], true));
        Debua.TORVEFEN(requestString, null);
        Boomlagoon.JSON.JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "cancelWait");
        if (json != null && json["error"].Str == "0")
        {

        }
    }

    //取消当前的匹配条件 并返回角色列表
    public void CancleCurrentConnectionAction()
    {
        CancelInvoke("JoinPvpGame");
        cancelWaitPvp();
    }

    public void ActiveCurrentPvpConnection()
    {
        Invoke("JoinPvpGame", 5);
    }

    public void sdkLoginCallback(string logininfo)
    {
        if (LoginController.instance.CheckForSdkRelogin == false)
        {
            LoginController.instance.CheckForSdkRelogin = true;
            login_info = logininfo;
            string[] logininfoList = login_info.Split('|');
            if (logininfoList[1] == "guest")
            {
                UIClass.EnableBindAccount = true;
            }
            StartCoroutine("sdkLogin");
        }
    }

    /// <summary>
    /// sdk显示充值后退回到游戏后
    /// </summary>
    public void sdkVerifyAccountCallback(string verify_info)
    {
        UIClass.EnableBindAccount = false;
    }

    public void sdkChargeCallback(string stream_id)
    {
        InvokeRepeating("getChargeCallback", 3f, 2f);
        Invoke("CancelChargeCallback", 15f);
    }

    private void getChargeCallback()
    {
        StartCoroutine("sdkCharge");
    }

    private void CancelChargeCallback()
    {
        if (IsInvoking("getChargeCallback"))
            CancelInvoke("getChargeCallback");
    }

    public void ShowHideChargeLoading(string rlt)
    {
        NGUITools.Destroy(GameObject.Find("IapWaittingPanel"));
    }

    public void sdkCancelLogin(string str)
    {
            AlertController.ErrorTwoBtn(ChineseConfig.SdkInterface[UIClass.LanguangType][1], cancelLoginAlertConfirm, cancelLoginAlertCancel, ChineseConfig.ErrorBtnName[UIClass.LanguangType][1], ChineseConfig.ErrorBtnName[UIClass.LanguangType][8]);
    }

    public void cancelLoginAlertConfirm(GameObject go)
    {
        Debug.Log(go.name);
        Debug.Log(go.transform.parent.parent.gameObject.name);
        NGUITools.Destroy(go.transform.parent.parent.gameObject);

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("sdkLogin");
    }

    public void cancelLoginAlertCancel(GameObject go)
    {
        Application.Quit();
    }

    public IEnumerator sdkLogin()
    {
        Debug.LogError(login_info);
        string[] info = login_info.Split('|');
		string postString = "uid=" + info[0] + "&uname=" + info[1] + "&pt=" + BasicConfig.Platform;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.LoginDomain + "/user/sdklogin", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
        {
            requestString = value;
        },
        httpString[1], true));
        Debug.LogError(requestString);
        Boomlagoon.JSON.JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "sdkLogin");
        if (json != null && json["error"].Str == "0")
        {
            PlayerPrefs.SetString("UserID", json["userid"].Str);
            PlayerConfig.UserID = json["userid"].Str;
            PlayerPrefs.SetString("UserName", info[0]);
            PlayerPrefs.SetString("UserPassWord", string.Empty);
            PlayerConfig.UserName = info[0];
            PlayerConfig.PassWord = string.Empty;
            PlayerConfig.ClientKey = json["key"].Str;
            LoadData.LoadServerList(json["server_list"].Array);
            LoginController.instance.ShowWelCome();
        }
    }

    public IEnumerator sdkCharge()
    {
        string postString = "userid=" + PlayerConfig.UserID
            + "&pt=" + BasicConfig.Platform;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientChargeApi + "/chargeback", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
        {
            requestString = value;
        },
        httpString[1], true));
        Debua.TORVEFEN(requestString, null);
        Boomlagoon.JSON.JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "sdkCharge");
        if (json != null && json["error"].Str == "0")
        {
            if (json.ContainsKey("basic"))
            {
                LoadData.LoadBasic(json["basic"].Array);
            }
            if (json.ContainsKey("total_charge") && float.Parse(PlayerConfig.UserBasic.TotleRMB, System.Globalization.CultureInfo.InvariantCulture) != float.Parse(json["total_charge"].Str, System.Globalization.CultureInfo.InvariantCulture))
            {
                CancelInvoke("getChargeCallback");
                PlayerConfig.UserBasic.TotleRMB = json["total_charge"].Str;
                GameObject.Find("Shop(Clone)").GetComponent<Shop>().InitVip();
            }
        }
    }

    //显示报错信息
    public void ServerError(GameObject o)
    {
        if (o != null)
        {
            UnityEngine.Object.Destroy(o.transform.parent.gameObject);
        }
        if (Application.loadedLevelName != "Login")
        {
			Application.LoadLevel("Login");
		}
		else
		{
			LoginController.instance.ReLoginByServerError();
		}
    }

    #region 新手引导

    public void CallNewbieStepBack(string step)
    {
        StartCoroutine(callNewbieToServer(step));
    }

    private IEnumerator callNewbieToServer(string step)
    {
        if (step != null && step != "0")
        {
            NewbieController.Instance.FightStep = int.Parse(step);
        }
        string postString = "userid=" + PlayerConfig.UserID
            + "&step=" + NewbieController.Instance.FightStep.ToString();
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/newbie", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
        {
            requestString = value;
        },
        httpString[1], false));
        Debua.TORVEFEN(requestString, null);
    }

    #endregion

    public void BuyCoin(GameObject go)
    {
        StartCoroutine("BuyBuyCoinServer");
    }
    private IEnumerator BuyBuyCoinServer()
    {
        string postString = "userid=" + PlayerConfig.UserID;
        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientShopApi + "/coin", postString, false);
        string requsetText = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], delegate(string value)
        {
            requsetText = value;
        }, HttpParame[1], true));
        Boomlagoon.JSON.JSONObject getBackJson = HttpClass.WebReturnDelegate(
                    requsetText, this, "BuyBuyCoinServer");
        UnityEngine.Debug.Log("BuyBuyCoinServer >>>>>> " + requsetText);
        if (getBackJson == null)
        {
            yield break;
        }
        LoadData.LoadBasic(getBackJson["basic"].Array);
        PlayerConfig.UserBasic.buy_coin_times = int.Parse(getBackJson["buy_coin_times"].Str);

        UnityEngine.Object.Destroy(UIClass.AlertObj);
        AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][8], null);
    }

    public void BuyEnergy(GameObject go)
    {
        Destroy(UIClass.AlertObj);
        StartCoroutine("buyEnergy");
    }

    private IEnumerator buyEnergy()
    {
        string postString = "userid=" + PlayerConfig.UserID;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientShopApi + "/energy", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], delegate(string value)
        {
            requestString = value;
        },
        httpString[1], true));
        Debua.TORVEFEN(requestString, null);
        Boomlagoon.JSON.JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "buyEnergy");
        if (json == null)
        {
            yield break;
        }
        LoadData.LoadBasic(json["basic"].Array);
        PlayerConfig.UserBasic.buy_energy_times = int.Parse(json["buy_energy_times"].Str);

    }

    public string DaoJiTime(System.DateTime NeedTime)
    {
        if (NeedTime <= System.DateTime.Now)
        {
            return "0";
        }
        else
        {
            TimeSpan ts = NeedTime - System.DateTime.Now;
            string hour = ts.Hours.ToString();
            string minute = ts.Minutes.ToString();
            string second = ts.Seconds.ToString();
            if (int.Parse(minute) < 10)
                minute = "0" + minute;
            if (int.Parse(second) < 10)
                second = "0" + second;
            if (int.Parse(hour) < 10)
            {
                hour = "0" + hour;
            }
            string time = hour + ":" + minute + ":" + second;
            return time;

        }
    }

    #region StageConfig TextAsset

    public void GetStageConfig()
    {
        stageconfig = new StageConfigXML();
        stageconfiglist.Clear();
        yzconifglist.Clear();
        stageconfiglist = stageconfig.list;
        yzconifglist = stageconfig.yzlist;
    }
    #endregion
}
