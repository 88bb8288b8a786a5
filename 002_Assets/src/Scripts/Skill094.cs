/*
 * Plays a scripted close-up for one skill. Start builds the scene from the pet prefab and from
 * each name in EnemyModelNameQueue, then a chain of timed steps moves the camera, animates the pet
 * and enemies, and finally destroys this object. Each step schedules the next by method name,
 * through Invoke or an iTween oncomplete callback, so renaming any step breaks the chain. Start
 * fills _petModel, _petModelAnimator and _enemyModelList, and every later step reads them, so no
 * step may run before Start. Camera, pet and enemy poses come from parallel position and angle
 * arrays, indexed by step.
 */
using UnityEngine;
using System.Collections.Generic;
public class Skill094 : CloseUp
{
	private Animator _petModelAnimator;
	private Animator _enemyModelAnimator;
	public GameObject UIParent;
	public Camera MyCamera;
	private GameObject _enemyModel;
	private GameObject _petModel;
	private List<GameObject> _enemyModelList;
	public Transform EnemyContainer;//攻击目标容器
	public Transform PetContainer;//宠物容器
	
	private string _modePath = "Prefabs/Pet/pet_alone/";
	private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
	private string _animatorPetPath = "animator/YZ_ZD_094_packet_skill";
	
	/// <summary>
	/// Camera shots, paired by index with _cameraAngleArr as local position and Euler rotation.
	/// Shots 0, 1, 2, 6 and 7 are applied as cuts, shots 3, 4 and 5 are reached by 1 s tweens, and
	/// shot 5 is also reused as a cut in changeCamera6.
	/// </summary>
	private Vector3[] _cameraPosArr = new Vector3[]{
		new Vector3(-0.4805436f,0.6884826f,18.48744f),
		new Vector3(0.1528988f,0.7244321f,18.68863f),
		new Vector3(0.04515767f,1.281313f,18.56083f),
		new Vector3(0.04515767f,1.281313f,15.35994f),
		new Vector3(0.04515767f,1.281313f,-30.19975f),
		new Vector3(0.04515767f,1.281313f,16.19601f),
		new Vector3(-1.066615f,14.58595f,-35.41448f),
		new Vector3(0.02855748f,11.16217f,-26.0075f)
	};
	
	private Vector3[] _cameraAngleArr = new Vector3[]{
		new Vector3(3.443679f,-21.59094f,-0.4041138f),
		new Vector3(2.496722f,29.07966f,2.406668f),
		new Vector3(0f,0f,0f),
		new Vector3(0f,0f,0f),
		new Vector3(0f,0f,0f),
		new Vector3(0f,0f,0f),
		new Vector3(-65.00293f,8.586735f,-8.231659f),
		new Vector3(-5.89267f,-6.212799f,-2.724304f)
	};	
	
	private Vector3[] _containerPosArr = new Vector3[]{
		new Vector3(0f,0f,0f),
		new Vector3(6.369797f,0f,4.808706f),
		new Vector3(0.8492932f,0.5267237f,-2.838143f),
		new Vector3(2.794338f,0.07899541f,2.932662f),
		new Vector3(4.425107f,0.04503077f,2.666926f),
		new Vector3(-1.131217f,0.04389322f,4.668766f),
		new Vector3(-3.490126f,0.06655651f,1.457129f),
		new Vector3(4.131814f,0.1294678f,5.816658f),
		new Vector3(17.14819f,1.315638f,8.464882f),
		new Vector3(6.391964f,-1.62235f,12.19285f),
		new Vector3(-1.749924f,-3.64926f,23.36073f)
	};
	
	private Vector3[] _containerAngleArr = new Vector3[]{
		new Vector3(0f,0f,0f),
		new Vector3(0f,-254.1f,0f),
		new Vector3(0f,-42.28299f,0f),
		new Vector3(0f,66.17404f,0f),
		new Vector3(0f,94.89376f,0f),
		new Vector3(0f,43.48809f,0f),
		new Vector3(0f,15.37445f,0f),
		new Vector3(0f,97.55143f,0f),
		new Vector3(0f,-30.34332f,4.5825f),
		new Vector3(11.7097f,-4.839111f,3.774755f),
		new Vector3(-3.876343f,100.8109f,12.08032f)
	};
	
	private Vector3[] _petPosArr = new Vector3[]{
		new Vector3(0f,0f,20f),
		new Vector3(0.6560086f,8.610817f,-17.56907f),
		new Vector3(0f,23.67536f,-3.276623f),
		new Vector3(0.8089182f,6.130035f,0.2737665f)
	};
	
	private Vector3[] _petAngleArr = new Vector3[]{
		new Vector3(0f,180f,0f),
		new Vector3(24.00496f,-142.1211f,4.867352f),
		new Vector3(0f,180f,0f),
		new Vector3(0f,-90f,0f)
	};
	
