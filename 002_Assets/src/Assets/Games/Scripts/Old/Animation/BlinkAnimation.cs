/*
 * Toggles the object's visibility on each blink call. It starts as shown, so the first call hides
 * it.
 */
using UnityEngine;

public class BlinkAnimation : GameBase
{

	protected void blink()
	{
		
		if(!isShow)
		{
			sim.setVisiable(transform,true);
			isShow = true;
		}
		
		else
		{
			isShow = false;
			
			sim.setVisiable(transform,false);
		}
	}
	
	
	private bool isShow = true;
	
}
