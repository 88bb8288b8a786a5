/*
 * Base behaviour for an event placed on a board grid: decorateGridAttribute registers it in the
 * grid's specialEvents, admission plays the entry animation, and that animation's callback either
 * shows a first-time tutorial or hands the event to the pet manager. Subclasses override
 * triggerEvent and finish through triggerCallback, which notifies the pet manager and, except for
 * type 5, calls release to unregister the event from its grid.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class AbstractSpecialEvent :Environment
{
	public EventAttribute mAttribute;
	protected GameObject tutorial;

	public AbstractSpecialEvent()
	{
	}

	public virtual void decorateGridAttribute( Grid grid )
	{
		grid.mAttribute.specialEvents.Add( this );
		mAttribute.grid = grid;
	}

	public virtual void admission()
	{
        sim.setVisiable(transform, true);
		// The event moves from 0.744 along z above the grid position to 0.05 above it in 0.2
		// seconds, then admissionCallback is called by name on this GameObject, so renaming that
		// method breaks the chain.
		Animation3D.create(this.transform, this.mAttribute.grid.transform.localPosition + new Vector3(0, 0, 0.744f), this.mAttribute.grid.transform.localPosition + new Vector3(0, 0.05f, 0), 0.2f, "admissionCallback", gameObject);
	}

	private void showSmoke()
	{
 
	}

	public virtual void admissionCallback()
	{
		if (!hasAppearEvent())
		{
			eventTutorial();
		}
        else
        {
            GetPetManager().admissionCallback(this);
        }
	}

	public virtual void triggerEvent()
	{	
	}

	protected void triggerCallback()
	{
		GetPetManager().eventFinishCallback( this );

		// Type 5 events stay registered on their grid after firing.
		if (this.mAttribute.type != 5)
		{
		    release();
		}
	}

	public virtual void release()
	{
		mAttribute.grid.mAttribute.obstacleType = EObstacleType.none;
		mAttribute.grid.mAttribute.specialEvents.Remove(this);
		// memoryRelease runs one frame later by name, after the grid no longer lists this event.
		Invoke( "memoryRelease", Time.deltaTime );
	}

	protected virtual bool hasAppearEvent()
	{
		if (GameController.instance.FightMode != EFightMode.NORMAL)
		{
			return true;
		}
		// For example, type 2 checks the key "hasAppearEvent2"; outside normal fight mode the
		// tutorial is always skipped.
		string key = "hasAppearEvent" + mAttribute.type;
		bool isAppear = KeyChain.hasAppearKey(key);
		return isAppear;
	}

	protected virtual void eventTutorial()
	{
		tutorial = AlertController.Tips("MoshiDesc", tutorialConfirmClick);
	}

	protected virtual void tutorialConfirmClick(GameObject button)
	{
		tutorial.GetComponent<UIAlertClass>().ClosePanel(tutorial);
		GetPetManager().admissionCallback( this );
	}

	private void hintEvent()
	{
		// The hint needs a SummonedStation other than -1, only type 3 maps to a hint, and the
		// Environments flag limits it to one showing.
		if (mAttribute.SummonedStation == -1)
		{
			return;
		}
		EHintType hintType = EHintType.None;
		switch (mAttribute.type)
		{
			case 3:
			{
				hintType = EHintType.SummonBomb;
				break;
			}
		}
		if (hintType != EHintType.None)
		{
			if (!Environments.instance.hasHintEventBomb)
			{
				Environments.instance.hasHintEventBomb = true;
				(new EnvironmentHintState()).Enter(hintType);
			}
		}
	}

}
