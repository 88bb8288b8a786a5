/*
 * Keeps a list of state effect objects and shows only the one at index current. add and remove
 * restart from the first effect. A repeating nextState every 1.5 seconds moves on to the next
 * effect, but only while there are two or more.
 */
using UnityEngine;
using System.Collections.Generic;

// 宠物身上状态特效（"state"+状态ID）的管理：几个状态时轮流显示，每次显示一个
public class PetStateManager : GameBase {
	public Pet pet;

	// 每个状态特效显示的时间
	private const float circleTime = 1.5f;

	private List<GameObject> states = new List<GameObject>();
	private int current;

	public List<GameObject> GetStates() {
		return states;
	}

	public void add(GameObject state) {
		states.Add(state);
		restartCircle();
	}

	public void remove(GameObject state) {
		states.Remove(state);
		restartCircle();
	}

	// 从第一个状态重新开始轮流显示
	public void restartCircle() {
		// Cancelling first keeps two repeating timers from running at once.
		CancelInvoke("nextState");
		current = 0;
		showCurrent();
		if (states.Count > 1) {
			InvokeRepeating("nextState", circleTime, circleTime);
		}
	}

	private void nextState() {
		current++;
		showCurrent();
	}

	private void showCurrent() {
		// 已经被释放的特效不再轮到
		states.RemoveAll(state => state == null);
		// Wraps past the end back to the first, so with three states a current of 3 becomes 0.
		// This also covers entries just dropped as null.
		if (current >= states.Count) {
			current = 0;
		}
		// 宠物看不见时（雾里）状态特效也不显示
		bool petVisible = pet == null || pet.GetVisible();
		for (int i = 0; i < states.Count; i++) {
			sim.setVisiable(states[i].transform, petVisible && i == current);
		}
	}
}
