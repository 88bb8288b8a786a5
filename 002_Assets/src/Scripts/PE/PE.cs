/*
 * Base for pet effects, with a shared iSimple and a no-op show. uiDeletePE releases each transform
 * under root, root included, whose name contains fx_ or FX_.
 */
using UnityEngine;

public class PE
{
	protected iSimple sim = new iSimple();
	
	public PE ()
	{
	}
	
	public virtual void show(Pet pet)
	{
	}

	public static void uiDeletePE(Transform root)
	{
		foreach(Transform obj in root.GetComponentsInChildren<Transform>())
		{
			if(obj==null)
				continue;
			if(obj.name.Contains("fx_")||obj.name.Contains("FX_"))
			{
				new iSimple().release(obj);
			}
		}
	}
}
