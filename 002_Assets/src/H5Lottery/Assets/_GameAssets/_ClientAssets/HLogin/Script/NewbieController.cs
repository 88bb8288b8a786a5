/*
 * Runs the first-run tutorial as a two-level state machine. Step picks the stage and is saved in
 * PlayerConfig.UserBasic.newbie_state; localStep picks the sub-step within that stage. Update acts
 * only when CanStart is set and both counters are positive. It clears CanStart and calls the
 * matching stepN method, which starts one action in another controller: a story, a tutorial move,
 * a tip popup or a menu guide. The next sub-step begins only when Callback runs or a tip's button
 * reaches BtnOnClick, since each of these bumps localStep and sets CanStart again.
 */
using UnityEngine;

public class NewbieController : MonoBehaviour {

	/// <summary>
	/// Set in Start and cleared when the last stage finishes, so it is null before Start runs and
	/// after the tutorial ends.
	/// </summary>
	public static NewbieController Instance;
	public bool CanStart;	//是否能启动下一阶段
	public int Step;		//Step 对应的是
							//0 大阶段 未开始
							//1 第一次开始之前的引导 开启剧情和捏人
							//2 第一次开始之前的引导 开启触摸引导
							//3开启让玩家自由探索地图的引导

	public int localStep;
	public int FightStep;
	/// <summary>
	/// Last tip popup opened by a stepN method, kept so BtnOnClick can release it when its button
	/// is pressed.
	/// </summary>
	private GameObject alert;

	void Start () {
		Instance = this;

		// The saved value is the last completed stage, with 0 meaning none, so the stage to run
		// now is one higher.
		Step = PlayerConfig.UserBasic.newbie_state;

		// A saved value above 14 is kept as read; with CanStart false and localStep 0, Update then
		// never dispatches anything.
		if(Step <= 14){
			// 因为是一个阶段完成之后更新新手阶段 所以要新开一个state要+1
			this.Step ++;

			// Written back at once, so the saved state already names the stage that is starting.
			PlayerConfig.UserBasic.newbie_state = Step;

			// Only a brand-new player starts right away: a saved 0 becomes Step 1 and sub-step 1,
			// and the movie plays on the first Update. A saved 3 becomes 4 but stays idle until a
			// Callback moves localStep from 0 to 1.
			if(Step == 1){
				CanStart = true;
				localStep = 1;
			}
		}
	}

	void Update () {
		#region 每个Step的方法
		// 每个Step的方法
		if(CanStart){
			// localStep 0 is the pause value that several stages leave behind. It blocks dispatch
			// even while CanStart is true, and CanStart then stays set.
			if(Step>0 && localStep>0){
				// Cleared before dispatch so the started action runs once; without this it would
				// be restarted every frame until its completion signal arrives.
				CanStart = false;
				// Step values outside 1 to 14 match no case and do nothing.
				switch(Step){
					case 1:
						step1();
						break;
					case 2:
						step2();
						break;
					case 3:
						step3();
						break;
					case 4:
						step4();
						break;
					case 5:
						step5();
						break;
					case 6:
						step6();
						break;
					case 7:
						step7();
						break;
					case 8:
						step8();
						break;
					case 9:
						step9();
						break;
					case 10:
						step10();
						break;
					case 11:
						step11();
						break;
					case 12:
						step12();
						break;
					case 13:
						step13();
						break;
					case 14:
						step14();
						break;
				}
			}
		}
		#endregion
	}

	#region 新手引导挂载点

	/// <summary>
	/// 播放故事开始游戏
	/// </summary>
	private void step1(){
		// Sub-steps 1 to 5 play the opening movie, then sex selection, a picture sequence, story 1
		// and the stage start, each started only after the previous one signals completion.
		switch(localStep){
			case 1:
				LoginController.instance.PlayController(SystemStruct.NewbieState.PlayMovie,0);
				break;
			case 2:
				LoginController.instance.PlayController(SystemStruct.NewbieState.SelectSex,0);
				break;
			case 3:
				FourPicContoller.Instance.Play(SystemStruct.NewbieState.Play4Pic1);
				break;
			case 4:
				MusicController.Instance.CallNewbieStepBack("3");
				StoryController.Instance.PlayerStory(1);
				break;
			case 5:
				MusicController.Instance.CallNewbieStepBack("4");
				LoginController.instance.PlayController(SystemStruct.NewbieState.StartStage1,0);
				break;
			// Reached when localStep becomes 6. Stage 2 is saved and armed at sub-step 1 with
			// CanStart set, so the next Update enters step2 without any outside signal.
			default:
				PlayerConfig.UserBasic.newbie_state = this.Step = 2;
				localStep = 1;
				CanStart = true;
				break;
		}
	}

