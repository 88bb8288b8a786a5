/*
 * Scroll a renderer's main texture offset each FixedUpdate, on X in UVAnimationX and on Y in
 * UVAnimationY. The offset steps by OffsetVal from OffsetFrom toward OffsetTo and wraps back to
 * the start once it passes the end. Comparing From with To picks counting down or counting up.
 */
using UnityEngine;

public class UVAnimationX : MonoBehaviour 
{	
	
	public float OffsetFromX = 0 ;
	public float OffsetToX = 0 ;
	public float OffsetVal = 0.01f ;
	void Start () {
		renderer.material.mainTextureOffset = new Vector2(OffsetFromX,0);
	}

	void FixedUpdate () {
		
		// The reset and the step happen in the same tick. With From 0, To 1 and step 0.01, an
		// offset just past 1 becomes 0.01, not 0. With From equal to To, the offset stays at From
		// plus the step.
		if(OffsetFromX > OffsetToX)
		{
			if(renderer.material.mainTextureOffset.x < OffsetToX)
			{
				renderer.material.mainTextureOffset = new Vector2(OffsetFromX,0);
			}
			
			renderer.material.mainTextureOffset = new Vector2( renderer.material.mainTextureOffset.x-OffsetVal ,0);	
			
		}else{
		
			if(renderer.material.mainTextureOffset.x > OffsetToX)
			{
				renderer.material.mainTextureOffset = new Vector2(OffsetFromX,0);
			}
			
			renderer.material.mainTextureOffset = new Vector2( renderer.material.mainTextureOffset.x+OffsetVal ,0);	
			
			
		}
		
	}
}

public class UVAnimationY : MonoBehaviour 
{	
	
	public float OffsetFromY = 0 ;
	public float OffsetToY = 0 ;
	public float OffsetVal = 0.01f ;
	void Start () {
		renderer.material.mainTextureOffset = new Vector2(0,OffsetFromY);
	}
	
	void FixedUpdate () {
		
		// Mirrors the X logic on the Y axis and holds the X component at 0.
		if(OffsetFromY > OffsetToY)
		{
			if(renderer.material.mainTextureOffset.y < OffsetToY)
			{
				renderer.material.mainTextureOffset = new Vector2(0,OffsetFromY);
			}
			
			renderer.material.mainTextureOffset = new Vector2(0, renderer.material.mainTextureOffset.y-OffsetVal);	
			
		}else{
			
			if(renderer.material.mainTextureOffset.y > OffsetToY)
			{
				renderer.material.mainTextureOffset = new Vector2(0,OffsetFromY);
			}
			
			renderer.material.mainTextureOffset = new Vector2( 0,renderer.material.mainTextureOffset.y+OffsetVal);	
			
			
		}
		
	}
}
