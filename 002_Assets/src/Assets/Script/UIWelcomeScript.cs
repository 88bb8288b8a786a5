/*
 * Holds only the welcome screen's labels and button listeners; nothing is wired here.
 */
using UnityEngine;

/// <summary>
/// 欢迎界面（登录成功后：用户名、所选服务器、开始游戏、更换用户、更换服务器）
/// </summary>
public class UIWelcomeScript : MonoBehaviour
{
	public UILabel lblusername;
	public UILabel serverNo;
	public UILabel serverName;

	public UIEventListener btnGameStart;
	public UIEventListener btnChangeUser;
	public UIEventListener btnChangeServer;
}
