/*
 * MonoBehaviour base whose static helpers forward to ApplicationBase, so scripts and plain classes
 * share the same battle managers. sim is one shared iSimple.
 */
using UnityEngine;

// 游戏里大部分脚本的基类
public class GameBase : MonoBehaviour {

	public static iSimple sim = new iSimple();

	// 战斗的数值分析、宠物管理和格子：和 ApplicationBase 取的是同一份
	public static NumericalAnalysis analysis {
		get { return ApplicationBase.analysis; }
	}

	public static PetManagerState GetPetManager()
	{
		return ApplicationBase.GetPetManager();
	}

	public static GridManager GetGridManager()
	{
		return ApplicationBase.GetGridManager();
	}

	public static Grid GetGrid(int gridNum)
	{
		return ApplicationBase.GetGrid(gridNum);
	}

	// 战斗当前的阶段
	protected FightProcedure PROCEDURE {
		// Needs a battle, because GetPetManager can return null.
		get { return GetPetManager().PROCEDURE; }
	}
}
