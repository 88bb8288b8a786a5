/*
 * Converts between direction numbers, bit flags and one-step grid offsets. directionOfTwoPets
 * turns the offset between two pets' centers into the nearest of the eight directions.
 */
using UnityEngine;
using System.Collections.Generic;

// 方向的换算：方向号从上开始顺时针0到7（上、右上、右、右下、下、左下、左、左上），
// 表里的方向是各方向号的位（1 << 方向号）相加，和EDirection一样
public class DirectionClass {
	// 每个方向号走一步时列和行的变化（行往下增加）
	private static int[] columnDelta = new int[] { 0, 1, 1, 1, 0, -1, -1, -1 };
	private static int[] rowDelta    = new int[] { -1, -1, 0, 1, 1, 1, 0, -1 };

	// 按位相加的方向拆成方向号
	public List<int> directions(int direction) {
		List<int> ret = new List<int>();
		for (int d = 0; d < 8; d++) {
			if ((direction & (1 << d)) != 0) {
				// A value of 5 has bits 0 and 2, giving [0, 2]: up and right.
				ret.Add(d);
			}
		}
		return ret;
	}

	public EDirection intToDirection(int direction) {
		return (EDirection)(1 << direction);
	}

	public int directionToInt(EDirection direction) {
		for (int d = 0; d < 8; d++) {
			if (((int)direction & (1 << d)) != 0) {
				return d;
			}
		}
		// Only the lowest set bit is returned, and a value with no bit set also gives 0.
		return 0;
	}

	public GridCoordinate directionToGridCoordinate(int direction) {
		// GridCoordinate takes the row first, so direction 3 gives (1, 1).
		return new GridCoordinate(rowDelta[direction], columnDelta[direction]);
	}

	// 从一只宠物看另一只的方向号：两只所占格子中心的连线取最近的方向（boss占四格，中心在四格中间）
	public int directionOfTwoPets(AbstractPet from, AbstractPet to) {
		float dColumn = center(to).x - center(from).x;
		float dRow    = center(to).y - center(from).y;
		// Negating the row puts up at zero degrees and runs clockwise. One column right and one
		// row down gives 135 degrees, which is direction 3.
		float angle   = Mathf.Atan2(dColumn, -dRow) * Mathf.Rad2Deg;
		int direction = Mathf.RoundToInt(angle / 45f);
		return (direction + 8) % 8;
	}

	private Vector2 center(AbstractPet pet) {
		Vector2 c = new Vector2(pet.grid.Column, pet.grid.Row);
		if (pet.isBoss()) {
			c += new Vector2(0.5f, 0.5f);
		}
		return c;
	}
}
