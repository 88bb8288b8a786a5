// 战斗的各个阶段，和现在是哪一方的回合
// 一个回合：回合开始 → buff阶段 → 技能阶段(放技能、等移动) → 攻击阶段 → 结算阶段 → 回合结束，再换另一方
public class ProcedureDefines
{
	// 现在是我方(PetType为1)的回合；PVP里是自己的回合
	public static bool isPetRound = true;

	// 每一屏开始：提示关卡，入场
	public static ProcedureNewFight PROCEDURE_newFight = new ProcedureNewFight();

	// 回合开始：提示这是哪一方的回合
	public static ProcedureRoundStart PROCEDURE_roundStart = new ProcedureRoundStart();

	// 回合开始时触发的buff、天气（这时已经可以拖动宠物、点头像）
	public static ProcedureBuffPhase PROCEDURE_buffPhase = new ProcedureBuffPhase(false);

	// 放排好的技能，再等这一方移动
	public static ProcedureSkillPhase PROCEDURE_skillPhase = new ProcedureSkillPhase();

	// 攻击
	public static ProcedureAttackPhase PROCEDURE_attackPhase = new ProcedureAttackPhase();

	// 攻击后触发的buff、技能、事件
	public static ProcedureBuffPhase PROCEDURE_settlePhase = new ProcedureBuffPhase(true);

	// 回合结束：判断胜负，换一方或下一屏
	public static ProcedureRoundEnd PROCEDURE_roundEnd = new ProcedureRoundEnd();

	// 战斗结束：上报结果
	public static ProcedureFightEnd PROCEDURE_fightEnd = new ProcedureFightEnd();

	// 数据恢复后（Memo.restore）从这一方的回合开始重新走
	public static ProcedureDataRecoveryPhase PROCEDURE_dataRecoveryPhase = new ProcedureDataRecoveryPhase();
}
