/*
 * Base state with empty Enter, Execute and Exit hooks; target is set by the state machine's
 * setState.
 */
using UnityEngine;

public class PetState
{
	public PetController target;
	
	public PetState()
	{
	}

	public virtual void Enter( PetController pet )
	{
	
	}
	

	public virtual void Execute( PetController pet )
	{
		
	}
	
	
	public virtual void Exit( PetController pet )
	{
		
	}

}
