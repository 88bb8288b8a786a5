/*
 * Shows the stage-start, boss-level, normal-level and round-change hints during a fight, and calls
 * the caller's delegate when each hint finishes. The one-argument hint picks a path from Cloud
 * state. On the first screen the delegate goes to a StageBegin animation. For boss and normal
 * levels it is stored in hintCallback, and a timed Invoke chain calls it and then releases the
 * created object. The two-argument hint hands its callback to RoundTips. hintCallback holds only
 * one pending delegate, so a level hint started before the previous one ends overwrites it.
 */
using UnityEngine;

public class GameUIHint : GameUIBase {

	private const float moveDistance = 2000f;
	
	private voidDelegate hintCallback;
	private GameObject normalLevel;
	private GameObject bossLevel;
	
	/// <summary>
	/// The first-screen check comes first, so a boss level that is also the first screen gets the
	/// stage-begin hint.
	/// </summary>
	public void hint(voidDelegate del){
		if( Cloud.instance.isFirstScreen() ){
			hintGameStart(del);	
		}else if(Cloud.instance.isBossLevel() ){
			hintCallback = del;
			hintBossLevel();
		}else{
			hintCallback = del;
			hintNormalLevel();	
		}
	}
		
	public void hint(voidDelegate callback, bool enemyRound){
		hintRound(callback, enemyRound);
	}
	/// <summary>
	/// 进入新关卡时的提示
	/// </summary>
	private void hintGameStart(voidDelegate callback){
		GameObject stageBeginObj = ResourceCenter.createUI("StageBegin", gameObject);
		StageBeginAnimation anim = stageBeginObj.GetComponent<StageBeginAnimation>();
		anim.callback = callback;		
	}
	
	private void hintBossLevel(){
		bossLevel = ResourceCenter.createUI("BossRound", gameObject);
		// bossLevelCallback runs after 3 seconds; it calls the stored delegate and then releases
		// the boss panel.
		Invoke("bossLevelCallback",3);
	}
	
	private void hintNormalLevel(){
		normalLevel = NGUITools.AddChild( gameObject,  NetworkResources.GetInstance().UIBundle.Load("Stage", typeof(GameObject)) as GameObject );
		UISprite total = (UISprite)(GameBase.sim.search( normalLevel.transform, "total" ) as Transform).GetComponent<UISprite>();
		UISprite sub = (UISprite)(GameBase.sim.search( normalLevel.transform, "sub" ) as Transform).GetComponent<UISprite>();
		// The total uses the area count as the table index, while the sub number uses
		// currentScreen plus one, so screen 0 shows the entry at index 1.
		total.spriteName = LevelNumberTable.numberTable[Cloud.instance.GetAreaCount()];
		sub.spriteName = LevelNumberTable.numberTable[Cloud.instance.currentScreen+1];
		// The panel stays for 2 seconds, then normalLevelAnim fades it and slides it 2000 units
		// right in 0.2 seconds; Animation3D then calls normalLevelCallback by name on this object.
		Invoke("normalLevelAnim",2f);
	}
	
	private void bossLevelCallback(){
		hintCallback();
		MemoryManager.release(bossLevel);
	}
	
	private void normalLevelAnim(){
		UIAnimation.alpha(normalLevel.transform, 1f,0,0.2f);
		Animation3D.create(normalLevel.transform,Vector3.zero,new Vector3(moveDistance,0,0),0.2f,"normalLevelCallback",gameObject);
	}
	
	private void normalLevelCallback(){
		hintCallback();
		GameBase.sim.release(normalLevel.transform);
	}
	private void hintRound(voidDelegate callback, bool enemyRound){
		// enemyRound true picks the difang sprite, false the wofang one; the prefab name gets
		// UIClass.LanguangType appended.
		string spriteName = enemyRound ? "difang" : "wofang";
		
		GameObject tops = ResourceCenter.create("RoundTips" + UIClass.LanguangType);
		RoundTips ss = tops.GetComponent<RoundTips>();
		ss.showroundtips(spriteName, callback);
	}
}
