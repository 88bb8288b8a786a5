/*
 * Connects the world-boss fight to its server. Outgoing damage goes through
 * GameController.bossConnect, split into a normal-attack slot and a skill slot. Incoming updates
 * refresh GameUIBoss and overwrite the boss's local HP. The fail and success commands both end the
 * game first and then open GameUIBossBalance, with panel 1 for a kill and 2 for a failure.
 */
using System.Collections.Generic;

// 世界boss战和服务器之间：打到boss的伤害交给服务器(notifyDamage)；服务器的排名、boss血量(commandUpdate)和结果(commandSuccess、commandFail)显示出来
// boss的血量以服务器为准
public class CommunicationBossWar
{
	private static CommunicationBossWar m_instance;

	public static CommunicationBossWar instance
	{
		get
		{
			if (m_instance == null)
				m_instance = new CommunicationBossWar();
			return m_instance;
		}
		set
		{
			m_instance = value;
		}
	}

	// 对boss造成的伤害（负数是加血）：type为0是普通攻击，其他（交叉攻击、buff）算技能伤害
	public void notifyDamage(Pet pet, int damage, int type = 1)
	{
		// Only damage to a PetType 2 target in BOSS mode is reported; all other hits are ignored.
		if (GameController.instance.FightMode != EFightMode.BOSS || pet.mAttribute.PetType != 2)
			return;
		if (type == 0)
		{
			GameController.instance.bossConnect.sendHarmData(damage, 0);
		}
		else
		{
			GameController.instance.bossConnect.sendHarmData(0, damage);
		}
	}

	// 伤害排行[昵称, 伤害]、boss现在的血量、自己的排名和伤害
	public void commandUpdate(List<string[]> rankList, int bossHP, int selfRank, int selfDamage)
	{
		// Updates that arrive after game over are dropped, so a finished fight is not redrawn.
		if (GameController.instance.GameState == EGameState.GameOver)
			return;
		GameUIBoss ui = GameUIController.instance.UIBoss.GetComponent<GameUIBoss>();
		ui.refreshRankUI(rankList);
		ui.refreshSelfRank(selfRank, selfDamage);
		foreach (Pet monster in ApplicationBase.GetPetManager().getMonsters())
		{
			if (monster.isBoss())
			{
				// Server HP replaces local HP, and the bar gets HP/MaxHP; 3000 of 12000 gives
				// 0.25.
				monster.SetHP(bossHP);
				ui.refreshBossHPUI((float)bossHP / monster.mAttribute.MaxHP);
			}
		}
	}

	// boss没被打死，活动结束
	public void commandFail(int selfDamage, int selfRank, int coin, List<PlayerStruct.AwardBonus> awardList)
	{
		GameController.instance.endGame();
		GameUIBossBalance.show(2).fail(selfDamage, selfRank, coin, awardList);
	}

	// boss被打死了，killer为自己打出了最后一击
	public void commandSuccess(int selfDamage, int selfRank, int coin, List<PlayerStruct.AwardBonus> awardList, bool killer)
	{
		GameController.instance.endGame();
		GameUIBossBalance.show(1).success(selfDamage, selfRank, coin, awardList, killer);
	}
}
