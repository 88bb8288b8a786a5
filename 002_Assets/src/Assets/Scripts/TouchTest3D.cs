/*
 * Handler that uses TouchDelegate's default position recording with no overrides.
 */
using UnityEngine;

public class TouchTest3D : TouchDelegate
{
	public TouchTest3D()
	{
	}
}
