/*
 * Singleton marker for the grid a pet is moving to. It is made once, on the first Enter. It is
 * shown at the grid when a PetType 1 pet starts moving, and hidden when the move ends or the grid
 * is null; release frees it and clears the singleton.
 */
using UnityEngine;

public class MoveHighlightState
{
	private Transform ts;
	
	public static MoveHighlightState instance;

	private iSimple sim = new iSimple();
	
	public MoveHighlightState()
	{
	}

	public void Enter( AbstractPet pet , Grid mTempGrid)
	{
		if(ts==null)
		{
			ts = ResourceCenter.create("moveHint","MoveHighLight").transform;
			
			ts.renderer.material.mainTexture = ResourceCenter.createTexture("highlight");
			
			ts.localScale = Defines.HighlightScale;
			
			// Scale is set only at creation, so the first Enter decides it for all later calls.
			if(mTempGrid != null)
				ts.localScale = 240 * Vector3.one;
			
			sim.setVisiable(ts,false);
		}

		if(mTempGrid != null && pet.mAttribute.PetType == 1)
		{			
			if(pet.roundState == ERoundState.moveStart)
			{
				ts.localPosition = mTempGrid.mAttribute.position;
				sim.setVisiable(ts,true);
			}
			else if( pet.roundState == ERoundState.moveEnd )
			{
				sim.setVisiable(ts,false);
			}
		}
		else if( mTempGrid == null)
		{
			sim.setVisiable(ts,false);
		}


	}
	
	public void Exit()
	{
		sim.setVisiable(ts,false);
	}
	
	public void release()
	{
		if(ts!=null)
		{
			MemoryManager.release(ts.gameObject);
		}
		
		instance =  null;
	}

	public static MoveHighlightState GetInstance()
	{
		if(instance == null)
		{
			instance = new MoveHighlightState();
		}
		return instance;
	}
}
