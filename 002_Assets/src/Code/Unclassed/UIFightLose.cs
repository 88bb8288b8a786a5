/*
 * Start hooks up the three buttons and plays the fail sound. For ladder games ShowLose swaps in
 * the score panel and routes its OK button to Continue too. The two shortcut buttons only set a
 * flag and then share Continue, which marks how the game ended and loads the Main scene.
 */
using UnityEngine;

// 战斗失败界面（UIFightLose）：天梯赛显示积分面板；其他玩法给出变强的去处（去仙灵库升级宠物、去活动关卡），或者回到主界面
public class UIFightLose : MonoBehaviour
{
	public UIEventListener btnContinue;	//回到主界面
	public UIEventListener btnGenaku;	//去仙灵库
	public UIEventListener btnActStage;	//去活动关卡
	public GameObject losePanel;		//失败提示和去处
	public GameObject pvpPanel;
	public UIFightPVP pvpcs;

	void Start()
	{
		btnContinue.onClick = Continue;
		btnGenaku.onClick = OpenGenaku;
		btnActStage.onClick = OpenActStage;
		MusicCtrl.PlayEffect("FightFail");
	}

	//天梯赛时两个参数是赛前积分和积分变化
	public void ShowLose(int preScore = 0, int changeScore = 0)
	{
		if (UIClass.GameMethod == SystemStruct.GameMethod.Pvp)
		{
			NGUITools.SetActive(losePanel, false);
			NGUITools.SetActive(pvpPanel, true);
			pvpcs.BindData(preScore, changeScore);
			pvpcs.btnOK.onClick = Continue;
		}
	}

	void OpenGenaku(GameObject go)
	{
		UIClass.lose_open_genaku = true;
		Continue(go);
	}

	void OpenActStage(GameObject go)
	{
		UIClass.lose_open_actstage = true;
		Continue(go);
	}

	//回到主界面，主界面按这里留下的标记打开面板
	void Continue(GameObject go)
	{
		// Disabling the clicked collider stops repeated taps from loading the scene twice.
		go.collider.enabled = false;
		MusicCtrl.PlayEffect("button");
		if (UIClass.GameMethod == SystemStruct.GameMethod.Pve)
		{
			UIClass.pve_end = true;
		}
		else if (UIClass.GameMethod == SystemStruct.GameMethod.Pvp)
		{
			// Only the ladder game releases the controller here. Modes without a branch still
			// return to Main, with no flag set.
			GameController.instance.releaseGame();
			UIClass.pvp_end = true;
		}
		else if (UIClass.GameMethod == SystemStruct.GameMethod.FightET)
		{
			UIClass.warship_end = true;
		}
		Application.LoadLevel("Main");
	}
}
