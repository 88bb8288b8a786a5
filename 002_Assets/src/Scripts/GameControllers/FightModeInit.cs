// 战斗开始时按玩法(UIClass.GameMethod)定下战斗模式，准备好这场战斗的数据(Cloud)和录像
public class FightModeInit
{
	public void initMode(SystemStruct.GameMethod method, GameController controller)
	{
		switch (method)
		{
			case SystemStruct.GameMethod.Pvp:
				controller.FightMode = EFightMode.PVP;
				break;
			case SystemStruct.GameMethod.Pve:
				controller.FightMode = EFightMode.PVE;
				break;
			case SystemStruct.GameMethod.Boss:
				controller.FightMode = EFightMode.BOSS;
				break;
			case SystemStruct.GameMethod.Video:
				controller.FightMode = EFightMode.VIDEO;
				break;
			case SystemStruct.GameMethod.PveVideo:
				controller.FightMode = EFightMode.PVEVIDEO;
				break;
			default:
				// Any method not listed above runs as NORMAL.
				controller.FightMode = EFightMode.NORMAL;
				break;
		}

		// 天地会和录像在进入战斗前已经准备好了数据；关卡、竞技场、再来一次用已经读进来的数据
		if (Cloud.instance == null)
		{
			Cloud.instance = new Cloud();
		}

		// Replay modes start playback and all others start recording, so each battle does exactly
		// one of the two.
		if (controller.FightMode == EFightMode.VIDEO || controller.FightMode == EFightMode.PVEVIDEO)
		{
			Video.instance.startPlay();
		}
		else
		{
			Video.instance.startRecord();
		}

		// 世界boss战上一场开着自动战斗，这一场接着自动
		controller.enableAutoFight = controller.FightMode == EFightMode.BOSS && GameUIBossBalance.isBossWarAuto;
	}
}
