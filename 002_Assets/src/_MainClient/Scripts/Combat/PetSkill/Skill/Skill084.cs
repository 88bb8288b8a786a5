/*
 * Plays a close-up in which the pet flies in on the first enemy, swings around it and fires, after
 * which the enemies are removed. Start places the camera and the container, creates the enemies
 * under UIParent, and puts HeroParent at the first enemy's position with the pet inside it. A
 * chain of Invoke timers and iTween oncomplete handlers then moves the pet, turns HeroParent so
 * the pet swings around that point, and cuts or tweens UIParent between its stored poses. Along
 * the way the chain sets the integer "state" parameter on the pet and enemy animators, and it ends
 * by destroying the enemies and then this object.
 */
using UnityEngine;
using System.Collections.Generic;

//怪物隐藏
public class Skill084 : CloseUp
{
    //模型路径
    private string _modePath = "Prefabs/Pet/pet_alone/";
    /// <summary>
    /// Given to the pet in Start; the chain sets its "state" parameter to each value from 1 to 8.
    /// </summary>
    private string _animatorPetPath = "animator/YZ_ZD_084_packet_skill";
	private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
    //动画
    private Animator _petModelAnimator;
    /// <summary>
    /// After the loop this holds only the last enemy's animator; setEnemyState looks up each
    /// enemy's Animator itself.
    /// </summary>
    private Animator _enemyModelAnimator;
    //物体容器
    public GameObject UIParent;
    //人物容器
    public GameObject HeroParent;
	public GameObject UICameraContainer;
	//相机
	public Camera MyCamera;

    //相机位置
    private Vector3[] _cameraPosArr = new Vector3[]{
		new Vector3(0,0.86f,-4.0f)
    };
    /// <summary>
    /// Each camera table has a single entry, applied in Start; the camera is not moved after that.
    /// </summary>
    private Vector3[] _cameraAngleArr = new Vector3[]{
		new Vector3(0,0,0)
    };

	//相机位置
	private Vector3[] _containerPosArr = new Vector3[]{
		new Vector3(-0.16f,0f,0f),
		new Vector3(-0.88f,0f,1.6f),
		new Vector3(0.7f,0f,1.6f),
		new Vector3(0.7f,0f,1.6f),
		new Vector3(0.7f,0f,-0.37f),
		new Vector3(0,0f,-1.37f),
	};
	//相机角度
	private Vector3[] _containerAngleArr = new Vector3[]{
		new Vector3(0,23.7f,0),
		new Vector3(20.4f,165.8f,0),
		new Vector3(2.7f,42.64f,0),
		new Vector3(2.7f,-12.6f,0),
		new Vector3(2.7f,-33f,0),
		new Vector3(2.7f,-92.1f,0)
	};

	//Hero相机位置
	private Vector3[] _heroContainerPosArr = new Vector3[]{
		new Vector3(-1f,0f,0f),
		new Vector3(0.23f,-0.28f,5),
		new Vector3(-1.67f,-0.3f,5),
		new Vector3(2.44f,-0.3f,5f),
		new Vector3(2.44f,-0.3f,5f),
		new Vector3(2.44f,-0.3f,5f),
	};
	//Hero相机角度
	private Vector3[] _heroContainerAngleArr = new Vector3[]{
		new Vector3(0,-122.3f,0),
		new Vector3(0,50.72f,0),
		new Vector3(0,0,0),
		new Vector3(9.2f,86.3f,0),
		new Vector3(9.2f,38.2f,0),
		new Vector3(9.2f,-48.8f,-2.11f)
	};

	//pet位置
	private Vector3[] _petPosArr = new Vector3[]{
		new Vector3(2,0f,0f),
		new Vector3(-1.98f,0f,2.2f),
		new Vector3(-4.63f,0f,1.16f),
		new Vector3(-4.63f,0f,1.16f),
		new Vector3(-2.01f,0f,-3.03f),
		new Vector3(0.86f,0f,-1.74f),
		new Vector3(0.42f,0f,0.2f)
	};

	/// <summary>
	/// Of the pet tables, only _petPosArr[0] is used, as the target of fly.
	/// </summary>
	private Vector3[] _petAngleArr = new Vector3[]{
		new Vector3(0,-90f,0f),
		new Vector3(0,-90f,0f),
		new Vector3(0,143.32f,0),
		new Vector3(0,140f,0),
		new Vector3(0,-6.4f,0f),
		new Vector3(0,-41.7f,0f),
		new Vector3(0,-107.4f,0f)
	};
	//enemy位置
	private Vector3[] _enemyPosArr = new Vector3[]{
		new Vector3(-1f,0f,0f),
		new Vector3(-2.242198f,0f,1.077187f),
		new Vector3(-1.697553f,0f,-1.176738f),
		new Vector3(-3.054142f,0f,-0.1812158f)
	};
	//怪物
	private GameObject _enemyModel;
	/// <summary>
	/// While the loop runs this is the latest enemy instance; the list keeps every one of them.
	/// </summary>
	private GameObject _petModel;
	//怪物列表
	private List<GameObject> _enemyModelList;


