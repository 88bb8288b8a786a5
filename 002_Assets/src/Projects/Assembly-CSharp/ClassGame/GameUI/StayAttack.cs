/*
 * Start subscribes hide and show to NotificationCenter names. Enter checks that it is our move,
 * then auto-moves the first pet onto its own grid.
 */
using UnityEngine;

// 原地攻击按钮：我方回合等移动时，按下去队伍原地不动，直接进入攻击；看技能说明时按钮藏起来
public class StayAttack : MonoBehaviour
{
	void Start()
	{
		NotificationCenter.instance.addObserver("kNotification_Hide_StayAttackButton", hide);
		NotificationCenter.instance.addObserver("kNotification_Show_StayAttackButton", show);
	}

	void hide()
	{
		NGUITools.SetActive(gameObject, false);
	}

	void show()
	{
		NGUITools.SetActive(gameObject, true);
	}

	public void Enter()
	{
		GameController controller = GameController.instance;
		PetManagerState petManager = ApplicationBase.GetPetManager();
		if (!controller.isPetControl || !controller.controlPower)
			return;
		if (petManager.PROCEDURE != ProcedureDefines.PROCEDURE_skillPhase || !ProcedureDefines.PROCEDURE_skillPhase.isWaitingAction)
			return;
		if (petManager.isMoveFinish() || petManager.getPets().Count == 0)
			return;
		// Taking control first makes a second press return at the first check.
		controller.controlPower = false;
		Pet pet = petManager.getPets()[0];
		// Moving the pet to the grid it already holds starts the stay-put attack.
		pet.GetComponent<PetMovement>().autoMove(pet.grid);
	}
}
