using UnityEngine;
using System.Collections.Generic;

public class SkillPublic008 : CloseUp
{
	private Animator _petModelAnimator;//宠物动画
	private Animator _enemyModelAnimator;//敌人动画
	public GameObject UIParent;//摄像机父级
	public Camera MyCamera;
	private GameObject _enemyModel;
	private GameObject _petModel;
	private List<GameObject> _enemyModelList;
	private string _modePath = "Prefabs/Pet/pet_alone/";
	private string _animatorEnemyPath = "animator/BigSkillEnemyFloatHit";
	private string _animatorPetPath = "animator/SkillPublic008";
	
	private Vector3[] _cameraPosArr = {new Vector3(2.793704f, 1.869043f, 1.290152f),
										new Vector3(-4.18639f, 0.6380529f, -5.538086f),
										new Vector3(5.338116f,3.658802f,-5.032543f),
										new Vector3(-2.713007f,2.991692f,4.03724f),
										new Vector3(-4.445526f, 4.642639f, -3.526429f),
										new Vector3(-4.746735f, 1.999054f, 1.986973f),
										new Vector3(0.9255676f,2.506271f,5.720005f)};
	private Vector3[] _cameraAngleArr = {new Vector3(5.251068f, 123.4434f, -2.718597f),
										new Vector3(-5.184723f,43.483f,0.3781952f),
										new Vector3(19.59497f,-35.07526f,6.219696f),
										new Vector3(23.72357f,144.8973f,6.432037f),
										new Vector3(36.61739f, 31.07598f, -3.709351f),
										new Vector3(4.488836f, 136.6924f, 2.48105f),
										new Vector3(22.65648f,161.711f,-6.30957f)};
	
	private Vector3[] _containerPosArr = {new Vector3(0.0f,0.0f,0.0f),
										new Vector3(3.219282f,0.5092298f,-1.948701f),
										new Vector3(0.8492932f,0.5267237f,-2.838143f),
										new Vector3(2.794338f,0.07899541f,2.932662f),
										new Vector3(4.425107f,0.04503077f,2.666926f),
										new Vector3(-1.131217f,0.04389322f,4.668766f),
										new Vector3(-3.490126f, 0.06655651f, 1.457129f),
										new Vector3(4.131814f,0.1294678f,5.816658f),
										new Vector3(17.14819f,1.315638f,8.464882f),
										new Vector3(6.391964f, -1.62235f, 12.19285f),
										new Vector3(-1.749924f, -3.64926f, 23.36073f)};
	
	private Vector3[] _containerAngleArr = {new Vector3(0.0f,0.0f,0.0f),
					new Vector3(0.0f,-65.49411f,0.0f),
					new Vector3(0.0f,-42.28299f,0.0f),
					new Vector3(0.0f,66.17404f,0.0f),
					new Vector3(0.0f,94.89376f,0.0f),
					new Vector3(0.0f,43.48809f,0.0f),
					new Vector3(0.0f,15.37445f,0.0f),
					new Vector3(0.0f,97.55143f,0.0f),
					new Vector3(0.0f,-30.34332f,4.5825f),
					new Vector3(11.7097f,-4.839111f,3.774755f),
					new Vector3(-3.876343f,100.8109f,12.08032f)};
	
	
	private Vector3[] _petPosArr = {new Vector3(5.0f,0.0f,0.0f),
					new Vector3(5.698414f,0.0f,-0.2792108f),
					new Vector3(8.217931f,0.0f,-0.2792112f),
					new Vector3(0.8089182f,6.130035f,0.2737665f)};
	
	private Vector3[] _petAngleArr = { new Vector3(0.0f,-90.0f,0.0f),
		new Vector3(0.0f,-90.0f,0.0f),
		new Vector3(0.0f,-90.0f,0.0f),
		new Vector3(0.0f,-90.0f,0.0f)};
	
	private Vector3[] _enemyPosArr = {new Vector3(-1.0f,0.0f,0.0f),
										new Vector3(-1.5f,0.0f,-2.0f),
										new Vector3(-1.5f,0.0f,2.0f),
										new Vector3(-3.0f,0.0f,0.0f)};
	
