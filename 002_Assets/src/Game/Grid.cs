/*
 * One cell of a 4x4 board numbered row-major from 0 to 15, with column = gridNum % 4 and row =
 * gridNum / 4. The pet setter keeps flagPet in step with the occupant and swaps a floor marker
 * whose look depends on the occupant's PetType. Neighbour lookups go through searchGrid, which
 * rejects offsets that leave the board. Up, Down, Left and Right and the theFour, theNine and
 * theBossFour lists are cached after first use, so they assume gridNum and the board do not change
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class Grid : GameBase {
	public GridAttribute     mAttribute;
	public int               gridNum;
	public Transform         cacheTransform;
	private Pet              mPet;
	private Grid             up;
	private Grid             down;
	private Grid             left;
	private Grid             right;
	public bool              test_flag_pet;
	public GameObject        gridFloorRound;
	private List<Grid>       four;
	private List<Grid>       nine;
	private List<Grid>       bossFour;
	private GridCoordinate   coord = new GridCoordinate();

	public Grid() {
		mAttribute              =  new GridAttribute();
	}
	
	public void Awake() {
		cacheTransform = transform;
	}
	
	private void Start () {
      // The back-link is set in Start, so before Start runs GridAttribute.flagFog cannot pass fog
      // state on to the pet.
      mAttribute.grid = this;
	}
	
	public Pet pet {
		get {
			return mPet;
		} set {
			mPet = value;
			// Assigning a pet always releases the previous marker first. A new marker is created
			// only for PetType 1 or 2; any other type leaves the cell without one.
			if (mPet != null) {
                mAttribute.flagPet      = true;
                test_flag_pet           = true;
				if (gridFloorRound != null) {
					MemoryManager.release(gridFloorRound, true);
					gridFloorRound = null;
				}
				if (mPet.mAttribute.PetType == 1 && gridFloorRound == null) {
					gridFloorRound                   = ResourceCenter.create("moveNewHint");
					gridFloorRound.transform.parent  = transform;
					gridFloorRound.transform.localPosition = Vector3.zero;
					gridFloorRound.transform.localScale = Vector3.one * 94.5f;
				} else if (mPet.mAttribute.PetType == 2 && gridFloorRound == null) {
					gridFloorRound = ResourceCenter.create("moveNewHint");
					sim.setTexture(sim.search(gridFloorRound.transform, "nei"), 
						ResourceCenter.createTexture("010_move2_1"));
					sim.setTexture(sim.deepSearch(gridFloorRound.transform, "zhong"), 
						ResourceCenter.createTexture("010_move2_2"));
					sim.setTexture(sim.deepSearch(gridFloorRound.transform, "wai"),
						ResourceCenter.createTexture("010_move2_3"));
					gridFloorRound.transform.parent        = transform;
					gridFloorRound.transform.localPosition = Vector3.zero;
					gridFloorRound.transform.localScale    = Vector3.one * 94.5f;
                    // Only the PetType 2 marker is hidden for an invisible occupant.
                    if (mPet.mAttribute.isStateInvisible)
                        gridFloorRound.SetActive(false);
				}
			} else {
                // Clearing the pet also clears flagPet, even if other code had set that flag to
                // reserve the cell.
                mAttribute.flagPet      = false;
                test_flag_pet           = false;
				if (gridFloorRound != null) {
					MemoryManager.release(gridFloorRound, false);
				}
				gridFloorRound = null;
			}
		}
	}

	public void releaseEdge() {
		if (gridFloorRound != null) {
			MemoryManager.release(gridFloorRound, false);
		}
	}	

	public Grid searchGrid(int dColumn, int dRow) {
		// Bounds are checked on the row and column, not on the raw number. Example: from grid 7
		// (row 1, col 3), the offset (1,0) gives column 4 and returns null instead of wrapping to
		// grid 8, while (-1,1) gives 7 - 1 + 4 = 10.
		if (dRow + Row >= 4 || dRow + Row < 0) {
			return null;
		}
		if (dColumn + Column >= 4 || dColumn + Column < 0) {
			return null;
		}
		int startGrid = gridNum;
		int curGrid   = startGrid + dColumn + dRow * 4;
		Grid grid     = GetGrid(curGrid);
		return grid;
	}

	public Grid searchGrid(GridCoordinate delta) {
		return searchGrid(delta.column, delta.row);
	}

	public Grid Up {
		get {
			// A missing neighbour on the board edge is stored as null, so it is searched again on
			// every access.
			if (up == null) {
				up = searchGrid(0, -1);
			}
			return up;
		}
	}
	
	public Grid Down {
		get {
			if (down == null) {
				down = searchGrid(0, 1);
			}
			return down;
		}
	}

	public Grid Left {
		get {
			if (left == null) {
				left = searchGrid(-1, 0);
			}
			return left;
		}
	}

	public Grid Right {
		get {
			if (right == null) {
				right = searchGrid(1, 0);
			}
			return right;
		}
	}

	public int Column {
		get {
			// The getter also writes into the shared coord field.
			return coord.column = gridNum % 4;
		}
	}

	public int Row {
		get {
			return coord.row = gridNum / 4;
		}
	}

	/// <summary>
	/// GridCoordinate is a struct, so callers get a copy and cannot change the cell's stored
	/// coordinate.
	/// </summary>
	public GridCoordinate Coord {
		get {
			coord.column = Column;
			coord.row = Row;
			return coord;
		}
	}

	public List<Grid> theFour {
		get {
			if (four == null) {
				four = new List<Grid>();
				// Unity's implicit bool conversion treats a null or destroyed Grid as false.
				if (Up) 
					four.Add(Up);
				if (Down) 
					four.Add(Down);
				if (Left) 
					four.Add(Left);
				if (Right) 
					four.Add(Right);
				// The cell itself is included, so the list holds 3 to 5 entries; a corner cell
				// such as 0 gets [1, 4, 0].
				four.Add(this);
			}
			return four;
		}
	}
	
	public List<Grid> theNine {
		get {
			if (nine == null) {
				nine = new List<Grid>();
				// Row-major scan of the 3x3 block that includes the cell itself; it holds 4
				// entries at a corner and 9 in the middle.
				for (int dRow = -1; dRow <= 1; dRow++) {
					for (int dColumn = -1; dColumn <= 1; dColumn++) {
						Grid grid = searchGrid(dColumn, dRow);
						if (grid)
							nine.Add(grid);
					}
				}
			}
			return nine;
		}
	}
	
	public List<Grid> theBossFour {
		get {
			// This is the 2x2 block with this cell at the top-left. At the right column or bottom
			// row it is cut short; for example grid 3 has no Right, so the list is [3, 7].
			if (bossFour == null) {
				bossFour = new List<Grid>();
				bossFour.Add(this);
				if (Right) {
					bossFour.Add(Right);
				}
				if (Down) {
					bossFour.Add(Down);
				}
				if (Right && Right.Down) {
					bossFour.Add(Right.Down);
				}
				// Logging only; it does not change the list.
				if (pet != null && pet.round == 0 && pet.isBoss()) {
					Debug.Log(Right + "\t\t--------------------------\t\t" + (Right ? Right.Down : null));
					foreach (Grid t in bossFour) {
						Debug.Log(t.gridNum);
					}
				}
			}
			return bossFour;
		}
	}

	public void release() {
		MemoryManager.release(gameObject, true);
	}
}
