/*
 * Attached to a copy of a combo display. On Start it moves over the attacked pet, or to the origin
 * if there is none, makes its "sprite" child fully opaque, and removes itself after 0.5 seconds
 * through DestroySelf.
 */
using UnityEngine;

public class ComboCloneAnimation : GameBase
{
	public Pet beAttacker;

	void Start()
	{
		
		transform.localPosition = (beAttacker == null ) ? Vector3.zero: Physics3D
				.worldToNGUI(beAttacker.transform.localPosition);
		
		UISprite sprite = sim.search(transform,"sprite").GetComponent<UISprite>();
		
		sprite.alpha = 1;
		
		gameObject.AddComponent<DestroySelf>().delTime = 0.5f;
	}
}
