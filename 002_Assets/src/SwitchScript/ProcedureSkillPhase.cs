// 技能阶段：先把回合开始时排好的技能（怪物AI、自动战斗、buff触发的）逐个放完，
// 再等这一方移动(isWaitingAction)：怪物和自动战斗由AI走，玩家拖动或双击，录像和PVP对手由命令走；
// 等待时玩家还可以点头像放技能。移动完、技能都放完后进入攻击阶段
public class ProcedureSkillPhase : FightProcedure
{
	// 在等这一方移动（录像、原地攻击按钮看这个）
	public bool isWaitingAction;

	// 回合开始时排进来的技能数（怪物AI、自动战斗），排在buff触发的技能前面；回合开始时定下
	public int roundSkillCount;

	/// <summary>
	/// Set when this phase has started a queued skill, so the following frames wait for
	/// IsCurrentSkillFinish.
	/// </summary>
	private bool skillRunning;
	/// <summary>
	/// Records that the move was already handed to the AI during this wait, so transitToMovePhase
	/// is not triggered twice.
	/// </summary>
	private bool autoMoved;

	public override void Enter(PetManagerState manager)
	{
		isWaitingAction = false;
		skillRunning = false;
		autoMoved = false;
	}

	public override void Execute(PetManagerState manager)
	{
		GameController controller = GameController.instance;
		if (!isWaitingAction)
		{
			if (skillRunning && !manager.IsCurrentSkillFinish)
				return;
			skillRunning = false;
			if (!manager.isSkillEmpty())
			{
				// 玩家点头像放的技能自己已经放出去了，等它放完
				if (!manager.getSkillQueue()[0].autoLaunch)
					return;
				skillRunning = true;
				// 录像只记AI和自动战斗放的技能
				Video.instance.isNoting = roundSkillCount > 0;
				manager.skillMoveNext();
				Video.instance.isNoting = true;
				roundSkillCount--;
				return;
			}
			if (!manager.deathFinish())
				return;
			if (manager.isMonsterAllDeath() || manager.isPetAllDeath())
			{
				manager.moveToNextProcedure(ProcedureDefines.PROCEDURE_roundEnd);
				return;
			}
			isWaitingAction = true;
			// 在buff阶段就已经拖动过的，不再移动
			if (!manager.isMoveFinish())
			{
				// The AI moves on enemy rounds or when auto fight is on; otherwise the player must
				// act.
				autoMoved = !ProcedureDefines.isPetRound || controller.enableAutoFight;
				manager.transitToMovePhase();
			}
			return;
		}

		// 玩家放技能把怪物都打死了：不能再拖动，直接结束这一回合
		if (manager.isMonsterAllDying())
		{
			if (!manager.deathFinish())
				return;
			isWaitingAction = false;
			manager.moveToNextProcedure(ProcedureDefines.PROCEDURE_roundEnd);
			return;
		}
		if (!manager.isMoveFinish())
		{
			// 等待中打开了自动战斗
			if (ProcedureDefines.isPetRound && controller.isPetControl && controller.enableAutoFight && !autoMoved)
			{
				autoMoved = true;
				manager.transitToMovePhase();
			}
			// PVP对手的回合：可以接收对手的下一个命令
			if (controller.FightMode == EFightMode.PVP && !controller.isPetControl && manager.isSkillEmpty())
			{
				// The next opponent command is accepted only once the local skill queue is empty.
				controller.isWaitingCommand = true;
			}
			return;
		}
		// 玩家放的技能还没放完
		if (!manager.isSkillEmpty())
			return;
		isWaitingAction = false;
		manager.moveToNextProcedure(ProcedureDefines.PROCEDURE_attackPhase);
	}
}
