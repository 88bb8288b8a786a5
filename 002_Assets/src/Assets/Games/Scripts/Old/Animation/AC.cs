/*
 * Wraps a pet's Animator: it reads the current base-layer state to report which named clip is
 * playing and its time, length and frame position, and it drives transitions by writing integer
 * codes to the Animator's "state" parameter. The constructor must run first; it caches the
 * Animator and looks up the Pet three parents above the given transform. AnimationName stores the
 * clip name, and the transit methods check that stored name for "idle" before switching, logging
 * an error otherwise. Boss attacks cycle through a three-entry table chosen by the pet's weapon
 * kind.
 */
using UnityEngine;

public class AC
{
	private string _animName = string.Empty;
	//动画名称
	private string[] anim_names = new string[]{
				"idle",
				"attack",
				"beAttacked",
				"death",
				"skill",
				"buff",
				//技能动画
				"skil_single_attack_add",
				"skill_all_recovery",
				"skill_all_protect",
				"skill_all_attack_add",
				"skill_all_property_add",
				"move",
				"afterDeath",
				"prepareAttack",
				"idle_stand",
				"idle_fly",
				"move_fly",
				"win",
				"win2",
				"bossAttack1",
				"bossAttack2",
				"bossAttack3",
				"attacking",
				"Defense1",
				"Defense2"
		};
	
	private Animator anim;
	private AnimatorStateInfo animInfo;
	private Transform animTS;
	
	/// <summary>
	/// Added to the idle, be-attacked, defense, death, skill, prepare-attack, move and self-skill
	/// codes: 10 for flyers, so idle becomes 10 instead of 0. Attack, boss-attack and win codes do
	/// not use it.
	/// </summary>
	private  int state_addplus = 0;
	private Pet pet;
	
	/// <summary>
	/// Position in the boss attack tables. transitToBossAttackAnimation advances it and wraps it to
	/// 0 after 2, and resetBossAtk sets it back to 0.
	/// </summary>
	public int bossAtkIndex = 0;
	private int[] boss_atkType = new int[] {101,102,103};
	/// <summary>
	/// The gun table repeats 101, so a gun boss plays 101, 101, 102 in turn.
	/// </summary>
	private int[] boss_gun_atkType = new int[] {101,101,102};
	
	NumericalAnalysis analysis = ApplicationBase.analysis;
	
	private AC (){}
	
	public AC(Transform animationTS)
	{
		animTS = animationTS;
		
		anim = animTS.GetComponent<Animator>();
		animInfo = anim.GetCurrentAnimatorStateInfo(0);
		
		// Expects the Animator three levels below the Pet in the hierarchy. If no Pet is found,
		// the offset stays 0.
		pet = animTS.parent.parent.parent.GetComponent<Pet>();
		if(pet==null)
			return;
		state_addplus = (pet.mAttribute.staticAttribute.is_flyer=="1")?10:0;
	}
	
	public Animator getAnimator()
	{
		return anim;
	}
	
	public string AnimationName()
	{
		updateInfo();
		foreach(string name in anim_names){
			if(animInfo.IsName(name)){
				_animName = name;
				return name;
			}
		}
		Debug.LogError("UnknownAnimationName");
		Debug.LogError("pet "+pet.name+" "+ animInfo.ToString());
				
		return "UnknownAnimationName";
	}
	
	public string TransitionState()
	{
		updateInfo();
		foreach(string name in anim_names){
			
			// Matches the full base-layer path and returns the name with a "state." prefix, so
			// "Base Layer.idle" gives "state.idle".
			if(animInfo.IsName("Base Layer."+name)){
				return "state."+name;
			}
		}
		Debug.LogError("UnKnownTransitionName");
		
		return "UnKnownTransitionName";
	}
	
	void updateInfo ()
	{
		updateCurrentAnimInfo();
	}
	
	void updateCurrentAnimInfo()
	{
		animInfo = anim.GetCurrentAnimatorStateInfo(0);
	}
	
	/// <summary>
	///获得上一动画运行时间比例
	/// </summary>
	public float currentAnimTime()
	{
		// Reads the cached snapshot, which only AnimationName and TransitionState refresh. For
		// looping states, normalizedTime keeps growing past 1.
		float t = animInfo.normalizedTime;
		
		return t;
	}
	
	/// <summary>
	/// 获得整个动画时间长度
	/// </summary>
	public float animationLength()
	{
		
		return animInfo.length;
	}
	
	/// <summary>
	/// 获得整个动画帧数
	/// </summary>
	public int animationFrames()
	{
		return  (int) (animInfo.length * 30f);
	}
	
	/// <summary>
	/// 获得当前帧数
	/// </summary>
	public  int currentFrame()
	{
		// Both frame methods assume 30 frames per second and truncate: normalizedTime 0.5 on a
		// 2-second clip gives frame 30 of 60.
		return (int)(animInfo.normalizedTime * animInfo.length * 30f);
	}
	
	
	public void resetBossAtk()
	{
		bossAtkIndex = 0;
	}
	
