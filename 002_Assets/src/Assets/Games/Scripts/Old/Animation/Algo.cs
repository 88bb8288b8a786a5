/*
 * Runs the overridable run once at Start; the base run does nothing.
 */
using UnityEngine;

// 算法演示的基类：开始时跑一次 run
public class Algo : MonoBehaviour {

	void Start()
	{
		run();
	}

	protected virtual void run()
	{
	}
}
