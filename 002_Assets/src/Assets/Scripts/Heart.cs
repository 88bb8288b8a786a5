/*
 * Marks its grid as a heart obstacle. When triggered, it passes the negated param to the pet's
 * SetDamage, hides itself, scales the pet to 1.2 times its BossType at 0.2 s and back at 1.4 s,
 * and finishes at 1.5 s.
 */
using UnityEngine;

public class Heart : AbstractSpecialEvent
{
	private Pet targetPet;
	public Heart()
	{
		
	}

	public override void decorateGridAttribute( Grid grid )
	{
		base.decorateGridAttribute( grid );
		grid.mAttribute.obstacleType = EObstacleType.heart;
	}
	
	public override void triggerEvent()
	{
		base.triggerEvent();
		Pet pet = mAttribute.grid.pet;
        // param is converted through its string form, so a param of 50 gives SetDamage(-50).
        float hpvalue = float.Parse(mAttribute.param.ToString());
		pet.SetDamage(-hpvalue);
        sim.setVisiable(transform, false);
		Invoke("triggerCallback", 1.5f);
		this.targetPet = pet;
		Invoke("scaleBig", 0.2f);
		Invoke("scaleNormal", 1.4f);
	}

	protected override bool hasAppearEvent()
	{
        return true;
    }

	void scaleBig()
	{
		targetPet.transform.localScale = Vector3.one * 1.2f * (float)targetPet.mAttribute.BossType;
	}

	void scaleNormal()
	{
		targetPet.transform.localScale = Vector3.one * (float)targetPet.mAttribute.BossType;
	}
}