	/// <summary>
	/// Start positions in UIParent space, one per enemy by queue index.
	/// </summary>
	private Vector3[] _enemyPosArr = new Vector3[]{
		new Vector3(-0.6727396f,0f,-20f),
		new Vector3(-3.217875f,0f,-20.80779f),
		new Vector3(1.957166f,0f,-21.26487f),
		new Vector3(-1.357234f,0f,-22.30119f)
	};
	
	/// <summary>
	/// Local poses under EnemyContainer applied in enemyFall1, one per enemy by list index, paired
	/// with _enemyFallAngleArr.
	/// </summary>
	private Vector3[] _enemyFallPosArr = new Vector3[]{
		new Vector3(0.02023586f,0.01829603f,-0.008523899f),
		new Vector3(-0.04679409f,0.01694114f,-0.0006982436f),
		new Vector3(0.04396171f,0.02426336f,-0.02225999f),
		new Vector3(-0.02858432f,0.03657577f,-0.04835726f),
	};
	
	private Vector3[] _enemyFallAngleArr = new Vector3[]{
		new Vector3(62.11197f,-82.63553f,-40.45825f),
		new Vector3(71.44938f,0f,-4.477234f),
		new Vector3(72.42695f,0f,-19.4082f),
		new Vector3(70.25296f,0f,-24.83743f),
	};
	
	/// <summary>
	/// EnemyContainer targets: entry 0 is set in Start, entry 1 is tweened to in changeCamera5,
	/// entry 2 in enemyFall1 and entry 3 in enemyFall2.
	/// </summary>
	private Vector3[] _enemyContainerPosArr = new Vector3[]{
		new Vector3(-0.6727396f,0f,-20f),
		new Vector3(-20.37687f,68.76527f,-20f),
		new Vector3(-2.155715f,17.33816f,-20f),
		new Vector3(-0.6727396f,11.3f,-20f)
	};
	
