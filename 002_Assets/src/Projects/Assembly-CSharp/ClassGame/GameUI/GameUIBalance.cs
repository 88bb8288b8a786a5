/*
 * Shows the win or loss panel at the end of a fight and then releases the running game. A win also
 * passes the star count from DataUpdate.stageStar and, outside PVP, the next stage ID.
 */
using UnityEngine;
public class GameUIBalance
{

    public GameUIBalance()
    {
    }

    public void win()
    {
        GameObject go = ResourceCenter.createUI("UIFightWin", (Transform)null);
        UIFightWin fightWin_script = go.GetComponent<UIFightWin>();
        // PVP fights carry no next stage, so nextStageID is left unset in that mode.
        if ((GameController.instance as GameController).FightMode != EFightMode.PVP)
        {
            fightWin_script.nextStageID = UIClass.NextStageID;
        }

		//显示过关
		fightWin_script.ShowWin(0, 0, int.Parse(DataUpdate.stageStar));
		GameController.instance.releaseGame();

    }

    public void lose()
    {
        GameObject go = ResourceCenter.createUI("UIFightLose", (Transform)null);

        UIFightLose fightLose = go.GetComponent<UIFightLose>();
        fightLose.ShowLose(0, 0);

        GameController.instance.releaseGame();
    }


}
