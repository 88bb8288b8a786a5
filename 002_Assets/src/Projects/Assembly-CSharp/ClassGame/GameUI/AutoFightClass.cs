/*
 * Each call flips enableAutoFight, and FightModeInit sets it again at every battle start.
 */
using UnityEngine;

// 自动战斗按钮：开关自动战斗（我方由AI放技能、移动）
public class AutoFightClass : MonoBehaviour
{
	public void changeAuto()
	{
		GameController.instance.enableAutoFight = !GameController.instance.enableAutoFight;
	}
}
