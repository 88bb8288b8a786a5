/*
 * Moves a tutorial hand from the pet's NGUI position to the to position whenever the pet is in the
 * moveStart round state, pausing 0.5 seconds between runs.
 */
using UnityEngine;

public class TutorialArrowAnimation : GameBase
{
	private const float speed = 260F;
	public Vector3 from;
	public Vector3 to;
	public Pet pet;

	private bool isAnimating;

	private NewbieHandController handController;

	private void Start(){
		handController = GetComponent<NewbieHandController>();
	}

	private void Update(){
		if(isAnimating)	return;
		if(pet == null)	return;
		if(pet.roundState!=ERoundState.moveStart)	return;

		Vector3 localPet = Physics3D.worldToNGUI(pet.cacheTransform.localPosition);
		moveAnimation (localPet,to);
	}

	private void moveAnimation(Vector3 frompos, Vector3 topos){
		if(isAnimating)	return;
		handController.SetMove();
		isAnimating = true;
		from = frompos;
		to = topos;
		// At 260 units per second, a distance under 52 takes under 0.2 seconds, so the hand is
		// placed straight at to.
		float duration = Vector3.Distance (from, to) / speed;
		if(duration<0.2F){
			from = to;
		}
		Animation3D.create (transform, from, to,duration,"callback",null,true);
	}
	private void callback(){
		Invoke ("animationAgain",0.5F);
	}
	private void animationAgain(){
		isAnimating = false;
	}
}
