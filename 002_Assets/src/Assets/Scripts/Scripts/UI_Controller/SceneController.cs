/*
 * Static helpers that start asynchronous loads of the scenes "Fight", "Main" and "Loading";
 * enterFight and enterGame both load "Fight".
 */
using UnityEngine;

public class SceneController{

	public static AsyncOperation enterFight() {
		return Application.LoadLevelAsync ("Fight");
	}

	public static AsyncOperation enterMain() {
		return Application.LoadLevelAsync ("Main");
	}

	public static AsyncOperation Loading() {
		return Application.LoadLevelAsync ("Loading");
	}

	public static AsyncOperation enterGame() {
		return Application.LoadLevelAsync ("Fight");
	}
}
