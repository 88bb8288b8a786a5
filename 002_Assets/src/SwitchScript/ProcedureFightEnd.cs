// 战斗结束：赢了先放胜利动作，然后记下录像(Recorder)，结束战斗，结算：
// 天地会BalancePVE，其他Balance（关卡、竞技场、自己全死了的世界boss、录像回放）；
// 世界boss被打死时的结果等服务器给(WorldBossConnect → CommunicationBossWar)
public class ProcedureFightEnd : FightProcedure
{
	// 我方赢了
	public bool win;

	public override void Enter(PetManagerState manager)
	{
		if (win)
		{
			manager.winAnimation();
		}
	}

	public override void Execute(PetManagerState manager)
	{
		if (!manager.isWinFinish())
			return;
		GameController controller = GameController.instance;
		Recorder.instance.save(win);
		controller.endGame();
		if (controller.FightMode == EFightMode.PVE)
		{
			new BalancePVE().balance(win, false);
		}
		else if (controller.FightMode != EFightMode.BOSS || !win)
		{
			new Balance().balance(win, false);
		}
	}
}
