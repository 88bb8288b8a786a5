/*
 * Fills the login screen's labels with text from ChineseConfig.LoginLbl for the current language.
 */
using UnityEngine;

public class UILoginScript : MonoBehaviour
{

	public UIInput txtUserName;
	public UIInput txtPassword;
	public UIToggle isSaveLoginInfo;
	
	public UIEventListener forgotPassword;
	
	public UIEventListener btnRegister;
	public UIEventListener btnLogin;
	public UIEventListener btnRushLogin;
    public UILabel CHange;
    public UILabel Zhanhao;
    public UILabel Mima;
	void Start()
	{
        CHange.text=ChineseConfig.LoginLbl[UIClass.LanguangType][0];
        // The account and password labels get their localized default only when they are null or
        // empty, so text already on them is kept.
        if(Zhanhao.text==null||Zhanhao.text==string.Empty)
        Zhanhao.text=ChineseConfig.LoginLbl[UIClass.LanguangType][2];
        if(Mima.text==null||Mima.text==string.Empty)
        Mima.text=ChineseConfig.LoginLbl[UIClass.LanguangType][3];
        
	
	}
}
