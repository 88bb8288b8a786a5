/*
 * Plays a short close-up of a single pet that is lifted twice while the camera jumps up after it,
 * then plays its final animation state and tears down. Start spawns the pet under UIParent, and a
 * chain of Invoke delays and iTween callbacks, named by string, runs the rest with poses read by
 * fixed index. Counting from Start, move1 runs at 0.2 seconds, movePet1 at 0.7, changeCamera1 at
 * 1.0, movePet2 at 1.8, changeCamera2 at 2.1, open at 2.9 and destroyAll at 4.9.
 */
using UnityEngine;

public class SkillPublic001 : CloseUp {
    private Animator _petModelAnimator;
    private string _modePath = "Prefabs/Pet/pet_alone/";
    public GameObject UIParent;
    public Camera MyCamera;
    private GameObject _petModel;
    private string _animatorPetPath = "animator/SkillPublic001";

    /// <summary>
    /// Only the first three entries are read: Start uses 0, and changeCamera1 and changeCamera2
    /// move to 1 and 2 while keeping the rotation from index 0.
    /// </summary>
    private Vector3[] _cameraPosArr = new Vector3[] {
        new Vector3(-1.29955f, 3.339138f, 8.256474f),
        new Vector3(-0.9412274f, 12.65048f, 6.903405f),
        new Vector3(-0.860445f, 22.67116f, 7.3058f),
        new Vector3(-0.05929565f, 6.78035f, -0.3124661f),
        new Vector3(-7.525f, 6.243f, -13.9f)
    };

    private Vector3[] _cameraAngleArr = new Vector3[] {
        new Vector3(8.508069f, 170.8092f, 0.8373621f),
        new Vector3(8.508069f, 170.8092f, 0.8373621f),
        new Vector3(8.508069f, 170.8092f, 0.8373621f),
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
        new Vector3(0f, 50f, 0f),
        new Vector3(0f, 153.69f, 0f),
        new Vector3(0f, 114.6128f, 0f),
        new Vector3(0f, 0.5686227f, 0f),
        new Vector3(0f, 161.6422f, 0f),
        new Vector3(-14.32242f, -113.0741f, -0.1502686f)
    };

    /// <summary>
    /// The pet rests at height 0 and is lifted to 10 and then 20. The camera's y goes 3.34, 12.65,
    /// 22.67, rising about ten each time along with it.
    /// </summary>
    private Vector3[] _petPosArr = new Vector3[] {
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 10f, 0f),
        new Vector3(0f, 20f, 0f),
        new Vector3(0f, 1.2f, 0f),
        new Vector3(-2.798373f, 1.205811f, -1.029448f),
        new Vector3(0.4729004f, 0.0004882813f, -1.551133f)
    };

    private Vector3[] _petAngleArr = new Vector3[] {
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, -110.2f, 0f),
        new Vector3(0f, 180f, 0f),
        new Vector3(0f, 152.1544f, 0f)
    };

    // Use this for initialization
    void Start() {
        MyCamera.transform.localPosition = _cameraPosArr[0];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);

        UIParent.transform.localPosition = _containerPosArr[0];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);
        // Fallback pet model name when none was supplied.
        if(string.IsNullOrEmpty(PetModelName)) {
            PetModelName = "YZ_ZD_008_GSQ";
        }
        //------------------- my pet --------------------------------
        GameObject myPetModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
        _petModel = Instantiate(myPetModelPrefab) as GameObject;
        // Passing true includes inactive children, so every part of the pet gets layer 16.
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
        // Root motion is off so clips cannot move the pet away from the positions set by iTween.
        _petModelAnimator.applyRootMotion = false;

        // The movement chain starts 0.2 seconds after Start, while effects start at once.
        Invoke("move1", 0.2f);
        playEffects();
    }

    private void playEffects() {
        transform.GetComponent<EffectsManager>().playEffects(_petModel);
    }

	void move1() {
        // Pet state 1 first; the first lift follows 0.5 seconds later.
        _petModelAnimator.SetInteger("state", 1);
        Invoke("movePet1", 0.5f);
		
	}
	
	void movePet1() {
        // Half-second local move to height 10, with shakePet1 on completion. changeCamera1 is
        // timed separately at 0.3 seconds, before the move ends.
        iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[1], "time", 0.5f, "islocal", true, "oncomplete", "shakePet1", "oncompletetarget", gameObject));
		Invoke("changeCamera1", 0.3f);
	}
	
	void changeCamera1() {
        // Instant cut that changes position only.
        MyCamera.transform.localPosition = _cameraPosArr[1];
        Invoke("movePet2", 0.8f);
	}

	void movePet2() {
        // easeInBounce makes the lift to height 20 stutter before arriving, and shakePet2 follows
        // on completion.
        iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[2], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.easeInBounce, "oncomplete", "shakePet2", "oncompletetarget", gameObject));
	    Invoke("changeCamera2", 0.3f);
	}

	void changeCamera2() {
        MyCamera.transform.localPosition = _cameraPosArr[2];
        Invoke("open", 0.8f);
	}

	void open() {
        // State 2 is the last animation change, and teardown comes two seconds later.
        _petModelAnimator.SetInteger("state", 2);
        Invoke("destroyAll", 2f);
	}

	void shakePet1() {
        // Shakes up to 0.3 units per axis for 0.8 seconds, larger than the 0.1 unit, one second
        // shake after the second lift.
        iTween.ShakePosition(_petModel, new Vector3(0.3f, 0.3f, 0.3f), 0.8f);
	}

	void shakePet2() {
        iTween.ShakePosition(_petModel, new Vector3(0.1f, 0.1f, 0.1f), 1f);
	}

    private void destroyAll() {
        // Stops music, runs callback if set, then destroys this object.
        MusicController.Instance.Stop();
        if(callback != null)
            callback();
        Destroy(gameObject);
    }
    // Update is called once per frame
    void Update() {

    }
}
