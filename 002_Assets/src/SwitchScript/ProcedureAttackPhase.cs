// 攻击阶段：被攻击者一个一个来，它的攻击者逐个做准备动作，然后一起攻击，都打完换下一个被攻击者；
// 普通攻击都打完后boss攻击（boss逐个或一齐打它的目标），打完进入结算阶段
public class ProcedureAttackPhase : FightProcedure
{
	private const int NEXT_BEATTACKER = 0;
	private const int PREPARE = 1;
	private const int ATTACKING = 2;
	private const int BOSS_ATTACKING = 3;

	/// <summary>
	/// Current step of the loop; each Execute call handles one step and returns.
	/// </summary>
	private int step;
	private bool preparing;

	public override void Enter(PetManagerState manager)
	{
		step = NEXT_BEATTACKER;
		preparing = false;
		// 移动完了：雾跟着我方宠物站的地方散开
		GameController.instance.gameManager.weatherController.updateWeather();
		manager.transitToAttackPhase();
	}

	public override void Execute(PetManagerState manager)
	{
		switch (step)
		{
			case NEXT_BEATTACKER:
				// No defenders are left, including an empty list at the start, so the boss attack
				// begins directly.
				if (manager.isBeAttackerEmpty())
				{
					step = BOSS_ATTACKING;
					manager.bossAttackStart();
					return;
				}
				step = PREPARE;
				preparing = false;
				return;
			case PREPARE:
				// preparing marks that an attacker's preparation has started; the next one starts
				// only after IsCurrentPrepareAttackerFinish.
				if (preparing && !manager.IsCurrentPrepareAttackerFinish)
					return;
				preparing = false;
				if (!manager.isPrepareAttackerEmpty())
				{
					preparing = true;
					manager.prepareAttackerMoveNext();
					return;
				}
				step = ATTACKING;
				manager.attackingStart();
				return;
			case ATTACKING:
				if (!manager.isCurrentAttackFinish())
					return;
				step = NEXT_BEATTACKER;
				manager.beAttackerMoveNext();
				return;
			case BOSS_ATTACKING:
				// Moves on to settlement only once no pet still has isBossAttacking set.
				foreach (Pet pet in manager.getAll())
				{
					if (pet.isBossAttacking)
						return;
				}
				manager.moveToNextProcedure(ProcedureDefines.PROCEDURE_settlePhase);
				return;
		}
	}
}
