/*
 * Spawns a "ChipAnim" UI object at a world position mapped to NGUI space. After 0.6 seconds it
 * starts a fireworks animation 60 units higher, passes the caller's callback on to it, and
 * releases itself.
 */
using UnityEngine;
public class ChipAnimation : GameBase
{
 
	private voidDelegate animCallback;

	public static void create(Vector3 pos,voidDelegate callback)
	{
		GameObject points =  ResourceCenter.createUI("ChipAnim",GameUIController.instance.UIHint.transform);
		
		points.transform.localPosition = Physics3D.worldToNGUI(pos);
		
		ChipAnimation chipAnim = points.AddComponent<ChipAnimation>();
		chipAnim.animCallback = callback;
	}
	
	void Start()
	{
		Invoke("animationFinish",0.6f);
	}
	
	private void animationFinish()
	{
		FireworksAnimation.create(transform.localPosition + new Vector3(0,60,0),animCallback);
		sim.release(transform);
	}
	
}
