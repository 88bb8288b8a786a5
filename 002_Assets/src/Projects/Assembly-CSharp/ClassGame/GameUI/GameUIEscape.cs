/*
 * Handles leaving a PVP fight. Enter shows a two-button alert and marks the pause UI as open. Exit
 * notifies Communication of the escape and ends and releases the game; continue closes the alert
 * and clears the pause flag.
 */
using UnityEngine;

public class GameUIEscape
{
	private UIAlertClass alert;
	public GameUIEscape()
	{
		
	}
	
	public void Enter()
	{
        alert = AlertController.ErrorTwoBtn(PvpConfig.escapeHint[0], exitGamePVP, continueGamePVP, ChineseConfig.ErrorBtnName[UIClass.LanguangType][1], ChineseConfig.ErrorBtnName[UIClass.LanguangType][0]).GetComponent<UIAlertClass>();
		GameUIController.instance.isShowingPauseUI = true;
	}

    private void exitGamePVP(GameObject Go)
    {
        alert.ClosePanel(alert.gameObject);
		Communication.instance.notifyEscape();
	    GameController.instance.endGame();
		GameController.instance.releaseGame();
    }
    private void continueGamePVP(GameObject Go)
    {
		alert.ClosePanel(alert.gameObject);
		GameUIController.instance.isShowingPauseUI = false;
    }
}
