/*
 * Plays a close-up in which a pet rises and attacks while the container under UIParent swings
 * through stored angles. The pet then flies and fires its closing attacks as the camera jumps
 * between stored views. Start builds the enemies and the pet under UIParent and schedules rise.
 * From there, each method calls the next through an iTween oncomplete aimed at this object or
 * through a delayed Invoke, so the sequence is one chain of string-named steps. The container, pet
 * and camera arrays are indexed by stage. Enemies only receive animator states 5 and 6, through
 * enemyHit, and destroyAll ends the chain.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill009 : CloseUp {

	private Animator _petModelAnimator;
	public GameObject UIParent;
	public Camera MyCamera;
	
	private GameObject _petModel;
	
	private List<GameObject> _enemyModelList;

	private string _modePath = "Prefabs/Pet/pet_alone/";
	private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
	private string _animatorPetPath = "animator/YZ_ZD_009_packet_skill";

	//对应摄像机状态的位置
	private Vector3[] _cameraPosArr = new Vector3[]{ 
		new Vector3(0f, 3.6f, -4.860942f), 
		new Vector3(1.822571f, 3.6000060f, -4.860942f),
		new Vector3(8.446533f, 2.073975f, 1.8566420f),
		new Vector3(-0.05929565f, 6.780350f, -0.3124661f),
		new Vector3(-7.525f, 6.243f, -13.9f),
	};
	
	private Vector3[] _cameraAngleArr = new Vector3[]{
		new Vector3(13.85152f, 0.0f, 0.0f),
		new Vector3(13.85152f, 0.0f, 0.0f),
		new Vector3(-3.362122f, -95.13177f, 3.171462f),
		new Vector3(32.64187f, 56.35783f, -7.943634f),
		new Vector3(13.051f, 28.518f, -6.416f),
	};
	
	//对应容器的状态位置
	private Vector3[] _containerPosArr = new Vector3[]{
		new Vector3(0.0f, 0f, 0f),
	    new Vector3(0.449f, 1.746f, -2.85f), 
		new Vector3(1.98f, 2.083f, -1.028f),
		new Vector3(2.319122f, -0.03269958f, -2.152357f),
		new Vector3(4.631287f, -0.05014038f, 2.635532f),
		new Vector3(-0.2750854f, -0.006958008f, -1.991313f),
		new Vector3(0.9107971f, 0.003250122f, 3.29586f),
	};	
	private Vector3[] _containerAngleArr = new Vector3[]{
		new Vector3(0.0f, 0f, 0f), 
	    new Vector3(0f, -149.6f, 0f),
		new Vector3(0f, 153.69f, 0f),
		new Vector3(0f, 114.6128f, 0f),
		new Vector3(0f, 0.5686227f, 0f),
		new Vector3(0f, 161.6422f, 0f),
		new Vector3(-14.32242f, -113.0741f, -0.1502686f),
	};	
	/// <summary>
	/// Pet local positions by stage: index 0 is the start pose, 1 is the rise target, 2 the settle
	/// point after rising and 4 the flight target.
	/// </summary>
	private Vector3[] _petPosArr = new Vector3[]{
		new Vector3(0f, 0.5f, 0f),
		new Vector3(0f, 1.864487f, 0f),
		new Vector3(0f, 1.2f, 0f),
		new Vector3(0f, 1.2f, 0f),
		new Vector3(-2.798373f, 1.205811f, -1.029448f),
		new Vector3(0.4729004f, 0.0004882813f, -1.551133f),
	};
	/// <summary>
	/// Pet rotations by stage: index 0 is the start pose, 3 is snapped on at the start of flyPet,
	/// and 4 is the rotation tweened to during the flight.
	/// </summary>
	private Vector3[] _petAngleArr = new Vector3[]{
		new Vector3(0f, 180f, 0f),
		new Vector3(0f, 180f, 0f),
		new Vector3(0f, 180f, 0f),
		new Vector3(0f, -110.2f, 0f),
		new Vector3(0f, 180f, 0f),
		new Vector3(0f, 152.1544f, 0f),
	};

	
		
	/// <summary>
	/// One entry for each enemy in EnemyModelNameQueue, so the queue can hold at most four names.
	/// </summary>
	private Vector3[] _enemyPosArr = new Vector3[]{
		new Vector3(0f, 4.570f, -24.37f),
		new Vector3(1.700726f, 4.570f, -23.67808f),
		new Vector3(-1.765084f, 4.570f, -25.06185f),
		new Vector3(0.4988079f, 4.570f, -25.89236f),
	};

	
	void Start(){
		//摄像机初位置
		MyCamera.transform.localPosition = _cameraPosArr[0];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);
		//容器初始位置
		
		UIParent.transform.localPosition = _containerPosArr[0];
		UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);
		
		// Only EnemyModelName receives a default; the loop below reads the names from
		// EnemyModelNameQueue.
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
			// Without the includeInactive argument, only active enemy children move to layer 16,
			// unlike the pet loop.
			foreach (Transform child in obj.GetComponentsInChildren<Transform> ())
			{
				child.gameObject.layer = 16;
			}
			
			obj.transform.parent = UIParent.transform;
			
			obj.transform.localPosition = _enemyPosArr[i];
			// Enemies keep zero local rotation, so they face along the container's own axes.
			obj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			obj.transform.localScale = Vector3.one * 55f;
			
			RuntimeAnimatorController enemyAnAc = (RuntimeAnimatorController)Resources.Load(_animatorEnemyPath);
			Animator an = obj.GetComponent<Animator>();
			an.runtimeAnimatorController = enemyAnAc;
			// Root motion is off so that clips do not move models away from the positions set here
			// and by the tweens.
			an.applyRootMotion = false;
			
			_enemyModelList.Add(obj);
		}

		//添加主兽
		if(string.IsNullOrEmpty(PetModelName)){
			PetModelName = "YZ_ZD_009_GSQ";
		}
		GameObject petModelTemp = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
		_petModel = (GameObject)GameObject.Instantiate(petModelTemp);
		
		foreach (Transform child in _petModel.GetComponentsInChildren<Transform> (true)) {
			child.gameObject.layer = 16;
		}
		
		_petModel.transform.parent = UIParent.transform;
		_petModel.transform.localPosition = _petPosArr[0];
		_petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[0]);
		_petModel.transform.localScale = Vector3.one * 55f;
		
		//设置动画
		RuntimeAnimatorController prAnAc = (RuntimeAnimatorController)Resources.Load(_animatorPetPath);		
		_petModelAnimator = _petModel.GetComponent<Animator>();
		_petModelAnimator.runtimeAnimatorController = prAnAc;	
		_petModelAnimator.applyRootMotion = false;	
		
		// rise starts 0.3 s after Start, while playEffects runs at once.
		Invoke("rise", 0.3f);

		playEffects();
	}

	void playEffects(){
		 this.transform.GetComponent<EffectsManager>().playEffects(_petModel);
	}
	
	/// <summary>
	/// Holds every enemy in state 5 for the given number of seconds, then returns them to state 6.
	/// </summary>
	private void enemyHit(float time){
		setEnemyState(5);
		Invoke("resetEnemyState", time);
	}
	private void resetEnemyState(){
		setEnemyState(6);
	}
	
	private void setEnemyState(int state){
		foreach(GameObject ene in _enemyModelList){
			Animator an = ene.GetComponent<Animator>();
			an.SetInteger("state", state);
		}	
	}
	
	//起飞
	private void rise(){
		// The callback target has to be this object, because the tween runs on the pet model. The
		// pet climbs linearly over 0.5 s from y 0.5 to about 1.86.
		iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[1], "time", 0.5f, 
		                                     "easetype", iTween.EaseType.linear, "islocal", true, "oncomplete", "rotatePet", "oncompletetarget", this.gameObject));
	}
	private void rotatePet(){
		_petModelAnimator.SetInteger("state", 1);
		// Drops the pet to y 1.2 over 0.1 s after a 0.1 s delay, so it settles at 0.2 s, well
		// before rotateContainer1 at 0.5 s.
		iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[2], "time", 0.1f, "delay", 0.1, "easetype", iTween.EaseType.linear, "islocal", true));	
		
		Invoke("rotateContainer1", 0.5f);
	}
	private void rotateContainer1(){
		iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[1], "time", 0.3f, "value", 1, "islocal", true, "oncomplete", "rotateContainer2", "oncompletetarget", this.gameObject));
	}
	private void atk1(){
		_petModelAnimator.SetInteger("state", 2);
		Invoke("enemyHit1", 1.2f);
	}
	/// <summary>
	/// Invoke cannot pass arguments, so this parameterless wrapper exists to be scheduled by name;
	/// enemyHit2 plays the same role.
	/// </summary>
	private void enemyHit1(){
		enemyHit(0.3f);
	}
	private void rotateContainer2(){

		iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[2], "time", 1f, 
		                                      "islocal", true, "oncomplete", "rotateContainer3", "oncompletetarget", this.gameObject));
		// Timed from this call: atk1 runs at 0.5 s, rotateContainer3 when the 1 s swing ends, and
		// enemyHit1 at 1.7 s, after the swing back has begun.
		Invoke("atk1", 0.5f);
	}
	private void atk2(){
		_petModelAnimator.SetInteger("state", 3);
	}
	private void rotateContainer3(){
		// The camera glides to view 1 over the same 1 s that the container takes to swing back to
		// angle 1.
		changeCamera1();
		iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[1], "time", 1f, 
		                                      "islocal", true, "oncomplete", "flyPet", "oncompletetarget", this.gameObject));
		Invoke("atk2", 0.5f);
	}
	private void changeCamera1(){
		iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[1], "time", 1f, "islocal", true));
	}
	private void flyPet(){
		//容器旋转180度,跟随容器飞行
		_petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[3]);
		_petModelAnimator.SetInteger("state", 4);
		
		// flyEnd fires when this move ends, at the same moment the parallel 0.3 s container tween
		// hands off to rotateContainer5.
		iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[4], "time", 0.3f, "islocal", true, "oncomplete", "flyEnd", "oncompletetarget", this.gameObject));
		iTween.RotateTo(_petModel, iTween.Hash("rotation", _petAngleArr[4], "time", 0.3f, "islocal", true));
		
		// Called directly so that the pet and container tweens start in the same frame.
		rotateContainer4();
	}
	private void flyEnd(){
		_petModelAnimator.SetInteger("state", 5);					
	}
	private void rotateContainer4(){
		iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[3], "time", 0.3f, "islocal", true));
		// Container stages 3 and 4 run back to back for 0.3 s each, then chain into fx.
		iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[3], "time", 0.3f, "islocal", true, "oncomplete", "rotateContainer5", "oncompletetarget", this.gameObject));
	}
	private void rotateContainer5(){
		iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[4], "time", 0.3f, "islocal", true));
		iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[4], "time", 0.3f, "islocal", true, "oncomplete", "fx", "oncompletetarget", this.gameObject));

	}
	private void fx(){
		_petModelAnimator.SetInteger("state", 6);
		// Pet state 6 plays for 1.1 s before the long container move begins.
		Invoke("rotateContainer6", 1.1f);
	}
	private void rotateContainer6(){
		iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[5], "time", 2f, "islocal", true));
		iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[5], "time", 2f, 
		                                      "islocal", true, "oncomplete", "changeCamera2", "oncompletetarget", this.gameObject));
		
		// atk3 starts halfway through the 2 s move, while changeCamera2 waits for the move to end.
		Invoke("atk3", 1f);
	}
	private void atk3(){
		_petModelAnimator.SetInteger("state", 7);
	}
	private void enemyHit2(){
		enemyHit(0.3f);
	}
	
	private void changeCamera2(){
		_petModelAnimator.SetInteger("state", 8);
		// enemyHit2 fires at 1.1 s, while changeCamera3 runs at 1.0 s, so this hit lands after
		// state 9 is set. The second hit comes at 2.1 s and destroyAll at 3.0 s, all timed from
		// here.
		Invoke("enemyHit2", 1.1f);
		// The camera snaps to view 2, while the container eases to stage 6 over 0.5 s.
		MyCamera.transform.localPosition = _cameraPosArr[2];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[2]);
		
		iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[6], "time", 0.5f, "islocal", true));
		iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[6], "time", 0.5f, "islocal", true));
		
		Invoke("changeCamera3", 1f);
	}
	private void changeCamera3(){
		_petModelAnimator.SetInteger("state", 9);
		Invoke("enemyHit2", 1.1f);
		MyCamera.transform.localPosition = _cameraPosArr[3];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[3]);

		// Teardown follows 2 s after this point, which is 0.9 s after the last enemy hit.
		Invoke("destroyAll", 2f);
	}

	/// <summary>
	/// Stops the music, runs the callback if one is set, then destroys this object at the end of
	/// the frame.
	/// </summary>
	void destroyAll(){
		MusicController.Instance.Stop();

		if(callback != null){
			callback();
		}
		Destroy(gameObject);
	}
	
	void Update(){
	}
}
