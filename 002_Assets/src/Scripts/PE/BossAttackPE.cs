/*
 * Plays a boss pet's attack effects by weapon kind; the Pao, LGun and EGun checks are independent,
 * so a pet that matches several runs each one.
 */
using UnityEngine;

public class BossAttackPE : PE
{
	private Pet pet;
	
	public BossAttackPE ()
	{
	}

	public override void show (Pet pt)
	{
		base.show (pt);
		
		this.pet = pt;

        // Pao chain: attackPE_Boss is hidden and shown again after 0.75 s; 0.2 s later, 0.95 s
        // after show, the impact effect appears at CurrentBeAttacker, which is read at that
        // moment.
        if (this.pet.isPao())
        {
            this.sim.disable(this.pet.attackPE_Boss);
            GameObject delayGO = new GameObject();
            PEDelay pd = delayGO.AddComponent<PEDelay>();
            pd.showPE(0.75f, this.showPaoPe);
        }

        if(this.pet.isLGun())
        {
            
            sim.disable(pet.attackPE);
            // Boss attack index 2 delays showing the effect again to 0.7 s; other indices use 0.1
            // s.
            if (this.pet.ac.bossAtkIndex == 2)
            {
                this.sim.safeGetCompontent<BoxingPEMono>(pet.attackPE).enable(0.7f);
            }
            else
            {
                sim.safeGetCompontent<BoxingPEMono>(pet.attackPE).enable(0.1f);
            }
        }

        if (this.pet.isEGun())
        {
            sim.disable(pet.attackPE);

            // For EGun, index 2 shows the effect again after 0.4 s; other indices show it at once.
            if (this.pet.ac.bossAtkIndex == 2)
            {
                Debug.LogError("isEGun bossAtkIndex " + this.pet.ac.bossAtkIndex);
                this.sim.safeGetCompontent<BoxingPEMono>(pet.attackPE).enable(0.4f);
            }
            else
            {
                this.sim.enable(pet.attackPE);
            }
        }
	}

    private void showPaoPe()
    {
        this.sim.enable(pet.attackPE_Boss);
        GameObject delayGO = new GameObject();
        PEDelay pd = delayGO.AddComponent<PEDelay>();
        pd.showPE(0.2f, this.showPaoEffect);
    }

    private void showPaoEffect()
    {
        GameObject go = ResourceCenter.create("fx_078");

        Vector3 centerPosition = this.pet.CurrentBeAttacker.transform.localPosition;

        go.transform.localPosition = centerPosition;
        go.name = "paoEffect";

        DestroySelf ds = go.AddComponent<DestroySelf>();
        ds.delTime = 2.5f;
    }
}
