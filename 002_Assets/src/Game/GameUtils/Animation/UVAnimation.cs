/*
 * Slides a renderer's main texture offset from one value to another over a set time, then fires an
 * optional callback.
 */
using UnityEngine;

public class UVAnimation : UVBasic {
	private bool isAnimating;
	protected Transform ts;
	private float duration;
	private Vector2 from;
	private Vector2 to;
	private voidDelegate callback;
	private float timeStartAnim;
	private void Update(){
		if (isAnimating) {
			// Progress is elapsed time divided by duration; Lerp clamps it at 1, so offset equals
			// to once the time runs out, which ends the animation.
			Vector2 offset = Vector2.Lerp(from,to,(Time.time - timeStartAnim) / duration);
			setOffset (offset);
			if(offset == to){
				isAnimating = false;
				if(callback!=null)
					callback();
			}
		}
	}
	protected void startUVOffsetAnimation(Transform tsp,Vector2 fromp,Vector2 top,float durationp, voidDelegate callbackp){
		// A call made while an animation runs is ignored rather than restarting it.
		if (isAnimating) {
			return;
		}
		ts = tsp;
		from = fromp;
		to = top;
		duration = durationp;
		isAnimating = true;
		timeStartAnim = Time.time;
		callback = callbackp;
	}
}
