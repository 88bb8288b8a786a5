// 每一屏战斗的开始：关卡这一屏有剧情（storyconfig 类型1：关卡ID、第几屏）先放剧情，放完（或跳过）再
// 提示关卡（第一屏、boss屏、第几屏），然后双方依次入场，入场完提示天气，从第一个回合开始
public class ProcedureNewFight : FightProcedure
{
	private PetManagerState petManager;
	private bool hintFinish;

	public override void Enter(PetManagerState manager)
	{
		petManager = manager;
		hintFinish = false;
		// PVP由先手的一方开始，其他战斗每屏都是我方先
		ProcedureDefines.isPetRound = GameController.instance.FightMode != EFightMode.PVP || PvpConfig.Role == PvpConfig.Ahead;
		// When CheckStory returns false (no story for this screen), storyCallback is called at
		// once, so the level hint still follows.
		if (GameController.instance.FightMode != EFightMode.NORMAL || !StoryController.Instance.CheckStory(1, "-1", storyCallback))
			storyCallback();
	}

	private void storyCallback()
	{
		StoryController.Instance.tempcallback = null;
		GameUIController.instance.hintLevel(hintCallback);
	}

	private void hintCallback()
	{
		// Execute polls every frame and moves on only once this flag and isAdmissionFinish are
		// both true, so the entrance is not checked before it has been started.
		hintFinish = true;
		petManager.admissionAnimation();
	}

	public override void Execute(PetManagerState manager)
	{
		if (!hintFinish || !manager.isAdmissionFinish())
			return;
		// 第一次入场完了提示天气（雾、闪电），一场只提示一次
		GameController.instance.gameManager.weatherController.weatherAppearHint();
		manager.moveToNextProcedure(ProcedureDefines.PROCEDURE_roundStart);
	}
}
