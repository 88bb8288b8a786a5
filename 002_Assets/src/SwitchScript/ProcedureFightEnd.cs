// 战斗结束：赢了先放胜利动作，关卡打完后有剧情（storyconfig 类型2：关卡ID、最后一屏）放完剧情，然后记下录像(Recorder)，结束战斗，结算：
// 天地会BalancePVE，其他Balance（关卡、竞技场、自己全死了的世界boss、录像回放）；
// 世界boss被打死时的结果等服务器给(WorldBossConnect → CommunicationBossWar)
public class ProcedureFightEnd : FightProcedure
{
	// 我方赢了
	public bool win;

	// 打完后的剧情：0 还没看 1 在放 2 放完了（或没有）
	private int story;

	/// <summary>
	/// Each entry resets the story step, so a later fight end can play its story again; the victory
	/// animation starts only on a win.
	/// </summary>
	public override void Enter(PetManagerState manager)
	{
		story = 0;
		if (win)
		{
			manager.winAnimation();
		}
	}

	public override void Execute(PetManagerState manager)
	{
		if (!manager.isWinFinish())
			return;
		// This runs once per entry. If no ending story applies, storyCallback moves straight to
		// step 2 in the same frame; otherwise the story's end does that, and until then every
		// frame stops at the next check.
		if (story == 0)
		{
			story = 1;
			if (!win || GameController.instance.FightMode != EFightMode.NORMAL || !StoryController.Instance.CheckStory(2, "-1", storyCallback))
				storyCallback();
		}
		if (story == 1)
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

	private void storyCallback()
	{
		StoryController.Instance.tempcallback = null;
		story = 2;
	}
}
