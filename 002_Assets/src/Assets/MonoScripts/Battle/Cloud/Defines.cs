/*
 * Constants for the battle scene. BossStationOffset is half of each grid spacing (2.58/2 and
 * 2.48/2), which puts a four-grid boss at the centre of its 2x2 block. AdmissionPosition is one
 * row spacing back.
 */
using System;
using UnityEngine;

// 战斗场景的常量
public class Defines {

	// 4x4格子的左上角格子：格子间距横2.58、纵2.48，整个棋盘以原点为中心
	public static Vector3 GridOrigin = new Vector3(-3.87f, 0, 3.72f);

	// 宠物入场时先出现在自己格子下方一格，再走进格子
	public static Vector3 AdmissionPosition = new Vector3(0, 0, -2.48f);

	// 占四格的boss站在四个格子的中间
	public static Vector3 BossStationOffset = new Vector3(1.29f, 0, -1.24f);

	public static Vector3 PetScale = Vector3.one;

	// 移动提示的高亮（和BaseMovement里可移动格子的提示一样大）
	public static Vector3 HighlightScale = 208 * Vector3.one;

	// 震屏的幅度
	public static Vector3 defaultAmount = new Vector3(0.1f, 0.1f, 0);

	// 两次点击的间隔小于它算双击
	public static TimeSpan doubleClickTime = TimeSpan.FromSeconds(0.3);
}
