/*
 * initArtInfos goes over every grid of the current battle and stores sixteen ArtStruct entries on
 * each, built by artInfo. artInfo reads an entry from the scene nodes when artInfos has a child
 * for that grid number. Otherwise it falls back to computed defaults.
 */
using UnityEngine;
using System.Collections.Generic;

// 把场景里的美术数据分到每个格子上（GridAttribute.artInfos）：每个格子16条，
// 0到7是普通宠物朝八个方向（方向号）的，8到15是boss的
public class Art {
	// artInfos下每个格子一个子节点（按格子号），每个格子下16个朝向节点：
	// 朝向节点的缩放是宠物的缩放，它的第一个子节点摆着模型的位置、旋转和缩放。
	// 场景里没有这些数据时，模型站在格子（boss在四格中间）上朝着那个方向
	public void initArtInfos(Transform artInfos) {
		foreach (Grid grid in GameController.instance.gameManager.gridManager.getGrids()) {
			List<ArtStruct> infos = new List<ArtStruct>();
			for (int index = 0; index < 16; index++) {
				infos.Add(artInfo(artInfos, grid, index));
			}
			grid.mAttribute.artInfos = infos;
		}
	}

	private ArtStruct artInfo(Transform artInfos, Grid grid, int index) {
		ArtStruct art = new ArtStruct();
		// Needs children ordered by grid number, each with 16 direction nodes that each have a
		// child.
		if (artInfos != null && artInfos.childCount > grid.gridNum) {
			Transform direction = artInfos.GetChild(grid.gridNum).GetChild(index);
			Transform model = direction.GetChild(0);
			art.petScale = direction.localScale;
			art.modelPosition = model.position;
			art.modelRotation = model.eulerAngles;
			art.modelScale = model.localScale;
			return art;
		}
		art.petScale = Defines.PetScale;
		art.modelPosition = grid.mAttribute.position;
		// boss是两倍大（和LargenState里的缩放一样）
		if (index >= 8) {
			art.petScale = Defines.PetScale * 2;
			art.modelPosition += Defines.BossStationOffset;
		}
		// Index 10 is a boss facing direction 2, so it gets doubled scale, an offset position and
		// 90 degrees of yaw.
		art.modelRotation = new Vector3(0, (index % 8) * 45, 0);
		art.modelScale = Vector3.one;
		return art;
	}
}
