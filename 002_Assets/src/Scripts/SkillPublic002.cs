/*
 * Plays a close-up in which the pet turns with its container and acts, and then enemy models
 * appear around it while the camera pushes in and back. Start spawns the pet under UIParent. After
 * 0.2 seconds ready starts a two-second container rotation whose completion calls action, and
 * action waits two seconds before changeCamera1. changeCamera1 spawns the targets, moves the
 * camera to pose 1, then returns it to pose 0 when it arrives. Teardown runs 2.5 seconds after
 * changeCamera1, about 6.7 seconds after Start. Each step is started by method name through Invoke
 * or an iTween oncomplete aimed at this object.
 */
using UnityEngine;

public class SkillPublic002 : CloseUp {
	private Animator _petModelAnimator;
    private string _modePath = "Prefabs/Pet/pet_alone/";
    public GameObject UIParent;
    public Camera MyCamera;
	private GameObject _petModel;
    /// <summary>
    /// Animator controller given to every spawned target model.
    /// </summary>
    private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
    private string _animatorPetPath = "animator/SkillPublic002";

    private Vector3[] _cameraPosArr = new Vector3[] {
        new Vector3(-0.1616244f, 3.296159f, 7.485481f),
        new Vector3(-0.1033547f, 3.050103f, 5.254008f),
        new Vector3(-9.709992f, 4.933756f, 5.095319f),
        new Vector3(-0.05929565f, 6.78035f, -0.3124661f),
        new Vector3(-7.525f, 6.243f, -13.9f)
    };

    private Vector3[] _cameraAngleArr = new Vector3[] {
        new Vector3(6.29023f, 178.5042f, 1.699644f),
        new Vector3(6.29023f, 178.5042f, 1.699644f),
        new Vector3(-3.362122f, -95.13177f, 3.171462f),
        new Vector3(32.64187f, 56.35783f, -7.943634f),
        new Vector3(13.051f, 28.518f, -6.416f)
    };

    private Vector3[] _containerPosArr = new Vector3[] {
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(1.98f, 2.083f, -1.028f),
        new Vector3(2.319122f, -0.03269958f, -2.152357f),
        new Vector3(4.631287f, -0.05014038f, 2.635532f),
        new Vector3(-0.2750854f, -0.006958008f, -1.991313f),
        new Vector3(0.9107971f, 0.003250122f, 3.29586f)
    };

