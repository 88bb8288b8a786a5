/*
 * Spawns the hit effect for a target shielded by huzhao: a huzhao effect plus a hit effect, both
 * placed at the target's model and destroyed after 1 s. As in BeatenPE, the last part of the
 * attacker's pet_model picks the name and delay, but with its own table and gun_sd as the default.
 * Targets with BossType 2 get the _BOSS variants. This component's GameObject is destroyed 1.5 s
 * after show.
 */
using UnityEngine;

public class HuzhaoBeatenPE : MonoBehaviour
{
	private const string gun_sd = "fx_089";
	private const string gun_gsq = "fx_091";
    private const string sword = "fx_092";

	private const string huzhao = "fx_090_huzhao";

    private const string gun_sd_boss = "fx_089_BOSS";
    private const string gun_gsq_boss = "fx_091_BOSS";
    private const string sword_boss = "fx_092_BOSS";
    private const string huzhao_boss = "fx_090_huzhao_BOSS";

	string vfxName;
	private Pet attacker;
	private Pet beAttacker;
	
	public void show(Pet _attacker,Pet _beAttacker)
	{
		this.attacker = _attacker;
		this.beAttacker = _beAttacker;

		string mode = attacker.mAttribute.staticAttribute.pet_model;
		string[] mode_sps = mode.Split('_');
		// For example, "X_GSJJQ" gives type GSJJQ, which shares gun_gsq with GSQ.
		string type = mode_sps[mode_sps.Length-1];
        float delay = 0.0f;

		switch(type)
		{
        case "GSQ":
        case "GSJJQ":
            vfxName = gun_gsq;
		    break;
		case "SD":
		    vfxName = gun_sd;
		    break;
        case "GSP":
            delay = 0.3f;
            vfxName = gun_sd;
            break;
        case "QT":
        // QT and GJ both use sword; a boss that is attacking waits 0.5 s for index 1 and 0.6 s for
        // index 0 or 2.
        case "GJ":
            vfxName = sword;
            if (attacker.isBoss() && attacker.isBossAttacking)
            {
                if (attacker.ac.bossAtkIndex != 1)
                    vfxName = sword;

                if (attacker.ac.bossAtkIndex == 1)
                {
                    delay = 0.5f;
                }
                else if (attacker.ac.bossAtkIndex == 2)
                {
                    delay = 0.6f;
                }
                else if (attacker.ac.bossAtkIndex == 0)
                {
                    delay = 0.6f;
                }
            }
            break;
        case "STD":
            vfxName = sword;
            if (attacker.isBoss() && attacker.isBossAttacking
                && attacker.ac.bossAtkIndex == 0)
            {
                delay = 0.4f;
            }
            break;
        default:
            vfxName = gun_sd;
            break;
		}

        // Overrides the switch delay: 0.7 s for a boss attacking with index 2, else 0.2 s.
        if (attacker.isLGun())
        {
            if (attacker.isBoss() && attacker.isBossAttacking
                && attacker.ac.bossAtkIndex == 2)
            {
                delay = 0.7f;
            }
            else
                delay = 0.2f;
        }

		// The delayed call runs on a separate PEDelay object, so the 1.5 s destroy below does not
		// cancel it.
		if(delay>0.0f)
		{
			GameObject delayGO = new GameObject();
			PEDelay pd = delayGO.AddComponent<PEDelay>();
			pd.showPE(delay,showPE);
		}
		else
		{
			showPE();
		}

		Destroy(gameObject,1.50f);
	}
	
	private void showPE()
	{
		if( beAttacker == null)
			return ;
		
		if( beAttacker.transform == null )
			return ;

		string huzhaoName = huzhao;
        if (beAttacker.mAttribute.BossType == 2)
        {
            // Appending _BOSS turns each hit name into its matching boss constant, for example
            // gun_sd into gun_sd_boss.
            vfxName += "_BOSS";
            huzhaoName = huzhao_boss;
        }

		GameObject huzhaoGo = ResourceCenter.create(huzhaoName);
		huzhaoGo.transform.localPosition = beAttacker.Model.position;
		huzhaoGo.name = "huzhaoEffect";		
		huzhaoGo.AddComponent<DestroySelf>().delTime = 1.0f;	

		GameObject go = ResourceCenter.create(vfxName);
		go.transform.localPosition = beAttacker.Model.position;
		
		go.transform.LookAt(attacker.Model.position);
		
		go.name = "huzhaoBeatenPE";
		go.AddComponent<DestroySelf>().delTime = 1.0f;	
	}
}
