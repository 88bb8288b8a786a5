/*
 * Creates the board's Grid components, numbered by their order in the position list, and holds
 * them in that order. It answers lookups and occupancy queries over them. A grid counts as empty
 * for random placement only if it has no pet flag and no special events.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridManager {
	private List<Grid> gridQueue;
	
	public GridManager() {
		gridQueue = new List<Grid>();
	}
	
	public void createGrids(List<Vector3> positions) {
		// Numbers follow list order, so getGrid's range check of 0 to Count-1 matches the numbers
		// assigned here.
		int  gridNum = 0;
		foreach (Vector3 pos in positions) {
			createGrid(pos, gridNum++);
		}
	}

    private void createGrid(Vector3 pos, int gridNum)
    {
        GameObject obj = ResourceCenter.create("Grid");
		obj.transform.parent = Environments.instance.realtimeGrids.transform;
		Grid grid = obj.AddComponent<Grid>();
		obj.transform.localPosition = pos;
		obj.name = "grid" + gridNum.ToString();
		grid.gridNum = gridNum;
		grid.mAttribute.position = pos;
        gridQueue.Add(grid);
	}
	
	public List<Grid> getGrids() {
		return gridQueue;
	}
	
	public Grid getGrid(int gridNum) {
		// An out-of-range number returns null before the linear scan.
		if (gridNum < 0 || gridNum >= gridQueue.Count) {
			return null;
		}
		foreach (Grid grid in gridQueue) {
			if (gridNum == grid.gridNum) {
				return grid;
			}
		}
		return null;
	}
	
	public Grid randomGetEmptyGrid() {
		List<Grid> ret = new List<Grid>();
		foreach (Grid grid in gridQueue) {
			if (!grid.mAttribute.flagPet && grid.mAttribute.specialEvents.Count == 0) {
				ret.Add(grid);
			}
		}
		if (ret.Count == 0) {
			return null;
		}
		// Example: with AppRandom.rand = 17 and 5 candidates, 17 % 5 = 2, so the third candidate
		// is picked.
		int index = AppRandom.rand % ret.Count;
		return ret[index];
	}
	
	public List<int> getGridsIndexByType(EPetType petType) {
		List<int> ret = new List<int>();
		List<Grid> gridList = getGrids();
        foreach (Grid grid in gridList)
        {
            // A grid is counted only when both flagPet and an actual pet are present.
            if (grid.mAttribute.flagPet && grid.pet != null && grid.pet.mAttribute.PetType == (int)petType) {
                ret.Add(grid.gridNum);
            }
        }
        return ret;
	}

	public List<int> GetPetGrids() {
		List<int> ret = new List<int>();
		foreach( Grid grid in getGrids() ) { 
			if ( grid.pet != null && grid.mAttribute.flagPet )
				ret.Add(grid.gridNum);
		}
		return ret;
	}

	public List<int> GetEmptyGrids() {
		List<int> retList = new List<int>();
		foreach(Grid grid in getGrids()) {
			// Unlike randomGetEmptyGrid, this check also requires that the grid holds no pet
			// object.
			if (grid.pet == null && !grid.mAttribute.flagPet && grid.mAttribute.specialEvents.Count == 0)
				retList.Add(grid.gridNum);
		}
		return retList;
	}

	public void release() {
		for (int i = gridQueue.Count, idx = 0;idx < i;idx++){
			Grid grid = gridQueue[idx];
			grid.release();
			grid = null;
		}
		// Each grid's GameObject is released before the list is cleared and nulled, so the manager
		// cannot be used afterwards.
		gridQueue.Clear();
		gridQueue = null;
	}
}
