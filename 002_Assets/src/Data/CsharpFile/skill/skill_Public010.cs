using UnityEngine;
using System.Collections.Generic;

public class SkillPublic010 : CloseUp
{
	private Animator _petModelAnimator;//宠物动画
	private Animator _enemyModelAnimator;//敌人动画
	public GameObject UIParent;//摄像机父级
	public Camera MyCamera;
	private GameObject _enemyModel;
	private GameObject _petModel;
	private List<GameObject> _enemyModelList;
	
	private string _modePath = "Prefabs/Pet/pet_alone/";
	
	private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
	
	private string _animatorPetPath = "animator/YZ_ZD_Public010_packet_skill";
	
	private Vector3[] _cameraPosArr = {new Vector3(3.888262f, 1.959427f, -3.358357f),
									  new Vector3(4.147632f, 1.803318f, 0.06506205f),
									  new Vector3(-8.21193f,0.5526152f,-4.477593f),
									  new Vector3(-6.83572f,0.8145214f,-3.489678f),
									  new Vector3(-1.550989f, 2.407067f, 6.690573f),
									  new Vector3(-5.659724f,1.149671f,4.628676f),
									  new Vector3(0.9255676f,2.506271f,5.720005f)};
	private Vector3[] _cameraAngleArr = {new Vector3(13.79933f, -48.46606f, 3.054573f),
										new Vector3(11.65474f,-95.97253f,-2.780457f),
										new Vector3(-8.788361f,54.32724f,8.169888f),
										new Vector3(-8.788361f,54.32724f,8.169888f),
										new Vector3(4.252578f,-151.9363f,-11.20734f),
										new Vector3(-5.398926f,161.0905f,-10.70749f),
										new Vector3(22.65648f,161.711f,-6.30957f)};
	
	private Vector3[] _containerPosArr = {new Vector3(0.0f,0.0f,0.0f),
										new Vector3(0.1150508f,-0.5621012f,-0.5416522f),
										new Vector3(-0.7184162f,-0.5502064f,-0.8650184f),
										new Vector3(-0.6912661f,-0.7293012f,-1.061714f),
										new Vector3(-0.5887156f,-1.049529f,-0.1052189f),
										new Vector3(-2.096425f,-0.1509335f,-0.1261792f),
										new Vector3(-3.790556f, 0.1172138f, -1.567108f),
										new Vector3(-3.324986f,0.1523196f,0.2748928f),
										new Vector3(-4.361757f,-0.3054301f,1.767354f),
										new Vector3(-3.722692f,0.1956861f,1.472772f),
										new Vector3(-1.749924f,-3.64926f,23.36073f)};
	
	private Vector3[] _containerAngleArr = {new Vector3(0.0f,0.0f,0.0f),
											new Vector3(-17.74188f,59.172f,16.37382f),
											new Vector3(6.954182f,-150.9438f,-22.98849f),
											new Vector3(10.66346f,-141.8068f,-21.58566f),
											new Vector3(-23.14478f,119.0199f,-6.385223f),
											new Vector3(6.659024f,-10.44278f,1.630231f),
											new Vector3(-10.74731f,91.75146f,5.957257f),
											new Vector3(10.11022f,-93.95251f,-6.990601f),
											new Vector3(13.54914f,-78.21686f,-3.828979f),
											new Vector3(0.9930815f,23.7606f,14.03565f),
											new Vector3(-3.876343f,100.8109f,12.08032f)};

	private Vector3[] _petPosArr = { new Vector3(-1.054749f,-0.01296902f,0.005310059f),
		new Vector3(-3.64465f,0.02602437f,-0.7199913f),
		new Vector3(-1.500491f,0.02764909f,-0.7207939f),
		new Vector3(-15.94447f,0.0100683f,-0.7177311f),
		new Vector3(-3.808737f,0.01006776f,-0.71773f),
		new Vector3(-1.5f,0.01006752f,-0.7177296f)};
	
	private Vector3[] _petAngleArr = {
		new Vector3(0.0f,90.0f,0.0f),
		new Vector3(0.0f,90.0f,0.0f),
		new Vector3(0.0f,90.0f,0.0f),
		new Vector3(0.0f,90.0f,0.0f),
		new Vector3(0.0f,90.0f,0.0f),
		new Vector3(0.0f,90.0f,0.0f)};
	
