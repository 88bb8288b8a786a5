/*
 * A row and column pair for a board cell, with Manhattan and squared-distance helpers and
 * component-wise subtraction.
 */
using UnityEngine;

public struct GridCoordinate {
	public int row;
	public int column;
	
	public GridCoordinate(int iRow, int iColumn) {
		row           = iRow;
		column        = iColumn;
	}
	
	public static int manhattanDistance(GridCoordinate c1, GridCoordinate c2) {
		return Mathf.Abs(c1.column - c2.column) + Mathf.Abs(c1.row - c2.row);
	}

	/// <summary>
	/// Returns the squared distance with no square root; for example, (0,0) to (row 2, col 1) gives
	/// 1 + 4 = 5.
	/// </summary>
	public static int euclidDistance(GridCoordinate c1,GridCoordinate c2){
		int x = Mathf.Abs(c1.column-c2.column);
		int y = Mathf.Abs(c1.row-c2.row);
		return (x*x+y*y);
	}

	public static GridCoordinate operator - (GridCoordinate c1, GridCoordinate c2) {
		return new GridCoordinate() {
			row        = c1.row - c2.row, 
			column     = c1.column - c2.column 
		};
	}
}