	void Start ()
	{
		MyCamera.transform.localPosition = _cameraPosArr[0];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);
		UIParent.transform.localPosition = _containerPosArr[0];
		UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);
		
		EnemyContainer.localPosition = _enemyContainerPosArr[0];
		
		if(string.IsNullOrEmpty(EnemyModelName)){
			EnemyModelName = "YZ_ZD_008_GSQ";
		}
		_enemyModelList = new List<GameObject>();
		List<string> list=EnemyModelNameQueue;
		// Each queued name gets one enemy, and index i also picks its slot in _enemyPosArr, which
		// has four entries, so the queue can hold at most four names.
		for(int i=0;i<list.Count;i++){
			string name=list[i];
			GameObject _go = NetworkResources.GetInstance().getPetModelPrefab(name);
			_enemyModel = Instantiate(_go) as GameObject;
			
			// Only active descendants are moved to layer 16 here, because no includeInactive flag
			// is passed; the pet below passes true, so its inactive parts are moved too.
			foreach(Transform t in _enemyModel.GetComponentsInChildren<Transform>()){
				t.gameObject.layer = 16;
			}
			
			// The enemy is parented to UIParent first so the pose below is read in UIParent space.
			// The later reparent to EnemyContainer keeps the world pose, and from then on the
			// enemy moves with EnemyContainer.
			_enemyModel.transform.parent = UIParent.transform;
			_enemyModel.transform.localPosition = _enemyPosArr[i];
			_enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0f,180f,0f));
			_enemyModel.transform.localScale = Vector3.one*55;
			_enemyModel.transform.parent = EnemyContainer;
			
			// Every enemy gets the same controller with root motion off, so its clips don't shift
			// its transform.
			RuntimeAnimatorController ac = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
			_enemyModelAnimator = _enemyModel.GetComponent<Animator>();
			_enemyModelAnimator.runtimeAnimatorController = ac;
			_enemyModelAnimator.applyRootMotion = false;
			_enemyModelList.Add(_enemyModel);
		}
		
		PetContainer.localPosition = _petPosArr[0];
		PetContainer.localEulerAngles = _petAngleArr[0];
		
		if(string.IsNullOrEmpty(PetModelName)){
			PetModelName = "YZ_ZD_094_QT";
		}
		
		GameObject go = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
		_petModel = Instantiate(go) as GameObject;
		
		foreach(Transform t in _petModel.GetComponentsInChildren<Transform>(true)){
			t.gameObject.layer = 16;
		}
		
		_petModel.transform.parent = PetContainer.transform;
		_petModel.transform.localPosition = Vector3.zero;
		_petModel.transform.localRotation = Quaternion.identity;
		_petModel.transform.localScale = Vector3.one*55;

		RuntimeAnimatorController ac2 = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
		_petModelAnimator = _petModel.GetComponent<Animator>();
		_petModelAnimator.runtimeAnimatorController = ac2;
		_petModelAnimator.applyRootMotion = false;
		
		// Effects start on the pet before the first shot change; the timed chain begins 1.5 s
		// later with changeCamera1.
		playEffects();
		
		Invoke("changeCamera1",1.5f);
	}
	
	private void playEffects(){
		transform.GetComponent<EffectsManager>().playEffects(_petModel);
	}
	
	/// <summary>
	/// Timeline so far: Start, then changeCamera1 at 1.5 s, changeCamera2 at 3 s and changeCamera3
	/// at 4.5 s.
	/// </summary>
	private void changeCamera1(){
		MyCamera.transform.localPosition = _cameraPosArr[1];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[1]);
		
		Invoke("changeCamera2",1.5f);
	}
	
	/// <summary>
	/// Sets the pet to state 1 and cuts to shot 2, then tweens the camera to shot 3 over 1 s, which
	/// ends 0.5 s before changeCamera3 starts the next tween.
	/// </summary>
	private void changeCamera2(){
		hideWeapons();
		
		_petModelAnimator.SetInteger("state",1);
		
		MyCamera.transform.localPosition = _cameraPosArr[2];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[2]);
		
		iTween.MoveTo(MyCamera.gameObject,iTween.Hash(
			"position",_cameraPosArr[3],
			"time",1f,
			"islocal", true
		));
		
		iTween.RotateTo(MyCamera.gameObject,iTween.Hash(
			"rotation",_cameraAngleArr[3],
			"time",1f,
			"islocal", true
		));
		
		Invoke("changeCamera3",1.5f);
	}
	
	/// <summary>
	/// Both named objects must exist as active parts of the pet, because getWeapon returns null
	/// when it finds no match.
	/// </summary>
	private void hideWeapons(){
		GameObject w1 = getWeapon("YZ_ZD_094_weapon_R");
		w1.SetActive(false);
		GameObject w2 = getWeapon("YZ_ZD_094_weapon_L");
		w2.SetActive(false);
	}
	
	/// <summary>
	/// Returns the first matching transform's object, checking the pet itself and its active
	/// descendants by exact name; returns null if nothing matches.
	/// </summary>
	private GameObject getWeapon(string wName){
		Transform[] tfArr = _petModel.GetComponentsInChildren<Transform>();
		foreach(Transform tf in tfArr){
			if(tf.name == wName){
				return tf.gameObject;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Timing relative to this call: the pet hides at 0.7 s, the enemies react at 1 s, and
	/// changeCamera4 starts at 1.5 s, after the 1 s tween to shot 4 has ended.
	/// </summary>
	private void changeCamera3(){
		iTween.MoveTo(MyCamera.gameObject,iTween.Hash(
				"position",_cameraPosArr[4],
				"time",1f,
				"islocal", true
			));
			
			iTween.RotateTo(MyCamera.gameObject,iTween.Hash(
				"rotation",_cameraAngleArr[4],
				"time",1f,
				"islocal", true
			));
		
		Invoke("changeCamera4",1.5f);
		Invoke("hidePet",0.7f);
		Invoke("enemyHit",1f);
	}
	
	/// <summary>
	/// Sets the pet to state 2 and turns off only its renderers, so its GameObject and Animator
	/// keep running while it is invisible.
	/// </summary>
	private void hidePet(){
		_petModelAnimator.SetInteger("state",2);
		showPet(false);
	}
	
	private void showPet(bool isShow){
		Renderer[] arr = _petModel.transform.GetComponentsInChildren<Renderer>();
		foreach(Renderer r in arr){
			r.enabled = isShow;		
		}
	}
	
	/// <summary>
	/// This parameterless overload exists so that Invoke can call it by name from changeCamera4.
	/// </summary>
	private void showPet(){
		showPet(true);		
	}
	
	/// <summary>
	/// The move tween's oncomplete calls ready on this object, so the chain waits for the 1 s move.
	/// The pet reappears 0.7 s into the move.
	/// </summary>
	private void changeCamera4(){
		iTween.MoveTo(MyCamera.gameObject,iTween.Hash(
				"position",_cameraPosArr[5],
				"time",1f,
				"islocal", true,
				"oncomplete","ready",
				"oncompletetarget",this.gameObject
			));
			
			iTween.RotateTo(MyCamera.gameObject,iTween.Hash(
				"rotation",_cameraAngleArr[5],
				"time",1f,
				"islocal", true
			));
			
		Invoke("showPet",0.7f);
	}
	
	/// <summary>
	/// Turns PetContainer to its second angle and sets the pet to state 3, then changeCamera5
	/// follows after 0.4 s.
	/// </summary>
	private void ready(){
		PetContainer.localEulerAngles = _petAngleArr[1];
		_petModelAnimator.SetInteger("state",3);
		
		Invoke("changeCamera5",0.4f);
	}
	
	/// <summary>
	/// Cuts to shot 6 and moves EnemyContainer to its second position over 1 s; the tween's
	/// oncomplete continues with changeCamera6.
	/// </summary>
	private void changeCamera5(){
		MyCamera.transform.localPosition = _cameraPosArr[6];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[6]);
		
		iTween.MoveTo(EnemyContainer.gameObject,iTween.Hash(
			"position",_enemyContainerPosArr[1],
				"time",1f,
				"islocal", true,
				"oncomplete","changeCamera6",
				"oncompletetarget",this.gameObject
		));
	}
	
	/// <summary>
	/// The pose is set while the camera still has its old parent, and assigning Transform.parent
	/// keeps the world pose. So the camera stays where shot 5 put it and then rides along with
	/// PetContainer during flyPet.
	/// </summary>
	private void changeCamera6(){
		MyCamera.transform.localPosition = _cameraPosArr[5];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[5]);
		MyCamera.transform.parent = PetContainer.transform;
		
		flyPet();
	}
	
	/// <summary>
	/// The PetContainer move also carries the camera, which changeCamera6 made a child of it. The 5
	/// s shake acts on the pet model itself and keeps going after the 1 s move ends.
	/// </summary>
	private void flyPet(){
		_petModelAnimator.SetInteger("state",4);
		
		iTween.MoveTo(PetContainer.gameObject,iTween.Hash(
			"position",_petPosArr[1],
				"time",1f,
				"islocal", true,
				"oncomplete","changeCamera7",
				"oncompletetarget",this.gameObject
		));
		
		iTween.ShakePosition(_petModel,iTween.Hash(
			"amount",new Vector3(0.1f,0.1f,0.1f),
			"time",5f,
			"islocal", true
		));			
	}
	
	/// <summary>
	/// Here the parent changes first, so _cameraPosArr[6] is read in the space of UIParent's
	/// parent, and the camera stops following the pet.
	/// </summary>
	private void changeCamera7(){
		MyCamera.transform.parent = UIParent.transform.parent;
		MyCamera.transform.localPosition = _cameraPosArr[6];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[6]);
		
		enemyFall1();
	}
	
	/// <summary>
	/// These poses are local to EnemyContainer, because Start reparented each enemy there.
	/// _enemyFallPosArr has four entries, matching the limit of four enemies.
	/// </summary>
	private void enemyFall1(){
		for(int i=0;i<_enemyModelList.Count;i++){
			GameObject go = _enemyModelList[i];
			go.transform.localPosition = _enemyFallPosArr[i];
			go.transform.localEulerAngles = _enemyFallAngleArr[i];
		}
		
		iTween.MoveTo(EnemyContainer.gameObject,iTween.Hash(
			"position",_enemyContainerPosArr[2],
				"time",1f,
				"islocal", true,
				"oncomplete","changeCamera8",
				"oncompletetarget",this.gameObject
		));
	}
	
	private void changeCamera8(){
		MyCamera.transform.localPosition = _cameraPosArr[7];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[7]);
		
		enemyFall2();
	}
	
	/// <summary>
	/// The final drop lasts 0.5 s with easeInExpo. destroyAll runs 2 s after this call, so the drop
	/// finishes 1.5 s before teardown.
	/// </summary>
	private void enemyFall2(){
		iTween.MoveTo(EnemyContainer.gameObject,iTween.Hash(
			"position",_enemyContainerPosArr[3],
				"time",0.5f,
				"islocal", true,
				"easetype",iTween.EaseType.easeInExpo
		));
		
		Invoke("destroyAll",2f);		
	}
				
	/// <summary>
	/// Sets every enemy to state 7, then to state 21 one second later.
	/// </summary>
	private void enemyHit(){
		setEnemyState(7);
		Invoke("resetEnemyState",1f);
	}
	
	private void resetEnemyState(){
		setEnemyState(21);
	}
	
	/// <summary>
	/// Gets each enemy's Animator through GetComponent, because _enemyModelAnimator holds only the
	/// last enemy created.
	/// </summary>
	private void setEnemyState(int state){
		foreach(GameObject go in _enemyModelList){
			Animator anim = go.GetComponent<Animator>();
			anim.SetInteger("state",state);
		}
	}
	
	/// <summary>
	/// Last step of the chain: stops the music, calls callback when one is set, then destroys this
	/// GameObject.
	/// </summary>
	private void destroyAll(){
		MusicController.Instance.Stop();
		if(callback != null){
			callback();
		}
		Destroy(gameObject);
	}
	
	
	void Update ()
	{
		
	}
}