    private Vector3[] _containerAngleArr = new Vector3[] {
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 36.59288f, 0f),
        new Vector3(0f, 153.69f, 0f),
        new Vector3(0f, 114.6128f, 0f),
        new Vector3(0f, 0.5686227f, 0f),
        new Vector3(0f, 161.6422f, 0f),
        new Vector3(-14.32242f, -113.0741f, -0.1502686f)
    };

    /// <summary>
    /// Only index 0 is read, which keeps the pet at the container origin with zero rotation.
    /// </summary>
    private Vector3[] _petPosArr = new Vector3[] {
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 2.584306f, 0f),
        new Vector3(-2f, 0f, 0f),
        new Vector3(0f, 1.2f, 0f),
        new Vector3(-2.798373f, 1.205811f, -1.029448f),
        new Vector3(0.4729004f, 0.0004882813f, -1.551133f)
    };

    private Vector3[] _petAngleArr = new Vector3[] {
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 180f, 0f),
        new Vector3(0f, -110.2f, 0f),
        new Vector3(0f, 180f, 0f),
        new Vector3(0f, 152.1544f, 0f)
    };

    /// <summary>
    /// Local spots for targets in queue order: (2,0,0), (-2,0,0) and two behind at z about -3.3.
    /// createTargetPets stops after four, so later entries are never reached.
    /// </summary>
    private Vector3[] _targetPetPosArr = new Vector3[] {
        new Vector3(2f, 0f, 0f),
        new Vector3(-2f, 0f, 0f),
        new Vector3(0.6923649f, 0f, -3.256768f),
        new Vector3(0.3227632f, 0f, -3.395603f),
        new Vector3(-2.798373f, 1.205811f, -1.029448f),
        new Vector3(0.4729004f, 0.0004882813f, -1.551133f)
    };

	// Use this for initialization
	void Start () {
        MyCamera.transform.localPosition = _cameraPosArr[0];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);

        UIParent.transform.localPosition = _containerPosArr[0];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);

        // Fallback model names when none were supplied.
        if (string.IsNullOrEmpty(PetModelName))
        {
            PetModelName = "YZ_ZD_008_GSQ";
        }

        if (string.IsNullOrEmpty(EnemyModelName))
        {
            EnemyModelName = "YZ_ZD_008_GSQ";
        }
        //------------------- my pet --------------------------------
        GameObject myPetModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
        _petModel = Instantiate(myPetModelPrefab) as GameObject;
        // Passing true includes inactive children, so all pet parts get layer 16.
        Transform[] childTransform2 = _petModel.GetComponentsInChildren<Transform>(true);
        foreach (Transform tempChildTransform in childTransform2) 
        {
            tempChildTransform.gameObject.layer = 16;
        }
        _petModel.transform.parent = UIParent.transform;
        _petModel.transform.localPosition = _petPosArr[0];
        _petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[0]);
        _petModel.transform.localScale = Vector3.one * 55;
        RuntimeAnimatorController anim = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
        _petModelAnimator = _petModel.GetComponent<Animator>();
        _petModelAnimator.runtimeAnimatorController = anim;
        // Root motion is off so clips cannot move the pet off its local position.
        _petModelAnimator.applyRootMotion = false;

        // The sequence begins 0.2 seconds after Start, while effects start at once.
        Invoke("ready", 0.2f);
        playEffects();
	}

    private void playEffects() {
        transform.GetComponent<EffectsManager>().playEffects(_petModel);
    }

	void ready() {
		// Pet state 1 and the container turn start together.
		_petModelAnimator.SetInteger("state", 1);
		rotateContainer1();
	}
	
	void rotateContainer1() {
        // Turns the container to y 36.59 in local space over two seconds; completion calls action.
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[1], "time", 2f, "value", 1, "islocal", true, "oncomplete", "action", "oncompletetarget", gameObject));
	}

	void action() {
		_petModelAnimator.SetInteger("state", 2);
		// Pet state 2, then two seconds before the targets and camera move.
		Invoke("changeCamera1", 2f);
	}
	
	void changeCamera1() {
		// Targets are spawned only now, so they are absent during the turn and the pet's actions.
		createTargetPets();
		// The camera moves to pose 1 position only over one second, and changeCamera2 brings it
		// back in another second. destroyAll at 2.5 seconds comes about 0.5 seconds after it
		// returns.
		iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[1], "time", 1f, "islocal", true, "oncomplete", "changeCamera2", "oncompletetarget", gameObject));
		Invoke("destroyAll", 2.5f);
	}

    void changeCamera2() {
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[0], "time", 1f, "islocal", true));
    }

	void createTargetPets() {
        // index counts spawned targets and picks each one's slot in _targetPetPosArr.
        int index = 0;
        GameObject modelTarget = null;
        foreach (var item in EnemyModelNameQueue)
        {
            GameObject tempEnemyModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(item);
            modelTarget = Instantiate(tempEnemyModelPrefab) as GameObject;
            // Passing true includes inactive children, so every part gets layer 16.
            Transform[] childTransform = modelTarget.GetComponentsInChildren<Transform>(true);
            foreach (Transform tempChildTransform in childTransform) 
            {
                tempChildTransform.gameObject.layer = 16;
            }
            modelTarget.transform.parent = UIParent.transform;
            modelTarget.transform.localPosition = _targetPetPosArr[index];
            // Targets are set to zero local rotation, and their scale matches the pet's 55.
            modelTarget.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            modelTarget.transform.localScale  = Vector3.one * 55;
            RuntimeAnimatorController tempAnim = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
            Animator tempModelAnimator = modelTarget.GetComponent<Animator>();
            tempModelAnimator.runtimeAnimatorController = tempAnim;
            tempModelAnimator.applyRootMotion = false;
            index++;
            // Stops after the fourth model, skipping any further queued names; an empty queue
            // spawns nothing.
            if(index >= 4)
                break;
        }
	}
	
    private void destroyAll() {
        // Stops music, runs callback if set, then destroys this object along with the spawned
        // models under it.
        MusicController.Instance.Stop();
        if(callback != null)
            callback();
        Destroy(gameObject);
    }
	// Update is called once per frame
	void Update () {
	
	}
}