	public void transitToIdleAnimation()
	{
		anim.SetInteger("state",(0 + state_addplus));
	}
	
	public void transitToAttackAnimation()
	{
		anim.SetInteger("state",1);
	}
	
	
	public void transitToBossAttackAnimation()
	{
		if(!_animName.Contains("idle"))
			Debug.LogError("boss attack animtion , Error : " +  pet.name + "\t"+ _animName+"\t"+pet.roundState + "\t"+Time.deltaTime);
		
		int atkType= 0;
		// isLSword, isESword and isQT pets use boss_atkType, guns use the gun table, and Pao pets
		// always use 101. Any other kind writes 0.
		if(pet.isLSword()||
				pet.isESword()||
				pet.isQT())
		{
			atkType = boss_atkType[bossAtkIndex];
		}else if(pet.isGun())
		{
			atkType =boss_gun_atkType[bossAtkIndex];
		}else if(pet.isPao())
		{
			atkType = 101;
		}
		
		anim.SetInteger("state",atkType);
		Debug.Log("bossAtk type " + atkType);
		// Pao pets do not advance the index. From index 2 the third entry plays, the index goes to
		// 3 and wraps to 0.
		if(!pet.isPao())
		{
			bossAtkIndex ++;
			if(bossAtkIndex>2)
			{
				bossAtkIndex =0;
			}
		}
	}
	
	public void transitToBeAttackedAnimation()
	{
		
		if(!_animName.Contains("idle"))
			Debug.LogError("be attacked animtion , Error : " +  pet.name + "\t"+ _animName);
		
		anim.SetInteger("state",(2 + state_addplus));
	}
	
	/// <summary>
	/// 防御动作
	/// </summary>
	/// <param name="type">1:普通防御 2：冰杰防御</param>
	public void transitToDefenseAnimation(int type)
	{
		
		if(!_animName.Contains("idle"))
			Debug.LogError("defense animtion , Error : " + pet.name + "\t" + _animName);
		
		// Type 1 gives 21 and type 2 gives 22; any other type falls back to 21. The flyer offset
		// then applies, so type 2 for a flyer sets 32.
		int state = 21;
		if(type==1){
			state = 21;
		}else if(type==2)
		{
			state = 22;
		}
		anim.SetInteger("state",state + state_addplus);
	}
	
	public void transitToDeathAnimation()
	{
		anim.SetInteger("state",4 + state_addplus);
	}
	
	
	
	public void transitToSkillAnimation(SkillInformation skillInfo = null)
	{
		int skillType = 0 ;
		
		if(!_animName.Contains("idle"))
			Debug.LogError(" skill animtion , Error : " + pet.name + "\t" + _animName);
		
		if(skillInfo != null && !string.IsNullOrEmpty(skillInfo.skillProperty.skill_type)){
			skillType = int.Parse(skillInfo.skillProperty.skill_type);
		}
		
		// A non-empty skill_type is parsed with int.Parse and sent as 1000 plus that number, so
		// "5" gives 1005. Otherwise the code is 8 for self-targeted skills or 3 for others, plus
		// the flyer offset.
		if(skillType != 0)
			anim.SetInteger("state",skillType + 1000);
		else
			if(analysis.isSkillTargetSelf(skillInfo) )
				anim.SetInteger("state",8 + state_addplus);
			else
				anim.SetInteger("state",3 + state_addplus);
	}
	
	public void transitToPrepareAttackAnimation()
	{
		if(!_animName.Contains("idle"))
			Debug.LogError(" prepare attack animtion , Error : " + pet.name + "\t" + _animName);
		
		anim.SetInteger("state",(6 + state_addplus));
	}
	
	public void transitToWinAnimation()
	{
		
		if(!_animName.Contains("idle"))
		Debug.LogError("win animtion , Error : " + pet.name + "\t"+ _animName);
		
		// Uses 17 for models that VictoryTable.victoryAnim2 accepts and 7 for the rest, with no
		// flyer offset.
		if(VictoryTable.victoryAnim2(pet.mAttribute.staticAttribute.pet_model) )
			anim.SetInteger("state",7 + 10);
		else
			anim.SetInteger("state",7);
	}
	
	public void transitToMoveAnimation()
	{
		
		
		if(!_animName.Contains("idle")  && !_animName.Contains("move") && !_animName.Contains("move_fly"))
			Debug.LogError(" move  animtion , Error : " + pet.name + "\t" + _animName);
		
		anim.SetInteger("state",(5 + state_addplus));
	}
	
	
	public void transitToSelfSkillAnimation()
	{
		if(!_animName.Contains("idle"))
			Debug.LogError("self skill animtion , Error : " + pet.name + "\t" + _animName);
		
		anim.SetInteger("state",(8 + state_addplus)); 
	}
	
	public void updateSpeed()
	{
		TimeScaleState.GetInstance().updateAnimSpeed(this);
	}
	
	public string GetName()
	{
		return _animName;
	}
}
