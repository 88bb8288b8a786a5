/*
 * Pairs the index of the unit to move with its target grid number.
 */
using UnityEngine;

public struct StructAI
{
	public int monsterIndex;
	public int toIndex;

	public void output()
	{
		Debug.Log(monsterIndex + " " + toIndex);
	}
}
