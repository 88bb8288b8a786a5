/*
 * After a delay, scales a pet up to 1.2 or down to 0.8 times its BossType, then back to BossType
 * after duration seconds.
 */
using UnityEngine;

public class LargenState
{
	private Pet targetPet;
	
	float delay = 0;

    bool large = true;

    float duration = 0.5f;
    
	public LargenState()
	{
	}

    public void Enter(Pet target , float delay_time, bool bLarge = true,float fDuration = 0.5f)
	{
		this.targetPet = target;
		this.delay = delay_time;

        large = bLarge;
        duration = fDuration;

		AppTimer.Call(largen,delay);
	}

	private void largen()
	{
        if (large)
        {
			// BossType is the base scale: for BossType 2 the pet goes to 2.4 when enlarging, then
			// back to 2.
			targetPet.transform.localScale = Vector3.one * 1.2f * targetPet.mAttribute.BossType;
        }
        else
        {
			targetPet.transform.localScale = Vector3.one * 0.8f * targetPet.mAttribute.BossType;
        }

        AppTimer.Call(toNormal, duration);
	}

    private void toNormal()
    {
        targetPet.transform.localScale = Vector3.one * 1 * targetPet.mAttribute.BossType;
    }
}