	/// <summary>
	/// 基础引导 触摸，拖动，二段跳
	/// </summary>
	private void step2(){
		switch(localStep){
			case 1:
				StoryController.Instance.PlayerStory(2);
				break;
			case 2:
				Tutorial.instance.action(SystemStruct.NewbieState.FreeMove,0,0);
				break;
			case 3:
				// The tip's button is wired to BtnOnClick, which releases the popup and moves on
				// to sub-step 4.
				alert = AlertController.Tips("MoveAreaDesc", BtnOnClick);
				break;
			case 4:
				Tutorial.instance.action(SystemStruct.NewbieState.ForcedMove,7,5);
				break;
			case 5:
				MusicController.Instance.CallNewbieStepBack("5");
				Tutorial.instance.action(SystemStruct.NewbieState.ForcedMove,12,9);
				break;
			case 6:
				// WordsDesc tips pass a title and a body picked by UIClass.LanguangType from the
				// ChineseConfig tables; the other tips pass only their key.
				alert = AlertController.Tips("WordsDesc", BtnOnClick,ChineseConfig.AlertTitle[UIClass.LanguangType][5],ChineseConfig.NewbieInfo[UIClass.LanguangType][4]);
				break;
			case 7:
				Tutorial.instance.action(SystemStruct.NewbieState.ForcedCaptainSkill);
				break;
			case 8:
				MusicController.Instance.CallNewbieStepBack("7");
				StoryController.Instance.PlayerStory(3);
				break;
			case 9:
				MusicController.Instance.CallNewbieStepBack("8");
				Tutorial.instance.action(SystemStruct.NewbieState.FreeMoveArea);
				break;
			// Stage 3 is saved but paused at localStep 0; the next Callback makes localStep 1 and
			// resumes at step3's first sub-step.
			default:
				PlayerConfig.UserBasic.newbie_state = this.Step = 3;
				localStep = 0;
				break;
		}
	}

	/// <summary>
	/// 自由探索地图 以及说明
	/// </summary>
	private void step3(){
		switch(localStep){
			case 1:
				StoryController.Instance.PlayerStory(4);
				break;
			case 2:
				MusicController.Instance.CallNewbieStepBack("10");
				Tutorial.instance.action(SystemStruct.NewbieState.FreeMove);
				break;
			case 3:
				StoryController.Instance.PlayerStory(5);
				break;
			default:
				MusicController.Instance.CallNewbieStepBack("11");
				PlayerConfig.UserBasic.newbie_state = this.Step = 4;
				localStep = 0;

				// Starts loading the Login scene after stage 4 is saved. Stage 4 stays idle at
				// localStep 0 until a Callback arrives.
				Application.LoadLevelAsync("Login");
				break;
		}
	}

	/// <summary>
	/// 默认的捏人 选择A队长 步骤 
	/// </summary>
	private void step4(){
		// Alternates picture sequences, story 6 and captain selection, then saves stage 5 in the
		// paused state.
		switch(localStep){
			case 1:
				FourPicContoller.Instance.Play(SystemStruct.NewbieState.Play4Pic3);
				break;
			case 2:
				StoryController.Instance.PlayerStory(6);
				break;
			case 3:
				FourPicContoller.Instance.Play(SystemStruct.NewbieState.Play4Pic2);
				break;
			case 4:
				LoginController.instance.PlayController(SystemStruct.NewbieState.SelectCaptain,0);
				break;
			default:
				PlayerConfig.UserBasic.newbie_state = this.Step = 5;
				localStep = 0;
				break;
		}
	}

