/*
 * Plays a timed close-up attack scene. Start builds each enemy and the pet under UIParent, finds
 * the pet's YZ_ZD_059_equipment child and then calls fx after 0.5 s. From there each step
 * schedules the next, either with Invoke by method name or with an iTween completion callback sent
 * to this object. The steps move the camera, the pet and the detached equipment piece, spin the
 * container and write Animator "state" integers. The last step stops the music, runs callback and
 * destroys this object. Later steps read _petModel, _wingTs and _enemyModelList, so Start must
 * have run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill059: CloseUp {

    /// <summary>
    /// Assigned in Start from the pet instance; the sequence writes "state" values 1 to 5 through
    /// it for the controller loaded from _animatorPetPath.
    /// </summary>
    Animator _petModelAnimator;

    Animator _enemyModelAnimator;

    public GameObject UIParent;
    public Camera MyCamera;


    GameObject _enemyModel;
    GameObject _petModel;

    /// <summary>
    /// The pet's child named YZ_ZD_059_equipment, looked up once in Start. It is later moved under
    /// UIParent to fly its paths, then under the pet's Bip01 Spine bone, and finally hidden.
    /// </summary>
    Transform _wingTs;

    /// <summary>
    /// Filled in queue order in Start; setEnemyState and the container rotation pivot (element 0)
    /// both read it.
    /// </summary>
    List<GameObject> _enemyModelList;

    string _modePath = "Prefabs/Pet/pet_alone/";
    string _animatorEnemyPath = "animator/BigSkillEnemyHit";
    string _animatorPetPath = "animator/YZ_ZD_059_packet_skill";

    /// <summary>
    /// Camera local poses: step n pairs _cameraPosArr[n] with _cameraAngleArr[n] (Euler degrees).
    /// Start sets 0, changeCamera1 sets 1, changeCamera2 sets 2 and changeCamera3 sets 3.
    /// </summary>
    Vector3[] _cameraPosArr = {
        new Vector3(1.45f, 1.42f, 0f), 
        new Vector3(6.128581f, 2.655375f, -6.251177f),  
        new Vector3(12.90385f, 1.669786f, 7.826648f),   
        new Vector3(3.291986f, 4.385904f, -13.00854f),  
        new Vector3(-4.445526f, 4.642639f, -3.526429f),  
        new Vector3(-4.746735f, 1.999054f, 1.986973f),  
        new Vector3(0.9255676f, 2.506271f, 5.720005f)

    };
    Vector3[] _cameraAngleArr = {
        new Vector3(0f, -90f, 0f), 
        new Vector3(8.175779f, -49.01849f, 0.3828508f), 
        new Vector3(3.237615f, -124.6918f, 0.693142f), 
        new Vector3(19.5802f, -7.299957f, -2.496552f), 
        new Vector3(36.61739f, 31.07598f, -3.709351f), 
        new Vector3(4.488836f, 136.6924f, 2.48105f), 
        new Vector3(22.65648f, 161.711f, -6.30957f)
    };
    /// <summary>
    /// Start applies entry 0 of this array and of _containerAngleArr to UIParent; after that the
    /// container moves only through updateRotateContainer1.
    /// </summary>
    Vector3[] _containerPosArr = {
        new Vector3(0f, 0f, 0f), 
        new Vector3(3.219282f, 0.5092298f, -1.948701f),   
        new Vector3(0.8492932f, 0.5267237f, -2.838143f),    
        new Vector3(2.794338f, 0.07899541f, 2.932662f),   
        new Vector3(4.425107f, 0.04503077f, 2.666926f),  
        new Vector3(-1.131217f, 0.04389322f, 4.668766f),  
        new Vector3(-3.490126f, 0.06655651f, 1.457129f),  
        new Vector3(4.131814f, 0.1294678f, 5.816658f),  
        new Vector3(17.14819f, 1.315638f, 8.464882f),
        new Vector3(6.391964f, -1.62235f, 12.19285f),
        new Vector3(-1.749924f, -3.64926f, 23.36073f)
    };
    Vector3[] _containerAngleArr = {
        new Vector3(0f, 0f, 0f), 
        new Vector3(0f, -65.49411f, 0f),   
        new Vector3(0f, -42.28299f, 0f),    
        new Vector3(0f, 66.17404f, 0f),   
        new Vector3(0f, 94.89376f, 0f),  
        new Vector3(0f, 43.48809f, 0f),  
        new Vector3(0f, 15.37445f, 0f),  
        new Vector3(0f, 97.55143f, 0f),  
        new Vector3(0f, -30.34332f, 4.5825f),
        new Vector3(11.7097f, -4.839111f, 3.774755f),
        new Vector3(-3.876343f, 100.8109f, 12.08032f)
    };
    /// <summary>
    /// Entry 0 is the starting pose and the point rollBack returns to; atk1 applies entry 1.
    /// </summary>
    Vector3[] _petPosArr = {
        new Vector3(-6.5f, 0f, 0f),
        new Vector3(-0.8912144f, 0f, 0f),
        new Vector3(8.217931f, 0f, -0.2792112f),
        new Vector3(0.8089182f, 6.130035f, 0.2737665f)
    };
    Vector3[] _petAngleArr = {
        new Vector3(0f, 90f, 0f),
        new Vector3(0f, 90f, 0f),
        new Vector3(0f, -90f, 0f),
        new Vector3(0f, -90f, 0f)
    };
    /// <summary>
    /// One local slot per enemy in queue order. With four entries, a queue of more than four names
    /// would index past the end.
    /// </summary>
    Vector3[] _enemyPosArr = {
        new Vector3(2f, 0f, 0f),
        new Vector3(3f, 0f, 2f),
        new Vector3(3f, 0f, -2f),
        new Vector3(4f, 0f, 0f)
    };
    /// <summary>
    /// setWingBack applies entry 0 of both wing arrays; flyWing1 and flyWing2 set the angles from
    /// entries 1 and 2.
    /// </summary>
    Vector3[] _wingPosArr = {
        new Vector3(0.0106371f, -0.001061689f, 0f),
        new Vector3(0.01983082f, -0.01554951f, 0f),
        new Vector3(3f, 0f, -2f),
        new Vector3(5f, 0f, 0f)
    };
    Vector3[] _wingAngleArr = {
        new Vector3(90f, 90f, 0f),
        new Vector3(0f, -90f, 0f),
        new Vector3(-90f, 90f, 0f),
        new Vector3(4f, 0f, 0f)
    };

    /// <summary>
    /// The order matters: the pet must exist before getPetWing runs, and setWingBack needs a found
    /// wing or it fails on null. The closing Invoke starts the timeline.
    /// </summary>
    void Start() {
       
        MyCamera.transform.localPosition = _cameraPosArr[0];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);
        UIParent.transform.localPosition = _containerPosArr[0];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);
        // The default only fills EnemyModelName; the loop below builds models from
        // EnemyModelNameQueue.
        if (string.IsNullOrEmpty(EnemyModelName)) {
            EnemyModelName = "YZ_ZD_008_GSQ";
        }
        _enemyModelList = new List<GameObject>();
        List<string> enemyNames = EnemyModelNameQueue;
        for (int i = 0; i < enemyNames.Count; i++) {
            string enemyName = enemyNames[i];
            GameObject prefab = NetworkResources.GetInstance().getPetModelPrefab(enemyName);
            _enemyModel = Instantiate(prefab) as GameObject; 
            // Without the includeInactive argument, inactive children keep their own layer, unlike
            // the pet loop below.
            foreach (Transform ts in _enemyModel.GetComponentsInChildren<Transform>()) {
                ts.gameObject.layer = 16;
            }
            _enemyModel.transform.parent = UIParent.transform; 
            _enemyModel.transform.localPosition = _enemyPosArr [i];
            _enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0f, -90f, 0f));
            _enemyModel.transform.localScale = Vector3.one * 55f;
            RuntimeAnimatorController childAnimatorController = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
            _enemyModelAnimator = _enemyModel.GetComponent<Animator>();
            _enemyModelAnimator.runtimeAnimatorController = childAnimatorController;
            // Root motion is off so that the clips cannot shift the model away from the positions
            // the script assigns.
            _enemyModelAnimator.applyRootMotion = false;
            _enemyModelList.Add(_enemyModel);
        }
        if (string.IsNullOrEmpty(PetModelName)) {
            PetModelName = "YZ_ZD_059_GJ";
        }
        GameObject prefab1 = NetworkResources.GetInstance ().getPetModelPrefab (PetModelName);
        _petModel = Instantiate(prefab1) as GameObject;        
        // Passing true also moves inactive children to layer 16, so pieces shown later render on
        // the same layer.
        foreach (Transform ts in _petModel.GetComponentsInChildren<Transform>(true)) {
            ts.gameObject.layer = 16;
        }
        _petModel.transform.parent = UIParent.transform; 
        _petModel.transform.localPosition = _petPosArr [0];
        _petModel.transform.localRotation = Quaternion.Euler(_petAngleArr [0]);
        _petModel.transform.localScale = Vector3.one * 55f;
        RuntimeAnimatorController petAnimatorController = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
        _petModelAnimator = _petModel.GetComponent<Animator>();
        _petModelAnimator.runtimeAnimatorController = petAnimatorController;
        _petModelAnimator.applyRootMotion = false;
        _wingTs = getPetWing();
        setWingBack();
        playEffects();
        // Invoke finds its target by name, so renaming fx or any later step breaks the chain
        // without a compile error.
        Invoke("fx", 0.5f);
    }
    void playEffects() {
        transform.GetComponent<EffectsManager>().playEffects(_petModel);
    }
    void setWingBack() {
        _wingTs.localPosition = _wingPosArr[0];
        _wingTs.localEulerAngles = _wingAngleArr[0];
    }
    /// <summary>
    /// Returns the first transform named YZ_ZD_059_equipment in GetComponentsInChildren order,
    /// which includes the root; returns null if none is active.
    /// </summary>
    Transform getPetWing() {
        Transform result = null;
        foreach (Transform ts in _petModel.GetComponentsInChildren<Transform>()) {
            if (ts.name == "YZ_ZD_059_equipment") {
                result = ts;
                break;
            }
        }
        return result;
    }
    Transform getPetWingParent() {
        Transform result = null;
        foreach (Transform ts in _petModel.GetComponentsInChildren<Transform>()) {
            if (ts.name == "Bip01 Spine") {
                result = ts;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Timeline from fx: changeCamera1 runs 1.5 s later, and atk1 runs 0.5 s after that. atk1 calls
    /// enemyHitBack at +0.5 s and atk2 at +1 s, and atk2 waits 1 s more for flyWing1.
    /// </summary>
    void fx() {
        _petModelAnimator.SetInteger("state", 1);
        Invoke("changeCamera1", 1.5f);
    }
    void changeCamera1() {
        MyCamera.transform.localPosition = _cameraPosArr[1];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[1]);
        Invoke("atk1", 0.5f);
    }
    void atk1() {
        _petModel.transform.localPosition = _petPosArr[1];
        _petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[1]);
        _petModelAnimator.SetInteger("state", 2);
        Invoke("enemyHitBack", 0.5f);
        Invoke("atk2", 1f);
    }
    /// <summary>
    /// Writes the same integer to every enemy Animator. This sequence uses 7, 8, 1 and 0.
    /// </summary>
    void setEnemyState(int state) {
        foreach (GameObject enemyModel in _enemyModelList) {
            Animator animator = enemyModel.GetComponent<Animator>();
            animator.SetInteger("state", state);
        }
    }
    void enemyHitBack() {
        setEnemyState(7);
    }
    void enemyHit() {
        setEnemyState(5);
        Invoke("resetEnemyState", 0.4f);
    }
    void resetEnemyState() {
        setEnemyState(6);
    }
    void atk2() {
        _petModelAnimator.SetInteger("state", 3);
        Invoke("flyWing1", 1f);
    }
    void resetEnemyState1() {
        setEnemyState(8);
    }
    /// <summary>
    /// Moving the wing under UIParent stops the pet's animation from carrying it, so only the
    /// WingPath1 tween moves it. When the tween finishes, iTween calls flyEnd1 on this object.
    /// </summary>
    void flyWing1() {
        _wingTs.localEulerAngles = _wingAngleArr[1];
        _wingTs.parent = UIParent.transform;
        iTween.MoveTo(_wingTs.gameObject, iTween.Hash(
            "path", iTweenPath.GetPath("WingPath1"),
            "time", 0.5f, 
            "easetype", iTween.EaseType.linear,
            "oncomplete", "flyEnd1",
            "oncompletetarget", gameObject));
    }
    void flyEnd1() {
        flyWing2();
    }
    void flyWing2() {
        _wingTs.localEulerAngles = _wingAngleArr[2];
        iTween.MoveTo(_wingTs.gameObject, iTween.Hash(
            "path", iTweenPath.GetPath("WingPath2"),
            "time", 0.5f, 
            "easetype", iTween.EaseType.linear,
            "oncomplete", "flyEnd2",
            "oncompletetarget", gameObject));
        // rollBack fires 0.2 s into the 0.5 s WingPath2 flight, so the pet starts its return while
        // the wing is still moving.
        Invoke("rollBack", 0.2f);
    }
    void flyEnd2() {
        
    }

    /// <summary>
    /// Moves the pet back to _petPosArr[0] in UIParent's local space over 0.45 s. On completion the
    /// wing is reattached.
    /// </summary>
    void rollBack() {
        resetEnemyState1();
        _petModelAnimator.SetInteger("state", 4);
        iTween.MoveTo(_petModel, iTween.Hash(
            "position", _petPosArr[0],
            "time", 0.45f, 
            "islocal", true,
            "oncomplete", "setWingToPet",
            "oncompletetarget", gameObject));
    }
    void setWingToPet() {
        _wingTs.parent = getPetWingParent();
        Invoke("skill", 0.5f);
    }
    void skill() {
        
        // Hiding every renderer under the wing, including its own, keeps it attached but invisible
        // for the rest of the scene.
        foreach (Renderer renderer in _wingTs.GetComponentsInChildren<Renderer>()) {
            renderer.enabled = false;
        }
        _petModelAnimator.SetInteger("state", 5);
        Invoke("changeCamera2", 1.5f);

    }
    void changeCamera2() {
        MyCamera.transform.localPosition = _cameraPosArr[2];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[2]);
        // The 0 to 1 value only drives one updateRotateContainer1 call per update; the angle per
        // call does not depend on it.
        iTween.ValueTo(UIParent, iTween.Hash(
            "from", 0, 
            "to", 1, 
            "time", 2f, 
            "easetype", iTween.EaseType.easeOutExpo, 
            "onupdate", "updateRotateContainer1",  
            "onupdatetarget", gameObject,
            "oncomplete", "logAngle",  
            "oncompletetarget", gameObject));
        setEnemyState(1);
    }
    /// <summary>
    /// Turns UIParent a fixed 2.25 degrees about the first enemy's world position on each update
    /// after the first. The total turn therefore follows the update count: 60 updates in the 2 s
    /// give 135 degrees.
    /// </summary>
    void updateRotateContainer1(float value) {
        if (value > 0) {
            float angle = 2.25f;
            UIParent.transform.RotateAround(_enemyModelList[0].transform.position, Vector3.up, angle);
        }
    }
    /// <summary>
    /// Runs when the container spin ends. It switches the enemies to state 0 and calls
    /// changeCamera3 1 s later.
    /// </summary>
    void logAngle() {
        setEnemyState(0);
        Invoke("changeCamera3", 1f);
    }
    void changeCamera3() {
        setEnemyState(7);
        MyCamera.transform.localPosition = _cameraPosArr[3];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[3]);
        Invoke("destroyAll", 1f);
    }
    /// <summary>
    /// callback runs before Destroy, while this object and its models still exist.
    /// </summary>
    void destroyAll() {
        MusicController.Instance.Stop();
        if (callback != null) {
            callback();
        }
        Destroy(gameObject);
    }

    void Update() {

    }
	
}