    /// <summary>
    /// Timeline, counted from Start: fly at 0.5 s, flyAttack at 0.7, changeContainerPosAngle at
    /// 1.1, moveHeroToLeft at 1.3, attack1 at 1.5, tunRoundContainer at 2.3, attack2 at 2.5, shot
    /// at 3.3, enemyHit1 at 4.1, end at 4.3 and destroyAll at 5.3.
    /// </summary>
    void Start()
    {
		//初始化相机位置
		MyCamera.transform.localPosition = _cameraPosArr[0];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);

		//初始化容器位置
        UIParent.transform.localPosition = _containerPosArr[0];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);

        //初始化羽翼（判空处理）
        if(PetModelName == null || PetModelName == "")
        {
			PetModelName = "YZ_ZD_084_STD";
        }

		//初始化怪物（判空处理）
		if(EnemyModelName == null || EnemyModelName == "")
		{
			EnemyModelName = "YZ_ZD_022_GSP";
		}
		
		_enemyModelList = new List<GameObject>();
		// Each queued name takes the matching slot in the four-entry _enemyPosArr. At least one
		// name is needed, because the HeroParent setup below reads _enemyModelList[0].
		for(int num = 0;num < EnemyModelNameQueue.Count;num++)
		{
			string modelName = EnemyModelNameQueue[num];
			
			//创建Model
			GameObject model = NetworkResources.GetInstance().getPetModelPrefab(modelName);
			_enemyModel = Instantiate(model) as GameObject;

			//层级处理
			foreach(Transform trans in _enemyModel.GetComponentsInChildren<Transform>()){
				trans.gameObject.layer = 16;
			}

			_enemyModel.transform.parent = UIParent.transform;
			_enemyModel.transform.localPosition = _enemyPosArr[num];
			// Enemies are turned 90 degrees about y, so they face along the pet's x-axis approach.
			_enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0,90,0));
			_enemyModel.transform.localScale = Vector3.one*55;
			
			//初始化动画
			RuntimeAnimatorController animController = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
			_enemyModelAnimator = _enemyModel.GetComponent<Animator>();
			_enemyModelAnimator.runtimeAnimatorController = animController;
			_enemyModelAnimator.applyRootMotion = false;
			
			_enemyModelList.Add(_enemyModel);
		}

        //创建Model
        GameObject model1 = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
        _petModel = Instantiate(model1) as GameObject;

		//层级处理
		foreach(Transform trans in _petModel.GetComponentsInChildren<Transform>(true)){
			trans.gameObject.layer = 16;
		}

		// HeroParent copies the first enemy's local position, and the pet starts 6 units along x
		// inside it. Turning HeroParent later swings the pet around that point.
		HeroParent.transform.localPosition = _enemyModelList[0].transform.localPosition;
        _petModel.transform.parent = HeroParent.transform;
		_petModel.transform.localPosition = new Vector3(6f,0,0);
		_petModel.transform.localRotation = Quaternion.Euler(new Vector3(0,-90,0));
		_petModel.transform.localScale = Vector3.one*55;

		//初始化动画
		RuntimeAnimatorController animController1 = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
		_petModelAnimator = _petModel.GetComponent<Animator>();
		_petModelAnimator.runtimeAnimatorController = animController1;
		_petModelAnimator.applyRootMotion = false;

		// The pet starts in state 1 at once, before it moves.
		_petModelAnimator.SetInteger ("state", 1);

		Invoke ("fly" ,0.5f);
		// Runs in this frame, before fly, because Invoke only queues fly for later.
		playEffects();
    }

	private void playEffects()
	{
		EffectsManager effectsManager = transform.GetComponent<EffectsManager>();
		effectsManager.playEffects(_petModel);
	}

	/// <summary>
	/// Moves the pet from x 6 to x 2 in HeroParent space over 0.2 s. With easeInExpo it starts
	/// slowly and arrives fast. flyAttack is timed to the same 0.2 s instead of an oncomplete.
	/// </summary>
	private void fly()
	{
		//人物容器坐标
		iTween.MoveTo(_petModel,iTween.Hash(
			"position",_petPosArr[0],
			"time",0.2f,
			"islocal",true,
			"easetype",iTween.EaseType.easeInExpo
			));

		Invoke ("flyAttack" , 0.2f);
	}

	private void flyAttack()
	{
		//羽翼动画
		_petModelAnimator.SetInteger("state",2);

		// Enemies take the big hit (state 1) at the same moment the pet strikes.
		enemyBigHit();

		Invoke ("changeContainerPosAngle" , 0.4f);
	}

	private void changeContainerPosAngle()
	{
		// These tweens give no easetype, so iTween's default easing applies.
		_petModelAnimator.SetInteger("state",3);

		//容器坐标
		iTween.MoveTo(UIParent, iTween.Hash (
			"position",_containerPosArr[1],
			"time", 0.5f,
			"islocal",true
			));
		
		//容器角度
		iTween.RotateTo(UIParent, iTween.Hash (
			"rotation", _containerAngleArr[1],
			"time", 0.5f,
			"islocal",true

			));

		// Starts the HeroParent turn 0.2 s into the 0.5 s container move.
		Invoke ("moveHeroToLeft",0.2f);
	}

	private void moveHeroToLeft()
	{
		// The pet sits 2 units from HeroParent's origin after fly, so this rotation moves it in an
		// arc around the first enemy's spot. attack1 fires when the turn ends.
		iTween.RotateTo(HeroParent, iTween.Hash (
			"rotation", _heroContainerAngleArr[0],
			"time", 0.2f,
			"islocal",true,
			"easetype",iTween.EaseType.easeInExpo,
			"oncomplete","attack1",
			"oncompletetarget",gameObject
			));
	}

	private void attack1()
	{
		_petModelAnimator.SetInteger("state",4);

		Invoke ("tunRoundContainer" , 0.8f);
	}
	
	/// <summary>
	/// Of the three tweens, only the 0.2 s HeroParent turn carries an oncomplete. attack2 therefore
	/// starts while UIParent is still 0.3 s into its 0.5 s move.
	/// </summary>
	private void tunRoundContainer()
	{
		//动画
		_petModelAnimator.SetInteger("state",5);

		//容器坐标
		iTween.MoveTo(UIParent, iTween.Hash (
			"position",_containerPosArr[2],
			"time", 0.5f,
			"islocal",true
			));

		//容器角度
		iTween.RotateTo(UIParent, iTween.Hash (
			"rotation", _containerAngleArr[2],
			"time", 0.5f,
			"islocal",true
			));

		//person容器坐标
		//容器角度
		iTween.RotateTo(HeroParent, iTween.Hash (
			"rotation", _heroContainerAngleArr[1],
			"time", 0.2f,
			"islocal",true,
			"easetype",iTween.EaseType.easeInExpo,
			"value",-1f,
			"oncomplete","attack2",
			"oncompletetarget",gameObject
			));

	}

	private void attack2()
	{
		//动画
		_petModelAnimator.SetInteger("state",6);

		//容器角度
		iTween.RotateTo(UIParent, iTween.Hash (
			"rotation", _containerAngleArr[3],
			"time", 0.2f,
			"islocal",true
			));

		//容器角度
		iTween.RotateTo(HeroParent, iTween.Hash (
			"rotation", _heroContainerAngleArr[2],
			"time", 0.2f,
			"islocal",true,
			"easetype",iTween.EaseType.easeInExpo
			));

		Invoke ("shot" , 0.8f);
	}

	private void shot()
	{
		// Sets the transform directly instead of tweening, giving a hard cut to pose 4.
		UIParent.transform.localPosition = _containerPosArr[4];
		UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[4]);
		//动画
		_petModelAnimator.SetInteger("state",7);
		
		//怪物受击隐藏
		setEnemyState(0);
		// enemyHit1 fires at 0.8 s and end at 1.0 s, so the enemies show state 5 for about 0.2 s
		// before they are destroyed.
		Invoke("enemyHit1" , 0.8f);
		Invoke("end", 1f);
	}

	private void end()
	{
		// Destroys the enemy objects, but the list still holds references to them; nothing later
		// in the chain touches the list.
		foreach(GameObject model in _enemyModelList)
		{
			Destroy(model);
		}

		UIParent.transform.localPosition = _containerPosArr[5];
		UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[5]);

		// The container cuts to its last pose and the pet plays state 8 for the final 1 s.
		_petModelAnimator.SetInteger("state",8);
		
		Invoke("destroyAll" , 1f);
	}

	private void destroyAll()
	{
		// Stops the music, runs the callback if one is set, then destroys this GameObject and its
		// children.
		MusicController.Instance.Stop();
		if(callback != null)
		{
			callback();
		}
		Destroy(this.gameObject);
	}

    //怪物大受击
    private void enemyBigHit()
    {
        //动画
		setEnemyState(1);
    }

    //怪物受击
    private void enemyHit()
    {
        //动画
		setEnemyState(5);

        Invoke("resetEnemyState" , 0.4f);
    }

	private void enemyHit1()
	{
		//动画
		setEnemyState(5);
	}

    private void resetEnemyState()
    {
        //动画
		setEnemyState(7);
    }

	//设置怪物状态
	private void setEnemyState(int state)
	{
		// Sets the same state on every enemy's Animator; an empty list does nothing.
		foreach(GameObject enemy in _enemyModelList)
		{
			Animator anim = enemy.GetComponent<Animator>();
			anim.SetInteger("state",state);
		}
	}
}
