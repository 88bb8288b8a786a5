/*
 * Attack state whose Enter, Execute and Exit only forward to the empty base hooks.
 */
using UnityEngine;

public class PetStateAttack : PetState
{
	public PetStateAttack()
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
