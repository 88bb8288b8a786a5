/*
 * Creates, tracks and removes grid events. The public createSpecialEvent picks a prefab and
 * texture from the attribute, adds the component that matches its type, registers it with the pet
 * manager, then places it on the grid hidden and appends it to eventQueue. removeEvents,
 * removeEventOfGrid and release all go through each event's own release, which unregisters it from
 * its grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpecialEventController: ApplicationBase
{
	List< AbstractSpecialEvent > eventQueue = new List< AbstractSpecialEvent >();
    iSimple sim = new iSimple();
	
	public SpecialEventController()
	{
		
	}
	
	public AbstractSpecialEvent createSpecialEvent(Grid grid, EventAttribute attribute)
	{
		// The private overload assigns mAttribute, which decorateGridAttribute needs because it
		// writes mAttribute.grid.
		AbstractSpecialEvent eventHandle = createSpecialEvent(attribute);
		eventHandle.decorateGridAttribute(grid);
		eventHandle.mAttribute.grid = grid;
		eventHandle.gameObject.name = "event";
		eventHandle.transform.localPosition = grid.mAttribute.position + new Vector3(0, 0.05f, 0);
		// The event starts hidden; admission later makes it visible.
		eventHandle.invisible();
		eventQueue.Add( eventHandle );
		return eventHandle;
	}

	private AbstractSpecialEvent createSpecialEvent(EventAttribute attribute)
	{
		AbstractSpecialEvent eventHandle = null;
		Debug.Log(attribute.type);
        GameObject eventEntity;
        string filePath = "Event/";
		// Any resource containing "fx" is used directly as the prefab name, before the type
		// checks.
		if (attribute.resource.Contains("fx"))
		{
			string name = attribute.resource;
			eventEntity = ResourceCenter.create(name);
		}
		else if (attribute.type == 1)
        {
            string name = attribute.resource;
            eventEntity = ResourceCenter.create(name);

            string res = Cloud.instance.subLevelInformation().res;
            // The texture name joins the resource with the second underscore-separated part of the
            // sub-level res: resource "stone" with res "map_03" gives "stone_03". The texture is
            // applied only when it loads.
            res = attribute.resource + "_" + res.Split('_')[1];
            Texture texture = ResourceCenter.createTexture(res);
            if(texture != null)
                eventEntity.renderer.material.mainTexture = texture;
        }
 		else if (attribute.type == 5)
        {
            string name = "1005";
            eventEntity = ResourceCenter.create(name);
            string texName = attribute.resource;
            eventEntity.renderer.material.mainTexture = ResourceCenter.createTexture(texName);
        }
        else
        {
            string name = "1002";
            string texName = attribute.resource;
            eventEntity = ResourceCenter.create(name);
            Transform icon = sim.search(eventEntity.transform, "Icon");
            icon.renderer.material.mainTexture = ResourceCenter.createTexture(texName);
        }

		// Types 1 through 6 each get one event component; only a Tornado also has its particles
		// excluded from time scaling.
		switch( attribute.type )
		{
			case 1:
			{
				eventHandle = eventEntity.AddComponent< Stone >();
				break;
			}
			case 2:
			{
				eventHandle = eventEntity.AddComponent< Heart >();
				break;
			}
			case 3:
			{
				eventHandle = eventEntity.AddComponent< Bomb >();
				break;
			}
			case 4:
			{
				eventHandle = eventEntity.AddComponent< Tornado >();
				TimeScaleState.GetInstance().ignoreParticlesTimeScale(eventHandle.transform);
				break;
			}
            case 5:
            {
                eventHandle = eventEntity.AddComponent<PropertyTerrain>();
                break;
            }
			case 6:
			{
				eventHandle = eventEntity.AddComponent<Chip>();
				break;
			}
		}
		// The event is registered with the pet manager before mAttribute is assigned below.
		GetPetManager().addEventAdmission(eventHandle);
		eventEntity.name = "event";
		eventHandle.mAttribute = attribute;
		return eventHandle;
	}

	public void removeEvents()
	{
        List<Grid> allGrids = GetGridManager().getGrids();
		foreach (AbstractSpecialEvent handle in eventQueue)
		{
			// A destroyed Unity object tests false here, so events that were already freed are
			// skipped.
			if (handle)
			{
				handle.release();
            }
		}
        if (allGrids != null)
        {
            foreach (Grid tGrid in allGrids)
            {
                // Once every event has released itself, any grid that still lists events is logged
                // as an error with its number.
                if (tGrid.mAttribute.specialEvents.Count > 0)
                {
                    Debug.LogError("specialEvents : Error " + tGrid.gridNum);
                }
            }
        }
		eventQueue.Clear();
	}

    public void removeEventOfGrid(Grid grid)
    {
        for (int i = 0; i < grid.mAttribute.specialEvents.Count; i++)
        {
            AbstractSpecialEvent obj = grid.mAttribute.specialEvents[i];
            if (obj != null)
            {
                obj.release();
            }
        }
        // Drops queue entries that now compare equal to null; i steps back because Remove shifts
        // the later entries down.
        for (int i = 0; i < eventQueue.Count; i++)
        {
            AbstractSpecialEvent obj = eventQueue[i];
            if (obj == null)
            {
                eventQueue.Remove(obj);
                i--;
            }
        }
	}
	
	public void release()
	{
		int num = eventQueue.Count;
		for( int i = 0;i < num;i ++ )
		{
			AbstractSpecialEvent handle = eventQueue[ i ];
			if( handle )
			{
				handle.release();
			}
			handle = null;
		}
		this.eventQueue.Clear();
		// The queue is set to null, so this controller can't create or remove events afterwards.
		this.eventQueue = null;
	}
}
