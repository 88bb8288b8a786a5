/*
 * Shows a countdown after the get-code button is clicked. GetCode resets second to 60 and
 * schedules DaoJiShi once a second. Each tick lowers the count and redraws the label. At zero it
 * hides the label and cancels the repeating call.
 */
using UnityEngine;

public class UIForgotPassword : MonoBehaviour
{
	public UIInput inputMobile;
	public UIInput inputCode;
		
	public UIEventListener btnGetCode;
	public UIEventListener btnCancel;
	public UIEventListener btnOK;

    public  UILabel lblTime;


    // Use this for initialization
    void Start()
    {
        NGUITools.SetActive(lblTime.gameObject, false);
        btnGetCode.onClick = GetCode;
    }
    void GetCode(GameObject go)
    {
        MusicCtrl.PlayEffect("button");
        second = 60;
        NGUITools.SetActive(lblTime.gameObject,true);
        InvokeRepeating("DaoJiShi", 1, 1);
    }
    private int second =60;
    void DaoJiShi()
    {
        if (second == 0)
        {
            NGUITools.SetActive(lblTime.gameObject, false);
            CancelInvoke();
            return;
        }
        second--;
        // Trace from 60: the first tick shows the localized prefix and "59s)", and the sixtieth
        // shows "0s)". The next tick finds zero, hides the label and cancels.
        lblTime.text = ChineseConfig.Login[UIClass.LanguangType][8] +  second.ToString()+"s)";
    }
}
