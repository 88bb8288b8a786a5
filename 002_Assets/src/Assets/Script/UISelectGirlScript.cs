/*
 * Hooks each captain button to SelectGirl, which finds the clicked button's index and passes it to
 * ShowGirl. ShowGirl stores that index in LoginController and shows the first two fields of that
 * captain's entry. Start shows the first captain.
 */
using UnityEngine;

/// <summary>
/// 选择初始队长界面：列出可选的队长（SystemConfig.SelectCaptainList），点选后显示其信息，确定按钮由LoginController监听
/// </summary>
public class UISelectGirlScript : MonoBehaviour
{
	//可选队长的按钮，按SelectCaptainList的顺序
	public UIEventListener[] btnGirls;
	//选中队长的信息
	public UISelectGirlnfoScript girlInfo;
	//确定选择
	public UIEventListener btnSelect;

	void Start()
	{
		for (int i = 0; i < btnGirls.Length; i++)
		{
			btnGirls[i].onClick = SelectGirl;
		}
		ShowGirl(0);
	}

	void SelectGirl(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		for (int i = 0; i < btnGirls.Length; i++)
		{
			if (btnGirls[i].gameObject == go)
			{
				ShowGirl(i);
			}
		}
	}

	//选中第index个队长：记下下标（提交给服务器），并显示其信息
	void ShowGirl(int index)
	{
		LoginController.instance.selectGirlNo = index;
		string[] captain = SystemConfig.SelectCaptainList[index];
		girlInfo.Bind(captain[0], captain[1]);
	}
}
