/*
 * Counts eight queens solutions by iterative backtracking, logging the running count for each one.
 * chessboard[c] holds the row of the queen in column c, for c from 1 to N. Each column tries the
 * next row until check finds no clash with earlier columns. Running out of rows steps back one
 * column, and the search ends at column 0.
 */
using UnityEngine;

public class QueenTwo : Algo
{
	
	protected override void run ()
	{
		base.run ();
		
		queen(N);
		
	}
	
	const int N = 8;
	
	int[] chessboard = new int[2*N];
	
	int check(int col)
	{
		for(int j=1;j<col;j++)
		{
			// A clash is the same row or the same diagonal: columns 1 and 3 with rows 2 and 4
			// differ by 2 both ways.
			if(chessboard[j]==chessboard[col]
				||Mathf.Abs(j-col)==Mathf.Abs(chessboard[j]-chessboard[col]))
			{
				return 0;
			}
		}
	
		return 1;
	}
	
	void queen(int n)
	{
		int count = 0;
		
		int current = 1;
		
		chessboard[current] = 0;
		
		while(current>0)
		{
			chessboard[current]=chessboard[current] +1;
			
			while(chessboard[current]<=n
				&& 0==check(current))
			{
				chessboard[current] = chessboard[current]+1;
			}
			
			if(chessboard[current]<=n)
			{
				if(current==n)
				{
					count++;
					
					Debug.Log(count);
				}
				else
				{
					current ++;
					chessboard[current] =0;
				}
			}
			else
			{
				current--;
			}
		}
		
	}
	
}
