/*
 * Plays a scripted close-up of a pet attacking up to four enemy models. Start builds the scene: it
 * places the camera and the container, puts one enemy per queued name and the pet under the
 * container, and gives each model its animator controller. The rest runs as a chain of named
 * callbacks. Invoke timers and iTween oncomplete handlers move and turn the container through its
 * stored poses and set the integer "state" parameter on the pet and enemy animators. The chain
 * ends by stopping the music, running the callback and destroying this object.
 */
using UnityEngine;
using System.Collections.Generic;

//觉醒奶龙控制器
public class Skill064 : CloseUp
{
	//模型路径
	private string _modePath = "Prefabs/Pet/pet_alone/";
	//动画路径
	private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
	/// <summary>
	/// Loaded in Start and given to the pet; the timeline drives its "state" parameter through the
	/// values 1, 2, 3, 4 and 5.
	/// </summary>
	private string _animatorPetPath = "animator/YZ_ZD_064_packet_skill";
	//动画
	private Animator _petModelAnimator;
	/// <summary>
	/// Holds only the last enemy's animator once the loop ends; setEnemyState looks up each enemy's
	/// Animator again instead of using this field.
	/// </summary>
	private Animator _enemyModelAnimator;

	//相机位置
	private Vector3[] _cameraPosArr = new Vector3[]{
		new Vector3(0f,4.14476f,-6.309686f),
		new Vector3(0.5786871f,4.141796f,-6.298757f),
		new Vector3(12.90385f,1.669786f,7.826648f),
		new Vector3(3.291986f,4.385904f,-13.00854f),
		new Vector3(-4.445526f,4.642639f,-3.526429f),
		new Vector3(-4.746735f,1.999054f,1.986973f),
		new Vector3(0.9255676f,2.506271f,5.720005f)
	};

	/// <summary>
	/// Only entry 0 of the camera tables is used, in Start. After that the camera is never moved,
	/// so every shot change comes from moving the container.
	/// </summary>
	private Vector3[] _cameraAngleArr = new Vector3[]{
		new Vector3(15.17659f,0f,0f),
		new Vector3(15.12806f,-4.692474f,-1.227203f),
		new Vector3(3.237615f,-124.6918f,0.693142f),
		new Vector3(19.5802f,-7.299957f,-2.496552f),
		new Vector3(36.61739f,31.07598f,-3.709351f),
		new Vector3(4.488836f,136.6924f,2.48105f),
		new Vector3(22.65648f,161.711f,-6.30957f)
	};
	//相机容器
	public GameObject UIParent;
	/// <summary>
	/// Start uses both references without checking them, so they must be assigned before it runs.
	/// </summary>
	public Camera MyCamera;

	//容器位置
	private Vector3[] _containerPosArr = new Vector3[]{
		new Vector3(0f,0f,0f),
		new Vector3(-0.238083f,1.859567f,-1.43662f),
		new Vector3(-0.04598662f,1.859567f,-2.522333f),
		new Vector3(0.4310317f,1.859567f,-0.9956372f),
		new Vector3(0.1833594f,1.015279f,-0.6615764f),
		new Vector3(0.6204959f,1.015279f,-2.362756f),
		new Vector3(0.2102104f,1.015279f,-1.284426f),
		new Vector3(0.2102104f,1.015279f,-1.284426f),
		new Vector3(17.14819f,1.315638f,8.464882f),
		new Vector3(6.391964f,-1.62235f,12.19285f),
		new Vector3(-1.749924f,-3.64926f,23.36073f)
	};

	/// <summary>
	/// Start applies entry 0, and the timeline tweens to entries 1 through 7 in order. Entries 6
	/// and 7 share a position, so the last step only turns the container.
	/// </summary>
	private Vector3[] _containerAngleArr = new Vector3[]{
		new Vector3(0f,0f,0f),
		new Vector3(0f,156.5099f,0f),
		new Vector3(0f,-144.0651f,0f),
		new Vector3(0f,169.0825f,0f),
		new Vector3(0f,-63.39832f,0f),
		new Vector3(0f,-14.41101f,0f),
		new Vector3(0f,8.923618f,0f),
		new Vector3(0f,38.94874f,0f),
		new Vector3(0f,-30.34332f,4.5825f),
		new Vector3(11.7097f,-4.839111f,3.774755f),
		new Vector3(-3.876343f,100.8109f,12.08032f)
	};

