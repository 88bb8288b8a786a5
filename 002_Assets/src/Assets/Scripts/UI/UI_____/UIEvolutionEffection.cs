/*
 * Plays a pet evolution sequence and then shows the evolved pet's stats. On its first call,
 * generateEvoedPetModle spawns a model and starts a chain of NGUI tweens, each naming the next
 * method through callWhenFinished: the light moves in, the capsule appears while a light shrinks,
 * the capsule bobs, a rotating capsule rises, an effect plays, and the model reappears. ShowNewPet
 * then sets newPetShow, swaps in the evolved model and fills the info panel. The panel's sections
 * fade in one after another before OK is wired to exitCurrentPanel. EvolutedPetModleID,
 * EvolutedPetID and AutoPetID must be set before the chain reaches ShowNewPet.
 */
using UnityEngine;
using Spine;
public class UIEvolutionEffection:MonoBehaviour{

	public GameObject shousuoLight;

	public GameObject light;

	public GameObject niudan;

	public GameObject zhuanniudan;

	/// <summary>
	/// Created in NiuDanUp and destroyed in Boom.
	/// </summary>
	private GameObject rotateNiuDan;

	public string InitialPetModleID;

	public string EvolutedPetModleID;

	public string ISFly;

	public string EvolutedPetID;

	public PetPropertyController Petprotery;

	/// <summary>
	/// Animator of the current model, captured in generateEvoedPetModle and used by showNewPetLogo.
	/// </summary>
	private Animator petShowAnimation;

	/// <summary>
	/// Only one model exists at a time, because generateEvoedPetModle destroys the previous model
	/// before spawning a new one.
	/// </summary>
	private GameObject evoluePetModle;

	private float showAnimationGap=0.2f;

	/// <summary>
	/// Delay between 10-degree steps in showPetModleTurnAroundAnimation; it is divided by 3 after
	/// each full pass, so it runs 0.05, about 0.0167, about 0.0056, and so on.
	/// </summary>
	private float turnAroundSpeed=0.05f;

	private int turnAroundTimes;

	/// <summary>
	/// False for the first model; once true, generateEvoedPetModle plays the show animation instead
	/// of starting the tween chain.
	/// </summary>
	private bool newPetShow;

	public string AutoPetID;

	public UISprite ShuXingIcon;

	public UILabel lblHP;

	public UILabel lblAtt;

	public UILabel lblAttCount;

	public UILabel lblLDL;

	public UILabel lblSkillName;

	public UILabel lblSkillDesc;

	public UILabel lblhuihe;

	public UILabel lblCaptainSkillName;

	public UILabel lblCaptainSkillDesc;

	public GameObject goAtk;

	public GameObject goHP;

	public GameObject goLDL;

	public GameObject goHH;

	public GameObject goSkill;

	public GameObject goCaptainSkill;

	public UIEventListener btnOK;

	public UILabel lblPetName;

	public UISprite spPetStar; 

	public UISprite spPetShuXing;

	public UILabel spPetLevel;
	
	public UIDirecter DirectoreController;

	public GameObject isFly;

	public GameObject LeftKuang;

	public GameObject RightKuang;

	/// <summary>
	/// Fills the static captions from ChineseConfig.GeNaKuLbl for the current language type.
	/// </summary>
	void Start(){
		AtkLbl.text=ChineseConfig.GeNaKuLbl[UIClass.LanguangType][11];
		HpLbl.text=ChineseConfig.GeNaKuLbl[UIClass.LanguangType][12];
		LeaderLbl.text=ChineseConfig.GeNaKuLbl[UIClass.LanguangType][10];
		AtkTimesLbl.text=ChineseConfig.GeNaKuLbl[UIClass.LanguangType][14];
		ZhudongSkillLbl.text=ChineseConfig.GeNaKuLbl[UIClass.LanguangType][0];
		CaptionSkillLbl.text=ChineseConfig.GeNaKuLbl[UIClass.LanguangType][1];
	}

	void test(){
		InitialPetModleID="YZ_ZD_005_GSP";
		EvolutedPetModleID="YZ_ZD_044_QT";
		ISFly="0";
		generateEvoedPetModle(InitialPetModleID);
	}


