/*
 * Registers a new account. OnRegister posts the escaped user name, password and mobile number to
 * the register endpoint and waits for the reply. On error code 0 it saves the returned user id in
 * PlayerPrefs and PlayerConfig, and stores the password hashed by SystemTools.MDFive. It then adds
 * InitUserData to the LoginController object. OnToggleChanged switches the password field between
 * plain and masked input.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

public class UIRegisterScript : MonoBehaviour
{

	public	UIInput txtUserName;
	public	UIInput txtUserPassWord;
	public	UIInput txtUserMobile;
	public	UIToggle isShowPWD;
	public	UIToggle isAgree;

	
	public	UIEventListener btnCancel;
	public	UIEventListener btnRegister;
    private bool isInit = false;
    public GameObject darkBG;
	void Start()
	{
		
	}
    void OnToggleChanged()
    {
        // The first call only sets isInit and leaves the field alone; each later call applies the
        // toggle's value.
        if (isInit)
        {
            if (isShowPWD.value)
            {
                Debug.Log("show password");
                txtUserPassWord.inputType = UIInput.InputType.Standard;
            }
            else
            {
                Debug.Log("hide passpwrd");
                txtUserPassWord.inputType = UIInput.InputType.Password;
            }
            // The field is selected again after its input type changes.
            txtUserPassWord.isSelected = true;
        }
        isInit = true;
    }
	
	
	void Register(GameObject go)
	{
            StartCoroutine(OnRegister()); 
	}

    public IEnumerator OnRegister()
    {
        // Each value is percent-escaped, so characters such as & or = in a password stay inside
        // their own form field.
        string postString = "uname=" + System.Uri.EscapeDataString(txtUserName.value) + "&pwd=" + System.Uri.EscapeDataString(txtUserPassWord.value)+"&mobile=" + System.Uri.EscapeDataString(txtUserMobile.value);
        string[] httpString = HttpClass.FilterPostString(BasicConfig.LoginDomain + "/user/register", postString);
        string requestString = string.Empty;

        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => requestString = value, httpString[1], true));
        Debua.TORVEFEN(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "OnRegister");
        // A null result from WebReturnDelegate ends the coroutine here, before InitUserData is
        // added.
        if (json == null) yield break;
        if (int.Parse(json["error"].Str) == 0)
        {

            PlayerPrefs.SetString("UserID", json["userid"].Str);
            PlayerConfig.UserID = json["userid"].Str;
            PlayerConfig.UserBasic.pwd = SystemTools.MDFive(txtUserPassWord.value);
     
            
        }
        // This line sits outside the error check, so it also runs when the error code is nonzero.
        LoginController.instance.gameObject.AddComponent<InitUserData> ();
    }
    
    bool Check()
    {
        bool Flag = false;
        if (isAgree.value)
        {
        }
        return Flag;
    }
}
