// Replacement for the iTween plug-in's path component: a named list of nodes (world positions) placed in the scene,
// which iTween.MoveTo follows when given "path", iTweenPath.GetPath(name).
using System;
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	/// <summary>The nodes of the path of that name (any case) on an active object of the scene, or null.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		foreach (iTweenPath p in FindObjectsOfType<iTweenPath>())
			if (p.enabled && string.Equals(p.pathName, requestedName, StringComparison.OrdinalIgnoreCase)) return p.nodes.ToArray();
		Debug.LogError("iTweenPath: no path named " + requestedName + " in the scene.");
		return null;
	}
}
