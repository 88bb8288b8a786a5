/*
 * Stages a close-up skill animation. Start spawns an enemy model and a pet model as children of
 * this object, then a chain of timed Invoke calls steps through camera-rig rotations, animator
 * states and effect toggles, and ends in destroyAll. Each step schedules the next by method name,
 * so a run lasts about 6.4 s from Start: Step1 at 0.5, Step4 at 1.4, Step8 at 5.1 and teardown at
 * 6.4. The steps share the two models, their animators and the camera parent, and all of them must
 * stay alive until destroyAll. FixedUpdate can also resize the orthographic camera when its flag
 * and step value allow it.
 */
using UnityEngine;

public class Skill001 : CloseUp 
{
	/// <summary>
	/// 摄影机父节点
	/// </summary>
	public GameObject CameraParentObj;
	/// <summary>
	/// 镜头
	/// </summary>
	public Camera CameraObj;
	/// <summary>
	/// 爆炸效果
	/// </summary>
	public GameObject BombObj;
	/// <summary>
	/// 一字线
	/// </summary>
	public GameObject LineObj;
	/// <summary>
	/// 命中特效
	/// </summary>
	public GameObject HitObj;
	//宠物动画
	Animator _petModelAnimator;
	//敌人动画
	Animator _enemyModelAnimator;
	string _modelPath = "Prefabs/Pet/pet_alone/";
	/// <summary>
	/// Resources paths of the controllers swapped onto the pet and the enemy; a wrong path makes
	/// the cast yield null and leaves the animator with no controller.
	/// </summary>
	string _animatorPetPath = "animator/BigSkillSwords";
	string _animatorEnemyPath = "animator/BigSkillEnemyHit";
	//摄影机信息
	private Vector3[] _cameraV3Arr = new Vector3[]
	{
		new Vector3(-2.15f, 76f, 5.4f),
		new Vector3(-5f, 148f, -0.4f),
		new Vector3(-5f, 118f, 2f),
		new Vector3(-5f, 36f, 0f),
		new Vector3(28.98f, 1.588f, 4.24f)
	};
	//摄影机参数
	private float[] _cameraSizeArr = new float[]
	{
		5f, 5f, 3.5f, 2.5f
	};
	//宠物坐标
	private Vector3[] _petModelArr = new Vector3[]
	{
		Vector3.zero,
		new Vector3(0f, 2.0f, -5f),
		new Vector3(0f, 6f, -14f),
		new Vector3(0f, 0.7f, -0.3f)
	};
	//宠物角度
	private Vector3[] _petModelRotationArr = new Vector3[]
	{
		new Vector3(20f, 0f, 0f)
	};

	/// <summary>
	/// Local end point of the knockback in hitBackEnemy, 84.77 units beyond the enemy's spawn at z
	/// 2.
	/// </summary>
	private Vector3 _enemyBackPos = new Vector3(0f, 0, 86.77f);

	/// <summary>
	/// Lets FixedUpdate resize the camera; each branch clears it once its size target is met.
	/// </summary>
	private bool _updateAction;
	/// <summary>
	/// Chooses the FixedUpdate branch: 0 grows the size and 3 shrinks it, while the starting -1
	/// matches neither.
	/// </summary>
	private int _animationStep = -1;

	private GameObject _enemyModel;
	private GameObject _petModel;

	/// <summary>
	/// Slot 0 holds the child tagged AttackVFX and slot 1 the child tagged AttackVFXRight; a slot
	/// stays null when no active child carries that tag.
	/// </summary>
	private Transform[] _fire = new Transform[2];

