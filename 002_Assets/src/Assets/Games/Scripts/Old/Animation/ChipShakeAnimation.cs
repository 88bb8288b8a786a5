/*
 * Creates a "ChipShake" object at the given position, scaled by 1.5; its prefab must carry this
 * component. On Start, iTween shakes it by amount on x and y for duration seconds. Then the
 * callback runs and the object is released.
 */
using UnityEngine;

public class ChipShakeAnimation : GameBase
{	
	
	public float amount = 0.02f;
	public float duration = 1.0f;
	
	private voidDelegate callback;
	
	public static void init(Vector3 pos,voidDelegate call)
	{
		GameObject node = ResourceCenter.createUI("ChipShake",(Transform)null);
		node.transform.localPosition =pos;
		node.transform.localScale = Vector3.one * 1.5f;
		node.GetComponent<ChipShakeAnimation>().callback = call;
	}

	void Start()
	{
		iTween.ShakePosition(gameObject,new Vector3(amount,amount,0),duration);
		
		Invoke("release",duration);

	}
		
		
	void release()
	{
		
		if(callback!=null){
			callback();
		}
		
			sim.release(transform);
	}
	
	
}
