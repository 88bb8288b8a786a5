/*
 * Runs the settings panel. Start localizes its labels, sets up the bind button and music toggle
 * from stored state, and routes each entry of Btns to BtnOnClick, which dispatches by GameObject
 * name. Binding either hands off to a native Android call or opens a register panel, whose input
 * BindID validates before BindUserID posts it to "/user/bind". The code button opens a panel from
 * the UI bundle; MeetYanZeng takes its text into InputThing, and GetItem posts it to "/bonus",
 * reloads player data and shows a gift panel. The bindui, uiregisterScript and Setting fields
 * carry the open panels between these steps.
 */
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public class SettingController : MonoBehaviour
{
	/// <summary>
	/// Positions are fixed by use: 0 is the bind button and 3 is the music toggle with a SetBtn
	/// component. Click routing relies on each object's name.
	/// </summary>
	public GameObject[] Btns;
	
	private GameObject bindui;
	private UIRegisterScript uiregisterScript;	
	private GameObject Setting;
	private string InputThing = string.Empty;
	public UILabel[] ChangeLbl;
    void Start () 
	{
		// ChangeLbl must not be longer than the localized SetLbl row, since both are read with the
		// same index.
		for(int i=0;i<ChangeLbl.Length;i++)
		{
			ChangeLbl[i].text = ChineseConfig.SetLbl[UIClass.LanguangType][i];
		}
		
		// The bind button is hidden when a stored password exists and differs from the fixed
		// string checked here.
		if(!string.IsNullOrEmpty(PlayerConfig.PassWord)&&PlayerConfig.PassWord!="zhanji")
		{
			NGUITools.SetActive(Btns[0],false);
		}
		else
		{
			Debug.LogError("account not bound");
		}
		
		
		// Outside the "test" platform and the macOS editor, and with account binding turned off,
		// the bind button stays visible but is disabled and its child sprite is greyed.
		if(BasicConfig.Platform !="test" && Application.platform!=RuntimePlatform.OSXEditor && !UIClass.EnableBindAccount)
		{
			Btns[0].GetComponent<UIButton>().isEnabled = false;
			Btns[0].transform.GetChild (0).gameObject.GetComponent<UISprite> ().color = new Color(0.39215687f,0.39215687f,0.39215687f,1);
		}
		Debug.Log (UIClass.MusicActive);
		if(UIClass.MusicActive==0)
        {
			Btns[3].GetComponent<SetBtn>().setEnable(false);
		}
		else
		{
			Btns[3].GetComponent<SetBtn>().setEnable(true);
		}
		
		// Btns[0] and Btns[3] are already read above, so Start needs at least four entries to
		// reach this check.
		if(Btns.Length>0)
        {
			foreach (GameObject temp in Btns)
			{
				UIEventListener.Get(temp).onClick = BtnOnClick;
			}
		}
	}

	private void BtnOnClick(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
        // Dispatch is by GameObject name; a name matching no case does nothing beyond the click
        // sound.
        switch(go.name)
        {
			case "Btn_Quit":				
				AlertController.ErrorTwoBtn(ChineseConfig.AndroidTips[UIClass.LanguangType][0],MusicController.Instance.androidSdkExit,MusicController.Instance.androidExitCancel,ChineseConfig.ErrorBtnName[UIClass.LanguangType][1],ChineseConfig.ErrorBtnName[UIClass.LanguangType][0]);
				
				break;
			case "Btn_Bind":
				// shouldOpen keeps the two paths exclusive. With binding enabled, the current
				// Android activity's sdkVerifiedAccount method is called; otherwise the register
				// prefab is loaded from Resources and its buttons are wired here.
				bool shouldOpen = false;
				if(UIClass.EnableBindAccount)
				{
				    shouldOpen = true;
				    AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");					
					jo.Call("sdkVerifiedAccount");
				}
				if(!shouldOpen)
				{
					bindui = NGUITools.AddChild(GameObject.FindWithTag("UIParent"), Resources.Load("Prefabs/UIPrefab/Login/UIRegister") as GameObject);
					uiregisterScript = bindui.GetComponent<UIRegisterScript>();
					uiregisterScript.btnRegister.onClick = BindID;
					uiregisterScript.btnCancel.onClick = DeleteBindUI;
				}
			break;
			case "Btn_ctrl1":
				// The saved music state sets the direction: 0 turns music on, any other value
				// turns it off, and the toggle follows.
				if(UIClass.MusicActive==0)
				{					
					UIClass.MusicSwitch(true);
					go.GetComponent<SetBtn>().setEnable(true);					
				}
				else
				{
					UIClass.MusicSwitch(false);
					go.GetComponent<SetBtn>().setEnable(false);
				}
			break;
			case "Btn_Code":
				GameObject UIParent = GameObject.FindWithTag("UIParent");
				Setting = NGUITools.AddChild(UIParent, NetworkResources.GetInstance().UIBundle.Load ("code") as GameObject);
				UIAlertClass uiAlertClass =  Setting.GetComponent<UIAlertClass>();
				uiAlertClass.isTwo = false;
				// The input starts out holding a localized prompt, and MeetYanZeng treats that
				// same text as nothing entered.
				uiAlertClass.InPutThing.text = ChineseConfig.StoreType[UIClass.LanguangType][1];
				UIEventListener.Get(uiAlertClass.spBtn[0]).onClick = MeetYanZeng;
				UIEventListener.Get(uiAlertClass.spBtn[1]).onClick = uiAlertClass.ClosePanel;
            	UIEventListener.Get(uiAlertClass.spBtn[2]).onClick = uiAlertClass.ClosePanel;
			break;
			case "Btn_Help":
				MainSceneContoller.Instance.ShowHelper();
			break;
        }
	}

	private void BindID(GameObject go)
	{
		MusicCtrl.PlayEffect("button");

		// Checks run in order and only the first failure is shown: empty name, empty password,
		// name under 4 characters, then password under 6. For example, name "abc" with password
		// "123456" fails the third check.
		if(string.IsNullOrEmpty(uiregisterScript.txtUserName.value))
		{
			//打开对话框提示
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][1]);
		}
		else if(string.IsNullOrEmpty(uiregisterScript.txtUserPassWord.value))
		{
			//打开对话框提示
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][2]);
		}
		else if(uiregisterScript.txtUserName.value.Length<4)
		{
			//打开对话框提示
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][5]);
		}
		else if(uiregisterScript.txtUserPassWord.value.Length<6)
		{
			//打开对话框提示
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][6]);
		}
		else
		{
        	StartCoroutine("BindUserID");
        }
	}
	
	public IEnumerator BindUserID()
	{
		// Each user-entered value is escaped with Uri.EscapeDataString before it is joined into
		// the form body.
		string postString = "userid="+PlayerConfig.UserBasic.user_id+"&uname="+System.Uri.EscapeDataString(uiregisterScript.txtUserName.value)+"&pwd="+System.Uri.EscapeDataString(uiregisterScript.txtUserPassWord.value)+"&mobile="+System.Uri.EscapeDataString(uiregisterScript.txtUserMobile.value);
		string[] httpString = HttpClass.FilterPostString(BasicConfig.LoginDomain+"/user/bind",postString,false);
	
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],delegate(string value) {
            requestString=value;
        },httpString[1],true,null));
        Debua.WANGHUAN(requestString, null);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "BindUserID");
        if (json == null)
            yield break;
		// The error field is read as a string and parsed, so a non-numeric value throws. On 0 the
		// credentials are saved to PlayerPrefs and PlayerConfig, the bind button is hidden and the
		// panel destroyed.
		if(int.Parse(json["error"].Str)==0)
		{
			PlayerPrefs.SetString("UserName", uiregisterScript.txtUserName.value);
			PlayerPrefs.SetString("UserPassWord", uiregisterScript.txtUserPassWord.value);
			PlayerConfig.PassWord = uiregisterScript.txtUserPassWord.value;
			NGUITools.SetActive(Btns[0],false);
			NGUITools.Destroy(bindui);
		}
	}
	
	private void DeleteBindUI(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		NGUITools.Destroy(bindui);
	}

	private void MeetYanZeng(GameObject go)
    {
		// Cleared first so a rejected entry never leaves an earlier code for GetItem.
		InputThing = string.Empty;	
		
		UIAlertClass uiAlertClass = Setting.GetComponent<UIAlertClass>();
		uiAlertClass.ClosePanel(null);
		
		// A request is sent only when the text is non-null and differs from the prompt set when
		// the panel opened.
		if(uiAlertClass.InPutThing.text!=null && uiAlertClass.InPutThing.text!=ChineseConfig.StoreType[UIClass.LanguangType][1])
		{
			InputThing = uiAlertClass.InPutThing.text;
			StartCoroutine("GetItem");
		}
		else
		{
			UnityEngine.Debug.Log("ssss>>>>>");
		}
	}

    private IEnumerator GetItem()
    {
		string postString = "userid="+PlayerConfig.UserID+"&aid=17&bonus_code="+InputThing;
		string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientActivityApi+"/bonus",postString,false);			
        string requsetText = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],delegate(string value) {
            requsetText=value;
        },HttpParame[1],true,null));
        Debug.Log("ladder data >>>>>>>>> " + requsetText);
        JSONObject json = HttpClass.WebReturnDelegate(requsetText, this, "GetItem");
        if (json == null)
        {
            yield break;
        }
        // Unlike SignUpdateServer in the sign panel, no error field is checked before the basic
        // data is loaded.
        LoadData.LoadBasic(json.GetArray("basic"));

        // A missing key clears the list, a present key with a null array leaves it unchanged, and
        // a present array is passed to the reload with true.
        if (json.ContainsKey("pet"))
        {
            if(json.GetArray("pet")!=null)
                LoadData.ReLoadPetList(json.GetArray("pet"),true);
        }
        else
        {
            UIClass.petList.Clear();
        }

        if (json.ContainsKey("item"))
        {
            if(json.GetArray("item")!=null)
                LoadData.ReLoadItemList(json.GetArray("item"),true);
        }
        else
        {
            UIClass.itemList.Clear();
        }

		// Each get_bonus element contributes a pair of strings: its index 0 and index 1 values.
		List<string []> getBouns = new List<string[]>();
        if(json.ContainsKey("get_bonus") && json.GetArray("get_bonus")!=null)
        {
            foreach (var item in json.GetArray("get_bonus")) 
            {
               JSONArray _itemBonus = JSONArray.Parse(item.ToString());
               string [] itembouns = new string[2];
               Debug.Log("itemid ="+_itemBonus[0].Str);
               Debug.Log("Count="+_itemBonus[1].Str);
               itembouns[0] = _itemBonus[0].Str;
               itembouns[1] = _itemBonus[1].Str;
			   getBouns.Add(itembouns);
            }
        }
		// The gift panel is created from the UI bundle even when no get_bonus pairs were
		// collected, in which case it receives an empty list.
		GameObject UIParent = GameObject.FindWithTag("UIParent");
		GameObject OnlineGiftPlane = NGUITools.AddChild(UIParent, NetworkResources.GetInstance().UIBundle.Load("GiftPlane") as GameObject); //from bundle
		OnlineGiftPlane.GetComponent<GiftAlert>().Bind(getBouns);
    }
}
