/*
 * Spawns a "HeartEffect" object at the pet model's position, has DestroySelf remove it after 0.6
 * seconds, and returns the new component.
 */
using UnityEngine;

public class HeartAnimation : GameBase
{
	
	public const float HeartAnimationDuration = 0.6f;
	
	public static HeartAnimation create(Pet pet)
	{
		string name = "HeartEffect";
		
		HeartAnimation heart = ResourceCenter.create (name)
				.AddComponent<HeartAnimation> ();
			
		heart.transform.localPosition = pet.Model.position;
		
		heart.gameObject.AddComponent<DestroySelf>().delTime = HeartAnimationDuration;
		
		return heart;
	}
	
	
}
