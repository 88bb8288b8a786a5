// 数据恢复后（Memo.restore把双方恢复到记下的样子）：从现在这一方的回合开始重新走
public class ProcedureDataRecoveryPhase : FightProcedure
{
	public override void Execute(PetManagerState manager)
	{
		// Leaves on its first Execute, so this phase lasts a single frame.
		manager.moveToNextProcedure(ProcedureDefines.PROCEDURE_roundStart);
	}
}