	private void Start()
	{
		// Starts the rig at angle slot 0, the same value SetCameraStep3 pins as its from value.
		CameraParentObj.transform.localRotation = Quaternion.Euler(_cameraV3Arr[0]);

		if (string.IsNullOrEmpty(this.PetModelName))
		{
			this.PetModelName = "YZ_ZD_001_GJ";
		}

		if (string.IsNullOrEmpty(this.EnemyModelName))
		{
			this.EnemyModelName = "YZ_ZD_022_GSP";
		}
		GameObject prefab = NetworkResources.GetInstance().getPetModelPrefab(EnemyModelName);
		
		_enemyModel = Instantiate(prefab) as GameObject;

        // Without the true argument, inactive children are skipped and keep their layer, unlike
        // the pet below.
        Transform[] componentsInChildren = _enemyModel.GetComponentsInChildren<Transform>();
        foreach (var t in componentsInChildren)
            t.gameObject.layer = 16;

        // Once parented, the model moves with this object and is destroyed along with it, and the
        // local values below are relative to it.
        _enemyModel.transform.parent = transform;
        _enemyModel.transform.localPosition = new Vector3(0, 0, 2);
		_enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		_enemyModel.transform.localScale = Vector3.one * 55;

        RuntimeAnimatorController controller = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
		_enemyModelAnimator = _enemyModel.GetComponent<Animator>();
		_enemyModelAnimator.runtimeAnimatorController = controller;
		// With root motion off, animations cannot shift the model, so only the tweens move it.
		_enemyModelAnimator.applyRootMotion = false;

        prefab = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);

		_petModel = Instantiate(prefab) as GameObject;

        Transform[] componentsInChildren2 = _petModel.GetComponentsInChildren<Transform>(true);
        foreach (var t in componentsInChildren2)
            t.gameObject.layer = 16;

        _petModel.transform.parent = transform;
        _petModel.transform.localPosition = new Vector3(0, 0, -3);
        _petModel.transform.localRotation = Quaternion.identity;
        _petModel.transform.localScale = Vector3.one * 55;

        controller = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
        _petModelAnimator = _petModel.GetComponent<Animator>();
        _petModelAnimator.runtimeAnimatorController = controller;
        _petModelAnimator.applyRootMotion = false;
        _petModelAnimator.SetInteger("state", 1);

        // Inactive children are not searched here, and if several children share a tag, the last
        // one found wins.
        Transform[] componentsInChildren3 = _petModel.GetComponentsInChildren<Transform>();
        foreach (var t in componentsInChildren3)
        {
            if (t.tag == "AttackVFX")
                _fire[0] = t;
            else if (t.tag == "AttackVFXRight")
                _fire[1] = t;
        }
        // Starts the timed chain; Invoke finds each step by its name string, so renaming a step
        // method silently breaks the sequence.
        Invoke("SetCameraStep1", 0.5f);

