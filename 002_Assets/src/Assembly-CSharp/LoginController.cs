/*
 * Runs the login scene: account login, registration, one-tap registration, the password screens,
 * and the welcome and server pick screens, then a chain of coroutines that downloads the player's
 * data and loads the Main scene. Button handlers swap NGUI panels by destroying one and instancing
 * or activating another. Server calls are coroutines started by name. Each posts a form string,
 * waits on WebAsync.CheckForMissingURL and ends quietly when HttpClass.WebReturnDelegate returns
 * null. Results land in static stores (PlayerConfig, UIClass, SystemConfig, PlayerPrefs) that
 * later steps read. NewbieController drives newbie steps through PlayController, and each step
 * reports back through its Callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using static SystemStruct;
using System;



/// <summary>
/// Start publishes this component through the static instance field. Every coroutine below is
/// started on it by its method name as a string, so StartCoroutine strings must match the method
/// names exactly. Each coroutine also passes its own name to HttpClass.WebReturnDelegate.
/// </summary>
public class LoginController : MonoBehaviour
{
	/// <summary>
	///   当前选择的服务器数据结构
	/// </summary>
	public SystemStruct.ServerList currentsl = new SystemStruct.ServerList();
	/// <summary>
	///   登录控制器
	/// </summary>
	public static LoginController instance;
	/// <summary>
	/// 登录界面
	/// </summary>
	/// 
	public GameObject UILogin;
	/// <summary>
	/// 提示文本
	/// </summary>
	/// 
	public UILabel TipsLabel;
	/// <summary>
	/// 注册界面
	/// </summary>
	private GameObject UIRegister;
	/// <summary>
	/// 注册界面预制
	/// </summary>
	private GameObject UIRegisterPrefab;
	/// <summary>
	/// 欢迎界面
	/// </summary>
	private GameObject UIWelcome;
	/// <summary>
	/// 欢迎界面预制
	/// </summary>
	private GameObject UIWelcomePrefab;
	/// <summary>
	/// 选择服务器列表(渲染)
	/// </summary>
	private GameObject UISelectServerList;
	/// <summary>
	/// 选择服务器列表预制
	/// </summary>
	private GameObject UISelectServerListPrefab;
	/// <summary>
	/// 设置昵称界面
	/// </summary>
	private GameObject UISetNickName;
	/// <summary>
	/// 设置登录角色昵称界面预制(登录时第一次)
	/// </summary>
	private GameObject UISetNickNamePrefab;
	/// <summary>
	/// 选择角色界面
	/// </summary>
	private GameObject UISelectGirl;
	/// <summary>
	/// 选择角色界面预制
	/// </summary>
	private GameObject UISelectGirlPrefab;

	/// <summary>
	/// 忘记密码界面
	/// 预制
	/// </summary>
	private GameObject UIForgotPassword;
	/// <summary>
	/// 修改密码界面预制
	/// </summary>
	private GameObject UIResetPassword;



	/// <summary>
	/// 登录界面脚本
	/// </summary>
	private UILoginScript uiloginScript;
	/// <summary>
	/// 注册界面脚本
	/// </summary>
	private UIRegisterScript uiregisterScript;
	/// <summary>
	/// 欢迎界面脚本
	/// </summary>
	private UIWelcomeScript uiwelcomeScript;
	/// <summary>
	/// 设置昵称界面脚本
	/// </summary>
	private UISetNickNameScript uisetnicknameScript;
	/// <summary>
	/// 选择角色界面脚本
	/// </summary>
	private UISelectGirlScript uiselectgirlScript;
	/// <summary>
	/// 更改服务器界面脚本
	/// </summary>
	private UIChangeSelectServerScript uichangeselectserverScript;
	/// <summary>
	/// 角色信息界面脚本
	/// </summary>
	private UISelectGirlnfoScript uiselectgirlnfoScript;

	/// <summary>
	/// 忘记密码界面
	/// 脚本
	/// </summary>
	private UIForgotPassword uiforgotpassword;
	/// <summary>
	/// 修改密码界面脚本
	/// </summary>
	private UIResetPanelScript uiresetPanelscript;


	/// <summary>
	///   一开始选的Pet下标值
	/// </summary>
	public int selectGirlNo;

	/// <summary>
	///   资源下载结束标签
	/// </summary>
	public bool downOver = false;
	
	/// <summary>
	///   SDK账户登录或游客登录成功标签
	/// </summary>
	public bool CheckForSdkRelogin = false;
	
	/// <summary>
	/// 整个登录用的窗体消息
	/// </summary>
	private GameObject allAlert;
	/// <summary>
	/// 性别选择值(用于存储用户选择男或女选择状态中转值)
	/// </summary>
	private int sex;
	//登陆时运行的完成标记
	//0.表示开始登陆了
	//1.表示登陆账户成功
	private int LoginSetp = -1;
	
	/// <summary>
	/// Filled progress bar whose fillAmount, from 0 to 1, is set from download progress every
	/// frame. That value also positions loadingEffect.
	/// </summary>
	public UISprite startLoading;
	
	/// <summary>
	/// Marker moved along the bar at x = fillAmount * 610 - 305, so a fill of 0 puts it at -305,
	/// 0.5 at 0 and 1 at 305.
	/// </summary>
	public GameObject loadingEffect;
	/// <summary>
	/// Day counter for AddHastble, starting at 0. Each recursion raises it by one and groups the
	/// reward entries whose first element equals it.
	/// </summary>
	private int XiaoBiao = 0;
	private bool LogindownOver;
	/// <summary>
	///   唤醒首帧调用的方法
	/// </summary>
	void Awake ()
	{
		// Requests up to 300 frames a second; the rate actually reached still depends on the
		// platform and vSync settings.
		Application.targetFrameRate = 300;
	}
	
	/// <summary>
	///   在第一帧之前调用的方法
	/// </summary>
	void Start ()
	{
		// Set before anything else, so handlers and other scripts that read
		// LoginController.instance see this scene's controller.
		instance = this;
		CheckForSdkRelogin = false;
		// The Music prefab is created only when no MusicController.Instance exists, so a second
		// copy is not added while one is alive. PlayLogin at the end of Start uses that instance.
		if(MusicController.Instance == null)
		{
			GameObject music = NGUITools.AddChild(null,Resources.Load("Prefabs/Music") as GameObject);
			music.name = "Music";
		}
		//登录界面脚本组件获取并添加事件
		uiloginScript = UILogin.GetComponent<UILoginScript>();
		// The login and register buttons are wired through UIEventListener components on the
		// buttons. Forgot password and one-tap login are assigned directly on fields the login
		// script exposes.
		uiloginScript.btnLogin.GetComponent<UIEventListener>().onClick = UserLogin;
		uiloginScript.btnRegister.GetComponent<UIEventListener>().onClick = ShowUIRegister;
		
		
		uiloginScript.forgotPassword.onClick = ForgotPassWord;
		uiloginScript.btnRushLogin.onClick = RushLogin;
		
		
		
		// Chooses between SDK login, automatic login with stored credentials, or showing the form.
		// It needs uiloginScript, which is assigned above.
		chooseLoginType();
		MusicController.Instance.PlayLogin();
	}
	
	
	
	/// <summary>
	/// 于安卓版判断登陆类型
	/// </summary>
	public void chooseLoginType()
	{
		//是更换账户就不自动登陆了
		bool isEnd = false;
		Debug.Log(UIClass.ErrorCode);
		Debug.Log(InitSystemData.startStep);
		// SDK login runs on a fresh start (startStep 0), or when startStep is -1 and
		// UIClass.ErrorCode is above 1. With the "test" platform setting or in the macOS editor,
		// this branch is skipped and the form path below runs instead.
		if(InitSystemData.startStep == 0 || (UIClass.ErrorCode > 1 && InitSystemData.startStep == -1))
		{
			if (BasicConfig.Platform != "test" && Application.platform != RuntimePlatform.OSXEditor)
			{
				isEnd = true;
				// Calls the Java method sdkLogin on the current Unity Android activity; its result
				// is not awaited here.
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("sdkLogin");
				 
				// Lays a clickable mask over the UI; clicking it calls ReOpenSdkLogin. Its name
				// must stay "MaskForOpenSdkLogin" because ShowWelCome finds and removes it by that
				// name.
				GameObject mask = NGUITools.AddChild(this.gameObject.transform.parent.gameObject,Resources.Load("Prefabs/MaskForOpenSdkLogin",typeof(GameObject)) as GameObject);
				mask.name = "MaskForOpenSdkLogin";
				UIEventListener.Get(mask).onClick = ReOpenSdkLogin;
			}
		}
		// Without SDK login, a running newbie flow takes over through its Callback. Otherwise the
		// stored name and password are prefilled.
		if(!isEnd)
		{
			if(NewbieController.Instance == null)
			{
				// A RememberLoginState of 1 logs in straight away with the stored values. OnLogin
				// writes 1 when the save box is ticked, and a successful RushRegister always
				// writes 1.
				if(PlayerPrefs.GetInt("RememberLoginState",0) == 1)
				{
					uiloginScript.txtUserName.value = PlayerPrefs.GetString("UserName");
					uiloginScript.txtPassword.value = PlayerPrefs.GetString("UserPassWord");
					uiloginScript.isSaveLoginInfo.value = true;
					StartCoroutine("OnLogin");
				}
				else
				{
					uiloginScript.txtUserName.value = PlayerPrefs.GetString("UserName");
					uiloginScript.txtPassword.value = PlayerPrefs.GetString("UserPassWord");
					// The form is activated only in this manual branch. In the auto branch,
					// OnLogin shows it again if the reply is null.
					if(UILogin.activeSelf == false)
						NGUITools.SetActive(UILogin,true);
				}
			}
			else
			{
				NewbieController.Instance.Callback();
			}
		}
	}
	
	/// <summary>
	/// Click handler for the mask. It repeats the same Android sdkLogin call as chooseLoginType and
	/// changes no other state.
	/// </summary>
	void ReOpenSdkLogin(GameObject go)
	{
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("sdkLogin");
	}
	
	/// <summary>
	/// Performs the same update as the startStep &gt; 0 branch of Update, but can be called from
	/// outside. For example, a fill of 0.25 places the marker at 0.25 * 610 - 305 = -152.5.
	/// </summary>
	public void SetLoadingAnimation()
	{
		startLoading.fillAmount = InitSystemData.CurrentLineCount/InitSystemData.TotalLineCount;
		// The label is set only when both counts are above zero. It uses format string 1 from
		// LoadingStr for the current language, with the ratio times 100 printed to two decimals
		// plus a percent sign.
		if(InitSystemData.CurrentLineCount> 0 && InitSystemData.TotalLineCount > 0)
		
			TipsLabel.text = string.Format(ChineseConfig.LoadingStr[UIClass.LanguangType][1],((InitSystemData.CurrentLineCount/InitSystemData.TotalLineCount * 100).ToString("F2") + "%"));
		
		
		loadingEffect.transform.localPosition = new Vector3(startLoading.fillAmount*610-305,0,0);
	}
	/// <summary>
	///   执行逻辑更新调用的方法
	/// </summary>
	void Update ()
	{		
		// All progress display happens only while an InitSystemData component is attached;
		// GameStrart adds that component on a first start.
		if(gameObject.GetComponent<InitSystemData>())
		{
			// A startStep above 0 shows line-count progress. Otherwise startDownStep 1 to 4 picks
			// which NetworkResources bundle progress to show (music, model, UI, scene), and any
			// other value leaves the bar untouched.
			if(InitSystemData.startStep > 0)
			{	
				startLoading.fillAmount = InitSystemData.CurrentLineCount/InitSystemData.TotalLineCount;
				if(InitSystemData.CurrentLineCount> 0 && InitSystemData.TotalLineCount > 0)
				
					TipsLabel.text = string.Format(ChineseConfig.LoadingStr[UIClass.LanguangType][1],((InitSystemData.CurrentLineCount/InitSystemData.TotalLineCount * 100).ToString("F2") + "%"));
				
				
				loadingEffect.transform.localPosition = new Vector3(startLoading.fillAmount*610-305,0,0);
			}
			else
			{
				if(loadingEffect != null)
				{
					if(InitSystemData.startDownStep == 1)
					{
						startLoading.fillAmount = NetworkResources.GetInstance().musicBundProgress;
						loadingEffect.transform.localPosition = new Vector3(startLoading.fillAmount*610-305,0,0);
						// Format string 0 takes the step number and the percent. For example, a
						// fill of 0.4 in step 1 shows "1" with "40.00%".
						TipsLabel.text = string.Format(ChineseConfig.LoadingStr[UIClass.LanguangType][0],"1",(startLoading.fillAmount*100).ToString("F2")+"%");
					}
					else if(InitSystemData.startDownStep == 2)
					{
						startLoading.fillAmount = NetworkResources.GetInstance().modelBundProgress;
						loadingEffect.transform.localPosition = new Vector3(startLoading.fillAmount*610-305,0,0);
						TipsLabel.text = string.Format(ChineseConfig.LoadingStr[UIClass.LanguangType][0],"2",(startLoading.fillAmount*100).ToString("F2")+"%");
					}
					else if(InitSystemData.startDownStep == 3)
					{
						startLoading.fillAmount = NetworkResources.GetInstance().uiBundProgress;
						loadingEffect.transform.localPosition = new Vector3(startLoading.fillAmount*610-305,0,0);
						TipsLabel.text = string.Format(ChineseConfig.LoadingStr[UIClass.LanguangType][0],"3",(startLoading.fillAmount*100).ToString("F2")+"%");
					}
					else if(InitSystemData.startDownStep == 4)
					{
						startLoading.fillAmount = NetworkResources.GetInstance().sceneBundProgress;
						loadingEffect.transform.localPosition = new Vector3(startLoading.fillAmount*610-305,0,0);
						TipsLabel.text = string.Format(ChineseConfig.LoadingStr[UIClass.LanguangType][0],"4",(startLoading.fillAmount*100).ToString("F2")+"%");
					}
				}
			}			
		}
		
		// SelectServer starts once startStep drops below 0 while the component is attached.
		// downOver is set before the start, so later frames do not start it again.
		if(gameObject.GetComponent<InitSystemData>() && !downOver && InitSystemData.startStep < 0)
		{
			downOver = true;
			
			StartCoroutine("SelectServer");
		}
	}
	/// <summary>
	///   登陆认证
	/// </summary>
	private void UserLogin(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		Debug.Log("UserLogin ");
		
		// An empty name or password shows text 1 or 2 from ChineseConfig.Login and sends nothing.
		if(string.IsNullOrEmpty(uiloginScript.txtUserName.value))
		{
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][1],null);
		}
		else if(string.IsNullOrEmpty(uiloginScript.txtPassword.value))
		{
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][2],null);
		}
		else
		{
			//去登录认证
			go.collider.enabled = false;
			// The clicked button's collider is turned off before the request, so repeated clicks
			// cannot start another OnLogin during the wait.
			StartCoroutine("OnLogin");
		}
		// Runs on every click, valid or not. After 1.5 seconds OpenLoginCollider turns btnLogin's
		// collider back on, even if OnLogin is still waiting.
		Invoke("OpenLoginCollider",1.5f);
		

	}
	/// <summary>
	///   几秒后复归登陆按钮vision状态
	/// </summary>
	private void OpenLoginCollider()
	{
		// Uses btnLogin directly instead of the clicked object; Start wires UserLogin to that
		// button.
		uiloginScript.btnLogin.collider.enabled = true;
	}

	/// <summary>
	///   调用登录网络信息的请求
	/// </summary>
	public IEnumerator OnLogin()
	{
		/**
		 * 发送请求过去并等待返回数据 OnLogin
		 */
		string postString 	= "uname="+System.Uri.EscapeDataString(uiloginScript.txtUserName.value)+"&pwd="+System.Uri.EscapeDataString(uiloginScript.txtPassword.value)+"&pt="+BasicConfig.Platform;
		// Name and password are percent-escaped with Uri.EscapeDataString, so characters such as &
		// or = stay inside their field; for example "a&b" becomes "a%26b". The two strings
		// FilterPostString returns go to CheckForMissingURL as its first and third arguments.
		string[] httpString = HttpClass.FilterPostString(BasicConfig.LoginDomain+"/user/login",postString,false);
		
		string requestString = string.Empty;
		// Waits for the request to finish. The lambda copies the reply into requestString, which
		// stays empty if the callback never runs.
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value)=>{
				requestString = value;
			},httpString[1],true));

		Debua.TORVEFEN(requestString);
		
		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"OnLogin");
		
		// A null result ends the attempt, and the login form is shown again so the user can retry.
		if(json == null)
		{
			NGUITools.SetActive(UILogin,true);
			yield break;
		} 
		/*如果返回的的数据不为空就进行处理获取到的数据*/
		if(int.Parse(json["error"].Str) == 0)
		{
			Debua.TORVEFEN("---------------------");
			// This branch runs when the error field parses to 0; int.Parse throws if that field is
			// not numeric.
			PlayerPrefs.SetString("UserID",json["userid"].Str);
			// A last_sid of "0" keeps whatever PlayerConfig.ServerID already holds.
			if(json["last_sid"].Str != "0")
			{
				PlayerConfig.ServerID = json["last_sid"].Str;
			}
			
			PlayerConfig.UserID 	= json["userid"].Str;
			// Name and password go to PlayerPrefs so chooseLoginType can prefill or auto-submit
			// them on the next start.
			PlayerPrefs.SetString("UserName",uiloginScript.txtUserName.value);
			PlayerPrefs.SetString("UserPassWord",uiloginScript.txtPassword.value);
			
			
			PlayerConfig.UserName 	= uiloginScript.txtUserName.value;
			PlayerConfig.PassWord 	= uiloginScript.txtPassword.value;
			
			// The checkbox decides whether the next start logs in automatically.
			if(uiloginScript.isSaveLoginInfo.value)
			{
				PlayerPrefs.SetInt("RememberLoginState",1);
			}
			else
			{
				PlayerPrefs.SetInt("RememberLoginState",0);	
			}
			
			//下载客户端SecretKey
			PlayerConfig.ClientKey 	= json["key"].Str;
			// LoadServerList must fill SystemConfig.ServerList before ShowWelCome, which searches
			// and indexes that list.
			LoadData.LoadServerList(json["server_list"].Array);
			ShowWelCome();
		}
	}

	/// <summary>
	///   显示注册界面
	/// </summary>
	public void ShowUIRegister(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// Hides the login form and builds a new register panel from Resources on every call.
		// HideUIRegister or a successful OnRegister destroys it.
		NGUITools.SetActive(UILogin,false);
		UIRegisterPrefab= Resources.Load("Prefabs/UIPrefab/Login/UIRegister") as GameObject;
		
		UIRegister = NGUITools.AddChild(gameObject, UIRegisterPrefab);
		
		uiregisterScript = UIRegister.GetComponent<UIRegisterScript>();
		
		uiregisterScript.btnCancel.GetComponent<UIEventListener>().onClick   = HideUIRegister;
		uiregisterScript.btnRegister.GetComponent<UIEventListener>().onClick = Register;
	}
	
	/// <summary>
	///   忘记密码界面显示
	/// </summary>
	private void ForgotPassWord(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		Debug.Log("ForgotPassWord ");
		NGUITools.SetActive(UILogin,false);
		// GenerateCurrentObj builds the panel under this object. The handle is kept in the field
		// so cancel and reset can destroy it later.
		this.UIForgotPassword =  UIClass.GenerateCurrentObj("UIForgotPassword",gameObject.transform);
		uiforgotpassword = this.UIForgotPassword.GetComponent<UIForgotPassword>();
		uiforgotpassword.btnCancel.onClick = CancelUIForgotPassword;
		uiforgotpassword.btnOK.onClick = ShowResetPWDPanel;
	}
	/// <summary>
	///   忘记密码界面隐藏
	/// </summary>
	private void CancelUIForgotPassword(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// Destroys the forgot-password panel and brings back the login form.
		NGUITools.Destroy(this.UIForgotPassword);
		NGUITools.SetActive(UILogin,true);
	}
	
	
	/// <summary>
	/// 打开密码修改界面
	/// </summary>
	/// <param name="go">Go.</param>
	private void ShowResetPWDPanel(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// The forgot-password panel is only hidden, not destroyed, so CancelResetPWD can show it
		// again.
		NGUITools.SetActive(this.UIForgotPassword,false);
		UIResetPassword = UIClass.GenerateCurrentObj("UIResetPassWord",this.gameObject.transform);
		uiresetPanelscript = UIResetPassword.GetComponent<UIResetPanelScript>();
		uiresetPanelscript.btnCancel.onClick =CancelResetPWD;
		uiresetPanelscript.btnResetPWD.onClick = ResetPasswordReLogin;
	}
	/// <summary>
	/// 密码修改
	/// </summary>
	/// <param name="go">Go.</param>
	private void ResetPasswordReLogin(GameObject go)
	{
		// Closes both password panels and returns to the login form; no request is sent from here.
		MusicCtrl.PlayEffect("button");
		NGUITools.Destroy(UIResetPassword);
		NGUITools.Destroy(this.UIForgotPassword);
		NGUITools.SetActive(UILogin,true);
	}
	/// <summary>
	/// 取消密码修改
	/// </summary>
	/// <param name="go">Go.</param>
	private void CancelResetPWD(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// Removes the reset panel and shows the hidden forgot-password panel again.
		NGUITools.Destroy(UIResetPassword);
		NGUITools.SetActive(this.UIForgotPassword,true);
	}

	/// <summary>
	///   注册方法回调隐藏
	/// </summary>
	private void HideUIRegister(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// Destroys the register panel and shows the login form again.
		NGUITools.Destroy(UIRegister);
		NGUITools.SetActive(UILogin,true);
	}
	/// <summary>
	///   注册响应方法
	/// </summary>
	private void Register(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// Checks run in order and stop at the first failure: empty name (text 1), empty password
		// (text 2), name shorter than 4 (text 5), password shorter than 6 (text 6). For example,
		// "abc" with "123456" fails on text 5.
		if(string.IsNullOrEmpty(uiregisterScript.txtUserName.value))
		{
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][1],null);
			return;
		}
		if(string.IsNullOrEmpty(uiregisterScript.txtUserPassWord.value))
		{
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][2],null);
			return;
		}
		if(uiregisterScript.txtUserName.value.Length<4)
		{
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][5],null);
			return;
		}
		if(uiregisterScript.txtUserPassWord.value.Length<6)
		{
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][6],null);
			return;
		}
		

		// Only a form that passes every check reaches OnRegister; the mobile field is sent but not
		// checked.
		StartCoroutine("OnRegister");
	}
	/// <summary>
	///   注册调用方法
	/// </summary>
	public IEnumerator OnRegister()
	{
		/**
		 * 发送请求过去并等待返回数据 OnRegister
		 */
		string postString 	= "uname="+System.Uri.EscapeDataString(uiregisterScript.txtUserName.value)+"&pwd="+System.Uri.EscapeDataString(uiregisterScript.txtUserPassWord.value)+"&mobile="+System.Uri.EscapeDataString(uiregisterScript.txtUserMobile.value)+"&pt="+BasicConfig.Platform;
		// Same request pattern as OnLogin, posting the escaped name, password and mobile to the
		// register endpoint.
		string[] httpString = HttpClass.FilterPostString(BasicConfig.LoginDomain+"/user/register",postString,false);
		
		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value)=>{
				requestString = value;
			},httpString[1],true));

		Debua.TORVEFEN(requestString);

		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"OnRegister");
		
		if(json == null)
			yield break;
		
		/*如果返回的的数据不为空就进行处理获取到的数据*/
		if(int.Parse(json["error"].Str) == 0)
		{
			// A new account starts at newbie state 0; SelectServer later replaces it with the
			// server's value.
			PlayerConfig.UserBasic.newbie_state = 0;
			
			// Stores the same keys as OnLogin but leaves RememberLoginState unchanged.
			PlayerPrefs.SetString("UserID",json["userid"].Str);
			PlayerConfig.UserID 	= json["userid"].Str;
			PlayerPrefs.SetString("UserName",uiregisterScript.txtUserName.value);
			PlayerPrefs.SetString("UserPassWord",uiregisterScript.txtUserPassWord.value);
			
			
			PlayerConfig.UserName 	= uiregisterScript.txtUserName.value;
			PlayerConfig.PassWord 	= uiregisterScript.txtUserPassWord.value;
			
			//下载客户端SecretKey
			PlayerConfig.ClientKey 	= json["key"].Str;
			
			// The register panel is destroyed only on success, so a failed attempt leaves it open
			// for another try.
			NGUITools.Destroy(UIRegister);
			
			LoadData.LoadServerList(json["server_list"].Array);
			
			ShowWelCome();
		}
	}
	
	//显示欢迎界面
	public void ShowWelCome()
	{
		// On the tw platform outside the macOS editor, makes the Android sdkInfoPopUp call and
		// removes the mask that chooseLoginType added.
		if(BasicConfig.Platform == "tw" && Application.platform != RuntimePlatform.OSXEditor)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("sdkInfoPopUp");
			
			NGUITools.Destroy(GameObject.Find("MaskForOpenSdkLogin"));
		}
		NGUITools.SetActive(UILogin,false);
		
		UIWelcomePrefab= Resources.Load("Prefabs/UIPrefab/Login/UIWelcome") as GameObject;
		
		// A new welcome panel is instanced on every call. The handlers that leave it either
		// destroy it or, in ShowServerList, hide it.
		UIWelcome = NGUITools.AddChild(gameObject, UIWelcomePrefab);

		uiwelcomeScript = UIWelcome.GetComponent<UIWelcomeScript>();
		
		uiwelcomeScript.lblusername.text = PlayerConfig.UserName;
		
		uiwelcomeScript.btnGameStart.GetComponent<UIEventListener>().onClick 	= GameStrart;
		uiwelcomeScript.btnChangeUser.GetComponent<UIEventListener>().onClick 	= ChangeUserLogin;
		uiwelcomeScript.btnChangeServer.GetComponent<UIEventListener>().onClick = ShowServerList;
				

		//如果存在最后登录的区
		if(!string.IsNullOrEmpty(PlayerConfig.ServerID))
		{
			// Picks the list entry whose Sid matches the stored server id and shows its index and
			// name. When nothing matches, currentsl keeps its earlier value.
			foreach(SystemStruct.ServerList sel in SystemConfig.ServerList)
			{
				if(PlayerConfig.ServerID == sel.Sid)
				{
					uiwelcomeScript.serverNo.text =sel.Index;
	
					uiwelcomeScript.serverName.text = sel.Name;
					currentsl = sel;				
					break;
				}
			}
		}
		//最后的登录服务器ID不存在时选最后一个服务器
		if(string.IsNullOrEmpty(currentsl.Sid))
		{
			// Falls back to the last entry when currentsl has no Sid; for example, with 5 servers
			// it takes index 4. This assumes the list holds at least one entry.
			int count = SystemConfig.ServerList.Count;
			SystemStruct.ServerList sl = SystemConfig.ServerList[count - 1];
			uiwelcomeScript.serverNo.text =sl.Index;
			uiwelcomeScript.serverName.text = sl.Name;
			currentsl = sl;
		}
		
		// InitAPIServer is called with the chosen server here and in UserSelectServer, before
		// SelectServer posts to BasicConfig.ClientUserApi.
		BasicConfig.InitAPIServer(currentsl);
	}
	/// <summary>
	///   游戏开始按钮响应方法
	/// </summary>
	private void GameStrart(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// Server states "1", "4" and "5" each block the start with their own message (ServerState
		// texts 6, 7 and 8); any other state continues.
		if(currentsl.State =="1")
		{
			AlertController.ErrorBtn(ChineseConfig.ServerState[UIClass.LanguangType][6],null);
			return;
		}
		if(currentsl.State =="4")
		{
			AlertController.ErrorBtn(ChineseConfig.ServerState[UIClass.LanguangType][7],null);
			return;
		}
		if(currentsl.State =="5")
		{
			AlertController.ErrorBtn(ChineseConfig.ServerState[UIClass.LanguangType][8],null);
			return;
		}
		
		NGUITools.Destroy(UIWelcome);
			
		// On a first start (startStep 0), InitSystemData is added and the bar is shown; Update
		// then starts SelectServer once startStep goes below 0. Otherwise SelectServer starts
		// right away.
		if(InitSystemData.startStep == 0)
		{
		    Debua.TORVEFEN("first blod");
			gameObject.AddComponent<InitSystemData>();
			NGUITools.SetActive(startLoading.gameObject,true);
		}
		else
		{
			Debug.Log("OKOKOKO");
			StartCoroutine("SelectServer");
		}
	}
	
	 /// <summary>
	 /// Loads sign-in state and rewards into PlayerConfig, then continues the chain. It goes to
	 /// EntryStage when the current stage is NewbieStageList[2], as ChooseCaptain sets it, and to
	 /// DownPlayerMailList otherwise.
	 /// </summary>
	 IEnumerator GetSignedInfo()
	 {
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
		string postString = "userid="+PlayerConfig.UserID;
        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientActivityApi + "/signinfo", postString,false);
        
        string requsetText = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], (value) =>
        {
            requsetText = value;
        }, HttpParame[1], true));

        JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "GetSignedInfo");
        Debug.Log("requsetText >>>>>>>>> " + requsetText);
        if (getBackJson == null)
			yield break;
		
			
					//获得7天签到信息
					if (getBackJson["signed"].Str == "0")
						PlayerConfig.SevenMonthQiandao = true;	//7天签到是否可领

					else
						PlayerConfig.SevenMonthQiandao = false;

					//获得月签到信息
					if (getBackJson["count_signed"].Str == "0")
						PlayerConfig.EvertMonthqiandao = true;	//月签到是否已领取

					else
						PlayerConfig.EvertMonthqiandao = false;
			
					// The flags above are true only when signed or count_signed is exactly "0".
					// The raw day strings are stored as they are, while both condition counts go
					// through int.Parse.
					PlayerConfig.MonthToday = getBackJson["count_signed"].Str;//月签到今天是第几天签到
					PlayerConfig.MonthDays = int.Parse(getBackJson["count_condition"].Str);	//月签到最大签到天数
			
					PlayerConfig.SevenToday = getBackJson["signed"].Str;	//7天签到今天是第几天签到
					PlayerConfig.SevenDays = int.Parse(getBackJson["condition"].Str);//7天签到最大签到天数
	
					//获取月签奖励信息
			if (getBackJson.ContainsKey("count_bonus") && getBackJson.GetArray("count_bonus") != null)
			{
                // Clears the month rewards first, then AddHastble groups the count_bonus entries
                // by day key.
                PlayerConfig.EveryMongthQiandaoAward.Clear();
				AddHastble(getBackJson["count_bonus"].Array);
			}	
					//获取7签奖励信息
			if (getBackJson.ContainsKey("sign_bonus") && getBackJson.GetArray("sign_bonus") != null)
			{
                int Index = 0;
				// Each sign_bonus entry is re-parsed from its text, and its first three elements
				// are stored in order as one string[3].
				PlayerConfig.SevenDaysQiandaoAward.Clear();
				foreach(JSONValue js in getBackJson["sign_bonus"].Array)
				{
					string[] Items = new string[3];
					JSONArray jsonarr = JSONArray.Parse(js.ToString());
					Items[0] = jsonarr[0].Str;
					Items[1] = jsonarr[1].Str;
					Items[2] = jsonarr[2].Str;
					PlayerConfig.SevenDaysQiandaoAward.Add(Items);

					Index ++;
				}
			}
			
				//获得系统当前时间（年月日）
				UIClass.SevenDaysQianDaoTime = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString() + System.DateTime.Now.Day.ToString();
				// Both values are the local year, month and day joined as plain numbers, with no
				// padding or separator.
				UIClass.EveryMontQianDaoTime = System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString() + System.DateTime.Now.Day.ToString();


				UIClass.IsCanResfresh = true;
				// Resets FirstJoinPVE to DateTime.MinValue for the new session.
				UIClass.FirstJoinPVE = DateTime.MinValue;
		if (UIClass.CurrentStageID == UIClass.NewbieStageList[2])
		{
			StartCoroutine("EntryStage");
		}
		else
		{
			StartCoroutine("DownPlayerMailList");
		}
	}

    /// <summary>
    /// Groups [key, a, b] entries recursively. Each call raises XiaoBiao, collects [a, b] from
    /// entries whose key equals it, stores that list under the key and recurses. The first key with
    /// no entries ends the walk. With XiaoBiao at 0 and entries ["1",x,y], ["1",z,w], ["2",u,v],
    /// key "1" gets two pairs, "2" gets one, and "3" stops. Keys must run consecutively, because a
    /// gap stops the walk.
    /// </summary>
    void AddHastble(JSONArray jsonarr)
    {
        XiaoBiao += 1;
        List<string[]> koko = new List<string[]>();
        foreach (JSONValue js in jsonarr)
        {
            JSONArray jsonatr = JSONArray.Parse(js.ToString());


            if (jsonatr[0].Str == XiaoBiao.ToString())
            {
                string[] Items = new string[2];
                Items[0] = jsonatr[1].Str;
                Items[1] = jsonatr[2].Str;
                koko.Add(Items);
            }
        }
        if (koko.Count != 0)
        {
            PlayerConfig.EveryMongthQiandaoAward.Add(XiaoBiao.ToString(), koko);

            AddHastble(jsonarr);
        }
        
    }

    /// <summary>
	///   选择服务器方法回调
	/// </summary>
	public IEnumerator SelectServer()
	{
		/**
		 * 发送请求过去并等待返回数据 SelectServer
		 */
		string postString 	= "userid="+PlayerConfig.UserID+"&sid="+PlayerConfig.ServerID+"&key="+PlayerConfig.ClientKey;
		
		// Posts the user id, the chosen server id and the client key from login to the serversel
		// call on ClientUserApi.
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/serversel",postString,false);
		
		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value)=>{
				requestString = value;
			},httpString[1],true));

		Debua.TORVEFEN(requestString);

		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"SelectServer");
		
		if(json == null)
		{
			yield break;
		}
			
		
		 //自己的基本信息
		LoadData.LoadBasic(json["basic"].Array);
		// LoadBasic runs first because user_coins is read from the basic data it fills.
		UIClass.CurrentMoney = int.Parse(PlayerConfig.UserBasic.user_coins);
		PlayerConfig.UserBasic.buy_energy_times = int.Parse(json["buy_energy_times"].Str);
		PlayerConfig.UserBasic.buy_coin_times = int.Parse(json["buy_coin_times"].Str);
		PlayerConfig.UserBasic.newbie_state = int.Parse(json["newbie"].Str);
		// NewbieGift is true only when newer_bonus parses to 0.
		PlayerConfig.UserBasic.NewbieGift = int.Parse(json["newer_bonus"].Str) == 0;

		//魔王关打败状态(必打必败)
		if(json.ContainsKey("raids"))
		{
			// Each raids entry is stored as first element to second element, after the table is
			// cleared.
			PlayerConfig.StageRaidsTable.Clear();
			foreach(JSONValue js in json.GetArray("raids"))
			{
				JSONArray jsonarr = JSONArray.Parse(js.ToString());
				PlayerConfig.StageRaidsTable.Add(jsonarr[0].Str,jsonarr[1].Str);
			}
		}

        if (json.ContainsKey("first_charge_bonus"))
		{
			// first_charge_bonus gets a new list of [a, b] pairs each time, replacing any earlier
			// one.
			PlayerConfig.UserBasic.FirstBlood = new List<string[]>();
			PlayerConfig.UserBasic.FirstBlood.Clear();
			foreach(JSONValue js in json.GetArray("first_charge_bonus"))
			{
				JSONArray jsonarr = JSONArray.Parse(js.ToString());
				string[] items = new string[2];
                items[0] = jsonarr[0].Str;
                items[1] = jsonarr[1].Str;
                PlayerConfig.UserBasic.FirstBlood.Add(items);
			}
		}

		PlayerConfig.UserBasic.TotleRMB 	= json["charge_money"].Str;

        if (json.ContainsKey("online_time_bonus"))
        {
            PlayerConfig.UserBasic.Online = json["online_time_bonus"].Str;
            // TimeCount is the current timestamp minus an int saved in PlayerPrefs under a key
            // made of the user id, today's yyyyMMdd and "OTA". When nothing is saved, the default
            // 0 leaves the full timestamp.
            UIClass.TimeCount = SystemTools.GetSystemTimestamp() - PlayerPrefs.GetInt(PlayerConfig.UserID + System.DateTime.Now.ToString("yyyyMMdd") + "OTA", 0);
        }
        else
        {
            PlayerConfig.UserBasic.Online = "0";
        }
		
		// A state below 14 adds a NewbieController to the object tagged UIGlobleController. A
		// state above 0 continues the chain with DownPlayerPetList, so state 0 adds the controller
		// but starts no download here.
		if(PlayerConfig.UserBasic.newbie_state <14)
		{
			GameObject taggo =  GameObject.FindGameObjectWithTag("UIGlobleController");
			taggo.AddComponent<NewbieController>();
		}
		
		if(PlayerConfig.UserBasic.newbie_state > 0)
		{
			StartCoroutine("DownPlayerPetList");
		}
		NGUITools.Destroy(UIWelcome);

        //获取当前是12点还是18点
        UIClass.ActivityEnergy12 = true;
        UIClass.ActivityEnergy18 = true;

        // Both energy flags start true. An energy_get with exactly one entry clears only the
        // matching flag: "12" clears ActivityEnergy12, and any other value clears
        // ActivityEnergy18. Any other length, including 0, clears both.
        if (json.ContainsKey("energy_get"))
        {
            JSONArray jsonarr = json.GetArray("energy_get");

            if(jsonarr.Length == 1)
            {
                if (jsonarr[0].Str == "12")
                {
                    UIClass.ActivityEnergy12 = false;
                }
                else
                {
                    UIClass.ActivityEnergy18 = false;
                }
            }
            else
            {
                UIClass.ActivityEnergy12 = false;
                UIClass.ActivityEnergy18 = false;
            }
        }
	}
	
	/// <summary>
	///   检测昵称并发送方法回调
	/// </summary>
	public IEnumerator CheckNickName()
	{
		/**
		 * 发送请求过去并等待返回数据 CheckNickName
		 */
		string postString 	= "userid="+PlayerConfig.UserID+"&nname="+uisetnicknameScript.inputNickName.value+"&gender="+sex.ToString();
		// Sends the typed nickname with the sex value from SelectSex, which is 0 if neither button
		// was pressed.
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/nickname",postString,false);

		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value)=>{
				requestString = value;
			},httpString[1],true));

		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"CheckNickName");
		if(json == null)
			yield break;
		
		// Local nickname and sex change only after a usable reply.
		PlayerConfig.UserBasic.nickname = uisetnicknameScript.inputNickName.value;
		
		PlayerConfig.UserBasic.sex = sex.ToString();
		
		/*只用于OPPO平台*/
		if (BasicConfig.Platform == "oppo" && Application.platform != RuntimePlatform.OSXEditor)
		{
			// Only on the oppo platform outside the macOS editor, passes the server id, the
			// nickname and "1" to the Android sdkUserGameInfo method.
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("sdkUserGameInfo",PlayerConfig.ServerID,PlayerConfig.UserBasic.nickname,"1");
		}
		
		NGUITools.Destroy(UISetNickName);

		// Hands control back to the newbie flow.
		TestFinish(null);
	}
	/// <summary>
	///   显示选择角色界面
	/// </summary>
	private void ShowUISelctGirl()
	{
		NGUITools.Destroy(UISetNickName);
		
		// Loaded from the UIBundle in NetworkResources, not from Resources, so the UI bundle must
		// be downloaded first.
		UISelectGirlPrefab = NetworkResources.GetInstance().UIBundle.Load("UISelectGirl") as GameObject;
		
		UISelectGirl = NGUITools.AddChild(gameObject, UISelectGirlPrefab);
		
		uiselectgirlScript = UISelectGirl.GetComponent<UISelectGirlScript>();
		
		uiselectgirlScript.btnSelect.onClick = SelectGirlToMain;
	}
	/// <summary>
	///   选择角色并进入界面方法
	/// </summary>
	private void SelectGirlToMain(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// The select button's collider is turned off, so a second click cannot send another choose
		// request.
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine("ChooseCaptain");
	}
	/// <summary>
	///   选择角色并进入主界面
	/// </summary>
	public IEnumerator ChooseCaptain()
	{
		/**
		 * 发送请求过去并等待返回数据 ChooseCaptain
		 */
		string postString 	= "userid="+PlayerConfig.UserID+"&select="+selectGirlNo.ToString();
		// Sends selectGirlNo, a public field that no method here assigns, so its value is set
		// outside these methods.
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/choose",postString,false);

		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value)=>{
				requestString = value;
			},httpString[1],true));

		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"ChooseCaptain");
		
		if(json == null)
			yield break;

		// Pet and team lists from the reply are loaded and the newbie flow is told to continue.
		// The stage is then set to NewbieStageList[2], which makes GetSignedInfo move on to
		// EntryStage.
		LoadData.LoadPetList(json["pet"].Array);
		LoadData.LoadTeamList(json["team"].Array);
		
		TestFinish(null);
		
		UIClass.CurrentStageID = UIClass.NewbieStageList[2];
		
		StartCoroutine("GetSignedInfo");
	}
	/// <summary>
	///   进入关卡的方法
	/// </summary>
	public IEnumerator EntryStage()
	{
		// GameMethod comes from map_type of the current map in SystemConfig.WorldTable: "5" gives
		// Boss, anything else gives Stage. The cast needs that entry to exist as a World.
		if(((World)SystemConfig.WorldTable[UIClass.CurrentMapID.ToString()]).map_type == "5")
		{
			UIClass.GameMethod = GameMethod.Boss;
		}
		else
		{
			UIClass.GameMethod = GameMethod.Stage;
		}
		
		/**
		 * 发送请求过去并等待返回数据 EntryStage
		 */
		string postString 	= "userid="+PlayerConfig.UserID+"&stageid="+UIClass.CurrentStageID.ToString();
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientStageApi+"/entry",postString,false);

		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value)=>{
				requestString = value;
			},httpString[1],true));

		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"EntryStage");
		
		if(json == null)
			yield break;
		
		// LoadStageEntry stores the reply. InitFightTeamPropertyList gets 1 for NewbieStageList[2]
		// and 1001 for any other stage.
		LoadData.LoadStageEntry(json,false);
		
		if(UIClass.CurrentStageID != UIClass.NewbieStageList[2])
		{
			LoadData.InitFightTeamPropertyList(1001);
		}
		else
		{
			Debug.LogError("init fight");
			LoadData.InitFightTeamPropertyList(1);
		}
        UIClass.CurrentUserLV = int.Parse(PlayerConfig.UserBasic.user_level);
		// Removes the role pick panel and instances UILoadingClose with ScenesID set to 2.
		Destroy(UISelectGirl);

		GameObject loadingclose = NGUITools.AddChild(gameObject,NetworkResources.GetInstance().UIBundle.Load("UILoadingClose") as GameObject);
		loadingclose.GetComponent<UILoading>().ScenesID = 2;
		
	}
	
	/// <summary>
	///   系统维护或者请求数据失败后调用的方法
	/// </summary>
	public void ReLoginByServerError()
	{	
		// Resets the login UI: the form is shown, the bar and marker are hidden, the fill is 0 and
		// the marker is back at the origin.
		NGUITools.SetActive(UILogin,true);
		NGUITools.SetActive(loadingEffect.gameObject,false);
		NGUITools.SetActive(startLoading.gameObject,false);
		startLoading.fillAmount = 0;
		loadingEffect.transform.localPosition = Vector3.zero;
	}
	
	/// <summary>
	///   更换用户登录事件响应方法
	/// </summary>
	private void ChangeUserLogin(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// Drops the welcome panel and shows the form for another account.
		NGUITools.Destroy(UIWelcome);
		NGUITools.SetActive(UILogin,true);	
	}
	
	private void ShowServerList(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// The welcome panel is hidden, not destroyed, so either selection handler can show it
		// again with its fields intact.
		NGUITools.SetActive(UIWelcome,false);
		
		UISelectServerListPrefab= Resources.Load("Prefabs/UIPrefab/Login/UIChangeSelectServer") as GameObject;
		
		UISelectServerList = NGUITools.AddChild(gameObject, UISelectServerListPrefab);
		
		uichangeselectserverScript = UISelectServerList.GetComponent<UIChangeSelectServerScript>();
		
		// BindServerList fills the list on the panel's own script.
		uichangeselectserverScript.BindServerList();
		
		uichangeselectserverScript.lastSelectedServer.GetComponent<UIEventListener>().onClick = UserSelectLastServer;
		//如果本地存储的服务器ID不存在（未选择过服务器直接登录的用户）
		if(string.IsNullOrEmpty(PlayerConfig.ServerID))
		{
			// With no stored server id, the last-server entry is hidden. Otherwise it shows
			// currentsl, the server currently on the welcome panel.
			NGUITools.SetActive(uichangeselectserverScript.lastSelectedServer,false);
		}
		else
		{
			uichangeselectserverScript.lastSelectedServer.GetComponent<ServerListItem>().sl = currentsl;
			uichangeselectserverScript.lastSelectedServer.GetComponent<ServerListItem>().SetUIVal();		
		}
		
	}
	
	/// <summary>
	///   选择服务器响应方法
	/// </summary>
	public void UserSelectServer(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// The clicked object must carry a ServerListItem. Its server becomes current and is passed
		// to InitAPIServer, as in ShowWelCome.
		currentsl = go.GetComponent<ServerListItem>().sl;
		
		NGUITools.Destroy(UISelectServerList);
		NGUITools.SetActive(UIWelcome,true);
		
		uiwelcomeScript.serverNo.text =currentsl.Index;
		uiwelcomeScript.serverName.text = currentsl.Name;
		BasicConfig.InitAPIServer(currentsl);
	}
	
	private void UserSelectLastServer(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// Closes the list and leaves currentsl unchanged.
		NGUITools.Destroy(UISelectServerList);
		NGUITools.SetActive(UIWelcome,true);
	}



	private void SelectSex(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// Shows the nickname panel when a sex is picked.
		NGUITools.SetActive(uisetnicknameScript.nicknamePanel,true);
		Debug.Log("select sex");
		// The object named "man" sets sex 1 and any other name sets 2. The picked button is drawn
		// white and the other dimmed to 65/255 grey, and the matching background is shown.
		if(go.name == "man")
		{
			sex = 1;
			uisetnicknameScript.btnSelectMan.gameObject.GetComponent<UISprite>().color = new Color(1,1,1);
			NGUITools.SetActive(uisetnicknameScript.manbg,true);
			uisetnicknameScript.btnSelectWoMan.gameObject.GetComponent<UISprite>().color = new Color(65/255f,65/255f,65/255f);
			NGUITools.SetActive(uisetnicknameScript.womanbg,false);
		}
		else
		{
			sex = 2;
			uisetnicknameScript.btnSelectMan.gameObject.GetComponent<UISprite>().color = new Color(65/255f,65/255f,65/255f);
			NGUITools.SetActive(uisetnicknameScript.manbg,false);
			uisetnicknameScript.btnSelectWoMan.gameObject.GetComponent<UISprite>().color = new Color(1,1,1);
			NGUITools.SetActive(uisetnicknameScript.womanbg,true);
		}
	}
	
	private void SaveSelectedSex(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// Turns off the button's collider before SubSelected runs, so one click sends one request.
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine("SubSelected");
	}

	/// <summary>
	///   提交性别保存角色设置
	/// </summary>
	public IEnumerator SubSelected()
	{
		/**
		 * 发送请求过去并等待返回数据 SubSelected
		 */
		string postString 	= "userid="+PlayerConfig.UserID+"&gender="+sex.ToString();
		// Posts only the sex value to the gender endpoint. On a usable reply it stores sex, closes
		// the panel and resumes the newbie flow.
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/gender",postString,false);

		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value)=>{
				requestString = value;
			},httpString[1],true));

		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"SubSelected");
		
		if(json == null)
			yield break;
			
		PlayerConfig.UserBasic.sex = sex.ToString();
		
		NGUITools.Destroy(UISetNickName);

		TestFinish(null);

	}

	/// <summary>
	///   提交昵称保存选择结果
	/// </summary>
	private void SubmitNickName(GameObject go)
	{
		Debug.Log("-----------------------------" );
		// An empty nickname shows Login text 9 and sends nothing.
		if(string.IsNullOrEmpty(uisetnicknameScript.inputNickName.value) || uisetnicknameScript.inputNickName.value == string.Empty)
		{
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][9],null);
			return;
		}
		StartCoroutine("CheckNickName");
	}
	/// <summary>
	///   获得随机名称
	/// </summary>
	private void RandomName(GameObject go)
	{
		// Uses the cached name list for the chosen sex and fetches a batch only when that list is
		// empty. While sex is still 0, nothing happens.
		if(sex == 1)
		{
			if(SystemConfig.MaleNicknameList.Count == 0)
			{
				StartCoroutine("GetRandomName");
			}
			else
			{
				ShowRandomName();
			}
		}
		else if(sex == 2)
		{
			if(SystemConfig.FemaleNicknameList.Count == 0)
			{
				StartCoroutine("GetRandomName");
			}
			else
			{
				ShowRandomName();
			}
		}
		
	}
	
	private void ShowRandomName()
	{
		// Takes and removes the first cached name, so each click shows a new one until the list is
		// empty and RandomName fetches again.
		if(sex == 1)
		{
      		uisetnicknameScript.inputNickName.value = SystemConfig.MaleNicknameList[0].ToString();
			SystemConfig.MaleNicknameList.RemoveAt(0);
		}
		else if(sex == 2)
		{
			uisetnicknameScript.inputNickName.value = SystemConfig.FemaleNicknameList[0].ToString();
			SystemConfig.FemaleNicknameList.RemoveAt(0);
		}
	}
	
	/// <summary>
	///   网络获取昵称方法回调
	/// </summary>
	public IEnumerator GetRandomName()
	{
		/**
		 * 发送请求过去并等待返回数据 GetRandomName
		 */
		string postString 	= "userid="+PlayerConfig.UserID+"&act=rand&gender="+sex.ToString();
		// Same nickname endpoint as CheckNickName but with act=rand. LoadNickname fills the list
		// for the sex before the first name is shown.
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/nickname",postString,false);

		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value)=>{
				requestString = value;
			},httpString[1],true));

		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"GetRandomName");
		
		if(json == null)
			yield break;
		
		LoadData.LoadNickname(json.GetArray("list"),sex);
		
		ShowRandomName();
	}


	/// <summary>	
	///   下载球员列表
	/// </summary>
	public IEnumerator DownPlayerPetList()
	{
		/**
		 * 发送请求过去并等待返回数据 DownPlayerPetList
		 */
		string postString 	= "userid="+PlayerConfig.UserID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/pet",postString,false);

		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value)=>{
				requestString = value;
			},httpString[1],true));

		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"DownPlayerPetList");
		
		if(json == null)
			yield break;
		
		// Each loader runs only when its array is present in the reply.
		if(json.GetArray("list") != null)
		{
			LoadData.LoadPetList(json["list"].Array);
		}
		
		if(json.GetArray("team") != null)
		{
			LoadData.LoadTeamList(json["team"].Array);
		}
		//如果性别不存在，
		//创建角色
		if(string.IsNullOrEmpty(PlayerConfig.UserBasic.sex) || PlayerConfig.UserBasic.sex == "0")
		{
            // With no sex yet (empty or "0"), role creation opens and the chain stops here.
            Debug.LogError("sex:  " + PlayerConfig.UserBasic.sex);
			ShowCreateRole();//显示创建角色列表
		}
		//球员数量大于0
		else if(PlayerConfig.UserPetTeamList.Count > 0)
		{
			// With a team, newbie state 5 hides the bar and goes straight into NewbieStageList[2];
			// any other state continues with DownPlayerItemList.
			if(PlayerConfig.UserBasic.newbie_state == 5 )
			{
				UIClass.CurrentStageID = UIClass.NewbieStageList[2];
				NGUITools.SetActive(startLoading.gameObject,false);
				StartCoroutine("EntryStage");
				
			}
			else
			{
				StartCoroutine("DownPlayerItemList");
			}
		}
		else
		{
            Debua.TORVEFEN("login :: " + PlayerConfig.UserBasic.newbie_state);
            // With no team, the player enters a stage: NewbieStageList[1] for state 3, otherwise
            // whatever CurrentStageID already holds.
            if (PlayerConfig.UserBasic.newbie_state == 3)
			{
				UIClass.CurrentStageID = UIClass.NewbieStageList[1];
			}
			NGUITools.SetActive(startLoading.gameObject,false);
			StartCoroutine("EntryStage");
		}
		
	}
	
	/// <summary>
	///   下载道具列表
	/// </summary>
	public IEnumerator DownPlayerItemList()
	{
		/**
		 * 发送请求过去并等待返回数据 PlayerItemList
		 */
		string postString 	= "userid="+PlayerConfig.UserID;
		// Loads the item list when present, then continues with DownPlayerRefitList.
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/item",postString,false);

		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value)=>{
				requestString = value;
			},httpString[1],true));

		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"DownPlayerItemList");
		
		if(json == null)
			yield break;
		
		if(json.GetArray("list") != null)
		{
			LoadData.LoadItemList(json["list"].Array);
		}
		StartCoroutine("DownPlayerRefitList");
	}
	
	/// <summary>
	///   下载改造列表
	/// </summary>
	public IEnumerator DownPlayerRefitList()
	{
		/**
		 * 发送请求过去并等待返回数据 PlayerRefitList
		 */
		string postString 	= "userid="+PlayerConfig.UserID;
		// Loads the refit list when present, then continues with DownPlayerStageHistory.
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/petrefit",postString,false);

		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value)=>{
				requestString = value;
			},httpString[1],true));

		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"DownPlayerRefitList");
		
		if(json == null)
			yield break;
		
		if(json.GetArray("list") != null)
		{
			LoadData.LoadRefitList(json["list"].Array);
		}
		StartCoroutine("DownPlayerStageHistory");
	}
	
	/// <summary>
	/// 下载玩家闯关信息
	/// </summary>
	/// <returns>The player stage history.</returns>
	public IEnumerator DownPlayerStageHistory()
	{
		/**
		 * 发送请求过去并等待返回数据 PlayerStageHistory
		 */
		string postString 	= "userid="+PlayerConfig.UserID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/stage",postString,false);

		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value)=>{
				requestString = value;
			},httpString[1],true));

		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"DownPlayerStageHistory");
		
		if(json == null)
			yield break;
		
		// Both keys are optional. bonus replaces MapStarBonusHistory with the plain string values.
		if(json.ContainsKey("list"))
		{
            if (json.GetArray("list") != null)
            {
                LoadData.LoadStageHistory(json["list"].Array);
            }
		}

		if(json.ContainsKey("bonus"))
		{
			if(json.GetArray("bonus") != null)
			{
				PlayerConfig.MapStarBonusHistory.Clear();
				foreach(JSONValue js in json.GetArray("bonus"))
				{
					PlayerConfig.MapStarBonusHistory.Add(js.Str);
				}
			}
		}

		StartCoroutine("DownPlayerPetCount");
	}
	
	/// <summary>
	///   下载图鉴
	/// </summary>
	/// <returns>The player pet count.</returns>
	public IEnumerator DownPlayerPetCount()
	{
		/**
		 * 请求过去并等待返回数据 DownPlayerPetCount
		 */
		string postString 	= "userid="+PlayerConfig.UserID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/tujian",postString,false);

		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value)=>{
				requestString = value;
			},httpString[1],true));

		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"DownPlayerPetCount");
		
		if(json == null)
			yield break;
		
		if(json.ContainsKey("list"))
		{
			if(json.GetArray("list") != null)
			{
				// Passes false as the second argument of LoadPetCount, then continues with
				// GetSignedInfo.
				LoadData.LoadPetCount(json["list"].Array,false);
			}
		}
		StartCoroutine("GetSignedInfo");
	}
	
	/// <summary>
	/// 下载战舰信息
	/// </summary>
	/// <returns>The player warship.</returns>
	public IEnumerator DownPlayerWarship()
	{
		/**
		 * 请求过去并等待返回数据 DownPlayerWarship
		 */
		string postString 	= "userid="+PlayerConfig.UserID;
		// Posts to ClientStageApi instead of ClientUserApi, loads its list through LoadPetCount as
		// well, and continues with DownPlayerMailList.
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientStageApi+"/warship",postString,false);

		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value)=>{
				requestString = value;
			},httpString[1],true));

		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"DownPlayerWarship");
		
		if(json == null)
			yield break;
		if(json.ContainsKey("list"))
		{
			if(json.GetArray("list") != null)
			{
				LoadData.LoadPetCount(json["list"].Array,false);
			}
		}
		StartCoroutine("DownPlayerMailList");
	}
	
	/// <summary>
	/// 下载系统邮件推送信息
	/// </summary>
	/// <returns>The player mail list.</returns>
	public IEnumerator DownPlayerMailList()
	{
		/**
		 * 请求过去并等待返回数据 DownPlayerMailList
		 */
		string postString 	= "userid="+PlayerConfig.UserID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/mail",postString,false);

		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value)=>{
				requestString = value;
			},httpString[1],true));

		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"DownPlayerMailList");
		
		if(json == null)
			yield break;

		if(json.ContainsKey("list"))
		{
			if(json.GetArray("list") != null)
			{
				LoadData.LoadMailList(json["list"].Array);
			}
		}

		// Last step of the chain. StopAllCoroutines ends every other coroutine on this component,
		// and the lines after it still run because this coroutine has no later yield. The bar is
		// then set full and hidden, and Main loads asynchronously.
		StopAllCoroutines();
		
		Debug.Log("-----------PlayerConfig.UserBasic.newbie_state  "+PlayerConfig.UserBasic.newbie_state);
		startLoading.fillAmount = 1;
		NGUITools.SetActive(startLoading.gameObject,false);

		Application.LoadLevelAsync("Main");
	}

	public void RushLogin(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// Hides the form and registers an account with an empty name and password through
		// RushRegister.
		NGUITools.SetActive(UILogin,false);
		StartCoroutine("RushRegister");
	}
	/// <summary>
	/// 急速登录时播放视频
	/// </summary>
	public void PlayVideo()
	{
		Debua.TORVEFEN("Play Video");
		// Destroys the login form and the loading bar, then hands back to the newbie flow.
		NGUITools.Destroy(UILogin);
		
		NGUITools.Destroy(startLoading.gameObject);

		NewbieController.Instance.Callback();
	}
