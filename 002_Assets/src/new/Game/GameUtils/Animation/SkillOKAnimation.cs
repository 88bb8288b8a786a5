/*
 * One second after Start, adds DestroySelf with delTime set to the last frame's duration.
 */
using UnityEngine;

public class SkillOKAnimation : GameBase
{
	private void Start(){
		Invoke("releaseSkillOK", 1F);
	}
	private void anim(){
	}

	private void releaseSkillOK ()
	{
		gameObject.AddComponent<DestroySelf> ().delTime = Time.deltaTime;
	}
}
