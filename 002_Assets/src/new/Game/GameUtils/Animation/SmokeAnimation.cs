/*
 * Releases its object through MemoryManager one second after Start.
 */
using UnityEngine;

public class SmokeAnimation : GameBase {
	void Start () {
		Invoke ("releaseSmoke", 1F);
	}

	private void releaseSmoke(){
		MemoryManager.releaseWithoutUnload (gameObject);
	}
}