	//pet位置
	private Vector3[] _petPosArr = new Vector3[]{
		new Vector3(0f,0f,-0.8056972f),
		new Vector3(-0.8912144f,0f,0f),
		new Vector3(8.217931f,0f,-0.2792112f),
		new Vector3(0.8089182f,6.130035f,0.2737665f)
	};

	/// <summary>
	/// Only entry 0 of each pet table is applied, in Start.
	/// </summary>
	private Vector3[] _petAngleArr = new Vector3[]{
		new Vector3(0f,0f,0f),
		new Vector3(0,90f,0),
		new Vector3(0f,-90f,0f),
		new Vector3(0f,-90f,0f),
	};
	//enemy位置
	private Vector3[] _enemyPosArr = new Vector3[]{
		new Vector3(0f,0f,10.5f),
		new Vector3(-2f,0f,12f),
		new Vector3(2f,0f,12f),
		new Vector3(0,0,13.5f),
	};
	//怪物
	private GameObject _enemyModel;
	/// <summary>
	/// Points at the most recently created enemy while the loop runs; _enemyModelList keeps all of
	/// them.
	/// </summary>
	private GameObject _petModel;
	//怪物列表
	private List<GameObject> _enemyModelList;

	/// <summary>
	/// Timeline, counted from Start: rotateContainer1 at 0.5 s, atk1 at 1.0, atk2 at 2.0,
	/// rotateContainer2 at 2.5 to 3.0, rotatePet at 4.5 to 4.8, rotateContainer3 at 5.0 to 6.0,
	/// rotateContainer4 at 6.0 to 7.0 with atk at 6.5, rotateContainer5 at 7.0 to 8.2,
	/// rotateContainer6 at 8.2 to 8.7, rotateContainer7 at 8.7 to 9.2 with finalShot at 8.9, then
	/// destroyAll at about 10.2.
	/// </summary>
	void Start()
	{
		//初始化相机位置
		MyCamera.transform.localPosition = _cameraPosArr[0];
		MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);

