/*
 * Plays a bounce-and-settle drop. Begin raises the object 80 units above startPos, then drops it
 * back, then raises it 50 units, then moves it to endPos, with each leg taking 0.25 seconds. Each
 * tween names the next method by string, so renaming Step2, Step3, Step4 or Delete ends the chain.
 * Delete needs callback to be set.
 */
using UnityEngine;

public class DropAnimation : MonoBehaviour {
	
	public voidDelegate callback;
	
	Vector3 startPos = Vector3.zero;
	public Vector3 endPos = new Vector3(0,0,0);
	
	void Start () {
		// Start runs before the object's first frame update, so a Begin call made earlier tweens
		// from Vector3.zero.
		startPos = transform.localPosition;
	}
	
	public void Begin()
	{
		TweenPosition TweenScale = TweenPosition.Begin(gameObject,0.25f,startPos+new Vector3(0,80f,0));
		TweenScale.eventReceiver = gameObject;
		TweenScale.ignoreTimeScale = false;
		TweenScale.callWhenFinished = "Step2";
	}
	
	void Step2()
	{
		TweenPosition TweenScale = TweenPosition.Begin(gameObject,0.25f,startPos+new Vector3(0,0f,0));
		TweenScale.eventReceiver = gameObject;
		TweenScale.ignoreTimeScale = false;
		TweenScale.callWhenFinished = "Step3";
		
	}

	void Step3()
	{
		TweenPosition TweenScale = TweenPosition.Begin(gameObject,0.25f,startPos+new Vector3(0,50f,0));
		TweenScale.eventReceiver = gameObject;
		TweenScale.ignoreTimeScale = false;
		TweenScale.callWhenFinished = "Step4";
	}
	
	void Step4()
	{
		TweenPosition TweenScale = TweenPosition.Begin(gameObject,0.25f,endPos);
		TweenScale.eventReceiver = gameObject;
		TweenScale.ignoreTimeScale = false;
		TweenScale.callWhenFinished = "Delete";
	}
	
	void Delete()
	{
		callback();
		NGUITools.Destroy(gameObject);
	}
}
