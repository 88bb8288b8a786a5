/*
 * Plays a named Spine animation once. When its End event fires, it runs the stored callback and
 * destroys its own GameObject. Each call to showroundtips adds another End handler, and every
 * handler calls the most recently stored callback.
 */
using UnityEngine;
using Spine;

public class RoundTips : MonoBehaviour {

	public SkeletonAnimation skeletonAnimation;
	public voidDelegate callback;
	
	// Use this for initialization
	void Start () {
	}
	

	public void Event (Spine.AnimationState state, int trackIndex, Spine.Event e) {
		Debug.Log(trackIndex + " " + state.GetCurrent(trackIndex) + ": event " + e + ", " + e.Int);
	}
	
	public void showroundtips(string animationName,voidDelegate func)
	{
		callback=func;
		skeletonAnimation.AnimationName=animationName;
		skeletonAnimation.state.End+=delegate(Spine.AnimationState state, int trackIndex) {
			Debug.Log("start: " + state.GetCurrent(trackIndex));
			callback();
			Destroy(gameObject);
		};	
	}
}