	private void step5(){
		// The tip popups at sub-steps 2, 5 and 8 advance through BtnOnClick; the other sub-steps
		// advance only when Callback is called.
		switch(localStep){
			case 1:
				Tutorial.instance.action(SystemStruct.NewbieState.FreeMove);
				break;
			case 2:
				alert = AlertController.Tips("WordsDesc", BtnOnClick,ChineseConfig.AlertTitle[UIClass.LanguangType][4],ChineseConfig.NewbieInfo[UIClass.LanguangType][12]);
				break;
			case 3:
				Tutorial.instance.action(SystemStruct.NewbieState.FreeMove);
				MusicController.Instance.CallNewbieStepBack("13");
				break;
			case 4:
				Tutorial.instance.action(SystemStruct.NewbieState.ForcedMove,1,4);
				break;
			case 5:
				alert = AlertController.Tips("WordsDesc", BtnOnClick,ChineseConfig.AlertTitle[UIClass.LanguangType][4],ChineseConfig.NewbieInfo[UIClass.LanguangType][10]);
				break;
			case 6:
				Tutorial.instance.action(SystemStruct.NewbieState.DoubleClick);
				break;
			case 7:
				MusicController.Instance.CallNewbieStepBack("14");
				Tutorial.instance.action(SystemStruct.NewbieState.FreeMoveArea);
				break;
			case 8:
				MusicController.Instance.CallNewbieStepBack("15");
				alert = AlertController.Tips("WordsDesc", BtnOnClick,ChineseConfig.AlertTitle[UIClass.LanguangType][4],ChineseConfig.NewbieInfo[UIClass.LanguangType][13]);
				break;
			case 9:
				Tutorial.instance.action(SystemStruct.NewbieState.ForcedOpenSkill);
				break;
			default:
				PlayerConfig.UserBasic.newbie_state = this.Step = 6;
				localStep = 0;
				break;
		}
	}

	private void step6(){
		switch(localStep){
			case 1:
				StoryController.Instance.PlayerStory(7);
				break;
			case 2:
				MainSceneContoller.Instance.MainNewGuide(SystemStruct.NewbieState.OpenAward);
				break;
			case 3:
				MusicController.Instance.CallNewbieStepBack("16");
				MainSceneContoller.Instance.MainNewGuide(SystemStruct.NewbieState.CloseAward);
				break;
			case 4:
				MainSceneContoller.Instance.MainNewGuide(SystemStruct.NewbieState.ForcedExitAward);
				break;
			// Stages 6, 7 and 8 end like stage 1: the next stage is saved and armed at sub-step 1,
			// so it starts on the next Update.
			default:
				PlayerConfig.UserBasic.newbie_state = this.Step = 7;
				localStep = 1;
				CanStart = true;
				break;

		}

	}

	private void step7(){
		switch(localStep){
			case 1:
				alert = AlertController.Tips("WordsDesc", BtnOnClick,ChineseConfig.AlertTitle[UIClass.LanguangType][9],ChineseConfig.NewbieInfo[UIClass.LanguangType][6]);
				break;
			case 2:
				MainSceneContoller.Instance.MainNewGuide(SystemStruct.NewbieState.OpenLottery);
				break;
			case 3:
				MusicController.Instance.CallNewbieStepBack("18");

				LotteryController.Instance.LottoerTutorialStepShow(SystemStruct.NewbieState.DiamondSingel);
				break;
			case 4:
				MainSceneContoller.Instance.MainNewGuide(SystemStruct.NewbieState.ForcedExitGenaku);
				break;
			default:
				MusicController.Instance.CallNewbieStepBack("21");
				PlayerConfig.UserBasic.newbie_state = this.Step = 8;
				localStep = 1;
				CanStart = true;
				break;
		}
	}

	private void step8(){
		switch(localStep){
			case 1:
				alert = AlertController.Tips("WordsDesc", BtnOnClick,ChineseConfig.AlertTitle[UIClass.LanguangType][18],ChineseConfig.NewbieInfo[UIClass.LanguangType][14]);
				break;
			case 2:
				MainSceneContoller.Instance.MainNewGuide(SystemStruct.NewbieState.OpenGenaku);
				break;
			case 3:
				MusicController.Instance.CallNewbieStepBack("22");
				// Key-only tip; its button still goes to BtnOnClick, the same as the titled tips.
				alert = AlertController.Tips("TeamDesc", BtnOnClick);
				break;
			case 4:
				MusicController.Instance.CallNewbieStepBack("23");
				UIPetTeamControlls.Instance.MainNewGuide(SystemStruct.NewbieState.ForcedChangeMember);
				break;
			case 5:
				UIPetTeamControlls.Instance.MainNewGuide(SystemStruct.NewbieState.ForcedExitGenaku);
				break;
			case 6:
				MusicController.Instance.CallNewbieStepBack("25");
				alert = AlertController.Tips("WordsDesc", BtnOnClick,ChineseConfig.AlertTitle[UIClass.LanguangType][19],ChineseConfig.NewbieInfo[UIClass.LanguangType][15]);
				break;
			default:
				PlayerConfig.UserBasic.newbie_state = this.Step = 9;
				localStep = 1;
				CanStart = true;
				break;

		}
	}