		//初始化容器位置
		UIParent.transform.localPosition = _containerPosArr[0];
		UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);


		//初始化怪物（判空处理）
		if(EnemyModelName == null || EnemyModelName == "")
		{
			EnemyModelName = "YZ_ZD_008_GSQ";
		}

		_enemyModelList = new List<GameObject>();
		// Creates one enemy per queued name. The index also picks the slot in the four-entry
		// _enemyPosArr, so the queue must hold at most four names. An empty queue leaves the list
		// empty, and setEnemyState then does nothing.
		for(int num = 0;num < EnemyModelNameQueue.Count;num++)
		{
			string modelName = EnemyModelNameQueue[num];
			
			//创建Model
			GameObject model = NetworkResources.GetInstance().getPetModelPrefab(modelName);
			_enemyModel = Instantiate(model) as GameObject;

			//层级处理
			foreach(Transform trans in _enemyModel.GetComponentsInChildren<Transform>()){
				// A layer set on a parent does not pass to its children in Unity, so every
				// descendant is set. Without the true argument, inactive children are skipped
				// here.
				trans.gameObject.layer = 16;
			}

			_enemyModel.transform.parent = UIParent.transform;
			_enemyModel.transform.localPosition = _enemyPosArr[num];
			// Enemies are turned 180 degrees about y and scaled 55 times; the pet gets the same
			// scale.
			_enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0,-180,0));
			_enemyModel.transform.localScale = Vector3.one*55;

			//初始化动画
			RuntimeAnimatorController animController = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
			_enemyModelAnimator = _enemyModel.GetComponent<Animator>();
			// The prefab root must carry an Animator, or this line fails.
			_enemyModelAnimator.runtimeAnimatorController = animController;
			_enemyModelAnimator.applyRootMotion = false;

			_enemyModelList.Add(_enemyModel);
		}

		//初始化羽翼（判空处理）
		if(PetModelName == null || PetModelName == "")
		{
			PetModelName = "YZ_ZD_064_GSP";
		}
		
		//创建Model
		GameObject model1 = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
		_petModel = Instantiate(model1) as GameObject;
		
		//层级处理
		foreach(Transform trans in _petModel.GetComponentsInChildren<Transform>(true)){
			trans.gameObject.layer = 16;
		}
		
		_petModel.transform.parent = UIParent.transform;
		_petModel.transform.localPosition = _petPosArr[0];
		_petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[0]);
		_petModel.transform.localScale = Vector3.one*55;
		
		//初始化动画
		RuntimeAnimatorController animController1 = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
		_petModelAnimator = _petModel.GetComponent<Animator>();
		_petModelAnimator.runtimeAnimatorController = animController1;
		// Turning off root motion keeps the animation from moving the model off the slot set
		// above; only this script places it.
		_petModelAnimator.applyRootMotion = false;


		//特效播放
		playEffects();

		//处理容器旋转
		Invoke("rotateContainer1" , 0.5f);

	}

	private void playEffects()
	{
		EffectsManager effectsManager = transform.GetComponent<EffectsManager>();
		// Needs an EffectsManager on this same GameObject.
		effectsManager.playEffects(_petModel);
	}

	/// <summary>
	/// The move and the rotate both last 0.5 s, so the oncomplete on the rotate tween fires atk1
	/// when both are done. iTween calls the handler by name on gameObject, so renaming any handler
	/// breaks the chain.
	/// </summary>
	private void rotateContainer1()
	{
		//坐标
		iTween.MoveTo(UIParent, iTween.Hash (
			"position",_containerPosArr[1],
			"time", 0.5f,
			"islocal",true,
			"easetype",iTween.EaseType.linear
			));

		//角度
		iTween.RotateTo(UIParent, iTween.Hash (
			"rotation", _containerAngleArr[1],
			"time", 0.5f,
			"islocal",true,
			"easetype",iTween.EaseType.linear,
			"oncomplete","atk1",
			"oncompletetarget",gameObject
			));
	}

	private void atk1()
	{
		// Sets every enemy to state 7 at the same moment the pet starts state 1.
		setEnemyState(7);

		//觉醒奶龙动画
		_petModelAnimator.SetInteger("state",1);

		// These are two separate timers: atk2 runs 1 s after atk1 and rotateContainer2 runs 1.5 s
		// after it, whatever the animations are doing.
		Invoke("atk2" , 1);
		Invoke("rotateContainer2" , 1.5f);

	}

	private void atk2()
	{
		//觉醒奶龙动画
		_petModelAnimator.SetInteger("state",2);
	}

	private void rotateContainer2()
	{
		//坐标
		iTween.MoveTo(UIParent, iTween.Hash (
			"position",_containerPosArr[2],
			"time", 0.5f,
			"islocal",true,
			"easetype",iTween.EaseType.linear
			));
		
		//角度
		iTween.RotateTo(UIParent, iTween.Hash (
			"rotation", _containerAngleArr[2],
			"time", 0.5f,
			"islocal",true,
			"easetype",iTween.EaseType.linear,
			"oncomplete","rotateContainer2End",
			"oncompletetarget",gameObject
			));
	}

	private void rotateContainer2End()
	{
		// Waits 1.5 s after the second camera move before spinning the pet.
		Invoke("rotatePet" ,1.5f);
	}

	private void resetIdle2()
	{
		//觉醒奶龙动画
		_petModelAnimator.SetInteger("state",3);
	}

	private void rotateContainer3()
	{
		//坐标
		iTween.MoveTo(UIParent, iTween.Hash (
			"position",_containerPosArr[3],
			"time", 1f,
			"islocal",true,
			"easetype",iTween.EaseType.linear
			));
		
		//角度
		iTween.RotateTo(UIParent, iTween.Hash (
			"rotation", _containerAngleArr[3],
			"time", 1f,
			"islocal",true,
			"easetype",iTween.EaseType.linear,
			"oncomplete","rotateContainer3End",
			"oncompletetarget",gameObject
			));
	}

	private void rotatePet()
	{
		// RotateAdd adds 360 degrees to the local y angle over 0.3 s, so the pet spins once and
		// ends facing the way it started.
		iTween.RotateAdd (_petModel ,  iTween.Hash (
			"y",360,
			"time",0.3f,
			"islocal",true,
			"easetype",iTween.EaseType.linear,
			"oncomplete","rotatePetEnd",
			"oncompletetarget",gameObject
		));
	}

	private void rotatePetEnd()
	{
		//觉醒奶龙动画
		_petModelAnimator.SetInteger("state",3);

		// The pet goes to state 3 right after the spin, and the next container move starts 0.2 s
		// later.
		Invoke("rotateContainer3", 0.2f);
	}

	private void rotateContainer3End()
	{
		rotateContainer4();
		// rotateContainer4 starts at once, and atk fires halfway through its 1 s move.
		Invoke("atk" , 0.5f);
	}

	private void atk()
	{
		//觉醒奶龙动画
		_petModelAnimator.SetInteger("state",4);
	}

	private void rotateContainer4()
	{
		//坐标
		iTween.MoveTo(UIParent, iTween.Hash (
			"position",_containerPosArr[4],
			"time", 1f,
			"islocal",true,
			"easetype",iTween.EaseType.linear
			));
		
		//角度
		iTween.RotateTo(UIParent, iTween.Hash (
			"rotation", _containerAngleArr[4],
			"time", 1f,
			"islocal",true,
			"easetype",iTween.EaseType.linear,
			"oncomplete","rotateContainer4End",
			"oncompletetarget",gameObject
			));
	}

	private void rotateContainer4End()
	{
		// Chains straight into the 1.2 s move.
		rotateContainer5();
	}

	private void rotateContainer5()
	{
		//坐标
		iTween.MoveTo(UIParent, iTween.Hash (
			"position",_containerPosArr[5],
			"time", 1.2f,
			"islocal",true,
			"easetype",iTween.EaseType.linear
			));
		
		//角度
		iTween.RotateTo(UIParent, iTween.Hash (
			"rotation", _containerAngleArr[5],
			"time", 1.2f,
			"islocal",true,
			"easetype",iTween.EaseType.linear,
			"oncomplete","rotateContainer5End",
			"oncompletetarget",gameObject
			));
	}

	private void rotateContainer5End()
	{
		// Chains straight into the 0.5 s move.
		rotateContainer6();
	}

	private void finalShot()
	{
		//觉醒奶龙动画
		_petModelAnimator.SetInteger("state",5);
	}

	private void rotateContainer6()
	{
		//坐标
		iTween.MoveTo(UIParent, iTween.Hash (
			"position",_containerPosArr[6],
			"time", 0.5f,
			"islocal",true,
			"easetype",iTween.EaseType.linear
			));
		
		//角度
		iTween.RotateTo(UIParent, iTween.Hash (
			"rotation", _containerAngleArr[6],
			"time", 0.5f,
			"islocal",true,
			"easetype",iTween.EaseType.linear,
			"oncomplete","rotateContainer6End",
			"oncompletetarget",gameObject
			));
	}

	private void rotateContainer6End()
	{
		// finalShot fires 0.2 s into the last 0.5 s move.
		rotateContainer7();

		Invoke("finalShot",0.2f);

	}

	/// <summary>
	/// Position entry 7 equals entry 6, so this step only changes the container's rotation.
	/// </summary>
	private void rotateContainer7()
	{
		//坐标
		iTween.MoveTo(UIParent, iTween.Hash (
			"position",_containerPosArr[7],
			"time", 0.5f,
			"islocal",true,
			"easetype",iTween.EaseType.linear
			));
		
		//角度
		iTween.RotateTo(UIParent, iTween.Hash (
			"rotation", _containerAngleArr[7],
			"time", 0.5f,
			"islocal",true,
			"easetype",iTween.EaseType.linear,
			"oncomplete","end",
			"oncompletetarget",gameObject
			));
	}

	private void end()
	{
		// Holds the last shot for 1 s before cleanup.
		Invoke("destroyAll" ,1);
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

	//设置怪物状态
	private void setEnemyState(int state)
	{
		// Reads each enemy's own Animator, so every enemy must still exist when this runs.
		foreach(GameObject enemy in _enemyModelList)
		{
			Animator anim = enemy.GetComponent<Animator>();
			anim.SetInteger("state",state);
		}
	}
}
