/*
 * Plays a scripted close-up of the pet attacking the queued enemies. Start builds the scene under
 * UIParent and then hands off to a chain of Invoke delays and iTween callbacks, each named by
 * string, that alternate container spins, camera moves and cuts, and animator state changes. The
 * first three spins share beginAngle, which logAngle refreshes when each spin ends so the next one
 * starts from where the last actually stopped. Poses come from the parallel position and angle
 * arrays at fixed indexes. The chain ends in destroyAll, which stops music, runs callback and
 * destroys this object.
 */
using UnityEngine;

public class Skill102 : CloseUp {

    private Animator _petModelAnimator;
    private Animator _enemyModelAnimator;
    private string _modePath = "Prefabs/Pet/pet_alone/";
    public GameObject UIParent;
    public Camera MyCamera;
    private GameObject _enemyModel;
    private GameObject _petModel;
    private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
    private string _animatorPetPath = "animator/YZ_ZD_102_packet_skill";

    /// <summary>
    /// Camera local poses: index 0 is set in Start, 1 is the tween target in changeCamera1, 2 is
    /// the short move in changeCamera2, and 3 and 4 are hard cuts in changeCamera3 and
    /// changeCamera4. _cameraAngleArr holds the matching Euler angles.
    /// </summary>
    private Vector3[] _cameraPosArr = new Vector3[] {
        new Vector3(0.2121649f, 6.775555f, -7.607549f),
        new Vector3(0.2121649f, 4.729054f, -7.874797f),
        new Vector3(0.2121649f, 4.829513f, -9.385545f),
        new Vector3(-5.321384f, 0.7448063f, -15.58022f),
        new Vector3(-21.59281f, 1.181419f, -22.96407f)
    };

    private Vector3[] _cameraAngleArr = new Vector3[] {
        new Vector3(40.88544f, 0f, 0f),
        new Vector3(32.28184f, 0f, 0f),
        new Vector3(32.28184f, 0f, 0f),
        new Vector3(32.67477f, -154.5801f, 0.3154161f),
        new Vector3(-11.44147f, -94.22958f, 2.087123f)
    };

    /// <summary>
    /// Container poses: index 0 is set in Start, and 1 and 2 are jumped to in changeCamera3 and
    /// changeCamera4. Each entry pairs with _containerAngleArr by index.
    /// </summary>
    private Vector3[] _containerPosArr = new Vector3[] {
        new Vector3(0.4985957f, -1.760264f, 5.421687f),
        new Vector3(-4.053103f, -1.760264f, -12.81062f),
        new Vector3(-17.87502f, -1.760264f, -22.39302f),
        new Vector3(2.319122f, -0.03269958f, -2.152357f),
        new Vector3(4.631287f, -0.05014038f, 2.635532f),
        new Vector3(-0.2750854f, -0.006958008f, -1.991313f),
        new Vector3(0.9107971f, 0.003250122f, 3.29586f)
    };

    private Vector3[] _containerAngleArr = new Vector3[] {
        new Vector3(1.367182f, 92.15829f, 15.958f),
        new Vector3(1.367176f, -63.34174f, 15.95801f),
        new Vector3(1.367176f, 174.6582f, 15.95802f),
        new Vector3(0f, 114.6128f, 0f),
        new Vector3(0f, 0.5686227f, 0f),
        new Vector3(0f, 161.6422f, 0f),
        new Vector3(-14.32242f, -113.0741f, -0.1502686f)
    };

    /// <summary>
    /// Only index 0 of the pet arrays is read. It places the pet at local x 10, turned -90 on y,
    /// while enemies sit near x -10 turned 90 on y.
    /// </summary>
    private Vector3[] _petPosArr = new Vector3[] {
        new Vector3(10f, 0f, 0f),
        new Vector3(0f, 1.864487f, 0f),
        new Vector3(0f, 1.2f, 0f),
        new Vector3(0f, 1.2f, 0f),
        new Vector3(-2.798373f, 1.205811f, -1.029448f),
        new Vector3(0.4729004f, 0.0004882813f, -1.551133f)
    };

    private Vector3[] _petAngleArr = new Vector3[] {
        new Vector3(0f, -90f, 0f),
        new Vector3(0f, 180f, 0f),
        new Vector3(0f, 180f, 0f),
        new Vector3(0f, -110.2f, 0f),
        new Vector3(0f, 180f, 0f),
        new Vector3(0f, 152.1544f, 0f)
    };

