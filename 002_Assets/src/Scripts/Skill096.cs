/*
 * Plays a shorter close-up for another skill. Start spawns the enemies from EnemyModelNameQueue
 * and the pet, all under UIParent, then Invoke-chained steps cut the camera between fixed shots
 * while setting the pet's and enemies' animator states. The last shot orbits UIParent around the
 * first enemy, driven by iTween.ValueTo, and its oncomplete starts the teardown. Invoke and iTween
 * call every step by method name, and all steps depend on the models and animators that Start
 * stores in fields.
 */
using UnityEngine;
using System.Collections.Generic;
public class Skill096 : CloseUp
{
	private Animator _petModelAnimator;
	private Animator _enemyModelAnimator;
	public GameObject UIParent;
	public Camera MyCamera;
	private GameObject _enemyModel;
	private GameObject _petModel;
	private List<GameObject> _enemyModelList;
	
	private string _modePath = "Prefabs/Pet/pet_alone/";
	private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
	private string _animatorPetPath = "animator/YZ_ZD_096_packet_skill";
	
	private Vector3[] _cameraPosArr = new Vector3[]{
		new Vector3(6.995024f,3.456919f,-0.1049787f),
		new Vector3(8.33381f,1.250113f,-5.838349f),
		new Vector3(-7.451154f,1.499237f,-5.326038f),
		new Vector3(0.9339535f,1.034323f,0.3101498f),
		new Vector3(6.307182f,0.6295368f,9.900477f),
		new Vector3(-4.746735f,1.999054f,1.986973f),
		new Vector3(0.9255676f,2.506271f,5.720005f)
	};
	
	private Vector3[] _cameraAngleArr = new Vector3[]{
		new Vector3(26.28868f,-90f,0f),
		new Vector3(6.071325f,-38.70108f,-5.051941f),
		new Vector3(2.656417f,54.76971f,0.9125372f),
		new Vector3(-1.66748f,-92.75745f,-1.444366f),
		new Vector3(-1.64566f,-175.4337f,1.469177f),
		new Vector3(4.488836f,136.6924f,2.48105f),
		new Vector3(22.65648f,161.711f,-6.30957f)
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
		new Vector3(-5f,0f,0f),
		new Vector3(-1.5f,0f,0f),
		new Vector3(8.217931f,0f,-0.2792112f),
		new Vector3(0.8089182f,6.130035f,0.2737665f)
	};
	
	private Vector3[] _petAngleArr = new Vector3[]{
		new Vector3(0f,90f,0f),
		new Vector3(0f,-90f,0f),
		new Vector3(0f,-90f,0f),
		new Vector3(0f,-90f,0f)
	};
	
	/// <summary>
	/// Local positions in UIParent, one per enemy by queue index, so the queue can hold at most
	/// four names.
	/// </summary>
	private Vector3[] _enemyPosArr = new Vector3[]{
		new Vector3(5f,0f,0f),
		new Vector3(5.5f,0f,2f),
		new Vector3(5.5f,0f,-2f),
		new Vector3(7f,0f,0f)
	};
	
