/*
 * Removes its game object after delTime seconds, both through Destroy and through
 * MemoryManager.release.
 */
using UnityEngine;

public class DestroySelf : GameBase {
	
	public float delTime;
	
	// Use this for initialization
	void Start () {
		
		Destroy(gameObject, delTime);
        Invoke("delay", delTime);
	}
	
    void delay()
    {
        MemoryManager.release(gameObject, true);
    }
}