    /// <summary>
    /// Container y angle at the start of the current spin, read by updateRotateContainer1 to 3 and
    /// reset by rotateContainer1 and logAngle.
    /// </summary>
    private float beginAngle;
    /// <summary>
    /// Target y angles for the first three spins, used by updateRotateContainer1, 2 and 3 in that
    /// order.
    /// </summary>
    private float[] _rotateAngleArr = new float[] {
        258.6583f,
        87.15829f,
        48.15826f
    };

    /// <summary>
    /// Enemy slots in spawn order: the nth enemy spawned takes entry n.
    /// </summary>
    private Vector3[] _enemyPosArr = new Vector3[] {
        new Vector3(-10f, 0f, 0f),
        new Vector3(-10.12624f, 0f, -2.1852f),
        new Vector3(-10.42678f, 0f, 2.238339f),
        new Vector3(-11.96902f, 0f, 0f)
    };
    /// <summary>
    /// Spawned enemies in queue order. setEnemyState drives them all together, and rotateContainer5
    /// pivots around the first.
    /// </summary>
    private System.Collections.Generic.List<GameObject> _enemyModelList;

    void Start() {
        MyCamera.transform.localPosition = _cameraPosArr[0];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);
        UIParent.transform.localPosition = _containerPosArr[0];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);

        // Fallback enemy model name when none was supplied.
        if(string.IsNullOrEmpty(EnemyModelName)) {
            EnemyModelName = "YZ_ZD_008_GSQ";
        }
        //-----------------------  enemys  -------------------------
        _enemyModelList = new System.Collections.Generic.List<GameObject>();
        // Spawns one model per queued name. Each gets layer 16 on its active children only, since
        // GetComponentsInChildren is called without true, and is parented to UIParent, placed,
        // turned, scaled by 55 and given the shared hit animator.
        foreach (var item in EnemyModelNameQueue)
        {
            GameObject tempEnemyModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(item);
            GameObject tempEnemyModel = Instantiate(tempEnemyModelPrefab) as GameObject;
            Transform[] childTransform = tempEnemyModel.GetComponentsInChildren<Transform>();
            foreach (Transform tempChildTransform in childTransform) 
            {
                tempChildTransform.gameObject.layer = 16;
            }
            tempEnemyModel.transform.parent = UIParent.transform;
            // The list count before Add is this enemy's spawn index, which is 0 for the first.
            tempEnemyModel.transform.localPosition = _enemyPosArr[_enemyModelList.Count];
            tempEnemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
            tempEnemyModel.transform.localScale = Vector3.one * 55;
            RuntimeAnimatorController tempAnim = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
            Animator tempModelAnimator = tempEnemyModel.GetComponent<Animator>();
            tempModelAnimator.runtimeAnimatorController = tempAnim;
            // Root motion is off so animation clips cannot drag the model away from the local
            // position set here.
            tempModelAnimator.applyRootMotion = false;
            _enemyModelList.Add(tempEnemyModel);
        }
        //------------------- my pet --------------------------------
        if(string.IsNullOrEmpty(PetModelName)) {
            PetModelName = "YZ_ZD_102_GSQ";
        }
        GameObject myPetModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
        _petModel = Instantiate(myPetModelPrefab) as GameObject;
        // Passing true includes inactive children, so they also get layer 16, unlike the enemy
        // loop above.
        Transform[] childTransform2 = _petModel.GetComponentsInChildren<Transform>(true);
        foreach (Transform tempChildTransform in childTransform2) 
        {
            tempChildTransform.gameObject.layer = 16;
        }
        // Parenting first makes the following position, rotation and scale local to UIParent.
        _petModel.transform.parent = UIParent.transform;
        _petModel.transform.localPosition = _petPosArr[0];
        _petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[0]);
        _petModel.transform.localScale = Vector3.one * 55;
        RuntimeAnimatorController anim = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
        _petModelAnimator = _petModel.GetComponent<Animator>();
        _petModelAnimator.runtimeAnimatorController = anim;
        _petModelAnimator.applyRootMotion = false;

        // Effects start immediately, and the first spin waits 0.2 seconds.
        playEffects();
        Invoke("rotateContainer1", 0.2f);
    }

    private void playEffects() {
        transform.GetComponent<EffectsManager>().playEffects(_petModel);
    }

    private void rotateContainer1() {
        // Records the starting y, then tweens a value from 0 to 1 over one second into
        // updateRotateContainer1. The camera tween started alongside it, not the spin, continues
        // the chain through Atk1.
        beginAngle = UIParent.transform.localEulerAngles.y;
        iTween.ValueTo(UIParent, iTween.Hash("from", 0, "to", 1, "time", 1f, "onupdate", "updateRotateContainer1", "onupdatetarget", gameObject, "oncomplete", "logAngle", "oncompletetarget", gameObject));
        changeCamera1();
    }

    private void updateRotateContainer1(float value) {
        // The update with value 0 is skipped, so no correction is applied before progress begins.
        if (value > 0f) {
            // Converts progress into a per-frame delta: wanted y is beginAngle plus (target minus
            // beginAngle) times value, minus the present y. With beginAngle 92.16 and target
            // 258.66, value 0.5 wants 175.41, so from 92.16 the container turns 83.25 degrees.
            float y = (_rotateAngleArr[0] - beginAngle) * value + beginAngle - UIParent.transform.localEulerAngles.y;
            // Rotating about the pet's world position and world up keeps the pet where it is while
            // the container and enemies swing around it.
            UIParent.transform.RotateAround(_petModel.transform.position, Vector3.up, y);
        }
    }

    private void logAngle() {
        // Runs as the oncomplete of spins 1 to 3, so the next spin interpolates from the angle
        // actually reached.
        beginAngle = UIParent.transform.localEulerAngles.y;
    }
    //虎头蛇尾
    private void changeCamera1() {
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[1], "time", 1f, "islocal", true));
        // Both camera tweens last one second, but only the rotation carries oncomplete, so Atk1
        // runs once.
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash("rotation", _cameraAngleArr[1], "time", 1f, "islocal", true, "oncomplete", "Atk1", "oncompletetarget", gameObject));
    }

    private void Atk1() {
        _petModelAnimator.SetInteger("state", 1);
        setEnemyState(7);
        // Pet state 1 and enemy state 7 are set here. The second spin starts 0.5 seconds later,
        // after the first spin and its logAngle have finished.
        Invoke("rotateContainer2", 0.5f);
    }

    private void rotateContainer2() {
        _petModelAnimator.SetInteger("state", 2);
        // This 0.8 second spin aims at _rotateAngleArr[1]. rotateContainer3 is due at 1.2 seconds,
        // after this tween's logAngle has run.
        iTween.ValueTo(UIParent, iTween.Hash("from", 0, "to", 1, "time", 0.8f, "onupdate", "updateRotateContainer2", "onupdatetarget", gameObject, "oncomplete", "logAngle", "oncompletetarget", gameObject));
        Invoke("rotateContainer3", 1.2f);
    }

    private void updateRotateContainer2(float value) {
        if (value > 0f) {
            float y = (_rotateAngleArr[1] - beginAngle) * value + beginAngle - UIParent.transform.localEulerAngles.y;
            UIParent.transform.RotateAround(_petModel.transform.position, Vector3.up, y);
        }
    }

    private void rotateContainer3() {
        _petModelAnimator.SetInteger("state", 3);
        // Enemies go to state 8 after one second. The camera shifts within 0.1 second and a 0.4
        // second spin heads to _rotateAngleArr[2], with rotateContainer4 due at 0.8 seconds.
        Invoke("resetEnemyStateBack", 1f);
        changeCamera2();
        iTween.ValueTo(UIParent, iTween.Hash("from", 0, "to", 1, "time", 0.4f, "onupdate", "updateRotateContainer3", "onupdatetarget", gameObject, "oncomplete", "logAngle", "oncompletetarget", gameObject));
        Invoke("rotateContainer4", 0.8f);
    }

    private void changeCamera2() {
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[2], "time", 0.1f, "islocal", true));
    }

    private void updateRotateContainer3(float value) {
        if (value > 0f) {
            float y = (_rotateAngleArr[2] - beginAngle) * value + beginAngle - UIParent.transform.localEulerAngles.y;
            UIParent.transform.RotateAround(_petModel.transform.position, Vector3.up, y);
        }
    }

    private void rotateContainer4() {
        // This spin's completion starts showfx instead of logAngle.
        iTween.ValueTo(UIParent, iTween.Hash("from", 0, "to", 1, "time", 0.4f, "onupdate", "updateRotateContainer4", "onupdatetarget", gameObject, "oncomplete", "showfx", "oncompletetarget", gameObject));
    }

    private void updateRotateContainer4(float value) {
        // value is ignored and each update turns a fixed -5.2 degrees, so the total depends on
        // frame count: about 24 frames in 0.4 seconds at 60 per second gives roughly 125 degrees.
        UIParent.transform.RotateAround(_petModel.transform.position, Vector3.up, -5.2f);
    }
    //背后攻击
    private void changeCamera3() {
        // Hard cut with no tweening: container and camera jump to poses 1 and 3. Then the orbit
        // starts, enemies go to state 1, and the final cut is scheduled after 1.1 seconds.
        UIParent.transform.localPosition = _containerPosArr[1];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[1]);
        MyCamera.transform.localPosition = _cameraPosArr[3];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[3]);
        rotateContainer5();
        Invoke("changeCamera4", 1.1f);
        setEnemyState(1);
    }

    private void rotateContainer5() {
        // This tween has no oncomplete. It runs for one second and changeCamera4 cuts away at 1.1
        // seconds.
        iTween.ValueTo(UIParent, iTween.Hash("from", 0, "to", 1, "time", 1f, "onupdate", "updateRotateContainer5", "onupdatetarget", gameObject));
    }

    private void updateRotateContainer5(float value) {
        // Orbits around the first enemy by a fixed -2 degrees per update, so the sweep scales with
        // frame rate. It reads _enemyModelList[0], so at least one enemy must have spawned.
        UIParent.transform.RotateAround(_enemyModelList[0].transform.position, Vector3.up, -2f);
    }
    //最终攻击
    private void changeCamera4() {
        // Final cut: enemies go to state 0, container and camera to poses 2 and 4, and the pet to
        // state 5. Teardown follows 1.5 seconds later through end.
        setEnemyState(0);
        UIParent.transform.localPosition = _containerPosArr[2];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[2]);
        MyCamera.transform.localPosition = _cameraPosArr[4];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[4]);
        _petModelAnimator.SetInteger("state", 5);
        end();
    }

    private void end() {
        Invoke("destroyAll", 1.5f);
    }

    private void disableFuyoupao() {
        // Hides both named parts of the pet, called from showfx before pet state 4.
        disableFuyoupao("YZ_ZD_102_fuyoupao_L");
        disableFuyoupao("YZ_ZD_102_fuyoupao_R");
    }
    private void disableFuyoupao(string paoName) {
        Transform tempFuyoupao = null;
        // Without true only active children are searched. The first match is deactivated and the
        // loop stops, and no match changes nothing.
        foreach (var itemTransform in _petModel.GetComponentsInChildren<Transform>()) 
        {
            if (itemTransform.name == paoName) {
                tempFuyoupao = itemTransform;
                tempFuyoupao.gameObject.SetActive(false);
                break;
            }
        }
    }

    private Transform getFuyoupao(string paoName) {
        Transform tempFuyoupao = null;
        // Same search as disableFuyoupao, but it returns the first active child with that name, or
        // null if none matches.
        foreach (var itemTransform in _petModel.GetComponentsInChildren<Transform>()) 
        {
            if (itemTransform.name == paoName) 
            {
                tempFuyoupao = itemTransform;
                break;
            }
        }
        return tempFuyoupao;
    }

    private void showfx() {
        // From here, pet state 4 follows after 0.5 seconds and the rear camera set-up after 2.5
        // seconds.
        disableFuyoupao();
        Invoke("changeCamera3", 2.5f);
        Invoke("fx", 0.5f);
    }

    private void fx() {
        _petModelAnimator.SetInteger("state", 4);
    }

    private void setEnemyState(int state) {
        // Sets the Animator integer state on every spawned enemy; with an empty list nothing
        // happens.
        foreach (var itemEnemyModel in _enemyModelList)
        {
            Animator _enemyModelAnimator = itemEnemyModel.GetComponent<Animator>();
            _enemyModelAnimator.SetInteger("state", state);
        }
    }

    private void enemyHit() {
        // Hit state 5 on all enemies, then state 6 one second later.
        setEnemyState(5);
        Invoke("resetEnemyState", 1f);
    }

    private void resetEnemyState() {
        setEnemyState(6);
    }

    private void resetEnemyStateBack() {
        setEnemyState(8);
    }

    private void destroyAll() {
        // Stops music, runs callback if set, then destroys this object along with its children.
        MusicController.Instance.Stop();
        if(callback != null)
            callback();
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update() {

    }
}
