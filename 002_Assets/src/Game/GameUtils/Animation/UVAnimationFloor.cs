/*
 * anim only waits two seconds, then calls the given callback if there is one.
 */
using UnityEngine;

public class UVAnimationFloor : UVAnimation
{
	voidDelegate m_callback;

	public void anim(voidDelegate callback){
		m_callback = callback;
		Invoke ("animDone", 2F);
	}

	void animDone(){
		if (m_callback != null) {
			m_callback ();
		}
	}
}