        playEffects();
    }

    private void playEffects()
    {
        // Hands the pet to the EffectsManager on this object; GetComponent returns null if the
        // component is absent, and the call then throws.
        transform.GetComponent<EffectsManager>().playEffects(_petModel);
    }

    private void FixedUpdate()
	{
		if (_updateAction && _animationStep == 0)
		{
			// Grows by 0.06 per physics step until the size reaches 5; starting from 3.5, that
			// takes 25 steps.
			CameraObj.orthographicSize += 0.06f;
			if (CameraObj.orthographicSize >= _cameraSizeArr[0])
			{
				_updateAction = false;
			}
		}
		else if (_updateAction && _animationStep == 3)
		{
			// Shrinks by 0.03 per step until the size is at most 3.5, then starts the step-5
			// sweep; starting from 5, that takes 50 steps.
			CameraObj.orthographicSize -= 0.03f;
			if (CameraObj.orthographicSize <= _cameraSizeArr[2])
			{
				_updateAction = false;
				SetCameraStep5();
			}
		}
	}

	private void SetCameraStep1()
	{
        // Slides the pet from its spawn at z -3 to the origin in 0.2 s; Step2 fires at 0.1 s,
        // halfway through the slide.
        TweenPosition.Begin(_petModel, 0.2f, Vector3.zero);
        Invoke("SetCameraStep2", 0.1f);
    }

	private void SetCameraStep2()
	{
		NGUITools.SetActive(this.LineObj, true);
		_petModelAnimator.SetInteger("state", 2);
		Invoke("SetCameraStep3", 0.3f);
	}

	private void SetCameraStep3()
	{
        //执行旋转
        TweenRotation _tr = TweenRotation.Begin(this.CameraParentObj, 0.5f, Quaternion.Euler(_cameraV3Arr[1]));
        // Pinning from and to makes the sweep run from slot 0 to slot 1 whatever the rig's current
        // rotation is.
        _tr.from = _cameraV3Arr[0];
        _tr.to = _cameraV3Arr[1];

        // The 0.5 s delay equals the tween length, so Step4 begins just as the rig settles on slot
        // 1.
        Invoke("SetCameraStep4", 0.5f);
	}

	private void SetCameraStep4()
	{
		_enemyModelAnimator.SetInteger("state", 1);
		_petModelAnimator.SetInteger("state", 3);

		NGUITools.SetActive(HitObj, true);
		// Starts the 1.5 s sweep to slot 3 along with the hit effect; Step6 fires as that sweep
		// ends.
		SetCameraStep5();
		Invoke("SetCameraStep6", 1.5f);
	}

	private void SetCameraStep6()
	{
		_enemyModelAnimator.SetInteger("state", 0);
		_petModelAnimator.SetInteger("state", 4);
		NGUITools.SetActive(HitObj, false);
		Invoke("SetCameraStep6_1", 0.5f);
	}

	private void SetCameraStep5()
	{
		//执行旋转
		TweenRotation _tr = TweenRotation.Begin(this.CameraParentObj, 1.5f, Quaternion.Euler(_cameraV3Arr[3]));
        // From is slot 1, where Step3 left the rig.
        _tr.from = _cameraV3Arr[1];
        _tr.to = _cameraV3Arr[3];
    }

	private void SetCameraStep6_1()
	{
		//执行旋转
		TweenRotation _tr = TweenRotation.Begin(this.CameraParentObj, 1f, Quaternion.Euler(_cameraV3Arr[1]));
        // Reverses Step5's sweep over 1 s while the pet moves to its second position.
        _tr.from = _cameraV3Arr[3];
        _tr.to = _cameraV3Arr[1];

        TweenPosition.Begin(_petModel, 0.2f, _petModelArr[1]);
        Invoke("SetCameraStep7", 1f);
    }

	private void SetCameraStep7()
	{
		_petModelAnimator.SetInteger("state", 5);
		TweenPosition.Begin(_petModel, 0.2f, _petModelArr[2]);

        Invoke("SetCameraStep7_1", 0.5f);
    }

    private void SetCameraStep7_1()
    {
		// Uses iTween with an ease-in cubic curve; Step8 runs 0.2 s in, before this 0.6 s turn
		// ends.
		iTween.RotateTo(CameraParentObj, iTween.Hash("rotation", _cameraV3Arr[4], "time", 0.6, "islocal", true, "easetype", iTween.EaseType.easeInCubic));

		Invoke("SetCameraStep8", 0.2f);
	}

	private void SetCameraStep8()
	{
		_petModelAnimator.SetInteger("state", 6);
		// Sets the rotation at once rather than tweening it.
		_petModel.transform.localRotation = Quaternion.Euler(_petModelRotationArr[0]);
		TweenPosition.Begin(_petModel, 0.2f, _petModelArr[3]);
		// Both timers count from this point: knockback at 0.5 s, teardown at 1.3 s.
		Invoke("destroyAll", 1.3f);

		Invoke("hitBackEnemy", 0.5f);
	}

	private void hitBackEnemy()
	{
		_enemyModelAnimator.SetInteger("state", 2);
		NGUITools.SetActive(BombObj, true);

		// Moves the enemy linearly in local space to _enemyBackPos over 1.8 s.
		iTween.MoveTo(_enemyModel, iTween.Hash("position", _enemyBackPos, "time", 1.8f, "islocal", true, "easetype", iTween.EaseType.linear));
    }

	private void SetCameraStep9()
	{
		_enemyModelAnimator.SetInteger("state", 2);
	}

	private void SetAHitStop()
	{
		_petModelAnimator.SetInteger("state", 4);
		Invoke("SetAHitStart", 0.1f);
	}

	private void SetAHitStart()
	{
		_enemyModelAnimator.SetInteger("state", 2);
        // Unity's object truth test skips slots the tag search in Start left empty.
        if (_fire[0])
            NGUITools.SetActive(_fire[0].gameObject, false);

        if (_fire[1])
            NGUITools.SetActive(_fire[1].gameObject, false);
		Invoke("SetAHit", 0.2f);
	}

	private void SetAHit()
	{
		//执行移动
		TweenPosition.Begin(_enemyModel, 0.3f, new Vector3(0f, 0f, 5.5f));
    }

	private void destroyAll()
	{
		MusicController.Instance.Stop();
		// Runs the inherited callback only if one was set, before Destroy removes this object and
		// every model parented to it.
		if (this.callback != null)
		{
			this.callback();
		}
		Destroy(this.gameObject);
	}
}