	public void generateEvoedPetModle(string petName){
		// An ID of "0", or an ID with no prefab, falls back to YZ_ZD_000.
		if(petName=="0"){
			petName="YZ_ZD_000";
		}
		if(evoluePetModle!=null){
			Destroy(evoluePetModle.gameObject);
		}
		Debua.TORVEFEN("petName : "+petName,null);

		float PetMod=7000f;

		GameObject petModelprefab = null;
		// The assignment inside the condition relies on UnityEngine.Object's bool conversion,
		// which is false for null or destroyed objects.
		if((petModelprefab = NetworkResources.GetInstance().getPetModelPrefab(petName))){
			evoluePetModle=NGUITools.AddChild(gameObject, petModelprefab);
		}else{
			petName="YZ_ZD_000";
			evoluePetModle=NGUITools.AddChild(gameObject, NetworkResources.GetInstance().getPetModelPrefab(petName));
		}
		evoluePetModle.transform.localPosition=new Vector3(0,-170,-500);
		evoluePetModle.transform.localScale=new Vector3(PetMod,PetMod,PetMod);
		evoluePetModle.transform.eulerAngles=new Vector3(0,180,0);
		evoluePetModle.layer = 5;


		Transform[] petTransform=evoluePetModle.GetComponentsInChildren<Transform>();
		foreach(Transform CurrentP in petTransform){
			CurrentP.gameObject.layer=5;
			if(CurrentP.name.Contains("fx_") || CurrentP.name.Contains("FX")){
				NGUITools.SetActive(CurrentP.gameObject,false);
			}
		}

		// This runs after the fallback, so the default model loads its own controller from
		// Resources/animator/.
		string animatorPath=UIClass.GetModelAnimatorName(petName);
		RuntimeAnimatorController controller=Resources.Load("animator/"+animatorPath) as RuntimeAnimatorController;
		evoluePetModle.GetComponent<Animator>().runtimeAnimatorController=controller;

		petShowAnimation=evoluePetModle.GetComponent<Animator>();
		evoluePetModle.GetComponent<Animator>().SetInteger("state",0);
		// On the second call, animator state 3 plays after showAnimationGap seconds.
		if(!newPetShow){
			MoveLight();
		}else{
			Invoke("showNewPetLogo",showAnimationGap);
		}

	}

	void MoveLight(){
		// NGUI calls LightScale by name on this GameObject when the tween ends, and every later
		// step hands on the same way, so renaming any of these methods breaks the sequence.
		TweenPosition tween=TweenPosition.Begin(light,0.5f,Vector3.zero);
		tween.eventReceiver=this.gameObject;
		tween.callWhenFinished="LightScale";

	}

	void LightScale(){
		Destroy(light);
		ChangeNiuDan();
	}

	void ChangeNiuDan(){
		NGUITools.SetActive(niudan,true);
		// The model stays hidden until shownewpetmodel activates it after the Boom effect.
		NGUITools.SetActive(evoluePetModle,false);
		hideevoluePetModle();
		NGUITools.SetActive(shousuoLight,true);
		TweenScale s1=TweenScale.Begin(shousuoLight,0.7f,Vector3.zero);
		s1.eventReceiver=this.gameObject;
		s1.callWhenFinished="niudandown";
	}

	void niudandown()
	{
		Destroy(shousuoLight);
		// The capsule drops to y -150, bounces up to -125 and back through NiuDanMove2 and
		// NiuDanMove3, then NiuDanUp runs.
		TweenPosition tween1=TweenPosition.Begin(niudan,0.4f,new Vector3(0,-150,0));
		tween1.eventReceiver=this.gameObject;
		tween1.callWhenFinished="NiuDanMove2";
	}

	void hideevoluePetModle(){
		NGUITools.SetActive(evoluePetModle,false);
		evoluePetModle.transform.localScale=new Vector3(7000,7000,7000);
	}


	void NiuDanMove2()
	{
		TweenPosition tween1=TweenPosition.Begin(niudan,0.15f,new Vector3(0,-125,0));
		tween1.eventReceiver=this.gameObject;
		tween1.callWhenFinished="NiuDanMove3";
	}

	void NiuDanMove3(){
	 	TweenPosition tween1=TweenPosition.Begin(niudan,0.15f,new Vector3(0,-150,0));
		tween1.eventReceiver=this.gameObject;
		tween1.callWhenFinished="NiuDanUp";
	}
	
	void NiuDanUp()
	{
		// The static capsule is replaced at the same position by a zhuanniudan instance, which
		// rises to y -25 over 2 seconds.
		rotateNiuDan=NGUITools.AddChild(gameObject,zhuanniudan);
		rotateNiuDan.transform.localPosition=niudan.transform.localPosition;
		Destroy(niudan);
		TweenPosition tween2=TweenPosition.Begin(rotateNiuDan,2f,new Vector3(0,-25,0));
		tween2.eventReceiver=this.gameObject;
		tween2.callWhenFinished="Boom";
	}

	void Boom(){
		Destroy(rotateNiuDan);
		NGUITools.SetActive(FX_UI11,true);
		// FX_UI11 turns on, and the model reappears 0.25 seconds later.
		Invoke("shownewpetmodel",0.25f);

	}

