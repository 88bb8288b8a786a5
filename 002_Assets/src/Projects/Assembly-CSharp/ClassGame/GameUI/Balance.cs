// 一场战斗的结算（竞技场的见 BalancePVE）：结束战斗，按玩法交给对应的一方显示结果
public class Balance
{
	public void balance(bool isWin, bool isEscape)
	{
		// Ends the battle first in every mode, before any result is sent or shown.
		GameController.instance.endGame();
		switch (GameController.instance.FightMode)
		{
		case EFightMode.PVP:
			//天梯的胜负以服务器为准，PvpConnect 收到回答后显示胜负界面
			if (isEscape)
			{
				Communication.instance.notifyEscape();
			}
			else
			{
				Communication.instance.notityGameOver(isWin);
			}
			break;
		case EFightMode.BOSS:
			//世界Boss的胜负由服务器通知（WorldBossConnect），这里是离开或全队倒下：显示自己的伤害和排名
			new BossBalance().balance(3);
			break;
		case EFightMode.VIDEO:
		case EFightMode.PVEVIDEO:
			//录像：回主界面或再看一遍
			GameUIVideoBalance.init();
			break;
		default:
			// Every other mode, NORMAL and PVE included, reports a stage result here.
			DataUpdate.UpdateStage(isWin);
			break;
		}
	}
}
