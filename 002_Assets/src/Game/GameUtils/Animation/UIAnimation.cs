/*
 * Fades a UI object's alpha through NGUI's TweenAlpha.
 */
using UnityEngine;

public class UIAnimation : Animation3D {

	public static void alpha(Transform ts,float fromAlpha,float toAlpha,float duration = 0.1F,string callback = null,GameObject eventReceiver = null){
		tween_alpha (ts,fromAlpha,toAlpha,duration,callback,eventReceiver);
	}

	private static void tween_alpha(Transform ts,float fromalpha,float toalpha,float duration,string callback,GameObject eventReceiver = null){
		// An existing TweenAlpha is replaced, so a new fade restarts rather than competing with
		// the old one; the finish callback name is sent to the object itself unless an
		// eventReceiver is given.
		TweenAlpha tw = ts.GetComponent<TweenAlpha> ();
		if (tw) {
			NGUITools.Destroy (tw);
		}
		tw = ts.gameObject.AddComponent<TweenAlpha> ();
		tw.from = fromalpha;
		tw.to = toalpha;
		tw.duration = duration;
		tw.eventReceiver = ts.gameObject;
		tw.callWhenFinished = callback;
		if (eventReceiver != null)
			tw.eventReceiver = eventReceiver;
	}
}
