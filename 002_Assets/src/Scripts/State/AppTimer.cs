/*
 * Sends Call and Update to one IAppTimerHandle component, which is created on a new GameObject the
 * first time it is needed.
 */
using UnityEngine;

// 定时回调：Call过delay秒（受Time.timeScale影响）后调用一次，Update之后每帧调用
public class AppTimer {

	private static IAppTimerHandle handle;

	private static IAppTimerHandle Handle {
		get {
			// Unity's null check is also true for a destroyed handle, which is then made again.
			if (handle == null)
				handle = new GameObject("AppTimer").AddComponent<IAppTimerHandle>();
			return handle;
		}
	}

	public static void Call(IAppTimerHandle.voidDelegate callback, float delay)
	{
		Handle.call(callback, delay);
	}

	public static void Update(IAppTimerHandle.voidDelegate callback)
	{
		Handle.update(callback);
	}
}
