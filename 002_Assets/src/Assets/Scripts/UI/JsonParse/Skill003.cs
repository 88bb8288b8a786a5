/*
 * Plays a multi-enemy skill close-up. Start spawns one enemy per name in EnemyModelNameQueue plus
 * the pet, all parented to UIParent, then starts a chain in which Invoke timers and iTween
 * oncomplete messages pass control from step to step by method name. The steps fly the pet along
 * named iTween paths, snap or slide the camera, and tween UIParent through seven stored positions
 * and angles, so the whole group shifts in view. setEnemyState gives every enemy the same animator
 * state at once. The run ends in destroyAll about 8.9 s after Start, which calls the inherited
 * callback and destroys this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill003 : CloseUp 
{
	private Animator _petModelAnimator;

	/// <summary>
	/// Container for every spawned model; tweening it in the rotateContainer steps carries the pet
	/// and the enemies together.
	/// </summary>
	public GameObject UIParent;

	public Camera MyCamera;

	private GameObject _petModel;
	//敌方宠物List
	private List<GameObject> _enemyModelList;
	string _modePath = "Prefabs/Pet/pet_alone/";
    string _animatorEnemyPath = "animator/BigSkillEnemyHit";
    /// <summary>
    /// Controller assigned to the pet; its integer "state" parameter is stepped from 1 up to 9 as
    /// the chain runs.
    /// </summary>
    string _animatorPetPath = "animator/YZ_ZD_003_packet_skill";

	//摄影机坐标
	private Vector3[] cameraPosArr = new Vector3[]
		{
			new Vector3(4.72805f, 4.043f, -9.1424f),
			new Vector3(-4.627f, 5.358f, -12.09f),
			new Vector3(-6.07f, 6.059f, -14.745f),
			new Vector3(-3.4f, 2.34f, -16.67f),
			new Vector3(-7.525f, 6.243f, -13.9f),
		};

	//摄影机角度
	private Vector3[] cameraAngleArr = new Vector3[]
		{
			new Vector3(0, -29.54416f, 0),
			new Vector3(13.051f, 28.518f, -6.416f),
			new Vector3(13.051f, 28.518f, -6.416f),
			new Vector3(6.26f, 80.89f, -2.77f),
			new Vector3(13.051f, 28.518f, -6.416f),
		};

	//UIRootPos
	private Vector3[] containerPosArr = new Vector3[]
		{
			new Vector3(0.806f, 1.69f, -3.18f),
			new Vector3(0.449f, 1.746f, -2.85f),
			new Vector3(1.98f, 2.083f, -1.028f),
			new Vector3(-7.852f, 0.662f, -17.21f),
			new Vector3(1.255f, 0.655f, -17.51f),
			new Vector3(1.15f, 1.15f, -14.81f),
			new Vector3(-3.057406f, 0.4975699f, -15.16904f),
		};

	//UIRootAngle
	private Vector3[] containerAngleArr = new Vector3[]
		{
			new Vector3(-8.28f, 38.22f, -5.97f),
			new Vector3(-6.745f, 51.12f, -7.66f),
			new Vector3(-9.582f, 22.39f, -3.493f),
			new Vector3(-9.582f, 22.39f, -3.493f),
			new Vector3(-7.603f, -39.81f, 6.81f),
			new Vector3(8.553f, -147.7f, 5.28f),
			new Vector3(4.17057f, 114.7626f, -9.142181f),
		};

	//宠物坐标
	private Vector3[] petPosArr = new Vector3[]
		{
			new Vector3(0, 0, 1.686f),
			new Vector3(0.1095037f, 0.6990955f, 4.883732f), 
			new Vector3(0.005963802f, -0.00636816f, 12.2506f) 
		};

	//宠物角度
	private Vector3[] petAngleArr = new Vector3[]
		{
			new Vector3(0, 180, 0),
			new Vector3(9.97928f, -177.0078f, -4.174377f),
			new Vector3(0, -180, 0),
		};

	//敌人坐标
	private Vector3[] enemyPosArr = new Vector3[]
		{
			new Vector3(0, 0, 0),
			new Vector3(2f, 0f, 0f),
			new Vector3(-2f, 0f, 0f),
			new Vector3(0f, 0f, -2f)
		};
	// Use this for initialization
	void Start () 
	{
        // Camera and container both start at slot 0; later steps use slots 1 to 4 for the camera
        // and 1 to 6 for the container.
        MyCamera.transform.localPosition = cameraPosArr[0];
        MyCamera.transform.localRotation = Quaternion.Euler(cameraAngleArr[0]);

		UIParent.transform.localPosition = containerPosArr[0];
		UIParent.transform.localRotation = Quaternion.Euler(containerAngleArr[0]);

		if (string.IsNullOrEmpty(this.EnemyModelName))
		{
			this.EnemyModelName = "YZ_ZD_008_GSQ";
        }
		
		_enemyModelList = new List<GameObject>();
		// The queue may hold at most four names, because each index also reads enemyPosArr, which
		// has four slots; an empty queue spawns no enemy, and the later LookAt calls on the first
		// enemy then throw.
		for (int i = 0; i < EnemyModelNameQueue.Count; i++)
		{
			string enemyModelName = EnemyModelNameQueue[i];
			GameObject prefab = NetworkResources.GetInstance().getPetModelPrefab(enemyModelName);

			var enemyModel = Instantiate(prefab) as GameObject;

            // Without true, inactive children keep their layer, whereas the pet below passes true.
            Transform[] componentsInChildren = enemyModel.GetComponentsInChildren<Transform>();
		    foreach (var t in componentsInChildren)
		        t.gameObject.layer = 16;

		    enemyModel.transform.parent = UIParent.transform;
			// The first enemy sits at the origin, the second at x 2, the third at x -2 and the
			// fourth at z -2.
			enemyModel.transform.localPosition = this.enemyPosArr[i];
			enemyModel.transform.localRotation = Quaternion.Euler(Vector3.zero);
		    enemyModel.transform.localScale = Vector3.one*55;

            RuntimeAnimatorController controller = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
			var enemyModelAnimator = enemyModel.GetComponent<Animator>();
		    enemyModelAnimator.runtimeAnimatorController = controller;
		    enemyModelAnimator.applyRootMotion = false;

			// Order matters: index 0 is the enemy the pet turns to face.
			_enemyModelList.Add(enemyModel);
		}

		if (string.IsNullOrEmpty(this.PetModelName))
		{
			this.PetModelName = "YZ_ZD_003_GJ";
        }

        GameObject pet_pp = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);

        _petModel = Instantiate(pet_pp) as GameObject;

        Transform[] componentsInChildren3 = _petModel.GetComponentsInChildren<Transform>(true);
        foreach (var t in componentsInChildren3)
            t.gameObject.layer = 16;

        _petModel.transform.parent = UIParent.transform;
        // The pet starts at slot 2, about 10.56 units on z from its attack spot at slot 0 (12.2506
        // - 1.686), a gap rush closes in 0.2 s.
        _petModel.transform.localPosition = petPosArr[2];
        _petModel.transform.localRotation = Quaternion.Euler(petAngleArr[2]);
        _petModel.transform.localScale = Vector3.one * 55;

        RuntimeAnimatorController controller2 = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
        _petModelAnimator = _petModel.GetComponent<Animator>();
        _petModelAnimator.runtimeAnimatorController = controller2;
        _petModelAnimator.applyRootMotion = false;
        _petModelAnimator.SetInteger("state", 1);

        // From here each step is reached through a named Invoke or an iTween oncomplete message
        // sent to this object, so renaming a step breaks the chain.
        Invoke("rush", 0.3f);

	    playEffects();
	}

	private void playEffects()
	{
		transform.GetComponent<EffectsManager>().playEffects(_petModel);
	}

    void rush()
	{
        iTween.MoveTo(_petModel, iTween.Hash(
			"position", petPosArr[0], 
			"time", 0.2f, 
			"islocal", true,
			"oncomplete", "attack", 
			"oncompletetarget", this.gameObject
		));
    }

    void attack()
	{
        _petModelAnimator.SetInteger("state", 2);

		// Two timers run side by side: the enemies react 0.5 s in and the flight starts 1.5 s in.
		Invoke("moveAround1", 1.5f);

		Invoke("enemyHit", 0.5f);
	}

	void setEnemyState(int state)
	{
		// Looks up each Animator on every call and sets the same state on all of them; an empty
		// list does nothing.
		foreach (var enemyModel in _enemyModelList)
		{
			var enemyModelAnimator = enemyModel.GetComponent<Animator>();
			enemyModelAnimator.SetInteger("state", state);
		}
	}

	void enemyHit()
	{
		setEnemyState(5);
		// The enemies hold state 5 for 1.5 s before switching to 6, and moveAround1 fires during
		// that window, so the reaction overlaps the pet's flight.
		Invoke("resetEnemyState", 1.5f);
	}

	void resetEnemyState()
	{
		setEnemyState(6);
	}

    void moveAround1()
    {
        _petModelAnimator.SetInteger("state", 3);

        // FlyPath1 is an iTweenPath looked up by name; when the 0.8 s flight ends, changePetAngle
        // runs.
        iTween.MoveTo(_petModel, iTween.Hash(
            "path", iTweenPath.GetPath("FlyPath1"), 
            "time", 0.8f, 
            "easetype", iTween.EaseType.easeInExpo,
            "oncomplete", "changePetAngle", 
            "oncompletetarget", this.gameObject
		));

		// Cuts the camera 0.5 s into the 0.8 s flight, before the flight finishes.
		Invoke("changeCamera", 0.5f);
    }

	void changeCamera()
	{
		MyCamera.transform.localPosition = cameraPosArr[1];
		MyCamera.transform.localRotation = Quaternion.Euler(cameraAngleArr[1]);
	}

    void changePetAngle()
    {
        _petModelAnimator.SetInteger("state", 4);

		// Faces the first enemy's world position, so at least one enemy must have been spawned.
		_petModel.transform.LookAt(_enemyModelList[0].transform.position);

		iTween.MoveTo(MyCamera.gameObject, iTween.Hash(
			"position", cameraPosArr[2],
			"time", 0.2f,
			"islocal", true
		));

		Invoke("moveAround2", 0.3f);
    }

    void moveAround2()
    {
        _petModelAnimator.SetInteger("state", 5);

        // orienttopath turns the pet along FlyPath2; when the path ends, rotatePet turns it back
        // toward the first enemy.
        iTween.MoveTo(_petModel, iTween.Hash(
            "path", iTweenPath.GetPath("FlyPath2"), 
            "time", 0.8f, 
            "orienttopath", true, 
            "easetype", iTween.EaseType.linear,
            "oncomplete", "rotatePet", 
            "oncompletetarget", this.gameObject
		));

		// The container moves begin 0.2 s into this flight, so the view shifts while the pet is
		// still flying.
		Invoke("rotateContainer1", 0.2f);
    }

	//1-2
	void rotateContainer1()
	{
		iTween.MoveTo(UIParent, iTween.Hash(
			"position", containerPosArr[1],
			"time", 0.2f,
			"islocal", true
		));

		// The position tween and the rotation tween share the same length, and only the rotation's
		// oncomplete advances the chain, so both have finished before the next step.
		iTween.RotateTo(UIParent, iTween.Hash(
			"rotation", containerAngleArr[1],
			"time", 0.2f,
			"islocal", true,
			"oncomplete", "rotateContainer2", 
            "oncompletetarget", this.gameObject
		));
	}

	//2-3
	void rotateContainer2()
	{
		iTween.MoveTo(UIParent, iTween.Hash(
			"position", containerPosArr[2],
			"time", 0.2f,
			"islocal", true
		));

		iTween.RotateTo(UIParent, iTween.Hash(
			"rotation", containerAngleArr[2],
			"time", 0.2f,
			"islocal", true,
			"oncomplete", "changeDistance", 
            "oncompletetarget", this.gameObject
		));
	}

	//3-4
	void changeDistance()
	{
		iTween.MoveTo(UIParent, iTween.Hash(
			"position", containerPosArr[3],
			"time", 0.5f,
			"islocal", true
		));

		// Angle slot 3 equals slot 2, so only the position changes here, and the 1.5 s wait
		// outlasts the 0.5 s move.
		Invoke("rotateContainer3", 1.5f);
	}

    void rotatePet()
    {
		_petModel.transform.LookAt(_enemyModelList[0].transform.position);
        _petModelAnimator.SetInteger("state", 6);
    }

	//4-5
	void rotateContainer3()
	{
		iTween.MoveTo(UIParent, iTween.Hash(
			"position", containerPosArr[4],
			"time", 0.5f,
			"islocal", true
		));

		iTween.RotateTo(UIParent, iTween.Hash(
			"rotation", containerAngleArr[4],
			"time", 0.5f,
			"islocal", true,
			"oncomplete", "changeCamera1",
			"oncompletetarget", this.gameObject
			));
	}

	void changeCamera1()
	{
		// The dash starts first, and the camera cuts to slot 3 in the same frame.
		rushToEnemy();
		MyCamera.transform.localPosition = cameraPosArr[3];
		MyCamera.transform.localRotation = Quaternion.Euler(cameraAngleArr[3]);
	}

	void rushToEnemy()
	{
		_petModelAnimator.SetInteger("state", 7);
		iTween.MoveTo(_petModel, iTween.Hash(
            "position", petPosArr[0],
			"time", 0.2f,
			"islocal", true,
			"oncomplete", "fight",
			"oncompletetarget", this.gameObject
		));
		// The next container move starts 0.6 s in, after the 0.2 s dash and its fight callback.
		Invoke("rotateContainer4", 0.6f);
	}

	void fight()
	{
		_petModelAnimator.SetInteger("state", 8);
		enemyHit2();
	}

	void enemyHit2()
	{
		setEnemyState(1);
		// The enemies return to state 0 one second after the hit.
		Invoke("resetEnemyState2", 1f);
	}

	void resetEnemyState2()
	{
		setEnemyState(0);
	}

	//5-6
	void rotateContainer4()
	{
		iTween.MoveTo(UIParent, iTween.Hash(
			"position", containerPosArr[5],
			"time", 0.3f,
			"islocal", true
		));

		iTween.RotateTo(UIParent, iTween.Hash(
			"rotation", containerAngleArr[5],
			"time", 0.3f,
			"islocal", true,
			"oncomplete", "rotateContainer5",
			"oncompletetarget", this.gameObject
			));
	}

	//6-7
	void rotateContainer5()
	{
		iTween.MoveTo(UIParent, iTween.Hash(
			"position", containerPosArr[6],
			"time", 0.3f,
			"islocal", true
		));

		iTween.RotateTo(UIParent, iTween.Hash(
			"rotation", containerAngleArr[6],
			"time", 0.3f,
			"islocal", true,
			"oncomplete", "back",
			"oncompletetarget", this.gameObject
			));
	}
	void back()
	{
		// Pulls the pet back to slot 1, raised and nearer the group, before it fires.
		iTween.MoveTo(_petModel, iTween.Hash(
			"position", petPosArr[1],
			"time", 0.2f,
			"islocal",true,
			"oncomplete", "fire",
			"oncompletetarget", this.gameObject
		));
	}

	void fire()
	{
		_petModelAnimator.SetInteger("state", 9);
		// Gives state 9 1.8 s to play before teardown.
		Invoke("destroyAll", 1.8f);
	}

	void destroyAll()
	{
		MusicController.Instance.Stop();
		// Calls the inherited callback only when set, then destroys this object together with
		// every model parented under UIParent.
		if (this.callback != null)
		{
			this.callback();
		}
		Destroy(this.gameObject);
	}
	
	void Update () {
	
	}
}
