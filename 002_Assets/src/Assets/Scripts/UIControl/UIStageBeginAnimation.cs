/*
 * Shows the stage-start banner on a timer chain: fade in at 0.25 seconds, fade out one second
 * later, and after 0.7 more seconds Delete runs callback, evicts StageBegin from the resource
 * cache and releases the object.
 */
using UnityEngine;

public class StageBeginAnimation : MonoBehaviour {
	
	public GameObject bg;
	public GameObject font;
	
	public voidDelegate callback;

	void Start () {
		Invoke("FightBegin",0.25f);
	}

	void FightBegin()
	{
		TweenColor.Begin(bg,0.25f,new Color(1,1,1,1f));
		TweenColor.Begin(font,0.25f,new Color(1,1,1,1f));
		Invoke("Setp2",1f);
	}

	void Setp2()
	{
		TweenColor.Begin(bg,0.25f,new Color(1,1,1,0));
		TweenColor.Begin(font,0.25f,new Color(1,1,1,0));
		
		Invoke("Delete",0.7f);
	}
	
	void Delete()
	{
		callback();
		ResourceCenter.GetInstance().removeFromCache("StageBegin");
		MemoryManager.release(this.gameObject, true);
	}
}
