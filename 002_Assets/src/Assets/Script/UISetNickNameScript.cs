/*
 * Holds only the widget references for the gender and nickname steps. No handlers or logic live
 * here, so all behaviour comes from whichever script reads these fields.
 */
using UnityEngine;

/// <summary>
/// 创建角色界面（选择性别，再设置昵称）
/// </summary>
public class UISetNickNameScript : MonoBehaviour
{
	//按钮事件由别的脚本（LoginController）监听
	public bool isotherListen;

	public UIEventListener btnSelectMan;
	public UIEventListener btnSelectWoMan;
	//选中性别的底图
	public GameObject manbg;
	public GameObject womanbg;

	//选择性别后显示的昵称面板
	public GameObject nicknamePanel;
	public UIInput inputNickName;
	public UIEventListener btnRandomName;
	public UIEventListener btnSumbit;
}
