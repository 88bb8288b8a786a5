/*
 * Event with no tutorial: when the attribute has a character hint, it applies StrengthenState to
 * the grid's pet and finishes after 0.5 s; otherwise it finishes with no delay. It is created for
 * type 5, so triggerCallback leaves it registered on the grid.
 */
using UnityEngine;

public class PropertyTerrain : AbstractSpecialEvent
{
	public PropertyTerrain()
	{
	}

	protected override bool hasAppearEvent()
	{
        return true;
    }
	
	public override void triggerEvent()
	{
		base.triggerEvent();
		float time = 0.5f;
		if (string.IsNullOrEmpty(mAttribute.character_hint))
		{
			time = 0f;
		}
		else
		{
			(new StrengthenState()).Enter(mAttribute.grid.pet, mAttribute);
		}
		Invoke("triggerCallback", time);
        
    }
}
