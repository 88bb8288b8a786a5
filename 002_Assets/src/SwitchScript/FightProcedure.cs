// 战斗流程的一个阶段：PetManagerState.moveToNextProcedure进入(Enter)，之后每帧执行(Execute)，恢复上一阶段时退出(Exit)
// 这个基类本身什么都不做：战斗开始前的空阶段
public class FightProcedure
{
	/// <summary>
	/// Empty virtual defaults let each phase override only the hooks it needs.
	/// </summary>
	public virtual void Enter(PetManagerState manager)
	{
	}

	public virtual void Execute(PetManagerState manager)
	{
	}

	public virtual void Exit(PetManagerState manager)
	{
	}
}