	void shownewpetmodel()
	{
		NGUITools.SetActive(evoluePetModle,true);
		ShowNewPet();
	}



	void ShowNewPet(){
		// The title is loaded from a Spine2D folder chosen by language type, with a null parent;
		// when its track ends and it still exists, it is destroyed half a second later.
		jhcg=NGUITools.AddChild(null,Resources.Load("Spine2D"+UIClass.LanguangType+"/jinghuachenggong")as GameObject);
		skeletonAnimation=jhcg.transform.GetChild(0).GetComponent<SkeletonAnimation>();
		skeletonAnimation.state.End+=delegate(Spine.AnimationState state, int trackIndex) {
			if(jhcg)
				Invoke("DeleteJHCGTitle",0.5f);
		};
		// Setting the flag first makes generateEvoedPetModle replace the old model with the
		// evolved one and play its show animation, instead of restarting the tween chain.
		newPetShow=true;
		evoluePetModle.transform.localEulerAngles=new Vector3(0,180,0);
		generateEvoedPetModle(EvolutedPetModleID);

		BindNewPetInfo();

	}

	void DeleteJHCGTitle(){
		Destroy(jhcg);
	}
	void showNewPetLogo(){
		// State 3 is held for 0.1 seconds before resetNewPetAroundAction sets state 0 again.
		petShowAnimation.SetInteger("state",3);
		Invoke("resetNewPetAroundAction",0.1f);
	}

	/// <summary>
	/// Spins the model in 10-degree steps until y reaches 170, then resets it to 0 and repeats
	/// faster; after 5 passes it shows the evolved model the same way ShowNewPet does.
	/// SetUpgradeAnimationEffection starts it after one second.
	/// </summary>
	void showPetModleTurnAroundAnimation(){
		if(turnAroundTimes<5){
			if(evoluePetModle.transform.localEulerAngles.y<170){
				evoluePetModle.transform.localEulerAngles+=new Vector3(0,10,0);
				Invoke("showPetModleTurnAroundAnimation",turnAroundSpeed);
			}else{
				turnAroundSpeed=turnAroundSpeed/3;
				turnAroundTimes++;
				evoluePetModle.transform.localEulerAngles=Vector3.zero;
				showPetModleTurnAroundAnimation();
			}
		}else{
			newPetShow=true;
			evoluePetModle.transform.localEulerAngles=new Vector3(0,180,0);
			generateEvoedPetModle(EvolutedPetModleID);

			BindNewPetInfo();
		}


	}

	void SetUpgradeAnimationEffection(){
		Invoke("showPetModleTurnAroundAnimation",1);
	}

	void resetNewPetAroundAction(){
		evoluePetModle.GetComponent<Animator>().SetInteger("state",0);
	}
	/// <summary>
	/// Adds EvolutedPetID to PlayerConfig.PetCountList and opens LotteryNewShowPanel only when the
	/// ID is missing; either way the property panel is refreshed and this object is destroyed.
	/// Newbie also calls this, with a null argument.
	/// </summary>
	void exitCurrentPanel(GameObject go){
		if(jhcg!=null)
			Destroy(jhcg);
		if(!PlayerConfig.PetCountList.Contains(EvolutedPetID)){
			PlayerConfig.PetCountList.Add(EvolutedPetID);
			GameObject nextPanelObj=	UIClass.GenerateCurrentObj("LotteryNewShowPanel",transform);
			nextPanelObj.GetComponent<LotteryNewShowController>().SetCurrentNewPetDetail(EvolutedPetID);
			Debug.Log("IS Have OK");
		}else{
			Debug.Log("IS Have Not");
		}
		Petprotery.ShowPet();
		Destroy(gameObject);
	}

