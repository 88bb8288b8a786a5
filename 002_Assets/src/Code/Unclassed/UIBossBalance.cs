/*
 * Shows the boss-fight result panel; only type 3 is handled, and it passes the player's total
 * damage and rank from the boss UI.
 */
using UnityEngine;

public class BossBalance {
	
	GameUIBossBalance balanceUI;
	
    public void balance(int type)
    {
		
		if(type == 3)
        {
			//自己死了
			
			balanceUI = GameUIBossBalance.show(type);
			
			balanceUI.selfDeath(uiboss.selfTotalDamage,uiboss.selfRankInformation);
        }
    }
	
	private GameUIBoss uiboss{
		get{
			return GameUIController.instance.UIBoss.GetComponent<GameUIBoss>();
		}
	}
}
