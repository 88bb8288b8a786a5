/*
 * Forwards name searches across all descendants, and get-or-add component lookups, to the shared
 * GameBase.sim helper.
 */
using UnityEngine;

public class UISimplify : GameBase {
	
	protected Transform search (string nodeName)
	{
		return GameBase.sim.deepSearch (transform, nodeName);
	}

	public T safeGetCompontent<T> (Transform ts)  where T: Component
	{
		return GameBase.sim.safeGetCompontent<T> (ts);
	}
}
