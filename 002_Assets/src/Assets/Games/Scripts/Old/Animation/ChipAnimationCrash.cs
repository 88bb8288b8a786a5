/*
 * Shows a chip that breaks into three sprites. init creates the "ChipAnimCrash0" prefab, which
 * must already carry this component, stores the callback and places the prefab. On Start each
 * piece tweens from where it sits to its configured offset over 0.5 seconds. At 0.7 seconds the
 * callback runs and the object is released.
 */
using UnityEngine;
/*
 * 碎片动画，碎裂动画之后回调
 * */
public class ChipAnimationCrash : GameBase
{
	
	public UISprite left;
	public UISprite right;
	public UISprite down;
	public Vector3 leftPosition =  new Vector3(-50,100,0);
	public Vector3 rightPosition = new Vector3(50,70,0);
	public Vector3 downPosition =  new Vector3(-25,-50,0);
	
	private voidDelegate animCallback;
	private Vector3 animPos;

	public static void init(Vector3 pos,voidDelegate callback)
	{
		string name ="ChipAnimCrash0";
		
		GameObject chip =  ResourceCenter.createUI(name,GameUIController.instance.UIHint.transform);
		ChipAnimationCrash chipAnim = chip.GetComponent<ChipAnimationCrash>();
		chipAnim.animCallback = callback;
		
		chip.transform.localPosition = Physics3D.worldToNGUI(pos);
		
		
	}
	
	void Start()
	{
		float duration = 0.5f;
		
		Animation3D.create(left.transform,left.transform.localPosition,leftPosition,duration); 
	
	    Animation3D.create(right.transform,right.transform.localPosition,rightPosition,duration);
	
		Animation3D.create(down.transform,down.transform.localPosition ,downPosition,duration);
		
		// Fires 0.2 seconds after the 0.5-second tweens end, so the pieces have stopped moving.
		Invoke("animFinish",0.7f);
	}
	
	private void animFinish()
	{
		if(animCallback!=null)
			animCallback();
		sim.release(transform);
	}
}