	private void step9(){
		switch(localStep){
			case 1:
				MainSceneContoller.Instance.MainNewGuide(SystemStruct.NewbieState.OpenMap);
				break;
			case 2:
				MusicController.Instance.CallNewbieStepBack("26");
				MapContoller.Instance.showHand(1);
				break;
			case 3:
				Tutorial.instance.action(SystemStruct.NewbieState.FreeMove);
				break;
			case 4:
				alert = AlertController.Tips("WordsDesc", BtnOnClick,ChineseConfig.AlertTitle[UIClass.LanguangType][4],ChineseConfig.NewbieInfo[UIClass.LanguangType][1]);
				break;
			case 5:
				Tutorial.instance.action(SystemStruct.NewbieState.ForcedMove, 2, 1);
				break;
			case 6:
				MusicController.Instance.CallNewbieStepBack("28");
				Tutorial.instance.action(SystemStruct.NewbieState.FreeMoveArea);
				break;
			case 7:
				Tutorial.instance.action(SystemStruct.NewbieState.FreeMoveArea);
				MusicController.Instance.CallNewbieStepBack("29");
				break;
			// Ends paused at stage 10 with localStep 0, as stages 2 to 5 do.
			default:
				PlayerConfig.UserBasic.newbie_state = this.Step = 10;
				localStep = 0;
				break;
		}

	}

	private void step10(){
		switch(localStep){
			case 1:
				alert = AlertController.Tips("WordsDesc", BtnOnClick,ChineseConfig.AlertTitle[UIClass.LanguangType][4],ChineseConfig.NewbieInfo[UIClass.LanguangType][16]);
				break;
			case 2:
				MainSceneContoller.Instance.MainNewGuide(SystemStruct.NewbieState.OpenAct);
				break;
			case 3:
				MusicController.Instance.CallNewbieStepBack("31");
				Tutorial.instance.action(SystemStruct.NewbieState.FreeMove);
				break;
			case 4:
				Tutorial.instance.action(SystemStruct.NewbieState.FreeMoveArea);
				break;
			default:
				PlayerConfig.UserBasic.newbie_state = this.Step = 11;
				localStep = 0;
				break;
		}

	}