/// <summary>
/// 显示创建角色
/// </summary>
	public void ShowCreateRole()
	{
		// The panel comes from the UISetSex bundle asset. Both sex buttons share SelectSex, which
		// tells them apart by object name.
		UISetNickNamePrefab = NetworkResources.GetInstance().UIBundle.Load("UISetSex") as GameObject;
		UISetNickName = NGUITools.AddChild(gameObject, UISetNickNamePrefab);
		uisetnicknameScript = UISetNickName.GetComponent<UISetNickNameScript>();
		uisetnicknameScript.isotherListen = true;
		
		uisetnicknameScript.btnSumbit.GetComponent<UIEventListener>().onClick      = SubmitNickName;
		uisetnicknameScript.btnRandomName.GetComponent<UIEventListener>().onClick  = RandomName;
		uisetnicknameScript.btnSelectMan.GetComponent<UIEventListener>().onClick   = SelectSex;
		uisetnicknameScript.btnSelectWoMan.GetComponent<UIEventListener>().onClick = SelectSex;
	}
	/// <summary>
	/// 急速登录界面注册（简易版）
	/// </summary>
	/// <returns>The register.</returns>
	public IEnumerator RushRegister()
	{
		/**
		 * 发送请求过去并等待返回数据 OnRegister
		 */
		string postString 	= "uname=&pwd=&mobile=&pt="+BasicConfig.Platform;
		// Posts an empty uname, pwd and mobile. A usable reply supplies the username and pwd,
		// which are stored like a normal login.
		string[] httpString = HttpClass.FilterPostString(BasicConfig.LoginDomain+"/user/register",postString,false);
		
		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value)=>{
				requestString = value;
			},httpString[1],true));

		Debua.TORVEFEN(requestString);
		// Errors are reported under the name OnRegister, as in the normal register call.
		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"OnRegister");
		
		if(json == null)
			yield break;
		
		/*如果返回的的数据不为空就进行处理获取到的数据*/
		if(int.Parse(json["error"].Str) == 0)
		{
			PlayerConfig.UserBasic.newbie_state = 0;
			
			PlayerPrefs.SetString("UserID",json["userid"].Str);
			
			PlayerPrefs.SetString("UserName",json["username"].Str);
			PlayerPrefs.SetString("UserPassWord",json["pwd"].Str);
				
			PlayerConfig.UserID 	= json["userid"].Str;
			PlayerConfig.UserName 	= json["username"].Str;
			PlayerConfig.PassWord 	= json["pwd"].Str;
				
			PlayerConfig.ClientKey 	= json["key"].Str;
			
			
			NGUITools.Destroy(UIRegister);
			// Always marks the login as remembered, so the next start logs in with the returned
			// account.
			PlayerPrefs.SetInt("RememberLoginState",1);	
			
			LoadData.LoadServerList(json["server_list"].Array);
			
			ShowWelCome();
		}
	}

	/// <summary>
	/// Entry point for NewbieController. PlayMovie, SelectSex, SelectCaptain and StartStage1 each
	/// start one step; any other state does nothing.
	/// </summary>
	public void PlayController(NewbieState state,int pid = 0)
	{
		switch(state)
		{
			case NewbieState.PlayMovie:	
				PlayVideo();
				break;
			case NewbieState.SelectSex:
				// A player who already has a sex skips role creation and reports back at once.
				if(string.IsNullOrEmpty(PlayerConfig.UserBasic.sex) || PlayerConfig.UserBasic.sex == "0")
				{
					ShowCreateRole();
				}
				else
				{
					NewbieController.Instance.Callback();
				}
				break;
			case NewbieState.SelectCaptain:
				ShowUISelctGirl();
				break;
			case NewbieState.StartStage1:
                UIClass.CurrentStageID = UIClass.NewbieStageList[0];  
                Debug.LogError("xinshouyindaoguanqiaqiande  = " + PlayerConfig.UserBasic.user_level);
                Debug.LogError(PlayerConfig.UserBasic.user_coins);
                Debug.LogError(PlayerConfig.UserBasic.current_exp);
                Debug.LogError(PlayerConfig.UserBasic.user_level);
                // Coins, exp and level are parsed from the UserBasic strings before entering
                // NewbieStageList[0]; int.Parse throws on an empty or non-numeric value.
                UIClass.CurrentMoney = int.Parse(PlayerConfig.UserBasic.user_coins);
                UIClass.CurrentEXP = int.Parse(PlayerConfig.UserBasic.current_exp);
                UIClass.CurrentUserLV = int.Parse(PlayerConfig.UserBasic.user_level);
                StartCoroutine("EntryStage");			
				break;
		}
	}

	private void TestFinish(GameObject go)
	{
		NGUITools.Destroy(allAlert);
		// Advances the newbie flow, so NewbieController.Instance must exist when this runs.
		NewbieController.Instance.Callback();
	}
}
