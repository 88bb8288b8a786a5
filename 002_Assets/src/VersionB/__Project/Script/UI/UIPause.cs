/*
 * Builds the pause panel. Start fills the localized labels, routes all five buttons to one OnClick
 * handler, and sets the music button's on or off look from UIClass.MusicActive. OnClick picks its
 * action from the clicked GameObject's name, so those names must match the case labels.
 */
using UnityEngine;

public class UIPause : MonoBehaviour {
	
	public UIEventListener btnMusic;
	public UIEventListener btnHD;
	public UIEventListener btnSpeed;
	public UIEventListener btnExit;
	public UIEventListener btnContinue;
	
	/// <summary>
	/// Invoked by Continue just before the panel destroys itself; whoever opens the panel must
	/// assign it, since calling a null delegate throws.
	/// </summary>
	public voidDelegate callback;
	
	public UILabel[] ChangeLbl;//右侧文本
		
	// Use this for initialization
	void Start () {
		for (int i = 0; i < ChangeLbl.Length; i++) {
			ChangeLbl[i].text = ChineseConfig.SetLbl[UIClass.LanguangType][i];
		}
		btnMusic.onClick = OnClick;
		btnHD.onClick = OnClick;
		btnSpeed.onClick = OnClick;
		btnExit.onClick = OnClick;
		btnContinue.onClick = OnClick;
		
		if(UIClass.MusicActive == 0)
		{
			btnMusic.gameObject.GetComponent<UISprite>().spriteName = "004_anniu26";
			btnMusic.gameObject.GetComponent<ChangeLanguageTypeSp01>().UispName = "008_wenziguanbi";
		}
		else
		{
			btnMusic.gameObject.GetComponent<UISprite>().spriteName = "004_anniu10";
			btnMusic.gameObject.GetComponent<ChangeLanguageTypeSp01>().UispName = "008_wenzikaiqi";
		}
	}
	
	void OnClick (GameObject go)
	{
		
		MusicCtrl.PlayEffect("button");
		switch (go.name) {
		case "btnContinue" : 
			callback();
			NGUITools.Destroy(gameObject);
			break;
		case "btnExit" :
			GameUIExitConfirm.init();
			break;
		case "btnHD" :
			
			break;
		case "btnMusic" : 
			// MusicActive 0 means off, so a click while off switches music on and shows the on
			// sprites; any other value switches it off.
			if(UIClass.MusicActive == 0)
			{
				UIClass.MusicSwitch(true);
				btnMusic.gameObject.GetComponent<UISprite>().spriteName = "004_anniu10";
				btnMusic.transform.GetChild(0).GetComponent<UISprite>().spriteName = "008_wenzikaiqi";
			}
			else
			{
				UIClass.MusicSwitch(false);
				btnMusic.gameObject.GetComponent<UISprite>().spriteName = "004_anniu26";
				btnMusic.transform.GetChild(0).GetComponent<UISprite>().spriteName = "008_wenziguanbi";
			}
			
			break;
		case "btnSpeed" : 
			
			break;
		}
	}
	
	
}
