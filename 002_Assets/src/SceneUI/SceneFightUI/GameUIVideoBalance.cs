/*
 * Shows the end-of-replay dialog, whose two buttons release the current game and then go either to
 * the main scene or back into a fight, closing the dialog afterwards. The dialog is kept in a
 * static field, so each init replaces it and only the latest dialog is closed by either handler.
 */
using UnityEngine;


public class GameUIVideoBalance  {

	static UIAlertClass alert;

	public static GameUIVideoBalance init () {
		GameUIVideoBalance ui = new GameUIVideoBalance();
		alert = GameUIAlert.show(
		                         ChineseConfig.ExitConfirm[UIClass.LanguangType][4],
		                         ui.enterMain,
		                         ui.enterFight,
		                         ChineseConfig.ErrorBtnName[UIClass.LanguangType][8],
		                         ChineseConfig.ErrorBtnName[UIClass.LanguangType][9],
		                         "004_anniu13",
		                         "004_anniu10"
		                         ).GetComponent<UIAlertClass>();
		return ui;
	}
	
	public void enterMain( GameObject button ){
		GameController.instance.releaseGame();
		SceneController.enterMain();
		if(alert != null){
			// The scene change is requested before the dialog is closed.
			alert.ClosePanel();
		}
	}
	
	public void enterFight( GameObject button ){
		GameController.instance.releaseGame();
		SceneController.enterFight();
		
		
		if(alert != null){
			alert.ClosePanel();	
		}
	}
}
