/*
 * Destroys objects; the two release variants differ only in whether UnloadUnusedAssets is started
 * afterwards.
 */
using UnityEngine;

// 释放战斗里创建的物体；unload为true时再释放不再使用的资源
public class MemoryManager {

	public static void release(GameObject obj)
	{
		release(obj, true);
	}

	public static void release(GameObject obj, bool unload)
	{
		// Object here is UnityEngine.Object, the only namespace imported.
		Object.Destroy(obj);
		if (unload)
			unloadUnsed();
	}

	public static void releaseWithoutUnload(GameObject obj)
	{
		release(obj, false);
	}

	public static void unloadUnsed()
	{
		Resources.UnloadUnusedAssets();
	}
}
