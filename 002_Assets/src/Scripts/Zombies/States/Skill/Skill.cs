/*
 * Applies a skill's outcome on one cell. Effect damages or heals the pet on targetGrid, reports
 * the hit for the boss fight and adds states. It then schedules the effect object to destroy
 * itself after lifeTime. The summon subclasses override Effect and also end with release.
 */
using System.Collections.Generic;

// 技能在一个格子上的效果，挂在这个格子的技能特效上
public class Skill : GameBase {
	public SkillInformation skillInfo;
	public SkillBack skillBack;
	public Grid targetGrid;

	// 特效留在场上的时间（放技能的宠物2秒后结束技能）
	protected const float lifeTime = 2f;

	public virtual void Effect()
	{
		Pet target = targetGrid == null ? null : targetGrid.pet;
		// Dead pets and the non-first cells of a multi-cell pet are skipped, but release still
		// runs.
		if (target != null && target.mAttribute.HP > 0 && isFirstGrid(target)) {
			if (skillBack.damage != 0) {
				target.SetDamage(skillBack.damage, targetGrid);
				CommunicationBossWar.instance.notifyDamage(target, skillBack.damage);
				if (skillBack.damage > 0) {
					target.beAttackedAction(false, null);
				}
			}
			foreach (int stateID in skillBack.states) {
				target.gainNewBuff(stateID);
			}
		}
		release();
	}

	// 大boss占四个格子：只在范围里它的第一个格子上结算一次
	private bool isFirstGrid(Pet target)
	{
		List<int> standing = analysis.standingGrids(target, target.grid.gridNum);
		foreach (int index in Adapter.ValidSkillMap(skillInfo)) {
			if (standing.Contains(index)) {
				return index == targetGrid.gridNum;
			}
		}
		return true;
	}

	protected void release()
	{
		// The guard keeps repeated release calls from stacking DestroySelf components.
		if (GetComponent<DestroySelf>() == null) {
			gameObject.AddComponent<DestroySelf>().delTime = lifeTime;
		}
	}
}
