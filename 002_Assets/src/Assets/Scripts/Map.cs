/*
 * Computes the 16 positions of a 4×4 board in row-major order from Defines.GridOrigin, always at y
 * 0.
 */
using System.Collections.Generic;
using UnityEngine;


public class Map
{


	public Map()
	{

	}
	
	
	public static List< Vector3 > GridPositions()
	{
		List< Vector3 > position = new List<Vector3>();

		Vector3 originPos = Defines.GridOrigin;

		for (int row = 0; row < 4; row++)
		{
			for (int col = 0; col < 4; col++)
			{
				// Columns step 2.58 in x and rows step -2.48 in z, so row 1, column 2 is index 6,
				// at origin x + 5.16 and origin z − 2.48.
				float x = col*2.58f + originPos.x;
				float z = -row*2.48f + originPos.z;
				Vector3 pos=new Vector3(x,0,z);
				position.Add(pos);
			}
		}
		return position;
	}
	
	
}
