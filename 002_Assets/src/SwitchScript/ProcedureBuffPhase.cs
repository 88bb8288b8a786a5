// buff阶段：把触发了的buff逐个结算完，再放天气；攻击后的这一阶段(afterAttack)还要放buff触发的技能、结算踩到的事件
// 回合开始的buff阶段完了进入技能阶段（有一方全死了就直接回合结束），攻击后的完了回合结束
public class ProcedureBuffPhase : FightProcedure
{
	private const int NONE = 0;
	private const int BUFF = 1;
	private const int SKILL = 2;
	private const int WEATHER = 3;
	private const int EVENT = 4;

	/// <summary>
	/// True for the phase after attacks, which adds the skill and event steps and always ends the
	/// round.
	/// </summary>
	private bool afterAttack;
	// 正在等结算完的是哪一种
	private int running;

	public ProcedureBuffPhase(bool afterAttack)
	{
		this.afterAttack = afterAttack;
	}

	public override void Enter(PetManagerState manager)
	{
		running = NONE;
	}

	public override void Execute(PetManagerState manager)
	{
		// One item is started per frame, and later frames wait here until that kind reports it has
		// finished.
		if (running != NONE && !isRunningFinish(manager))
			return;
		running = NONE;

		// After every item the queues are checked again from the top, so buffs added by a skill
		// run before the next skill, weather or event.
		if (!manager.isBuffEmpty())
		{
			running = BUFF;
			manager.buffMoveNext();
			return;
		}
		if (afterAttack && !manager.isSkillEmpty())
		{
			running = SKILL;
			// buff触发的技能回放时会自己再触发，录像不记
			Video.instance.isNoting = false;
			manager.skillMoveNext();
			Video.instance.isNoting = true;
			return;
		}
		if (!manager.isWeatherEmpty())
		{
			running = WEATHER;
			manager.weatherMoveNext();
			return;
		}
		if (afterAttack && !manager.isEventEmpty())
		{
			running = EVENT;
			manager.eventMoveNext();
			return;
		}

		if (afterAttack)
		{
			manager.moveToNextProcedure(ProcedureDefines.PROCEDURE_roundEnd);
			return;
		}
		// Round-start only: waits for death animations, then ends the round early if either side
		// has been wiped out.
		if (!manager.deathFinish())
			return;
		if (manager.isMonsterAllDeath() || manager.isPetAllDeath())
		{
			manager.moveToNextProcedure(ProcedureDefines.PROCEDURE_roundEnd);
			return;
		}
		manager.moveToNextProcedure(ProcedureDefines.PROCEDURE_skillPhase);
	}

	private bool isRunningFinish(PetManagerState manager)
	{
		switch (running)
		{
			case BUFF:
				return manager.IsCurrentBuffFinish();
			case SKILL:
				return manager.IsCurrentSkillFinish;
			case WEATHER:
				return manager.IsCurrentWeatherFinish();
			case EVENT:
				return manager.IsCurrentEventFinish();
		}
		// With running set to NONE this reports finished, so the first frame goes ahead.
		return true;
	}
}
