/*
 * Runs a two-phase sweep on the material's _RangeFinal and _RangeStart floats.
 * startUVOffsetAnimation sets both to from; Update then moves _RangeFinal to to over duration, and
 * after that moves _RangeStart to to three times faster.
 */
using UnityEngine;

public class UVOffsetAnimation : GameBase {
	private const float speed = 3F;
	protected bool isAnimating;
	protected bool isLoseAnimating;
	protected float duration;
	protected float from;
	protected float to;
	private float currentTime;
	private void Update(){
		if (isAnimating) {
			Vector2 offset = Vector2.Lerp (new Vector2 (from, 0F), new Vector2 (to, 0F), (Time.time - currentTime) / duration);
			setFinal (offset.x);
			if (offset.x == to) {
				isAnimating = false;
				// Resets the clock, so the second phase measures its time from this point.
				startLoseAnimatin();
			}
		} else if(isLoseAnimating){
			// speed scales the progress, so with a duration of 1.5 the second phase takes 0.5
			// seconds.
			Vector2 offset = Vector2.Lerp (new Vector2 (from, 0F), new Vector2 (to, 0F), speed * (Time.time - currentTime) / duration);
			setStart (offset.x);
			if (offset.x == to) {
				isLoseAnimating = false;
			}
		}
	}

	private void startLoseAnimatin() {
		isLoseAnimating = true;
		currentTime = Time.time;
	}

	protected void startUVOffsetAnimation(float _from, float _to, float _duration, Transform _ts){
		if (isAnimating) {
			return;
		}
		isAnimating = true;
		currentTime = Time.time;
		from = _from;
		to = _to;
		duration = _duration;
		setStart (_from);
		setFinal (_from);
	}
	
	private void setStart(float f){
		renderer.material.SetFloat ("_RangeStart",f);
	}

	private void setFinal(float f){
		renderer.material.SetFloat ("_RangeFinal",f);
	}
}
