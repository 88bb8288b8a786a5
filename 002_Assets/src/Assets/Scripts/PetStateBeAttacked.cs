/*
 * Being-attacked state whose three hooks only call the empty base versions, so entering it changes
 * no behaviour.
 */
using UnityEngine;

public class PetStateBeAttacked : PetState
{
	public PetStateBeAttacked()
	{
	}
	
	
	
	public override void Enter( PetController pet )
	{
		base.Enter( pet );
		
	}
	
	
	public override void Execute( PetController pet )
	{
		base.Execute( pet );
		
	}
	
	
	public override void Exit( PetController pet )
	{
		base.Exit( pet );
		
	}

}
