/*
 * Owns Time.timeScale for battles. Enter applies the player's speed or forces 1, changeState sets
 * it directly, and Exit restores 1 and forgets tracked objects. Excute must run every frame to
 * drop destroyed transforms and set their animators to 1/timeScale, so at speed 2 they play at 0.5
 * and look normal.
 */
using System.Collections.Generic;
using UnityEngine;

// 战斗的倍速：Time.timeScale跟着玩家选的倍速(UIClass.TimeScale)，离开战斗回到1倍；
// 雾、龙卷风这些忽略倍速的东西，动画按原来的速度播放
public class TimeScaleState
{
	private static TimeScaleState instance;

	private List<Transform> ignoreList = new List<Transform>();

	public static TimeScaleState GetInstance()
	{
		if (instance == null)
		{
			instance = new TimeScaleState();
		}
		return instance;
	}

	// 进入战斗、技能特写结束时：needScaleState为true接着用玩家选的倍速，否则回到1倍
	public void Enter(bool needScaleState)
	{
		if (!needScaleState)
		{
			UIClass.TimeScale = 1f;
		}
		Time.timeScale = UIClass.TimeScale;
		GameUIController.instance.refreshTimescaleMark();
	}

	// 每帧：忽略倍速的动画抵消掉倍速
	public void Excute()
	{
		ignoreList.RemoveAll(delegate(Transform ts) { return ts == null; });
		// A zero timeScale would divide by zero, so animators keep their previous speed while the
		// game is paused.
		if (Time.timeScale <= 0)
			return;
		foreach (Transform ts in ignoreList)
		{
			foreach (Animator animator in ts.GetComponentsInChildren<Animator>())
			{
				animator.speed = 1f / Time.timeScale;
			}
		}
	}

	// 玩家换了倍速
	public void changeState(float timeScale)
	{
		Time.timeScale = timeScale;
	}

	public void ignoreParticlesTimeScale(Transform ts)
	{
		ignoreList.Add(ts);
	}

	// 宠物的动画跟着倍速走
	public void updateAnimSpeed(AC ac)
	{
		ac.getAnimator().speed = 1f;
	}

	public void Exit()
	{
		Time.timeScale = 1f;
		ignoreList.Clear();
	}
}
