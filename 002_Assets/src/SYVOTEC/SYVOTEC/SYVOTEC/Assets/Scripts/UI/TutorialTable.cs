// 新手关卡表：UIClass.NewbieStageList 依次是新手关卡 0_0、0_1、0_2
public class TutorialTable {

	// 当前关卡是不是第一个新手关卡
	public static bool isLevel0_0()
	{
		return UIClass.CurrentStageID == UIClass.NewbieStageList[0];
	}
}