	/// <summary>
	/// Longest stage, with 22 sub-steps that guide level-up and evolution across the team, pet list
	/// and property panels.
	/// </summary>
	private void step11(){
		switch(localStep){
			case 1:
				alert = AlertController.Tips("WordsDesc", BtnOnClick,ChineseConfig.AlertTitle[UIClass.LanguangType][4],ChineseConfig.NewbieInfo[UIClass.LanguangType][17]);
				break;
			case 2:
				MainSceneContoller.Instance.MainNewGuide(SystemStruct.NewbieState.OpenGenaku);
				break;
			case 3:
				MusicController.Instance.CallNewbieStepBack("34");
				UIPetTeamControlls.Instance.MainNewGuide(SystemStruct.NewbieState.ForcedPressCaptainAvatar);
				break;
			case 4:
				MusicController.Instance.CallNewbieStepBack("35");
				alert = AlertController.Tips("WordsDesc", BtnOnClick,ChineseConfig.AlertTitle[UIClass.LanguangType][7],ChineseConfig.NewbieInfo[UIClass.LanguangType][8]);
				break;
			case 5:
				PetPropertyController.Instance.NewbieApi(SystemStruct.NewbieState.ForcedLevelUp);
				break;
			case 6:
				MusicController.Instance.CallNewbieStepBack("36");
				PetPropertyController.Instance.NewbieApi(SystemStruct.NewbieState.SelectHaLuo);
				break;
			case 7:
				alert = AlertController.Tips("WordsDesc", BtnOnClick,ChineseConfig.AlertTitle[UIClass.LanguangType][4],ChineseConfig.NewbieInfo[UIClass.LanguangType][18]);
				break;
			case 8:
				PetPropertyController.Instance.NewbieApi(SystemStruct.NewbieState.ForcedCloseProperty);
				break;
			case 9:
				MusicController.Instance.CallNewbieStepBack("37");
				UIPetTeamControlls.Instance.MainNewGuide(SystemStruct.NewbieState.ChangePageToPetList);
				break;
			case 10:
				MusicController.Instance.CallNewbieStepBack("38");
				UIPetListPanelControlls.Instance.MainNewGuide(SystemStruct.NewbieState.SelectHaLuo);
				break;
			case 11:
				MusicController.Instance.CallNewbieStepBack("39");
				alert = AlertController.Tips("WordsDesc", BtnOnClick,ChineseConfig.AlertTitle[UIClass.LanguangType][4],ChineseConfig.NewbieInfo[UIClass.LanguangType][19]);
				break;
			case 12:
				PetPropertyController.Instance.NewbieApi(SystemStruct.NewbieState.ForcedEvolution);
				break;
			case 13:
				MusicController.Instance.CallNewbieStepBack("40");
				PetPropertyController.Instance.NewbieApi(SystemStruct.NewbieState.SelectHaLuoTarget);
				break;
			case 14:
				MusicController.Instance.CallNewbieStepBack("41");
				PetPropertyController.Instance.NewbieApi(SystemStruct.NewbieState.ForcedCloseProperty);
				break;
			case 15:
				UIPetListPanelControlls.Instance.MainNewGuide(SystemStruct.NewbieState.ChangePageToPetTeam);
				break;
			case 16:
				MusicController.Instance.CallNewbieStepBack("42");
				UIPetTeamControlls.Instance.MainNewGuide(SystemStruct.NewbieState.ForcedPressCaptainAvatar);
				break;
			case 17:
				PetPropertyController.Instance.NewbieApi(SystemStruct.NewbieState.ForcedLevelUp);
				break;
			case 18:
				MusicController.Instance.CallNewbieStepBack("43");
				PetPropertyController.Instance.NewbieApi(SystemStruct.NewbieState.SelectHaLuo);
				break;
			case 19:
				PetPropertyController.Instance.NewbieApi(SystemStruct.NewbieState.LevelUpSubmit);
				break;
			case 20:
				alert = AlertController.Tips("WordsDesc", BtnOnClick,ChineseConfig.AlertTitle[UIClass.LanguangType][4],ChineseConfig.NewbieInfo[UIClass.LanguangType][20]);
				break;
			case 21:
				PetPropertyController.Instance.NewbieApi(SystemStruct.NewbieState.ForcedCloseProperty);
				break;
			case 22:
				UIPetTeamControlls.Instance.MainNewGuide(SystemStruct.NewbieState.ForcedExitGenaku);
				break;
			// Saves stage 13 rather than 12 and starts it at once.
			default:
				MusicController.Instance.CallNewbieStepBack("44");
				PlayerConfig.UserBasic.newbie_state = this.Step = 13;
				localStep = 1;
				CanStart = true;
				break;
		}

	}
	/// <summary>
	/// Opens the team panel, then repeats step11's sub-steps 16 to 22. It is reached only when Step
	/// is 12, for example from a saved newbie_state of 11, and it ends the same way by starting
	/// stage 13.
	/// </summary>
	private void step12(){
		switch(localStep){
			case 1:
				MainSceneContoller.Instance.MainNewGuide(SystemStruct.NewbieState.OpenGenaku);
				break;
			case 2:
				MusicController.Instance.CallNewbieStepBack("42");
				UIPetTeamControlls.Instance.MainNewGuide(SystemStruct.NewbieState.ForcedPressCaptainAvatar);
				break;
			case 3:
				PetPropertyController.Instance.NewbieApi(SystemStruct.NewbieState.ForcedLevelUp);
				break;
			case 4:
				MusicController.Instance.CallNewbieStepBack("43");
				PetPropertyController.Instance.NewbieApi(SystemStruct.NewbieState.SelectHaLuo);
				break;
			case 5:
				PetPropertyController.Instance.NewbieApi(SystemStruct.NewbieState.LevelUpSubmit);
				break;
			case 6:
				alert = AlertController.Tips("WordsDesc", BtnOnClick,ChineseConfig.AlertTitle[UIClass.LanguangType][4],ChineseConfig.NewbieInfo[UIClass.LanguangType][20]);
				break;
			case 7:
				PetPropertyController.Instance.NewbieApi(SystemStruct.NewbieState.ForcedCloseProperty);
				break;
			case 8:
				UIPetTeamControlls.Instance.MainNewGuide(SystemStruct.NewbieState.ForcedExitGenaku);
				break;
			default:
				MusicController.Instance.CallNewbieStepBack("44");
				PlayerConfig.UserBasic.newbie_state = this.Step = 13;
				localStep = 1;
				CanStart = true;
				break;
		}
	}
	private void step13(){
		switch(localStep){
			case 1:
				MainSceneContoller.Instance.MainNewGuide(SystemStruct.NewbieState.OpenMap);
				break;
			case 2:
				MusicController.Instance.CallNewbieStepBack("45");
				MapContoller.Instance.showHand(2);
				break;
			case 3:
				Tutorial.instance.action(SystemStruct.NewbieState.FreeMove);
				break;
			case 4:
				Tutorial.instance.action(SystemStruct.NewbieState.FreeMoveArea);
				break;
			case 5:
				alert = AlertController.Tips("BossDesc", BtnOnClick);
				break;
			case 6:
				Tutorial.instance.action(SystemStruct.NewbieState.FreeMoveArea);
				MusicController.Instance.CallNewbieStepBack("47");
				break;
			// Ends paused at stage 14 with localStep 0.
			default:
				PlayerConfig.UserBasic.newbie_state = this.Step = 14;
				localStep = 0;
				break;
		}
	}

