// 新手关卡表：UIClass.NewbieStageList 依次是新手关卡 0_0、0_1、0_2
public class TutorialTable {

	// 现在打的是新手引导里的第一个新手关卡（引导还在战斗的阶段：NewbieController 的 Step 2、3）；
	// 引导之后（和引导在主界面的阶段）从地图再打这一关不算
	public static bool isLevel0_0()
	{
		// Step 3 or any lower step counts, and NewbieStageList needs at least one entry.
		return UIClass.CurrentStageID == UIClass.NewbieStageList[0]
			&& NewbieController.Instance != null && NewbieController.Instance.Step <= 3;
	}
}
