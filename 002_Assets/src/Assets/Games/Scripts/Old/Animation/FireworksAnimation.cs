/*
 * Creates the "SpriteAnimation" UI object at a given NGUI local position. After 0.6 seconds it
 * runs the optional callback and releases the object.
 */
using UnityEngine;

public class FireworksAnimation : GameBase
{

	public voidDelegate animCallback;
	public static void create(Vector3 pos,voidDelegate callback)
	{
		GameObject anim = ResourceCenter.createUI("SpriteAnimation",GameUIController.instance.UIHint.transform);
		anim.transform.localPosition = pos;
		FireworksAnimation fireAnim = anim.AddComponent<FireworksAnimation>();
		fireAnim.animCallback = callback;
	}
	
	void Start()
	{
		Invoke("animationFinish",0.6f);
	}
	
	private void animationFinish()
	{
		if(animCallback!=null)
			animCallback();
		sim.release(transform);
	}
   
}
