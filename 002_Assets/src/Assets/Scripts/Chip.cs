/*
 * The trigger depends on the pet on the grid: a pet with PetType 1 adds one to the UI chip count
 * and plays the chip animation, and any other pet plays a shake and then a crash animation with
 * particles. Both paths end in triggerCallback, which releases the event.
 */
using UnityEngine;

public class Chip : AbstractSpecialEvent
{
	private GameObject _chipIcon;

	public Chip()
	{
	}

	public override void admission()
	{
		base.admission();
	}

	public override void triggerEvent()
	{
		base.triggerEvent();
		// The grid must hold a pet when this runs, because its PetType is read directly.
		if (mAttribute.grid.pet.mAttribute.PetType == 1)
		{
			GameUIController.instance.chipCount ++;
		}
        sim.setVisiable(transform, false);
		Pet pet = mAttribute.grid.pet;
		if (pet.mAttribute.PetType == 1)
		{
			ChipAnimation.create(mAttribute.grid.mAttribute.position, triggerCallback);
		}
		else 
		{
			shakeAnim();
		}
	}

	protected override void eventTutorial()
	{
		tutorial = AlertController.Tips("MoshiDesc", tutorialConfirmClick);
	}

	private void shakeAnim()
	{
		ChipShakeAnimation.init(Physics3D.worldToNGUI(base.transform.localPosition), crashAnim);
	}

	private void crashAnim()
	{
		ChipAnimationCrash.init(mAttribute.grid.mAttribute.position, triggerCallback);
		ChipCrashPE.init(mAttribute.grid.mAttribute.position);
	}

	private GameObject chipIcon
	{
		get
		{
			if (_chipIcon == null)
			{
				// Found by searching for the child named "ChipIcon" on first access and cached
				// after that.
				_chipIcon = sim.search(transform, "ChipIcon").gameObject;
			}
			return _chipIcon;
		}
	}
}
