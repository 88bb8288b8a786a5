/*
 * Death state that inherits the empty PetState hooks without overriding any.
 */
using UnityEngine;

public class PetStateDeath : PetState
{
	public PetStateDeath()
	{
	}
}
