/*
 * Rises a number 50 units upward and then removes it. Anim stores the text and starts the rise at
 * once when it contains "+", otherwise after 0.25 seconds; animationCallback then adds
 * DestroySelf.
 */
using UnityEngine;

public class NumberAnimation:GameBase{
	public UIFont[] fonts;
	public string numberStr = "0";

	public void Anim(string strShow){
		numberStr = strShow;
		if(numberStr.Contains("+")){
			Animation ();
		}else{
			Invoke ("Animation", 0.25F);
		}
	}

	public void Animation(){
		gameObject.SetActive (true);
		float duration = 0.8F;
		if (numberStr.Contains ("+"))
			duration = 0.5F;
		Animation3D.create (transform, transform.localPosition, transform.localPosition + new Vector3 (0F, 50F, 0F), duration, "animationCallback", null, true);
	}

	void animationCallback(){
		gameObject.AddComponent<DestroySelf> ();
	}



}
