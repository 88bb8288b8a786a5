// 回合结束：等死亡动画、掉落都完了，判断胜负：怪物全死了进下一屏或战斗胜利，我方全死了战斗失败，
// 否则换另一方的回合（敌方回合结束时回合数加一）
public class ProcedureRoundEnd : FightProcedure
{
	public override void Execute(PetManagerState manager)
	{
		// Waits every frame until deaths and drops are done, so the outcome is judged on the final
		// state.
		if (!manager.deathFinish() || !manager.isDropEmpty())
			return;
		// Monsters are checked first, so if both sides are dead the battle counts as a win.
		if (manager.isMonsterAllDeath())
		{
			if (Cloud.instance.hasNextScreen())
			{
				GameController.instance.nextScreen();
				manager.moveToNextProcedure(ProcedureDefines.PROCEDURE_newFight);
				return;
			}
			ProcedureDefines.PROCEDURE_fightEnd.win = true;
			manager.moveToNextProcedure(ProcedureDefines.PROCEDURE_fightEnd);
			return;
		}
		if (manager.isPetAllDeath())
		{
			ProcedureDefines.PROCEDURE_fightEnd.win = false;
			manager.moveToNextProcedure(ProcedureDefines.PROCEDURE_fightEnd);
			return;
		}
		// The round count rises when the enemy round ends: pet round, enemy round, then the count
		// goes up by one.
		if (!ProcedureDefines.isPetRound)
		{
			manager.RoundCount++;
		}
		ProcedureDefines.isPetRound = !ProcedureDefines.isPetRound;
		manager.moveToNextProcedure(ProcedureDefines.PROCEDURE_roundStart);
	}
}
