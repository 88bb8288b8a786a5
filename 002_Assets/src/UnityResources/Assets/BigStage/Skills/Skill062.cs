/*
 * Plays a timed flying-attack close-up. Start builds each enemy and the pet under UIParent and
 * calls rotatePet after 0.2 s. From there each step starts the next, either with an iTween
 * completion callback sent by name to this object or with Invoke. Along the way the pet turns,
 * flies and makes three path rushes at the first enemy. The camera steps through nine poses and
 * the container shifts twice. The last step stops the music, runs callback and destroys this
 * object. Later steps read _petModel and _enemyModelList, so Start must finish first.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill062: CloseUp {

    /// <summary>
    /// Assigned in Start; the sequence writes "state" values 1 to 6 through it.
    /// </summary>
    Animator _petModelAnimator;

    Animator _enemyModelAnimator;

    public GameObject UIParent;
    public Camera MyCamera;


    GameObject _enemyModel;
    GameObject _petModel;

    /// <summary>
    /// Filled in queue order in Start. Element 0 is the target of every LookAt, so the queue needs
    /// at least one name.
    /// </summary>
    List<GameObject> _enemyModelList;
    List<string> _EnemyModelNameQuque;

    string _modePath = "Prefabs/Pet/pet_alone/";
    string _animatorEnemyPath = "animator/BigSkillEnemyHit";
    string _animatorPetPath = "animator/YZ_ZD_050_packet_skill";

    /// <summary>
    /// Camera local poses, paired by index with _cameraAngleArr. Start uses 0 and changeCamera1
    /// moves only to position 1. Each changeCameraN from 2 to 8 uses entry N.
    /// </summary>
    Vector3[] _cameraPosArr = {
        new Vector3(3.917977f, 2.029019f, -3.154534f), 
        new Vector3(4.859315f, 1.927277f, -3.431372f),  
        new Vector3(-9.757887f, 11.70454f, -3.092353f),   
        new Vector3(-12.93183f, 4.03836f, -9.506294f),  
        new Vector3(-15.97883f, 2.758718f, -9.595148f),  
        new Vector3(-15.07098f, 1.785336f, -1.280863f),   
        new Vector3(-12.04186f, 1.740289f, 0.399497f),  
        new Vector3(-4.253354f, 1.695726f, -4.255946f),  
        new Vector3(-5.844412f, 1.739697f, -7.419233f)

    };
    Vector3[] _cameraAngleArr = {
        new Vector3(-5.919952f, -73.61194f, -3.052399f), 
        new Vector3(-5.919952f, -73.61194f, -3.052429f), 
        new Vector3(11.45351f, -6.57196f, -0.9581909f), 
        new Vector3(-7.846466f, 22.60637f, -11.50339f), 
        new Vector3(3.511773f, 46.83606f, -1.212433f), 
        new Vector3(-0.08126831f, 149.02f, 0.7482722f), 
        new Vector3(-0.173645f, 156.1575f, 0.7323745f),
        new Vector3(-0.7290344f, -112.7798f, -0.1871948f),
        new Vector3(-0.02075195f, -41.51105f, -0.5525818f)
    };
    /// <summary>
    /// Start applies entry 0 of both container arrays. changeContainer1 moves to position 1 without
    /// rotating, and changeContainer2 moves and turns to entry 2.
    /// </summary>
    Vector3[] _containerPosArr = {
        new Vector3(0f, 0f, 0f), 
        new Vector3(-3.547308f, -0.06495953f, 1.19075f),   
        new Vector3(-9.597227f, -0.01853275f, -5.673046f),   
        new Vector3(-0.6912661f, -0.7293012f, -1.061714f),   
        new Vector3(-0.5887156f, -1.049529f, -0.1052189f),   
        new Vector3(-2.096425f, -0.1509335f, -0.1261792f),  
        new Vector3(-3.790556f, 0.1172138f, -1.567108f),  
        new Vector3(-3.324986f, 0.1523196f, 0.2748928f),  
        new Vector3(-4.361757f, -0.3054301f, 1.767354f),
        new Vector3(-3.722692f, 0.1956861f, 1.472772f),
        new Vector3(-1.749924f, -3.64926f, 23.36073f)
    };
    Vector3[] _containerAngleArr = {
        new Vector3(0f, 0f, 0f), 
        new Vector3(0f, 0f, 0f),   
        new Vector3(0f, 84.12048f, 0f),   
        new Vector3(10.66346f, -141.8068f, -21.58566f),   
        new Vector3(-23.14478f, 119.0199f, -6.385223f), 
        new Vector3(6.659024f, -10.44278f, 1.630231f),
        new Vector3(-10.74731f, 91.75146f, 5.957257f),  
        new Vector3(10.11022f, -93.95251f, -6.990601f), 
        new Vector3(13.54914f, -78.21686f, -3.828979f),
        new Vector3(0.9930815f, 23.7606f, 14.03565f),
        new Vector3(-3.876343f, 100.8109f, 12.08032f)
    };
    /// <summary>
    /// Entry 0 is the starting pose and entry 2 is the end of fly. Entry 3 is where movePet sends
    /// the pet, entry 4 is where back sends it, and rotatePet turns it to angle 1.
    /// </summary>
    Vector3[] _petPosArr = {
        new Vector3(-1f, 0f, 0f),
        new Vector3(-1f, 0f, 0f),
        new Vector3(-12.15774f, 9.576799f, 0.012187f),
        new Vector3(-9.90522f, 9.576799f, 0.012187f),
        new Vector3(-15.47639f, -0.3853586f, 0.8841277f),
        new Vector3(-1.5f, 0.01006752f, -0.7177296f)
    };
    Vector3[] _petAngleArr = {
        new Vector3(0f, 90f, 0f),
        new Vector3(0f, -90f, 0f),
        new Vector3(0f, -90f, 0f),
        new Vector3(0f, 90f, 0f),
        new Vector3(0f, 90f, 0f),
        new Vector3(0f, 90f, 0f)
    };
    /// <summary>
    /// One local slot per enemy in queue order. With four entries, a queue of more than four names
    /// would index past the end.
    /// </summary>
    Vector3[] _enemyPosArr = {
        new Vector3(1f, 0f, 0f),
        new Vector3(1.203162f, 0f, -2.109416f),
        new Vector3(1.203162f, 0f, 2.118436f),
        new Vector3(2.87725f, 0f, 0f)
    };

	/// <summary>
	/// Sets the starting poses, fills the model name defaults and builds the models. The pet must
	/// exist before playEffects and rotatePet use it.
	/// </summary>
	void Start () {
        MyCamera.transform.localPosition = _cameraPosArr[0];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);
        UIParent.transform.localPosition = _containerPosArr[0];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);
        if (string.IsNullOrEmpty(PetModelName)) {
            PetModelName = "YZ_ZD_062_GSQ";
        }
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
            // These locals share names with the _enemyModel and _enemyModelAnimator fields and
            // hide them. Only _enemyModelList keeps the instances.
            GameObject _enemyModel = Instantiate(prefab) as GameObject; 
            foreach (Transform ts in _enemyModel.GetComponentsInChildren<Transform>()) {
                ts.gameObject.layer = 16;
            }
            // Parenting under UIParent makes _enemyPosArr local offsets, and later container moves
            // carry the enemies along.
            _enemyModel.transform.parent = UIParent.transform; 
            _enemyModel.transform.localPosition = _enemyPosArr [i];
            _enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0f, -90f, 0f));
            _enemyModel.transform.localScale = Vector3.one * 55f;
            RuntimeAnimatorController childAnimatorController = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
            Animator _enemyModelAnimator = _enemyModel.GetComponent<Animator>();
            _enemyModelAnimator.runtimeAnimatorController = childAnimatorController;
            // Root motion is off so that the hit clips cannot push enemies out of their slots.
            _enemyModelAnimator.applyRootMotion = false;
            _enemyModelList.Add(_enemyModel);
        }
        GameObject prefab1 = NetworkResources.GetInstance ().getPetModelPrefab (PetModelName);
        _petModel = Instantiate(prefab1) as GameObject;        
        // Passing true also moves inactive children to layer 16. The enemy loop above leaves
        // inactive children on their own layer.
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
        playEffects();
        // Invoke finds its target by name, so renaming any step method breaks the chain without a
        // compile error.
        Invoke("rotatePet", 0.2f);
	}
    void playEffects() {
        transform.GetComponent<EffectsManager>().playEffects(_petModel);
    }
    /// <summary>
    /// Turns the pet in place to _petAngleArr[1] over 0.5 s, then calls fly.
    /// </summary>
    void rotatePet() {
        iTween.RotateTo(_petModel, iTween.Hash(
            "rotation", _petAngleArr[1],
            "time", 0.5f, 
            "islocal", true,
            "oncomplete", "fly",
            "oncompletetarget", gameObject));
    }

    /// <summary>
    /// The pet flies to _petPosArr[2] over 0.5 s while the camera moves at the same time. Reaching
    /// the end calls movePet.
    /// </summary>
    void fly() {

        _petModelAnimator.SetInteger("state", 1);
        iTween.MoveTo(_petModel, iTween.Hash(
            "position", _petPosArr[2],
            "time", 0.5f, 
            "easetype", iTween.EaseType.linear,
            "islocal", true,
            "oncomplete", "movePet",
            "oncompletetarget", gameObject));
        changeCamera1();

    }
    void changeCamera1() {
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash(
            "position", _cameraPosArr[1],
            "time", 0.2f, 
            "islocal", true,
            "oncomplete", "changeCamera2",
            "oncompletetarget", gameObject));
        // This timer calls changeCamera2 at 0.17 s, before the 0.2 s move ends. The move's own
        // completion then calls it a second time, restarting the same tweens toward pose 2.
        Invoke("changeCamera2", 0.17f);
    }
    void changeCamera2() {
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash(
            "position", _cameraPosArr[2],
            "time", 0.3f, 
            "islocal", true));
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash(
            "rotation", _cameraAngleArr[2],
            "time", 0.3f, 
            "islocal", true));
    }
    /// <summary>
    /// The position tween takes 0.2 s, but the rotation is set at once. atk1 runs immediately,
    /// without waiting for the move.
    /// </summary>
    void movePet() {
        iTween.MoveTo(_petModel, iTween.Hash(
            "position", _petPosArr[3],
            "time", 0.2f,
            "islocal", true));
        _petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[3]);
        atk1();
    }
    /// <summary>
    /// Enemies switch to state 7 while the pet switches to state 2, and the container starts its 1
    /// s shift.
    /// </summary>
    void atk1() {
        setEnemyState(7);
        _petModelAnimator.SetInteger("state", 2);
        changeContainer1();
    }
    /// <summary>
    /// Moves the whole stage, pet and enemies together, to _containerPosArr[1], then continues with
    /// changeContainer2.
    /// </summary>
    void changeContainer1() {
        iTween.MoveTo(UIParent, iTween.Hash(
            "position", _containerPosArr[1],
            "time", 1f,
            "islocal", true,
            "oncomplete", "changeContainer2",
            "oncompletetarget", gameObject));

    }
    /// <summary>
    /// The move and the rotation both last 0.5 s. Only the rotation carries the completion callback
    /// that leads to fx.
    /// </summary>
    void changeContainer2() {
        _petModelAnimator.SetInteger("state", 3);
        iTween.MoveTo(UIParent, iTween.Hash(
            "position", _containerPosArr[2],
            "time", 0.5f,
            "islocal", true));

        iTween.RotateTo(UIParent, iTween.Hash(
            "rotation", _containerAngleArr[2],
            "time", 0.5f,
            "islocal", true,
            "oncomplete", "fx",
            "oncompletetarget", gameObject));
    }
    /// <summary>
    /// fx switches the pet to state 4 and calls rush1 1.5 s later.
    /// </summary>
    void fx() {
        _petModelAnimator.SetInteger("state", 4);
        Invoke("rush1", 1.5f);
    }
    /// <summary>
    /// changeCamera3 starts the FlyPath1 rush before this LookAt and the switch to state 5 run. The
    /// rush tween then steers the pet's heading.
    /// </summary>
    void rush1() {
        changeCamera3();
        _petModel.transform.LookAt(_enemyModelList[0].transform.position);
        _petModelAnimator.SetInteger("state", 5);
    }
    /// <summary>
    /// The camera chain 3, 4, 5 takes 0.3 s per leg, 0.9 s in all. FlyPath1 lasts 1.2 s, so pose 5
    /// holds for about 0.3 s before rushAtk2 moves the camera toward pose 6.
    /// </summary>
    void changeCamera3() {
        rushAtk1();
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash(
            "position", _cameraPosArr[3],
            "time", 0.3f,
            "islocal", true));
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash(
            "rotation", _cameraAngleArr[3],
            "time", 0.3f,
            "islocal", true,
            "oncomplete", "changeCamera4",
            "oncompletetarget", gameObject));
    }
    void changeCamera4() {
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash(
            "position", _cameraPosArr[4],
            "time", 0.3f,
            "islocal", true));
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash(
            "rotation", _cameraAngleArr[4],
            "time", 0.3f,
            "islocal", true,
            "oncomplete", "changeCamera5",
            "oncompletetarget", gameObject));
    }
    void changeCamera5() {
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash(
            "position", _cameraPosArr[5],
            "time", 0.3f,
            "islocal", true));
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash(
            "rotation", _cameraAngleArr[5],
            "time", 0.3f,
            "islocal", true));
    }
    /// <summary>
    /// The path is given without islocal, so its nodes are world positions. orienttopath turns the
    /// pet along the path. With movetopath false, the pet starts at the path's first node instead
    /// of on a curve from its current position.
    /// </summary>
    void rushAtk1() {
        iTween.MoveTo(_petModel, iTween.Hash(
            "path", iTweenPath.GetPath("FlyPath1"),
            "time", 1.2f,
            "orienttopath", true,
            "movetopath", false,
            "easetype", iTween.EaseType.linear,
            "oncomplete", "rushAtk2",
            "oncompletetarget", gameObject));
    }
    void changeCamera6() {
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash(
            "position", _cameraPosArr[6],
            "time", 0.4f,
            "islocal", true));
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash(
            "rotation", _cameraAngleArr[6],
            "time", 0.4f,
            "islocal", true));
    }
    /// <summary>
    /// The second rush lasts 0.5 s and runs while the camera moves to pose 6 over 0.4 s. At the end
    /// it calls rushAtk3.
    /// </summary>
    void rushAtk2() {
        changeCamera6();
        _petModel.transform.LookAt(_enemyModelList[0].transform.position);
        iTween.MoveTo(_petModel, iTween.Hash(
            "path", iTweenPath.GetPath("FlyPath2"),
            "time", 0.5f,
            "orienttopath", true,
            "movetopath", false,
            "easetype", iTween.EaseType.linear,
            "oncomplete", "rushAtk3",
            "oncompletetarget", gameObject));
    }
    /// <summary>
    /// Snaps the camera to pose 7 without a tween, which cuts the shot at the start of the third
    /// rush.
    /// </summary>
    void changeCamera7() {
        MyCamera.transform.localPosition = _cameraPosArr[7];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[7]);
    }
    /// <summary>
    /// The third rush lasts 0.6 s on FlyPath3. Its end hands over to changeCamera8.
    /// </summary>
    void rushAtk3() {
        changeCamera7();
        _petModel.transform.LookAt(_enemyModelList[0].transform.position);
        iTween.MoveTo(_petModel, iTween.Hash(
            "path", iTweenPath.GetPath("FlyPath3"),
            "time", 0.6f,
            "orienttopath", true,
            "movetopath", false,
            "easetype", iTween.EaseType.linear,
            "oncomplete", "changeCamera8",
            "oncompletetarget", gameObject));
    }
    /// <summary>
    /// Faces the pet at the first enemy, then eases the camera to pose 8 over 0.5 s. The rotation's
    /// completion calls fire.
    /// </summary>
    void changeCamera8() {
        _petModel.transform.LookAt(_enemyModelList[0].transform.position);
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash(
            "position", _cameraPosArr[8],
            "time", 0.5f,
            "islocal", true));
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash(
            "rotation", _cameraAngleArr[8],
            "time", 0.5f,
            "islocal", true,
            "oncomplete", "fire",
            "oncompletetarget", gameObject));

    }
    /// <summary>
    /// fire switches the pet to state 6 and calls back 0.5 s later.
    /// </summary>
    void fire() {
        _petModelAnimator.SetInteger("state", 6);
        Invoke("back", 0.5f);

    }
    /// <summary>
    /// destroyAll is scheduled 1 s after back starts, so the 0.3 s return has 0.7 s to settle.
    /// </summary>
    void back() {
        iTween.MoveTo(_petModel, iTween.Hash(
            "position", _petPosArr[4],
            "time", 0.3f, 
            "islocal", true));
        Invoke("destroyAll", 1f);
    }


    /// <summary>
    /// Writes the same integer to every enemy Animator; this sequence uses 7.
    /// </summary>
    void setEnemyState(int state) {
        foreach (GameObject enemyModel in _enemyModelList) {
            Animator animator = enemyModel.GetComponent<Animator>();
            animator.SetInteger("state", state);
        }
                      
    }
    void enemyHit() {
        setEnemyState(5);
        Invoke("resetEnemyState", 1f);
    }
    void resetEnemyState() {
        setEnemyState(6);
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
}
