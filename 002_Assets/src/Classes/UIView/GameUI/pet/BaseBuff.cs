/*
 * Applies one buff effect to targetPet, then hands itself back to the pet manager and destroys its
 * object. buffResult dispatches on effect.type: a fixed or per-mille HP change, a triggered skill,
 * a new buff, or nothing. It also chooses the delay before buffCallback. During data sync that
 * delay is one frame's deltaTime. Otherwise it is 0.5 seconds by default, 0.2 seconds for skills,
 * and deltaTime for additions. release cancels the pending callback and frees the object.
 */
using UnityEngine;

public class BaseBuff : GameBase {
	public Pet targetPet;
	public BuffResult effect;

	public void buffResult(){
		float destroyTime = 0.5f;
		
		switch(effect.type){
		case EBuffResult.hp://固定血值量 价值
			changeHP(effect.value);
			break;	
		case EBuffResult.hp_p://百分比价值
			changeHPPercent(effect.value);
			break;	
		case EBuffResult.skill:		
			buffTriggerSkill(effect.value);
			destroyTime = Time.deltaTime;
			// Skills wait 0.2 seconds before the manager is told.
			destroyTime = 0.2f;
			break;	
		case EBuffResult.addition:
			destroyTime = Time.deltaTime;
			break;	
		case EBuffResult.state:
			gainBuff(effect.value);
			break;
		default:
			break;
		}
		
		if( GameController.instance.isDataSynchroning ){
			Invoke ("buffCallback", Time.deltaTime);
		}
		else{
			Invoke ("buffCallback", destroyTime);
		}
	}
	/// <summary>
	/// Buff固定血值效果
	/// </summary>
	/// <param name="val">Value.</param>
	private void changeHP(int val){
		// SetDamage gets the negated value, so a positive val heals and a negative one damages;
		// the same signed amount is sent to the boss-war notify.
		targetPet.SetDamage(-val);
		//血量的控制权  应当在服务器  描述提示刷新正常即可
		//客户端 只作 表象效果 不做 最终血量刷新
		Largen(val);
		CommunicationBossWar.instance.notifyDamage(targetPet,-val);
	}
		
	/// <summary>
	/// Buff百分比效果
	/// </summary>
	/// <param name="val">Value.</param>
	private void changeHPPercent(int val){
		float maxHP = targetPet.mAttribute.MaxHP;
		// val is per mille: MaxHP 2000 and val 50 give 2000 * 50 * 0.001 = 100 restored; the
		// notify below truncates this to an int.
		float hpRecover = maxHP * val * 0.001f;
		targetPet.SetDamage(-hpRecover);
		//血量的控制权  应当在服务器  描述提示刷新正常即可
		//客户端 只作 表象效果 不做 最终血量刷新
		Largen (hpRecover);
		CommunicationBossWar.instance.notifyDamage(targetPet,-(int)hpRecover);
	}
	
	/// <summary>
	/// 获得buff
	/// </summary>
	/// <param name="buffID">buff Id</param>
	private void gainBuff(int buffID){
		targetPet.gainNewBuff(buffID);
	}
			
	private void buffTriggerSkill(int skillID){
		// Skill ids of zero or less trigger nothing, though the callback is still scheduled.
		if(skillID <= 0 ){
			return ;	
		}
		Debug.Log(" BuffTrigger Skill : " + skillID + " "+  HashCenter.skill(skillID.ToString()).skill_desc);
		SkillInformation skillInfo = new SkillInformation(targetPet,HashCenter.skill(skillID.ToString()), true);
		GetPetManager().skillQueueAdd(skillInfo);
	}
	
	/// <summary>
	/// buff效果结束
	/// </summary>
	protected void buffCallback(){
		// After game over the manager is not told and the object is not destroyed by this path.
		if(GameController.instance.GameState == EGameState.GameOver){
			return ;	
		}
		
		GetPetManager().buffFinishCallback(this);
		gameObject.AddComponent<DestroySelf>();
	}
	
	protected void Largen( float hpRecover ){
		LargenState lgs = new LargenState();
		// The third argument is true only when the amount is positive.
		lgs.Enter(targetPet,0.1f,hpRecover > 0,0.5f);
	}
		
	/// <summary>
	/// 释放buff
	/// </summary>
	public void release(){
		CancelInvoke();
		MemoryManager.release(gameObject);
	}
}
