/*
 * Filled for each grid and facing by Art.initArtInfos.
 */
using UnityEngine;

// 宠物站在一个格子上朝一个方向时的美术数据：宠物的缩放，模型的位置（世界坐标）、旋转和缩放
public struct ArtStruct {
	public Vector3 petScale;
	public Vector3 modelPosition;
	public Vector3 modelRotation;
	public Vector3 modelScale;
}
