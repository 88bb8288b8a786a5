/*
 * Destroys its GameObject deadTime seconds after Start, 2 s by default.
 */
using UnityEngine;

public class PEDestroy : GameBase
{
	public float deadTime = 2;

	void Start ()
	{
		Destroy(gameObject,deadTime);
	}
}
