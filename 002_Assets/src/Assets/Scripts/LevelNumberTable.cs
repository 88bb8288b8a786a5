/*
 * Name table indexed from 1; slot 0 holds an empty string.
 */
using UnityEngine;

public class LevelNumberTable
{
	public LevelNumberTable()
	{
	}

	public static string[] numberTable = new string[] { "", "010_guanqia1", "010_guanqia2", "010_guanqia3", "010_guanqia4", "010_guanqia5" };
}
