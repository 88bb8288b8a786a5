// 竞技场（打别的玩家的防守队伍）战斗的结算：结束战斗，把胜负交给服务器，再显示胜负界面；中途退出算输
public class BalancePVE
{
	public void balance(bool isWin, bool isEscape)
	{
		GameController.instance.endGame();
		// The result request runs as a coroutine on a component that UpdatePve adds.
		DataUpdate.UpdatePve(isWin);
	}
}