	/// <summary>
	/// Last stage: an evolution walkthrough followed by a return to the map.
	/// </summary>
	private void step14(){
		switch(localStep){
			case 1:
				alert = AlertController.Tips("WordsDesc", BtnOnClick,ChineseConfig.AlertTitle[UIClass.LanguangType][4],ChineseConfig.NewbieInfo[UIClass.LanguangType][21]);
				break;
			case 2:
				MainSceneContoller.Instance.MainNewGuide(SystemStruct.NewbieState.OpenGenaku);
				break;
			case 3:
				MusicController.Instance.CallNewbieStepBack("49");
				UIPetTeamControlls.Instance.MainNewGuide(SystemStruct.NewbieState.ForcedPressCaptainAvatar);
				break;
			case 4:
				PetPropertyController.Instance.NewbieApi(SystemStruct.NewbieState.ForcedEvolution);
				break;
			case 5:
				MusicController.Instance.CallNewbieStepBack("50");
				PetPropertyController.Instance.NewbieApi(SystemStruct.NewbieState.SelectTarget);
				break;
			case 6:
				alert = AlertController.Tips("WordsDesc", BtnOnClick,ChineseConfig.AlertTitle[UIClass.LanguangType][4],ChineseConfig.NewbieInfo[UIClass.LanguangType][22]);
				break;
			case 7:
				PetPropertyController.Instance.NewbieApi(SystemStruct.NewbieState.ForcedCloseProperty);
				break;
			case 8:
				UIPetTeamControlls.Instance.MainNewGuide(SystemStruct.NewbieState.ForcedExitGenaku);
				break;
			case 9:
				MusicController.Instance.CallNewbieStepBack("52");
				MainSceneContoller.Instance.MainNewGuide(SystemStruct.NewbieState.OpenMap);
				break;
			// Nothing writes newbie_state here, so it stays 14; on the next launch Start turns
			// that into 15, which no case handles.
			default:
				MusicController.Instance.CallNewbieStepBack("53");
				// Instance is cleared and the main scene's actcanopen flag is set. Destroy(this)
				// removes only this component, so Update stops while the GameObject stays.
				Instance = null;
				MainSceneContoller.Instance.actcanopen = true;
				Destroy(this);
				break;
		}

	}
	#endregion

	/// <summary>
	/// Button handler for every tip popup: it plays the button sound, releases the popup if one is
	/// held, then advances exactly like Callback.
	/// </summary>
	public void BtnOnClick(GameObject go){
		MusicCtrl.PlayEffect("button");
		if(alert != null){
			MemoryManager.release(alert,true);
		}
		localStep ++;
		CanStart = true;
		Debua.TORVEFEN("alert   Step >>> "+this.Step, "alert   local step >>> "+this.localStep);
	}

	/// <summary>
	/// Completion signal for actions that are not popups; it moves to the next sub-step and lets
	/// the next Update dispatch it. When localStep is 0, this resumes a paused stage at sub-step 1.
	/// </summary>
	public void Callback(){
		localStep ++;
		CanStart = true;
		Debua.TORVEFEN("Step >>> "+this.Step, "local step >>> "+this.localStep);
	}

}
