/*
 * Runs one tutorial step at a time. action sets actionType and the arrows, and Update polls every
 * frame while waiting. Game over ends a step at once. Otherwise the step ends when our highest pet
 * round passes waitRound, and the screen step keeps moving waitRound along until the screen
 * changes. next stops the polling and calls NewbieController back.
 */
using UnityEngine;

// 战斗里的新手引导。
// NewbieController 用 action 给出这一步要玩家做的操作，宠物移动（PetMovementTutorial、BaseMovement）、
// 头像和技能界面（GameUIHead、GameUIHeadButton、GameUISkill）按 actionType 只放开这一步的操作，
// 强制移动还没有做完时自动移动按 TutorialAI 走（StaticClass）。
// 这一步做完后，到我方下一个回合开始时（或战斗结束时）回调 NewbieController 进入下一步；
// 战斗开始时也一样：我方第一个回合开始时回调，NewbieController 接着做战斗里的步骤。
// 挂在战斗场景里一个自己建的物体上，跟着场景一起销毁，下一场战斗重新开始。
public class Tutorial : MonoBehaviour {

	private static Tutorial _instance;

	public bool enableTutorial;       // 这场战斗有没有新手引导（新手引导还没有完成）
	public int actionType = -1;       // -1 等下一步（不能移动） 0 自由移动 1 强制移动 2 双击 3 使用队长技能 4 自由移动到这一屏打完
	public int petGrid;               // 强制移动：要移动的我方宠物所在的格子
	public int param;                 // 强制移动：要移动到的格子

	/// <summary>
	/// Starts true with waitRound at 0, so the callback fires as soon as our first round begins.
	/// </summary>
	private bool waiting = true;      // 等着回调 NewbieController
	private int waitRound;            // 我方回合数超过它时回调
	private int waitScreen = -1;      // 自由移动到这一屏打完：动作开始时的屏
	private bool skillReady;          // 使用队长技能：已经看到队长的技能冷却好了

	public static Tutorial instance {
		get {
			if (_instance == null)
				_instance = new GameObject("Tutorial").AddComponent<Tutorial>();
			return _instance;
		}
	}

	void Awake()
	{
		// Read once in Awake, so the flag holds for the whole battle.
		enableTutorial = NewbieController.Instance != null;
	}

	void Update()
	{
		if (!enableTutorial || !waiting)
			return;
		if (GameController.instance.GameState == EGameState.GameOver) {
			next();
			return;
		}
		if (actionType == 3) {
			// waitSkill never calls next. Once it sets actionType to 0, the round check below
			// takes over.
			waitSkill();
			return;
		}
		if (waitScreen == Cloud.instance.currentScreen) {
			// Example: the step starts on its screen at round 3, and rounds 4 and 5 there move
			// waitRound to 5. After the screen changes, round 6 ends the step.
			waitRound = petRound();
			return;
		}
		if (petRound() > waitRound)
			next();
	}

	// 新手引导的一步：FreeMove 自由移动一回合，ForcedMove 把 petGrid 上的宠物移到 param 格子，
	// DoubleClick 双击宠物结束移动，ForcedCaptainSkill/ForcedOpenSkill 使用队长技能，FreeMoveArea 自由移动到这一屏打完
	public void action(SystemStruct.NewbieState state, int petGrid = 0, int param = 0)
	{
		this.petGrid = petGrid;
		this.param = param;
		waiting = true;
		// 战斗已经结束：没有可以引导的了，下一帧直接进入下一步
		if (GameController.instance.GameState == EGameState.GameOver)
			return;
		// The step ends when our next round after this one starts.
		waitRound = petRound();
		waitScreen = -1;
		TutorialArrow.release();
		switch (state) {
			case SystemStruct.NewbieState.FreeMove:
				actionType = 0;
				break;
			case SystemStruct.NewbieState.ForcedMove:
				actionType = 1;
				showMoveArrow();
				break;
			case SystemStruct.NewbieState.DoubleClick:
				actionType = 2;
				// Points at our first pet's grid, so at least one living pet is needed.
				TutorialArrow.create(ApplicationBase.GetPetManager().getPets()[0].grid.mAttribute.position, 2);
				break;
			case SystemStruct.NewbieState.ForcedCaptainSkill:
			case SystemStruct.NewbieState.ForcedOpenSkill:
				actionType = 3;
				skillReady = false;
				// 队长技能冷却好了就在队长头像上出箭头
				GameUIController.instance.uiHead.updateSkillCD();
				break;
			case SystemStruct.NewbieState.FreeMoveArea:
				actionType = 4;
				waitScreen = Cloud.instance.currentScreen;
				break;
		}
	}

	// 宠物移动结束：correct 为移到了这一步允许的格子
	public void touchEndFeedback(bool correct)
	{
		if (actionType != 1)
			return;
		if (correct) {
			// 移对了，这一回合剩下的（怪物的回合）照常进行
			actionType = 0;
		} else {
			showMoveArrow();
		}
	}

	// 这一步做完了：回调 NewbieController 进入下一步
	private void next()
	{
		waiting = false;
		// Only the double-click type is reset; other types stay until the next action.
		if (actionType == 2)
			actionType = 0;
		NewbieController.Instance.Callback();
	}

	// 强制移动的提示：按住 petGrid 上的宠物，拖到 param 格子
	private void showMoveArrow()
	{
		TutorialArrow.release();
		Grid from = ApplicationBase.GetGrid(petGrid);
		Grid to = ApplicationBase.GetGrid(param);
		TutorialArrow.create(from.mAttribute.position, 1);
		TutorialArrow.moveTo(from.pet, Physics3D.worldToNGUI(from.mAttribute.position), Physics3D.worldToNGUI(to.mAttribute.position));
	}

	// 使用队长技能：技能放出去（冷却重新开始）后可以移动；没有队长或队长没有技能时也放开移动
	private void waitSkill()
	{
		Pet leader = null;
		foreach (Pet pet in ApplicationBase.GetPetManager().getPets()) {
			if (pet.mAttribute.isLeader)
				leader = pet;
		}
		if (leader == null || leader.mAttribute.SkillCD < 0) {
			actionType = 0;
		} else if (leader.mAttribute.SkillCD == 0) {
			skillReady = true;
		} else if (skillReady) {
			// A cooldown of 0 marks the skill as ready. A cooldown above 0 after that means it was
			// used.
			actionType = 0;
		}
	}

	// 我方已经开始的回合数
	private int petRound()
	{
		int round = 0;
		PetManagerState petManager = ApplicationBase.GetPetManager();
		if (petManager == null)
			return round;
		foreach (Pet pet in petManager.getPets()) {
			if (pet.round > round)
				round = pet.round;
		}
		return round;
	}
}