	void BindNewPetInfo(){
		// Level comes from the player's pet under AutoPetID, and every other value comes from the
		// evolved pet's table row under EvolutedPetID; the level label always shows 1 over
		// max_level.
		PlayerStruct.Pet currentPet=(PlayerStruct.Pet)PlayerConfig.UserPetList[AutoPetID];
		SystemStruct.Pet currentPetProperty=(SystemStruct.Pet)SystemConfig.PetTable[EvolutedPetID];

		spPetLevel.text="1/"+currentPetProperty.max_level;
		lblPetName.text=currentPetProperty.pet_name;
		spPetStar.spriteName="004_star"+currentPetProperty.pet_star;
		spPetStar.MakePixelPerfect();
		spPetShuXing.spriteName="004_shuxing"+currentPetProperty.main_property;

		DirectoreController.SetCurrentDirectorTag(currentPetProperty.move_direction,currentPetProperty.speed_move_direction,0);

		// HP and attack come from PlayerConfig.CaculateValue, using the three factors and the
		// owned pet's Level.
		lblHP.text=PlayerConfig.CaculateValue(currentPetProperty.hp_factor_a,currentPetProperty.hp_factor_b,currentPetProperty.hp_factor_c,currentPet.Level).ToString();
		lblAtt.text=PlayerConfig.CaculateValue(currentPetProperty.attack_factor_a,currentPetProperty.attack_factor_b,currentPetProperty.attack_factor_c,currentPet.Level).ToString();
		lblAttCount.text=currentPetProperty.attack_times;
		lblLDL.text=currentPetProperty.leadership;
		// A skill section is filled only when its ID is non-empty and not "0"; otherwise its
		// labels keep their earlier text.
		if(!string.IsNullOrEmpty(currentPetProperty.main_skill)&&currentPetProperty.main_skill!="0"){
			SystemStruct.SkillProperty mc_skill=(SystemStruct.SkillProperty)SystemConfig.SkillTable[currentPetProperty.main_skill];
			lblSkillName.text=mc_skill.skill_name;

			lblSkillDesc.text=mc_skill.skill_desc;
			lblhuihe.text= mc_skill.froze_time+ChineseConfig.Login[UIClass.LanguangType][7];
		}

		if(!string.IsNullOrEmpty(currentPetProperty.passive_skill)&&currentPetProperty.passive_skill!="0"){
			SystemStruct.StateProperty currentSkill=(SystemStruct.StateProperty)SystemConfig.StateTable[currentPetProperty.passive_skill];
			lblCaptainSkillName.text=currentSkill.state_name;
			
			lblCaptainSkillDesc.text=currentSkill.state_desc;
		}
		PlayInfoAnimation();
		
	}

	void PlayInfoAnimation(){
		// Two fade chains run side by side: attack, then HP, leadership and attack count; and
		// skill, then captain skill. OK appears only at the end of the first chain.
		LeftKuang.SetActive(true);
		RightKuang.SetActive(true);
		SystemStruct.Pet currentPetProper=(SystemStruct.Pet)SystemConfig.PetTable[EvolutedPetID];
		if(currentPetProper.is_flyer=="1")
			NGUITools.SetActive(isFly,true);
		else
			NGUITools.SetActive(isFly,false);

		NGUITools.SetActive(DirectoreController.gameObject,true);
		TweenColor SRenderMat=TweenColor.Begin(goAtk,0.25f,new Color(1,1,1,1));
		SRenderMat.eventReceiver=this.gameObject;
		SRenderMat.callWhenFinished="ShowHPInfo";

		TweenColor SRenderMat02=TweenColor.Begin(goSkill,0.25f,new Color(1,1,1,1));
		SRenderMat02.eventReceiver=this.gameObject;
		SRenderMat02.callWhenFinished="ShowCaptainSkill";
	}

	void ShowCaptainSkill(){
		TweenColor SRenderMatz=TweenColor.Begin(goCaptainSkill,0.25f,new Color(1,1,1,1));
	}

	void ShowHPInfo(){
		TweenColor SRenderMat0=TweenColor.Begin(goHP,0.25f,new Color(1,1,1,1));
		SRenderMat0.eventReceiver=this.gameObject;
		SRenderMat0.callWhenFinished="ShowLDLInfo";
	}

	void ShowLDLInfo(){
		TweenColor SRenderMat0=TweenColor.Begin(goLDL,0.25f,new Color(1,1,1,1));
		SRenderMat0.eventReceiver=this.gameObject;
		SRenderMat0.callWhenFinished="ShowAtkCount";
	}

	void ShowAtkCount(){
		TweenColor.Begin(goHH,0.25f,new Color(1,1,1,1));
		NGUITools.SetActive(btnOK.gameObject,true);
		// In the tutorial, a guide hand points at OK, and its callback exits the same way a click
		// does.
		if(NewbieController.Instance!=null){
			AlertController.NewbieHand(btnOK.transform.position,false,false,null,Newbie);
		}
		btnOK.onClick=exitCurrentPanel;
	}

	void Newbie()
	{
		exitCurrentPanel(null);
	}



	/*-----------------------------CN to EN------------------*/
	public UILabel AtkLbl;
	public UILabel HpLbl;
	public UILabel LeaderLbl;
	public UILabel AtkTimesLbl;
	public UILabel ZhudongSkillLbl;
	public UILabel CaptionSkillLbl;
	
	/// <summary>
	/// Activated in Boom.
	/// </summary>
	public GameObject FX_UI11;

	private SkeletonAnimation skeletonAnimation;
	/// <summary>
	/// Created in ShowNewPet; destroyed by DeleteJHCGTitle or on exit.
	/// </summary>
	private GameObject jhcg;
}
