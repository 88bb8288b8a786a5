// 回合开始：这一方的宠物回合数加一、触发回合开始的buff、排好技能，提示“我方/敌方回合”，提示完进入buff阶段
public class ProcedureRoundStart : FightProcedure
{
	/// <summary>
	/// Set by the round hint's callback; until then Execute does nothing.
	/// </summary>
	private bool hintFinish;

	public override void Enter(PetManagerState manager)
	{
		hintFinish = false;
		GameController controller = GameController.instance;
		bool isVideo = controller.FightMode == EFightMode.VIDEO || controller.FightMode == EFightMode.PVEVIDEO;
		// 录像里玩家不能操作
		controller.isPetControl = ProcedureDefines.isPetRound && !isVideo;
		if (ProcedureDefines.isPetRound)
		{
			controller.controlPower = true;
			manager.petRoundStart();
		}
		else
		{
			manager.monsterRoundStart();
		}
		// The queue length is taken after the round-start calls, so ProcedureSkillPhase knows how
		// many leading skills came from this round.
		ProcedureDefines.PROCEDURE_skillPhase.roundSkillCount = manager.getSkillQueue().Count;
		if (controller.FightMode == EFightMode.PVP)
		{
			CommunicationCountdown.instance.enableCountdown();
		}
		// The second argument is true on the enemy round.
		GameUIController.instance.hintRound(hintCallback, !ProcedureDefines.isPetRound);
	}

	private void hintCallback()
	{
		hintFinish = true;
	}

	public override void Execute(PetManagerState manager)
	{
		if (!hintFinish)
			return;
		manager.moveToNextProcedure(ProcedureDefines.PROCEDURE_buffPhase);
	}
}
