/*
 * Static access to the running battle's managers. The getters return null when there is no
 * controller or manager, and analysis is one shared instance.
 */
using UnityEngine;

// 战斗逻辑的基类：取这场战斗的宠物管理、格子管理和数值分析
// 战斗的管理器都在 GameController.instance.gameManager 里，这里只是统一的取法
public class ApplicationBase {

	public static NumericalAnalysis analysis = new NumericalAnalysis();

	// 战斗还没有开始或者已经释放时为 null
	public static PetManagerState GetPetManager()
	{
		GameManager gameManager = battle;
		if (gameManager == null)
			return null;
		// The as cast also gives null if the manager is not a PetManagerState.
		return gameManager.petManager as PetManagerState;
	}

	public static GridManager GetGridManager()
	{
		GameManager gameManager = battle;
		if (gameManager == null)
			return null;
		return gameManager.gridManager;
	}

	public static Grid GetGrid(int gridNum)
	{
		// Needs a battle, because unlike the getters it does not check for null.
		return GetGridManager().getGrid(gridNum);
	}

	// 战斗结束（或回到主界面）时清掉战斗留下的新手引导箭头
	public static void release()
	{
		TutorialArrow.release();
	}

	private static GameManager battle {
		get {
			if (GameController.instance == null)
				return null;
			return GameController.instance.gameManager;
		}
	}
}
