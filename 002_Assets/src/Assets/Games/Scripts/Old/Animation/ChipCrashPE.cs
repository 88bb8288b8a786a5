/*
 * Places the "ChipAnimCrash" UI effect at a world position and releases it one second after Start.
 * It takes no callback.
 */
using UnityEngine;
/*
 * 碎片碎裂动画
 * */
public class ChipCrashPE : GameBase
{
	
	public static void init(Vector3 pos)
	{
		GameObject pe =  ResourceCenter.createUI("ChipAnimCrash",GameUIController.instance.UIHint.transform);
		pe.transform.localPosition = Physics3D.worldToNGUI(pos);
		pe.AddComponent<ChipCrashPE>();		
	}
	
	void Start()
	{
		Invoke("release",1f);
	}
	
	void release()
	{
		iSimple sim = new iSimple();
		sim.release(transform);
	}

}
