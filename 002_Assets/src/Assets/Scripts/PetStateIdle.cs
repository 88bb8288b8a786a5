/*
 * Idle state kept as one lazily created instance, so every controller shares it and its target
 * field.
 */
using UnityEngine;

public class PetStateIdle : PetState
{
	private static PetStateIdle instance;
	public PetStateIdle()
	{

	}
	
	
	public static PetStateIdle GetInstance()
	{
		if( instance == null )
		{
			instance = new PetStateIdle();
		}
		return instance;
	}
	
}
