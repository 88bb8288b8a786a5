/*
 * Base state whose virtual Enter for an AbstractPet does nothing.
 */
using UnityEngine;

public class AbstractState 
{

	
	public AbstractState()
	{
	}
	
	public virtual void Enter(AbstractPet pet)
	{
	}

}