	void Start()
	{
		//初始化摄像机位置
		MyCamera.transform.localPosition = _cameraPosArr[0];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);
		
		//初始化容器位置
		UIParent.transform.localPosition = _containerPosArr[0];
		UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);
		
		
		if(string.IsNullOrEmpty(EnemyModelName))
		{
			EnemyModelName = "YZ_ZD_008_GSQ";
		}
		_enemyModelList = new List<GameObject>();
		List<string> names = EnemyModelNameQueue;
		for(int i=0;i<names.Count;i++){
			string name = names[i];
			GameObject EnemyModelSrc = NetworkResources.GetInstance().getPetModelPrefab(name);
			_enemyModel = Instantiate(EnemyModelSrc) as GameObject;
			//将特效模型渲染到UIcamera上
			foreach(Transform trans in _enemyModel.GetComponentsInChildren<Transform>())
			{
				trans.gameObject.layer = 16;
			}
			_enemyModel.transform.parent = UIParent.transform;
			_enemyModel.transform.localPosition = _enemyPosArr[i];
			_enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0,90,0));
			_enemyModel.transform.localScale = Vector3.one * 55;
			
			
			//动画
			RuntimeAnimatorController tempController = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
			_enemyModelAnimator = _enemyModel.GetComponent<Animator>();
			_enemyModelAnimator.runtimeAnimatorController = tempController;
			_enemyModelAnimator.applyRootMotion= false;
			_enemyModelList.Add(_enemyModel);
		};
		
		if(string.IsNullOrEmpty(PetModelName))
		{
			PetModelName = "YZ_ZD_008_GSQ";
		}
		GameObject PetModelSrc =NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
		_petModel = Instantiate(PetModelSrc) as GameObject;
		foreach(Transform trans in _petModel.GetComponentsInChildren<Transform>(true))
		{
			trans.gameObject.layer = 16;
		}
		_petModel.transform.parent = UIParent.transform;
		_petModel.transform.localPosition = _petPosArr[0];
		_petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[0]);
		_petModel.transform.localScale = Vector3.one * 55;
		
		//动画
		RuntimeAnimatorController tempController1 = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
		_petModelAnimator = _petModel.GetComponent<Animator>();
		_petModelAnimator.runtimeAnimatorController = tempController1;
		_petModelAnimator.applyRootMotion= false;
		playEffects();
		Invoke("changeCamera1",2.0f);
	}
	
	/// <summary>
	/// 特效
	/// </summary>
	private void playEffects()
	{
		transform.GetComponent<EffectsManager>().playEffects(_petModel);
	}
	
	private void changeCamera1()
	{
		MyCamera.transform.localPosition = _cameraPosArr[1];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[1]);
		atk1();
		Invoke("changeCamera2",1.3f);
	}
	
	//冲刺
	private void atk1()
	{
		_petModelAnimator.SetInteger ("state",1);
		Invoke("enemyHit",0.5f);
		Invoke("atk2",0.6f);
	}
	
	//普通攻击
	private void atk2()
	{
		_petModelAnimator.SetInteger("state",2);
	}
	
	//最后一击
	private void atk3()
	{
		_petModelAnimator.SetInteger("state",3);
		Invoke("resetEnemyState",0.6f);
		Invoke("destroyAll",1.3f);
	}
	
	private void changeCamera2()
	{
		MyCamera.transform.localPosition = _cameraPosArr[2];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[2]);
		atk3();
	}
	//设置敌人状态
	private void setEnemyState(int state)
	{
		foreach(GameObject obj in _enemyModelList)
		{
			Animator animator = obj.GetComponent<Animator>();
			animator.SetInteger("state",state);
		}
	}
	
	//击中
	void enemyHit()
	{
		setEnemyState(7);
	}
	
	//重置敌人
	private void resetEnemyState()
	{
		setEnemyState(8);
	}
	
	//退出
	private void destroyAll()
	{
		MusicController.Instance.Stop();
		if (callback != null)
		{
			callback();
		}
		Destroy(gameObject);
	}
	
	void Update () {
	}
}