	void Start ()
	{
		MyCamera.transform.localPosition = _cameraPosArr[0];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);
		UIParent.transform.localPosition = _containerPosArr[0];
		UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);
		
		if(string.IsNullOrEmpty(EnemyModelName)){
			EnemyModelName = "YZ_ZD_008_GSQ";
		}
		_enemyModelList = new List<GameObject>();
		List<string> list=EnemyModelNameQueue;
		for(int i=0;i<list.Count;i++){
			string name=list[i];
			GameObject _go = NetworkResources.GetInstance().getPetModelPrefab(name);
			_enemyModel = Instantiate(_go) as GameObject;
			
			foreach(Transform t in _enemyModel.GetComponentsInChildren<Transform>()){
				t.gameObject.layer = 16;
			}
			
			// Enemies stay children of UIParent, so the final orbit of UIParent carries them along
			// with the pet.
			_enemyModel.transform.parent = UIParent.transform;
			_enemyModel.transform.localPosition = _enemyPosArr[i];
			_enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0f,-90f,0f));
			_enemyModel.transform.localScale = Vector3.one*55;
			
			RuntimeAnimatorController ac = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
			_enemyModelAnimator = _enemyModel.GetComponent<Animator>();
			_enemyModelAnimator.runtimeAnimatorController = ac;
			_enemyModelAnimator.applyRootMotion = false;
			_enemyModelList.Add(_enemyModel);
		}

		if(string.IsNullOrEmpty(PetModelName)){
			PetModelName = "YZ_ZD_096_GSQ";
		}
		
		GameObject go = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
		_petModel = Instantiate(go) as GameObject;
		
		foreach(Transform t in _petModel.GetComponentsInChildren<Transform>(true)){
			t.gameObject.layer = 16;
		}
		
		_petModel.transform.parent = UIParent.transform;
		_petModel.transform.localPosition = _petPosArr[0];
		_petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[0]);
		_petModel.transform.localScale = Vector3.one*55;

		RuntimeAnimatorController ac2 = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
		_petModelAnimator = _petModel.GetComponent<Animator>();
		_petModelAnimator.runtimeAnimatorController = ac2;
		_petModelAnimator.applyRootMotion = false;
		
		// GameObject.Find searches the whole scene and finds only active objects, so the gun must
		// be active and findable by this name when Start runs.
		hideWeapon();
		playEffects();
		Invoke("prepareAtk",0.2f);
	}
	
	private void playEffects(){
		transform.GetComponent<EffectsManager>().playEffects(_petModel);
	}
	
	private void hideWeapon(){
		GameObject.Find("YZ_ZD_096_gun").SetActive(false);		
	}
	
	/// <summary>
	/// Timeline from Start: state 1 at 0.2 s, changeCamera1 at 1.2 s, changeCamera2 at 2 s,
	/// changeCamera3 at 3.5 s and changeCamera4 at 5.8 s.
	/// </summary>
	private void prepareAtk(){
		_petModelAnimator.SetInteger("state",1);
		Invoke("changeCamera1",1f);
	}
	
	private void changeCamera1(){
		MyCamera.transform.localPosition = _cameraPosArr[1];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[1]);
		
		_petModelAnimator.SetInteger("state",2);
		
		Invoke("enemyHit",0.5f);
		Invoke("changeCamera2",0.8f);
	}
	
	private void changeCamera2(){
		MyCamera.transform.localPosition = _cameraPosArr[2];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[2]);
		
		_petModelAnimator.SetInteger("state",3);
		
		// Two more hits come 0.5 s and 1.2 s after this call. Each hit resets after 0.4 s, so the
		// first hit's reset lands before the second hit starts.
		Invoke("enemyHit",0.5f);
		Invoke("enemyHit",1.2f);

		Invoke("changeCamera3",1.5f);
	}
	
	private void changeCamera3(){
		MyCamera.transform.localPosition = _cameraPosArr[3];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[3]);
		
		_petModelAnimator.SetInteger("state",4);
		
		Invoke("enemyBigHit",1f);
		Invoke("changeCamera4",2.3f);
	}
	
	private void changeCamera4(){
		MyCamera.transform.localPosition = _cameraPosArr[4];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[4]);
		
		_petModel.transform.localPosition = _petPosArr[1];
		
		// beginAngle records the starting angle for the interpolation. ValueTo then feeds values
		// from 0 to 1 over 2 s into updateRotateContainer1, and end runs when it finishes.
		beginAngle = UIParent.transform.localEulerAngles.y;
		iTween.ValueTo(UIParent, iTween.Hash("from", 0, "to", 1, "time", 2f,"onupdate","updateRotateContainer1","onupdatetarget",this.gameObject,"oncomplete", "end", "oncompletetarget", gameObject));
	}
	
	private float beginAngle;
	/// <summary>
	/// The target angle is interpolated from beginAngle toward _containerAngleArr[1].y, and the
	/// current angle is subtracted, so each update applies only the remaining step. For example,
	/// with beginAngle 0, value 0.1 gives a turn of -25.41. At value 0.2 the target is -50.82 but
	/// localEulerAngles.y reads 334.59, giving a turn of -385.41, which is the same as -25.41 once
	/// a full 360-degree turn is removed. The orbit pivots on _enemyModelList[0], so at least one
	/// enemy is required.
	/// </summary>
	private void updateRotateContainer1(float value){
		float cAngle = (_containerAngleArr[1].y-beginAngle)*value+beginAngle - UIParent.transform.localEulerAngles.y;
		UIParent.transform.RotateAround(_enemyModelList[0].transform.position,Vector3.up,cAngle);
	}
	
	/// <summary>
	/// All enemies go to state 0, then to state 7 after 0.1 s, and the object is destroyed 0.8 s
	/// after end runs.
	/// </summary>
	private void end(){
		setEnemyState(0);
		
		Invoke("enemyHitBack",0.1f);
		Invoke("destroyAll",0.8f);
	}
	
	private void destroyAll(){
		MusicController.Instance.Stop();
		if(callback != null){
			callback();
		}
		Destroy(gameObject);
	}
	
	private void setEnemyState(int state){
		foreach(GameObject go in _enemyModelList){
			Animator anim = go.GetComponent<Animator>();
			anim.SetInteger("state",state);
		}
	}
	
	private void enemyHitBack(){
		setEnemyState(7);
	}
	
	private void enemyBigHit(){
		setEnemyState(1);
	}
	
	/// <summary>
	/// Sets state 5 and schedules its own return to state 6 after 0.4 s, so each call pairs with
	/// one reset.
	/// </summary>
	private void enemyHit(){
		setEnemyState(5);
		Invoke("resetEnemyState",0.4f);
	}
	
	private void resetEnemyState(){
		setEnemyState(6);
	}
}
