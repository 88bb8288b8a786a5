/*
 * Board-geometry rules for pets: which grids a pet can move to, which cells it covers, which cells
 * it can attack, and a few skill and buff checks. Movement combines sliding directions, which
 * repeat a step until the board edge or a blocker for non-flyers, with single-step directions.
 * Both kinds filter landing cells through isGridCanStand, which checks every cell of the pet's
 * footprint. The footprint is one cell when BossType is 1, and otherwise the grid's theBossFour
 * block. The grid-number lists returned contain no duplicates.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NumericalAnalysis {
	private DirectionClass   DC  = new DirectionClass();
	public NumericalAnalysis() { }

	public List<int> possibleGridsCanMove(Pet pet,int gridNum) {
		List<int> canMove =  new List<int>();
		Grid      grid    =  ApplicationBase.GetGrid(gridNum);
		//允许跳跃的方向
		foreach (int d in pet.mAttribute.SpeedMoveDirections) {
			GridCoordinate delta  = DC.directionToGridCoordinate(d);
			Grid           curGrid = grid;
            // The slide goes on past cells where the pet cannot stand, and for flyers it runs to
            // the edge. Example: a non-flyer at 0 sliding right with a stone at 2 visits 1,
            // rejects 2, then stops there.
            while (curGrid != null) {
				curGrid = curGrid.searchGrid(delta.column, delta.row);
				if (curGrid == null) {
					break;
				}
				if (isGridCanStand(pet, curGrid) && !canMove.Contains(curGrid.gridNum)) {
					canMove.Add(curGrid.gridNum);
				}
				// The blocking cell has already been checked and added if the pet can stand on it.
				// Pets of the same type do not stop the slide, so a pet can pass over allies.
				if (pet.mAttribute.staticAttribute.is_flyer == "0") {
					if (curGrid.mAttribute.obstacleType == EObstacleType.stone) {
						break;
					}
					if (pet.mAttribute.PetType == 1 && curGrid.mAttribute.flagFog) {
						break;
					}
					if (curGrid.pet != null && curGrid.pet.mAttribute.PetType != pet.mAttribute.PetType) {
						break;
					}
				}
			}
		}
		
		//不允许跳跃的方向
		foreach (int d in pet.mAttribute.MoveDirections) {
			GridCoordinate delta  =  DC.directionToGridCoordinate(d);
			// Only the adjacent cell in each of these directions is tried.
			Grid curGrid          =  grid.searchGrid(delta.column, delta.row);
			if (curGrid == null) {
				continue;
			}
			if (isGridCanStand(pet, curGrid) && !canMove.Contains(curGrid.gridNum)) {
				canMove.Add(curGrid.gridNum);
			}
		}
		return canMove;
	}
	
	public List<int> gridsShowMove(Pet pet, List<int> gridsCanMove) {
		List<int> moveNew  = new List<int>();
        // Cells the pet already covers are left out, so the result is the union of the landing
        // footprints minus the current one.
        List<int> petGrid  = standingGrids(pet, pet.grid.gridNum);
        foreach (int gridNum in gridsCanMove)
        {
            foreach (int std in standingGrids(pet, gridNum))
            {
                if (!moveNew.Contains(std) && !petGrid.Contains(std))
                {
                    moveNew.Add(std);
                }
            }
	    }
	    return moveNew;
    }

	public List<int> standingGrids(Pet pet, int gridNum) {
		List<int> ret  =   new List<int>();
		Grid grid      =   ApplicationBase.GetGrid(gridNum);
		if (grid == null) {
			return ret;
		}
		// Only BossType 1 covers a single cell. Every other type, including 2, uses the 2x2 block,
		// which is shorter at the right and bottom edges.
		if (pet.mAttribute.BossType == 1) {
			ret.Add(gridNum);
			return ret;
		}
		foreach (Grid g in grid.theBossFour) {
            ret.Add(g.gridNum);
		}
		return ret;
	}

    /*returns grids can attack*/
	public List<int> gridsCanAttack(Pet attacker,int gridNum) {
		List<int>  attackGrids      =  new List<int>();
		List<Grid> standGrids       =  new List<Grid>();
		List<int>  standGridsNum    =  standingGrids(attacker, gridNum);
		List<int>  attackDirections =  attacker.mAttribute.attackDirections;
		Grid       grid             =  ApplicationBase.GetGrid(gridNum);
		if (grid == null) {
			return attackGrids;
		}
		foreach (int gridN in standGridsNum) {
			standGrids.Add(ApplicationBase.GetGrid(gridN));
		}
        foreach (int d in attackDirections)
        {
            GridCoordinate delta = DC.directionToGridCoordinate(d);
            // For BossType 2, axis-aligned directions attack from each footprint cell, skipping
            // the pet's own cells. Directions with both components non-zero use one fixed offset
            // from the anchor; for example, from grid 5 with d == 3, (2,2) gives 5 + 2 + 8 = 15.
            if (attacker.mAttribute.BossType == 2)
            {
                if (delta.column == 0 || delta.row == 0)
                {
                    foreach (Grid standGrid in standGrids)
                    {
                        if (standGrid == null)
                            continue;
                        Grid curGrid = standGrid.searchGrid(delta);
                        if (curGrid == null)
                            continue;
                        if (attackGrids.Contains(curGrid.gridNum))
                        {
                            continue;
                        }
                        if (standGrids.Contains(curGrid))
                        {
                            continue;
                        }
                        attackGrids.Add(curGrid.gridNum);
                    }
                }
                else
                {
                    Grid temp = null;
                    if (d == 1)
                    {
                        temp = grid.searchGrid(2, -1);
                    }
                    else if (d == 3)
                    {
                        temp = grid.searchGrid(2, 2);
                    }
                    else if (d == 5)
                    {
                        temp = grid.searchGrid(-1, 2);
                    }
                    else if (d == 7)
                    {
                        temp = grid.searchGrid(-1, -1);
                    }
                    // Non-axis directions other than 1, 3, 5 and 7 add nothing.
                    if (temp != null && !attackGrids.Contains(temp.gridNum))
                    {
                        attackGrids.Add(temp.gridNum);
                    }
                }
            } else {
                // Other attackers use a single offset from the anchor grid.
                Grid curGrid = grid.searchGrid(delta);
                if (curGrid == null) continue;
                if (attackGrids.Contains(curGrid.gridNum)) continue;
                attackGrids.Add(curGrid.gridNum);
            }
        }
	 	return attackGrids;
	}
	
	public bool existsEnemyWithinAttackRange(Pet pet, int curGrid) {
        bool ret    = false;
        List<int> aGrids  = gridsCanAttack(pet, curGrid);
		foreach (int gridNum in aGrids) {
			Grid grid = ApplicationBase.GetGrid(gridNum);
            if (grid == null) continue;
            if (grid.pet == null) continue;
            // A pet of the same PetType counts as an ally and is skipped.
            if (grid.pet.mAttribute.PetType == pet.mAttribute.PetType) continue;
			ret       = true;
			break;
		}
	 	return ret;
	}
	
	private bool isGridCanStand(Pet pet, Grid grid) {
		if (grid == null) {
			return false;
		}
        List<int> standGrids = standingGrids(pet, grid.gridNum);
        // BossType 2 needs the full 2x2 block, so it cannot anchor on the right column or bottom
        // row; grid 3, for example, gives [3, 7], a count of 2, and is rejected.
        if (pet.mAttribute.BossType == 2 && standGrids.Count < 4)
        {
			return false;
		}

		foreach (int gridNum in standGrids) {
			Grid g = ApplicationBase.GetGrid(gridNum);
			if (g == null) {
				return false;
			}
			// Cells held by the same pet are allowed, so a new footprint can overlap the current
			// one.
			if (g.pet != null && g.pet != pet) {
				return false;
			}

			if (pet.mAttribute.PetType == 1 && g.mAttribute.flagFog) {
				return false;
			}
			
			if (g.mAttribute.obstacleType == EObstacleType.stone && pet.mAttribute.staticAttribute.is_flyer == "0") {
				return false;
			}
		}
		return true;
	}
	
	public bool isFullScreenSkill(Pet skiller, SkillTarget target) {
		if (target.mapIndex == null) {
			return false;
		}
		// 16 cells is the whole 4x4 board.
		if (target.mapIndex.Count == 16) {
			return true;
		}
		return false;
	}	
	
	public bool isSkillTargetSelf(SkillInformation skillInfo) {
        // For PetType 2, friend-targeted skills count as self-targeted whatever their map index.
        if (skillInfo.skiller.mAttribute.PetType == 2 && skillInfo.skillTarget.target == ESkillTarget.Friend)
        {
            return true;
        }

		if (skillInfo.skillTarget.mapIndex == null) {
			return false;
		}
		if (skillInfo.skillTarget.mapIndex.Count == 1 && skillInfo.skillTarget.target == ESkillTarget.Friend) {
			return true;
		}
		return false;
	}
	
	public bool isGridSkillTarget(Pet skiller, ESkillTarget effect, Grid targetGrid) {
		if (targetGrid.pet == null) {
			return false;
		}
		if (effect == ESkillTarget.Friend && skiller.mAttribute.PetType == targetGrid.pet.mAttribute.PetType) {
			return true;
		}
		if (effect == ESkillTarget.Enemy && skiller.mAttribute.PetType != targetGrid.pet.mAttribute.PetType) {
			return true;
		}
		return false;
	}	

	public List<bool> propertyRestraintConverter(float attackRate) {
		bool flag1      = false;
		bool flag2      = false;
		List<bool> ret  = new List<bool>();
		// Exact float comparison: 1.0 gives [false, false], 1.5 gives [true, false], and any other
		// value, such as 2.0, gives [true, true].
		if (attackRate == 1.0f) {
			flag1  = false;
		} else if(attackRate == 1.5f) {
			flag1  = true;
			flag2  = false;
		} else {
			flag1  = true;
			flag2  = true;
		}
		ret.Add(flag1);
		ret.Add(flag2);
		return ret;
	}
	
	public bool isCloseupSkill(SkillInformation skillInfo) {
        // Contains is case-sensitive, so both "skill" and "Skill" are checked; "SKILL" would match
        // neither.
        if (skillInfo.skillProperty.skill_fx.Contains("skill"))
        {
            return true;
        }
        if (skillInfo.skillProperty.skill_fx.Contains("Skill"))
        {
            return true;
        }
        return false;
	}

    public bool canBuffTriggerSkill(int buffID)
    {
        if (HashCenter.state(buffID.ToString()).effect_result == "4")
        {
            return true;
        }
        return false;
    }
}
