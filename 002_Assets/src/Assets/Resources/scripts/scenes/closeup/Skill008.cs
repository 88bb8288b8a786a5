/*
 * Plays a scripted close-up in which a pet approaches, recoils while firing at a row of enemies,
 * then launches a final shot. Start builds the scene under UIParent and schedules begin. Each
 * later step schedules the next one, either by an Invoke delay or by an iTween oncomplete
 * callback, until end tears the scene down. The camera and container arrays are indexed by stage,
 * so a stage pairs the position and rotation entries with the same index. Every step is scheduled
 * by its method name as a string, so renaming a step method breaks the chain.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill008 : CloseUp {

	private Animator _petModelAnimator;
	private Animator _enemyModelAnimator;

	public GameObject UIParent;
	public GameObject UICameraContainer;
	public Camera MyCamera;
	
	private GameObject _enemyModel;
	private GameObject _petModel;

	private List<GameObject> _enemyModelList;

	private string _modePath = "Prefabs/Pet/pet_alone/";
	private string _animatorPetPath = "animator/YZ_ZD_008_packet_skill";
	private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
	
	//对应摄像机状态的位置
	private Vector3[] _cameraPosArr = new Vector3[]{ 
		new Vector3(2.4f, 3.6f, -2.8f), 
		new Vector3(-2.23f, 1.37f, 4.07f), 
		new Vector3(-8.04f, -0.53f, 9.42f),
		new Vector3(10.29f, 4.8f, 0.41f),
	};
	
	private Vector3[] _cameraAngleArr = new Vector3[]{
		new Vector3(20.9f, -15.3f, 0.0f),
		new Vector3(3.6f, 110.7f, 0f),
		new Vector3(-16.38f, 110.7f, 0f),
		new Vector3(17.5f, -63.42f, -10.48f),
	};
	
	//对应容器的状态位置	
	private Vector3[] _containerPosArr = new Vector3[]{
		new Vector3(4.54f, -1.13f, 3.55f), 
		new Vector3(-5.40f, 0.0f, 2.9f),
		new Vector3(3.55f, 3.440f, 8.4f),
	};	
	private Vector3[] _containerAngleArr = new Vector3[]{
		new Vector3(0.0f, -66.22f, 0.0f), 
		new Vector3(0f, 41.28f, 0f),
		new Vector3(-0.083f, 157.82f, -24.64f),
	};	
	
		
	/// <summary>
	/// One local position for each enemy, indexed by its place in EnemyModelNameQueue, so the queue
	/// can hold at most four names.
	/// </summary>
	private Vector3[] _enemyPosArr = new Vector3[]{
		new Vector3(-2f, 0.0f, 5f),
		new Vector3(-2.585584f, 0.0f, 3.090071f),
		new Vector3(-3.406324f, 0.0f, 6.952184f),
		new Vector3(-4.252981f, 0.0f, 5.0f),
	};
	/// <summary>
	/// Local x distance the pet moves on each back call.
	/// </summary>
	private int backDistance = 2;
	/// <summary>
	/// Counts back calls from zero; ready is scheduled from the call that sees the value 2.
	/// </summary>
	private int backTimes;
	private bool backFinished = false;
	
	void Start(){
		//摄像机初位置
		UICameraContainer.transform.localPosition = _cameraPosArr[0];
		UICameraContainer.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);
		//容器初始位置
		UIParent.transform.localPosition = _containerPosArr[0];
		UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);
		
		if(string.IsNullOrEmpty(PetModelName)){
			PetModelName = "YZ_ZD_008_GSQ";
		}
		if(string.IsNullOrEmpty(EnemyModelName)){
			EnemyModelName = "YZ_ZD_008_GSQ";
		}
		//添加敌兽
		_enemyModelList = new List<GameObject>();
		List<string> enemyModelNameQueue = EnemyModelNameQueue;
		for(int i = 0; i < enemyModelNameQueue.Count; i++){
			string key = enemyModelNameQueue[i];
			GameObject enemyModelTemp = NetworkResources.GetInstance().getPetModelPrefab(key);


			GameObject obj = GameObject.Instantiate (enemyModelTemp) as GameObject;
			// Without the includeInactive argument, only active children move to layer 16; the pet
			// loop below passes true and includes inactive ones.
			foreach (Transform child in obj.GetComponentsInChildren<Transform> ())
			{
				child.gameObject.layer = 16;
			}
			
			// Enemies are parented to UIParent so the container tweens carry them along, and the
			// positions set below are local to it.
			obj.transform.parent = UIParent.transform;
			
			obj.transform.localPosition = _enemyPosArr[i];
			obj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
			obj.transform.localScale = Vector3.one * 55f;
			
			RuntimeAnimatorController enemyAnAc = (RuntimeAnimatorController)Resources.Load(_animatorEnemyPath);
			Animator an = obj.GetComponent<Animator>();
			an.runtimeAnimatorController = enemyAnAc;
			// Root motion is off so that animation clips do not move the transforms set here and
			// by the tweens.
			an.applyRootMotion = false;	
			
			_enemyModelList.Add(obj);
		}
		
		//添加主兽
		GameObject petModelTemp = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
		_petModel = (GameObject)GameObject.Instantiate(petModelTemp);
		
		foreach (Transform child in _petModel.GetComponentsInChildren<Transform> (true)) {
			child.gameObject.layer = 16;
		}

		_petModel.transform.parent = UIParent.transform;
		_petModel.transform.localPosition = new Vector3(2f, 0, 5f);
		_petModel.transform.localRotation = Quaternion.Euler(new Vector3(0, -90f, 0));
		_petModel.transform.localScale = Vector3.one * 55f;
		
		//设置动画
		RuntimeAnimatorController prAnAc = (RuntimeAnimatorController)Resources.Load(_animatorPetPath);		
		_petModelAnimator = _petModel.GetComponent<Animator>();
		_petModelAnimator.runtimeAnimatorController = prAnAc;	
		_petModelAnimator.applyRootMotion = false;	
		
		//动作开始
		Invoke("begin", 0.1f);
		// playEffects runs in this same frame, 0.1 s before begin.
		playEffects();
	}

	void playEffects(){
		 this.transform.GetComponent<EffectsManager>().playEffects(_petModel);
	}

	//接近
	private void begin(){
		// Both tweens last 2 s, but backFire is scheduled at 1.5 s, so the recoil starts before
		// the approach ends.
		iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[1], "time", 2, "islocal", true));
		iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[1], "time", 2, "islocal", true));
		
		_petModelAnimator.SetInteger("state", 1);
		
		//后撤
		Invoke("backFire", 1.5f);
	}
	
	//后撤开枪	
	private void backFire(){
		_petModelAnimator.SetInteger("state", 2);
		enemyHit();
		// Three recoils 0.3 s apart. With the immediate hit above and one hit scheduled per back
		// call, enemies are hit four times.
		Invoke("back", 0.23f);
		Invoke("back", 0.53f);
		Invoke("back", 0.83f);
	}
	//动作,敌兽受击,小球射击
	private void back(){


		Invoke("enemyHit", 0.15f);
		// Reads the current local position, so each recoil builds on the last one. The 0.0475 s
		// tween ends long before the next call 0.3 s later, so x goes 2, 4, 6, then 8.
		Vector3 pPos = _petModel.transform.localPosition;
		iTween.MoveTo(_petModel, iTween.Hash("position", new Vector3(pPos.x + backDistance, pPos.y, pPos.z), 
		              "time", 0.0475f, "islocal", true));
		// Checked before the increment. The calls see 0, 1 and 2, so only the third, at 0.83 s
		// after backFire, schedules ready for 0.93 s.
		if(backTimes >= 2){
			Invoke("ready", 0.1f);
		}
		backTimes ++;
	}
	
//	敌兽受击

	private void enemyHit(){
		setEnemyState(5);
		// Every enemy holds state 5 for 0.15 s, then switches to state 6.
		Invoke("resetEnemyState", 0.15f);
	}
	private void resetEnemyState(){
		setEnemyState(6);
	}
	
	//状态三
	private void ready(){
		// The camera container jumps to view 1 here instead of tweening.
		UICameraContainer.transform.localPosition = _cameraPosArr[1];
		UICameraContainer.transform.localRotation = Quaternion.Euler(_cameraAngleArr[1]);
		
		_petModelAnimator.SetInteger("state", 3);
		
		Invoke("backReady", 1.7f);
}
	
	//状态四
	private void backReady(){
		//调整移动到一个侧面方向
		UICameraContainer.transform.localPosition = _cameraPosArr[2];
		UICameraContainer.transform.localRotation = Quaternion.Euler(_cameraAngleArr[2]);
		
		_petModelAnimator.SetInteger("state", 4);
		
		iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[2], "time", 1, "islocal", true));
		// oncompletetarget is needed because the tween runs on UIParent while shot lives on this
		// object. With easeInExpo, most of the 1 s move happens near its end.
		iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[2], "time", 1, "islocal", true, "oncomplete", "shot", "oncompletetarget", this.gameObject, "easetype", iTween.EaseType.easeInExpo));

	}
	
	//发射大招	
	private void shot(){
		_petModelAnimator.SetInteger("state", 7);//开始射击动画,飞出目标

		Invoke("enemyHitBack", 0.2f);//敌人受击
		// The hit lands 0.2 s into the shot, and teardown follows 0.8 s after that.
		Invoke("end", 1f);//结束展示效果
	}
	
	private void end(){		
		destroyAll();
	}
	
	/// <summary>
	/// The callback runs before Destroy, and Destroy only takes effect at the end of the frame.
	/// </summary>
	void destroyAll(){

		MusicController.Instance.Stop();

		if(callback != null){
			callback();
		}
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Sets one integer state on every enemy animator; an empty queue leaves the list empty, and
	/// the loop then does nothing.
	/// </summary>
	private void setEnemyState(int state){
		foreach(GameObject ene in _enemyModelList){
			Animator an = ene.GetComponent<Animator>();
			an.SetInteger("state", state);
		}	
	}
	private void enemyHitBack(){
		setEnemyState(7);
	}
	
	void Update(){
	}
}
