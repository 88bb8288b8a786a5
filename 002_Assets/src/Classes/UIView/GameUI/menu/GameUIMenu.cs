/*
 * Runs the in-fight menu bar: coin, box and spar counters kept only as label text, the
 * property-restraint tips window, and the game-speed button. The speed sprite cycles 1, 2, 4,
 * while UIClass.TimeScale stores 3 in place of 4, so every place that reads TimeScale maps 3 back
 * to 4 to pick the sprite. Clicks are ignored after game over or while the tutorial is enabled.
 */
using UnityEngine;

public class GameUIMenu : GameUIBase {
	public UILabel coinNum;
	public UILabel boxNum;
	public UILabel sparNum;
	public UILabel chipNum;
	public UISprite timeScaleSprite;
	
	//记载克制关系的窗口
	GameObject propertyRestraint;
	
	void Start () {
		bindButtons(transform);
		if (UIClass.GameMethod == SystemStruct.GameMethod.Pvp) {
			// In PVP the speed button's parent is hidden, but its sprite name is still set below.
			NGUITools.SetActive(timeScaleSprite.transform.parent.gameObject,false);
		}
		float timescale = UIClass.TimeScale;
		// A stored scale of 3 stands for the 4x sprite, matching what timeScaleClick stores.
		if(timescale == 3){
			timescale = 4;
		}
		timeScaleSprite.spriteName = "010_kuaijin_" + timescale;
	}

	public void refreshTimescale(){
		float timescale = UIClass.TimeScale;
		if(timescale == 3){
			timescale = 4;
		}
		timeScaleSprite.spriteName = "010_kuaijin_" + timescale;
	}
	
	override protected void buttonClick (GameObject button){
		if(GameController.instance.GameState == EGameState.GameOver){
			return ;	
		}
		if(Tutorial.instance.enableTutorial){
			return;	
		}
		base.buttonClick(button);	
		
		string btn_name = button.name;
		if(btn_name == "btnPropertyRestraint"){
			propertyRestraint = AlertController.Tips("PropertyDesc",propertyConfirmClick);
			// The flag is cleared again in propertyConfirmClick, which also closes this window.
			GameUIController.instance.isShowingPropertyUI = true;
		}else if(btn_name == "btnTimeScale"){
			timeScaleClick();
		}
	}
	
	public void changeCoin(int delta){
		// The label is the only store; text that won't parse counts as 0, because TryParse leaves
		// i at 0, so "abc" plus 5 shows 5.
		string text = coinNum.text.ToString();
		int i = 0;
		int.TryParse(text,out i);
		i += delta;
		coinNum.text = i.ToString();
	}
		
	public void changeBox(int delta){
		string text = boxNum.text.ToString();
		int i = 0;
		int.TryParse(text,out i);
		i += delta;
		boxNum.text = i.ToString();
	}
	
	public void changeSpar(int delta){
		string text = sparNum.text.Trim().ToString();
		int i = 0;
		int.TryParse(text,out i);
		i += delta;
		sparNum.text = i.ToString();
	}
	
	/// <summary>
	/// Unlike the other counters this sets an absolute value, not a delta.
	/// </summary>
	public void changeChip( int chipCount ){
		chipNum.text = chipCount.ToString();
	}
	
	public void propertyConfirmClick(GameObject button){
		GameUIController.instance.isShowingPropertyUI = false;
		propertyRestraint.GetComponent<UIAlertClass>().ClosePanel(propertyRestraint);
	}
	
	private void  timeScaleClick(){
		float newTimeScale = UIClass.TimeScale;
		// Trace: 1 becomes 2, 2 becomes 4, and the stored 3 or any other value becomes 1; the int
		// cast truncates, so 1.5 counts as 1.
		if((int)newTimeScale == 1){
			newTimeScale = 2;
		}else if((int)newTimeScale == 2){
			newTimeScale = 4;
		}else {
			newTimeScale = 1;
		}
		
		timeScaleSprite.spriteName = "010_kuaijin_" + newTimeScale;
		// The sprite uses 4, but 3 is what gets stored and passed to TimeScaleState.
		if(newTimeScale == 4){
			newTimeScale = 3;
		}
		UIClass.TimeScale = newTimeScale;
		TimeScaleState.GetInstance().changeState(newTimeScale);
	}
}
