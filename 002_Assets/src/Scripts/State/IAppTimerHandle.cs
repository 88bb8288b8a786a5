/*
 * Gives plain classes delayed and per-frame callbacks. call runs a callback once after a delay.
 * update registers a callback that Update invokes every frame, and Update iterates over a copy so
 * callbacks can register more.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 跑AppTimer的计时：挂在场景里一个物体上，跟着场景一起销毁
public class IAppTimerHandle : MonoBehaviour {

	public delegate void voidDelegate();

	private List<voidDelegate> updates = new List<voidDelegate>();

	public void call(voidDelegate callback, float delay)
	{
		StartCoroutine(callLater(callback, delay));
	}

	public void update(voidDelegate callback)
	{
		updates.Add(callback);
	}

	private IEnumerator callLater(voidDelegate callback, float delay)
	{
		yield return new WaitForSeconds(delay);
		callback();
	}

	void Update()
	{
		foreach (voidDelegate callback in updates.ToArray())
			callback();
	}
}
