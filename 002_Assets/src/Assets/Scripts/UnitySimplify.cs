/*
 * Finds a GameObject by name, first in objHash and then by scanning every GameObject that
 * Resources.FindObjectsOfTypeAll returns, which includes inactive objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnitySimplify: EngineSimplify
{
	private Hashtable objHash;

	public UnitySimplify () 
	{
	}
	
	//####################样例#####################
	public GameObject search( string objName )
	{
		if( objHash == null )
		{
			objHash = new Hashtable();
		}
		if( objHash.Contains( objName ))
		{
			return objHash[ objName ] as GameObject;
		}
		// A full scan runs on every lookup the hash misses; the first name match in scan order
		// wins, and null means none matched.
		List< GameObject > allObjs = GetAll();
		foreach( GameObject obj in allObjs )
		{
			if( obj.name == objName )
			{
				return obj;
			}
		}
		return null;
	}
	
	public List< GameObject > GetAll()
	{
		List< GameObject > allObj = GetAllObjects();
		return allObj;
	}

    private List<GameObject> GetAllObjects()
    {
        List<GameObject> allCaches = new List<GameObject>();
        Object[] ret = Resources.FindObjectsOfTypeAll(typeof(GameObject));
        foreach (Object itr in ret)
        {
            GameObject gameObject = itr as GameObject;
            // Active objects are only logged; inactive ones are also kept in the list.
            if (gameObject.activeInHierarchy)
            {
                Debug.Log(gameObject.name + "\t isActive");
            }
            allCaches.Add(gameObject);
        }

        return allCaches;
    }


}