	private Vector3[] _enemyPosArr = {new Vector3(1.0f,0.0f,-0.3123755f),
									  new Vector3(1.425624f,0.0f,1.952024f),
									  new Vector3(1.629235f,0.0f,-2.59881f),
									  new Vector3(2.795887f,0.0f,-0.3123751f)};
	
	void Start()
	{
		//初始化摄像机位置
		MyCamera.transform.localPosition = _cameraPosArr[0];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);
		
		//初始化容器位置
		UIParent.transform.localPosition = _containerPosArr[0];
		UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);
		if(string.IsNullOrEmpty(PetModelName))
		{
			PetModelName = "YZ_ZD_010_STD";
		}
		if(string.IsNullOrEmpty(EnemyModelName))
		{
			EnemyModelName = "YZ_ZD_008_GSQ";
		}
		_enemyModelList = new List<GameObject>();
		List<string> names = EnemyModelNameQueue;
		for(int i=0;i<names.Count;i++){
			string name = names[i];
			GameObject EnemyModelSrc = NetworkResources.GetInstance().getPetModelPrefab(name);
			GameObject enemyModel = Instantiate(EnemyModelSrc) as GameObject;
			//将特效模型渲染到UIcamera上
			foreach(Transform trans in enemyModel.GetComponentsInChildren<Transform>())
			{
				trans.gameObject.layer = 16;
			}
			enemyModel.transform.parent = UIParent.transform;
			enemyModel.transform.localPosition = _enemyPosArr[i];
			enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0,-90,0));
			enemyModel.transform.localScale = Vector3.one * 55;
			
			//动画
			RuntimeAnimatorController tempController = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
			Animator enemyAnimator = enemyModel.GetComponent<Animator>();
			enemyAnimator.runtimeAnimatorController = tempController;
			enemyAnimator.applyRootMotion= false;
			_enemyModelList.Add(enemyModel);
		};
		
		GameObject PetModelSrc = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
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
		Invoke("fly",0.5f);
	}
	/// <summary>
	/// 特效
	/// </summary>
	void playEffects()
	{
		transform.GetComponent<EffectsManager>().playEffects(_petModel);
	}
	//飞
	void fly()
	{
		_petModelAnimator.SetInteger("state",1);
		setEnemyState(7);
		iTween.MoveTo(_petModel,iTween.Hash("path",iTweenPath.GetPath("FlyPath"),"time",1.2f,"easetype",iTween.EaseType.linear,"oncomplete","flyEnd","oncompletetarget",gameObject));
	}
	//飞行完毕
	void flyEnd()
	{
		_petModel.transform.LookAt(_enemyModelList[0].transform.position);
		_petModelAnimator.SetInteger("state",2);
		changeCamera1();
	}
	
	private void changeCamera1()
	{
		MyCamera.transform.localPosition = _cameraPosArr[1];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[1]);
		Invoke("changeContainer1",0.1f);
	}
	
	//容器变化
	private void changeContainer1()
	{
		UIParent.transform.localPosition = _containerPosArr[1];
		UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[1]);
		changeContainer2();
	}
	
	//宠物显隐
	private void showPet(bool isShow)
	{
		foreach(Renderer ren in _petModel.GetComponentsInChildren<Renderer>())
		{
			ren.enabled = isShow;
		}
	}
	//容器动作2
	void changeContainer2()
	{
		showPet(false);
		iTween.MoveTo(UIParent,iTween.Hash("position",_containerPosArr[2],"time",0.5f,"islocal",true));
		iTween.RotateTo(UIParent,iTween.Hash("rotation",_containerAngleArr[2],"time",0.5f,"islocal",true,"oncomplete","changeContainer3","oncompletetarget",gameObject));
	}
	//容器动作3
	void changeContainer3()
	{
		iTween.MoveTo(UIParent,iTween.Hash("position",_containerPosArr[3],"time",0.5f,"islocal",true));
		iTween.RotateTo(UIParent,iTween.Hash("rotation",_containerAngleArr[3],"time",0.5f,"islocal",true,"oncomplete","changeContainer4","oncompletetarget",gameObject));
	}
	//容器动作4
	void changeContainer4()
	{
		iTween.MoveTo(UIParent,iTween.Hash("position",_containerPosArr[4],"time",1.0f,"islocal",true));
		iTween.RotateTo(UIParent,iTween.Hash("rotation",_containerAngleArr[4],"time",1.0f,"islocal",true,"oncomplete","atk2","oncompletetarget",gameObject));
	}
	
	void atk2()
	{
		Invoke("changeCamera2",1.0f);
	}
	
	private void changeCamera2()
	{
		MyCamera.transform.localPosition = _cameraPosArr[2];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[2]);
		roll();
	}
	//滚
	void roll()
	{
		showPet(true);
		_petModelAnimator.SetInteger("state",5);
		_petModel.transform.LookAt(_enemyModelList[0].transform.position);
		iTween.MoveTo(_petModel,iTween.Hash("path",iTweenPath.GetPath("RollPath"),"time",0.5f,"easetype",iTween.EaseType.linear,"oncomplete","rollEnd","oncompletetarget",gameObject));
	}
	//滚完毕
	void rollEnd()
	{
		setEnemyState(8);
		_petModel.transform.localPosition = _petPosArr[1];
		_petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[1]);
		_petModelAnimator.SetInteger("state",6);
		changeContainer5();
	}
	//容器动作5
	void changeContainer5()
	{
		iTween.MoveTo(UIParent,iTween.Hash("position",_containerPosArr[5],"time",0.5f,"islocal",true));
		iTween.RotateTo(UIParent,iTween.Hash("rotation",_containerAngleArr[5],"time",0.5f,"islocal",true,"oncomplete","rushToEnemy","oncompletetarget",gameObject));
	}
	//冲向敌人
	void rushToEnemy()
	{
		_petModelAnimator.SetInteger("state",7);
		iTween.MoveTo(_petModel,iTween.Hash("position",_petPosArr[2],"time",0.1f,"easetype",iTween.EaseType.linear,"islocal",true,"oncomplete","atk3","oncompletetarget",gameObject));
		iTween.MoveTo(MyCamera.gameObject,iTween.Hash("position",_cameraPosArr[3],"time",0.2f,"islocal",true));
		iTween.RotateTo(MyCamera.gameObject,iTween.Hash("rotation",_cameraAngleArr[3],"time",0.2f,"islocal",true,"oncomplete","changeContainer6","oncompletetarget",gameObject));

	}
	
	void atk3()
	{
		_petModelAnimator.SetInteger("state",8);
		Invoke("enemyHit2",0.6f);
	}
	//容器动作6
	void changeContainer6()
	{
		iTween.MoveTo(UIParent,iTween.Hash("position",_containerPosArr[6],"time",1.0f,"islocal",true));
		iTween.RotateTo(UIParent,iTween.Hash("rotation",_containerAngleArr[6],"time",1.0f,"islocal",true,"oncomplete","changeContainer7","oncompletetarget",gameObject));
	}
	//容器动作7
	void changeContainer7()
	{
		iTween.MoveTo(UIParent,iTween.Hash("position",_containerPosArr[7],"time",0.5f,"islocal",true));
		iTween.RotateTo(UIParent,iTween.Hash("rotation",_containerAngleArr[7],"time",0.5f,"islocal",true,"oncomplete","back","oncompletetarget",gameObject));
	}
	//返回构造
	void back()
	{
		_petModelAnimator.SetInteger("state",9);
		iTween.MoveTo(_petModel,iTween.Hash("position",_petPosArr[3],"time",0.3f,"easetype",iTween.EaseType.linear,"islocal",true));
		Invoke("end",0.5f);
	}
	
	void end()
	{
		Invoke("destroyAll",1.0f);
	}
	
	void destroyAll()
	{
		MusicController.Instance.Stop();
		if (callback != null)
		{
			callback();
		}
		Destroy(gameObject);
	}
	
	void setEnemyState(int state)
	{
		foreach(GameObject obj in _enemyModelList)
		{
			Animator animator = obj.GetComponent<Animator>();
			animator.SetInteger("state",state);
		}
	}
	
	void enemyHit2()
	{
		setEnemyState(7);
	}
	
	void enemyHit()
	{
		setEnemyState(5);
		Invoke("resetEnemyState",1.0f);
	}
	
	void resetEnemyState()
	{
		setEnemyState(6);

	}
}
