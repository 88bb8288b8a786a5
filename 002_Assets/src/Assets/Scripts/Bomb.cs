/*
 * When triggered, plays an effect on every non-null grid in the event grid's theFour list, damages
 * the pet on each of those grids, then hides itself. Timed invokes shrink the hit pets and shake
 * the camera at 0.2 s, restore their scale at 1.5 s, and finish through triggerCallback at 1.5 s.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bomb : AbstractSpecialEvent
{
    private List<Pet> petsBomb = null;
    public Bomb()
	{
		
	}

	public override void triggerEvent()
	{
		base.triggerEvent();
		Grid grid = mAttribute.grid;
        List<Grid> grids = grid.theFour;
        foreach (Grid token in grids)
        {
            if (token == null)
                continue;
            BombEffect.create(token.transform.localPosition);
            if (token.pet == null)
            {
                continue;
            }
            Pet pet = token.pet;
            // Damage is per mille of max HP: MaxHP 2000 with param 150 gives 2000 × 150 × 0.001 =
            // 300.
            float hurtVal = pet.mAttribute.MaxHP * mAttribute.param * 0.001f;
            pet.SetDamage(hurtVal);
            pet.beAttackedAction(false);
            if (petsBomb == null)
            {
                petsBomb = new List<Pet>();
            }
            petsBomb.Add(pet);

        }
        sim.setVisiable(transform, false);
        Invoke("triggerCallback", 1.5f);
        Invoke("_scaleSmall", 0.2f);
        Invoke("_scaleNormal", 1.5f);
    }
	
	protected override bool hasAppearEvent()
	{
        // Always true, so bombs never show a tutorial.
        return true;
    }

	protected override void eventTutorial()
	{
		base.eventTutorial();
	}

    void _scaleSmall()
    {
        _scalePets(true);
        Environments.instance.shakeCameraDelay(0f, 0.2f, new Vector3(0f, 0.4f, 0f));
    }

    void _scaleNormal()
    {
        _scalePets();
    }

    void _scalePets(bool small = false)
    {
        if (petsBomb == null)
        {
            return;
        }
        foreach (Pet pet in petsBomb)
        {
            if (small)
            {
                // Scale is based on BossType, so a pet with BossType 2 shrinks to 1.6 and then
                // returns to 2.
                pet.transform.localScale = Vector3.one * 0.8f * (float)pet.mAttribute.BossType;
            }
            else
            {
                pet.transform.localScale = Vector3.one * (float)pet.mAttribute.BossType;
            }
        }
    }
}
