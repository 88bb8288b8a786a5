/*
 * Shows a quit confirmation through a static single instance. Confirming closes the alert, clears
 * the current stage's dropped items and runs balance(false, true): BalancePVE in PVE and Balance
 * in every other mode.
 */
using UnityEngine;

public class GameUIExitConfirm
{
    public static GameUIExitConfirm instance = new GameUIExitConfirm();

    public voidDelegate exitgameCallback;
	
	UIAlertClass alert;

    public static void init()
    {
        // The alert is kept on the instance so Close can dismiss it; calling init again replaces
        // the stored alert.
        instance.alert = GameUIAlert.show(ChineseConfig.ExitConfirm[UIClass.LanguangType][0], instance.ExitGame, instance.Close).GetComponent<UIAlertClass>();
    }

    void Close(GameObject button)
    {
        alert.ClosePanel(alert.gameObject);
    }

    void ExitGame(GameObject button)
    {
        Close(button);
        UIClass.CurrentStageDropItem.Clear();
        if (GameController.instance.FightMode == EFightMode.PVE)
        {
            BalancePVE tempbalance = new BalancePVE();
            tempbalance.balance(false,true);
            
        }
        else
        {
            Balance tempbalance = new Balance();
			tempbalance.balance(false,true);
            
        }
    }

}
