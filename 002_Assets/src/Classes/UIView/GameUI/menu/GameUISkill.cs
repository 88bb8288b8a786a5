/*
 * Slides a skill panel in and out for the pet preparing a skill, shows that skill's name and
 * description, and launches the skill on confirm. Show fills the text and animates the panel to
 * showPos. buttonEvent slides it back to hidePos, and only after that slide does buttonCallback
 * clear GameUIController's isShowingSkillUI. Confirm does nothing while the skill is on cooldown,
 * and it cancels when FlagBuffClosure is set. Otherwise it launches the skill, updates the
 * cooldown display and reports the cast to Communication, Video and Recorder. Cancel, the
 * background collider and vsTimeout all clear the pet's skill highlight and background.
 */
using UnityEngine;

/// <summary>
/// self-decription UI interface support
/// </summary>
public class GameUISkill : GameUIBase {
	public UILabel skillTitle;
	public UILabel skillName;
	public UILabel skillDescribe;
	public UISprite disableBg;

	/// <summary>
	/// hidePos is 960 units to the right of showPos; each slide takes animationTime seconds.
	/// </summary>
	private Vector3 hidePos = new Vector3(960,0,0);
	private Vector3 showPos = new Vector3(0,0,0);
	const float animationTime = 0.3f;
	
	/// <summary>
	/// Filled on first use by the buttonConfirm property.
	/// </summary>
	private Transform _buttonConfim = null;
	
	void Start () {
		skillTitle.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][0];
		bindButtons(transform);
	}

 	protected override void buttonClick(GameObject button){
		if(GameController.instance.GameState == EGameState.GameOver){
			return ;	
		}
		base.buttonClick(button);
		
		Pet pet = GameUIController.instance.uiHead.petPrepareSkill;
		if(button.name == "btnCancel"){
			cancelClick(pet);
		}else if(button.name == "btnCollider"){
			cancelClick(pet);
		}else if(button.name == "btnConfirm"){
			// Any positive cooldown ignores the click and leaves the panel open.
			if(pet.mAttribute.SkillCD > 0){
				return;	
			}
			// With FlagBuffClosure set, confirm acts as a cancel.
			if(pet.mAttribute.FlagBuffClosure){
				cancelClick(pet);
				return;	
			}
			GetPetManager().launchPetSkill(pet);
			GameUIController.instance.uiHead.updateSkillCD();	
			TutorialArrow.release();
			buttonEvent(button);
			pet.releaseSkillHL();
			pet.releaseSkillBG();
			Communication.instance.notifySkill(pet.grid.gridNum, 0);
			Video.instance.noteCommand(1, "skill", pet.grid.gridNum, 0);
			Recorder.instance.skillTimes ++;
		}
	}
	
	private void cancelClick(Pet petPrepareSkill){
		// While tutorial actionType is 3, cancel does nothing and the panel stays open; in that
		// same case showCallback points an arrow at the confirm button.
		if(Tutorial.instance.actionType == 3){
			return;	
		}
		buttonEvent ( null );
		if( petPrepareSkill == null ){
			return ;	
		}
		petPrepareSkill.releaseSkillBG();
		petPrepareSkill.releaseSkillHL();
	}
	
	public void Show(Pet pet){
		initSkillInformation(pet);
		Animation3D.create(this.transform,transform.localPosition, showPos,animationTime,"showCallback",null);
		NotificationCenter.instance.notify("kNotification_Hide_StayAttackButton");
	}
	
	private void buttonEvent(GameObject button = null){
		// Does nothing unless the panel is marked as shown; the flag stays true until
		// buttonCallback runs at the end of the 0.3-second slide.
		if(GameUIController.instance.isShowingSkillUI == false){
			return;	
		}				
		GameUIController.instance.uiHead.restorePetHeadPosition();
		Animation3D.create(this.transform,transform.localPosition,hidePos,animationTime,"buttonCallback",null);
		NotificationCenter.instance.notify("kNotification_Show_StayAttackButton");
	}
	
	private void buttonCallback(){
		GameUIController.instance.isShowingSkillUI = false;	
	}
	
	public void DisableLaunchButton(){
		Transform buttonConfirm = search("btnConfirm");
		this.disableBg.alpha = 1;
		buttonConfirm.GetComponent<UIButton>().isEnabled = false;
	}
	
	public void EnableLaunchButton(){
		Transform buttonConfirm = search("btnConfirm");
		this.disableBg.alpha = 0;
		buttonConfirm.GetComponent<UIButton>().isEnabled = true;
	}
	
	private void initSkillInformation(Pet pet){
		// A negative SkillCD blanks both texts; zero or a positive value shows the pet's skill
		// name and description.
		if(pet.mAttribute.SkillCD < 0 ){
			skillDescribe.text = string.Empty;
			skillName.text = string.Empty;
		}else{
			skillDescribe.text = pet.mAttribute.petSkill.skill_desc;
			skillName.text = pet.mAttribute.petSkill.skill_name;
		}
	}
	
	private void showCallback(){
		if(Tutorial.instance.actionType == 3){
			// Adds the button's, panel's and parent's local positions to place the arrow on the
			// confirm button, raised 5 units.
			TutorialArrow.createAt(buttonConfirm.localPosition + transform.localPosition + transform.parent.localPosition + new Vector3(0,5,0),false);
		}
	}
	
	private Transform buttonConfirm{
		get{
			if(this._buttonConfim == null){
				_buttonConfim = search("btnConfirm");
			}
			return _buttonConfim;
		}
	}
	
	public void vsTimeout(){
		// Confirm stays disabled until EnableLaunchButton runs.
		buttonConfirm.GetComponent<UIButton>().isEnabled = false;
		buttonEvent ( null );
		Pet petPrepareSkill = GameUIController.instance.UIHead.GetComponent<GameUIHead>().petPrepareSkill;
		// The pet's highlight is cleared here even when buttonEvent returned early because the
		// panel was not shown.
		if(petPrepareSkill != null){
			petPrepareSkill.releaseSkillBG();
			petPrepareSkill.releaseSkillHL();	
			
			GameUIController.instance.uiHead.restorePetHeadPosition();
		}
	}

	private void resetSkillFlag(){
		GameUIController.instance.isShowingSkillUI = false;
	}
	
}
