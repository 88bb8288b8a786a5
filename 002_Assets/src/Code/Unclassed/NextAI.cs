/*
 * Picks one move for whichever side is acting. Each pet that is not held and has CanStayIndex is
 * scored at its own grid and at every listed grid, and the first strictly best pair is returned as
 * [pet index, grid]. evaluate counts opposing pets in the grids analysis.gridsCanAttack gives for
 * that spot and subtracts the distance to the nearest opponent. distance measures that on a
 * four-column board.
 */
using System.Collections.Generic;
using UnityEngine;

// 自动移动的AI（怪物，和自动战斗时的我方宠物）：轮到哪一方就在哪一方里选一只宠物和它要去的格子
// 返回 [这只宠物在本方队列里的下标, 目标格子]；选能攻击到最多敌人的位置（原地不动也算一个位置），一样多时选离敌人近的
public class NextAI : ApplicationBase {

	public List<int> ai()
	{
		List<int> result = new List<int>();
		List<Pet> movers = GameController.instance.isPetControl ? GetPetManager().getPets() : GetPetManager().getMonsters();
		int bestScore = int.MinValue;
		for (int i = 0; i < movers.Count; i++) {
			Pet pet = movers[i];
			if (pet.mAttribute.FlagBuffHold || pet.CanStayIndex == null) {
				continue;
			}
			List<int> grids = new List<int>(pet.CanStayIndex);
			// Staying is tried first, so under the strict comparison it wins ties against the same
			// pet's moves.
			grids.Insert(0, pet.grid.gridNum);
			foreach (int gridNum in grids) {
				int score = evaluate(pet, gridNum);
				if (score > bestScore) {
					bestScore = score;
					result.Clear();
					result.Add(i);
					result.Add(gridNum);
				}
			}
		}
		//谁都不能动：第一只原地不动
		if (result.Count == 0 && movers.Count > 0) {
			result.Add(0);
			result.Add(movers[0].grid.gridNum);
		}
		return result;
	}

	private int evaluate(Pet pet, int gridNum)
	{
		int enemies = 0;
		foreach (int index in analysis.gridsCanAttack(pet, gridNum)) {
			Grid grid = GetGrid(index);
			if (grid != null && grid.pet != null && grid.pet.mAttribute.PetType != pet.mAttribute.PetType) {
				enemies++;
			}
		}
		int nearest = int.MaxValue;
		foreach (Pet other in GetPetManager().getAll()) {
			if (other.mAttribute.PetType != pet.mAttribute.PetType && other.grid != null) {
				nearest = Mathf.Min(nearest, distance(gridNum, other.grid.gridNum));
			}
		}
		if (nearest == int.MaxValue) {
			nearest = 0;
		}
		// Each reachable enemy outweighs 99 steps of distance: 2 enemies with the nearest 3 away
		// scores 197.
		return enemies * 100 - nearest;
	}

	private int distance(int from, int to)
	{
		// Grid 5 (column 1, row 1) to grid 10 (column 2, row 2) gives 2.
		return Mathf.Abs(from % 4 - to % 4) + Mathf.Abs(from / 4 - to / 4);
	}
}
