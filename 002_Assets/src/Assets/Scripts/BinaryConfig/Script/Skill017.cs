/*
 * Plays a scripted close-up of a pet attacking a row of enemies, with camera cuts and eased camera
 * moves. Start spawns the models under UIParent, places them, and gives each one its animator
 * controller. It then starts a chain in which each step sets an Animator "state" integer or moves
 * the camera, container or pet, and schedules the next step with Invoke or an iTween oncomplete.
 * All enemy animators are driven together through setEnemyState. The chain ends in destroyAll,
 * which stops the music, runs the inherited callback and destroys this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill017 : CloseUp {

    private Animator _petModelAnimator;
    private Animator _enemyModelAnimator;

    private string _modePath = "Prefabs/Pet/pet_alone/";
    private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
    private string _animatorPetPath = "animator/YZ_ZD_017_packet_skill";

    public GameObject UIParent;
    public Camera MyCamera;

    /// <summary>
    /// Camera local positions, paired by index with the Euler angles in _cameraAngleArr. Steps
    /// change the camera by snapping (changeCamera1, 3 and 4) or by a 0.8 s iTween (changeCamera2
    /// and 5).
    /// </summary>
    private Vector3[] _cameraPosArr = new Vector3[] { 
        new Vector3(-5.032043f, 2.311935f, -2.357779f),
        new Vector3(-1.682373f, 3.196732f, -2.160762f),
        new Vector3(1.818054f, 2.214417f, -3.194165f),
        new Vector3(-2.166351f, 3.040436f, -2.739532f),
        new Vector3(-4.445526f, 4.642639f, -3.526429f),
        new Vector3(-4.746735f, 1.999054f, 1.986973f),
        new Vector3(0.9255676f, 2.506271f, 5.720005f)};

    private Vector3[] _cameraAngleArr = new Vector3[] { 
        new Vector3(9.144623f, 53.07167f, 0.6355133f),
        new Vector3(13.88245f, -40.68646f, 2.575684f),
        new Vector3(8.771125f, -43.15469f, -0.0609436f),
        new Vector3(7.953024f, -17.6369f, 3.711379f),
        new Vector3(36.61739f, 31.07598f, -3.709351f),
        new Vector3(4.488836f, 136.6924f, 2.48105f),
        new Vector3(22.65648f, 161.711f, -6.30957f)};

    /// <summary>
    /// Local poses for UIParent, paired by index with _containerAngleArr. Start applies entry 0 and
    /// changeContainer1 tweens to entry 1, which carries every spawned model with it because they
    /// are its children.
    /// </summary>
    private Vector3[] _containerPosArr = new Vector3[] { 
        new Vector3(0.0f, 0.0f, 0.0f),
        new Vector3(-2.099609f, 0.4357605f, -0.9519162f),
        new Vector3(0.4604797f, 1.742081f, 1.261571f), 
        new Vector3(9.271902f, 5.883541f, -18.15685f),
        new Vector3(10.03174f, 0.4732548f, 6.412952f),
        new Vector3(0.09876251f, -0.2201417f, 8.22986f),
        new Vector3(-4.328365f, -0.883765f, 10.02607f),
        new Vector3(-9.491106f, -1.996518f, 10.26261f),
        new Vector3(-5.414388f, -4.20405f, 20.16221f),
        new Vector3(6.391964f, -1.62235f, 12.19285f),
        new Vector3(-1.749924f, -3.64926f, 23.36073f)};

    private Vector3[] _containerAngleArr = new Vector3[]{ 
        new Vector3(0, 0, 0),
        new Vector3(0, 60.51006f, 0),
        new Vector3(62.35448f, 65.62908f, -67.38547f),
        new Vector3(-6.72345f, -128.3225f, -10.77338f),
        new Vector3(-10.08392f, 135.5163f, 7.724597f), 
        new Vector3(1.136056f, 78.22397f, 12.62803f), 
        new Vector3(-7.798035f, 120.7814f, 10.02748f),
        new Vector3(-12.19412f, 157.1469f, 3.496595f),
        new Vector3(3.473659f, -96.67603f, -11.80136f),
        new Vector3(11.7097f, -4.839111f, 3.774755f),
        new Vector3(-3.876343f, 100.8109f, 12.08032f)};

    /// <summary>
    /// Pet local positions: 0 is the start pose, 1 the end of rush, 2 the end of run and 3 the end
    /// of flyAway.
    /// </summary>
    private Vector3[] _petPosArr = new Vector3[] { 
        new Vector3(-2.094879f, 0.1023407f, -0.2747154f), 
        new Vector3(-9.254816f, 0.0f, 0.0f),
        new Vector3(-0.796132f, 0.1343689f, -0.1469649f), 
        new Vector3(0.8089182f, 6.130035f, 0.2737665f)};

    private Vector3[] _petAngleArr = new Vector3[] { 
        new Vector3(-9.659149f, 76.99492f, 2.21923f),
        new Vector3(0, 90, 0),
        new Vector3(0, 90, 0),
        new Vector3(0, 90, 0)};

    /// <summary>
    /// One slot per enemy, indexed by its place in EnemyModelNameQueue. Only four slots exist, so a
    /// queue longer than four throws IndexOutOfRangeException in Start.
    /// </summary>
    private Vector3[] _enemyPosArr = new Vector3[] {
        new Vector3(1.5f, 0.0f, 0.0f),
        new Vector3(2.5f, 0.0f, 2.0f),
        new Vector3(2.5f, 0.0f, -2.0f),
        new Vector3(3.5f, 0.0f, 0.0f)
    };

    private GameObject _enemyModel;
    private GameObject _petModel;

    /// <summary>
    /// 敌人出场的动作和特效数组
    /// </summary>
    private List<GameObject> _enemyModelList;

    /// <summary>
    /// The enemies and the pet must be spawned and their Animators assigned before playEffects and
    /// the first Invoke, because every later step reads _petModelAnimator and _enemyModelList.
    /// </summary>
    void Start()
    {
        MyCamera.transform.localPosition = _cameraPosArr[0];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);
        UIParent.transform.localPosition = _containerPosArr[0];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);

        if (string.IsNullOrEmpty(EnemyModelName))
        {
            EnemyModelName = "YZ_ZD_008_GSQ";
        }

        _enemyModelList = new List<GameObject>();

        for (int i = 0; i < EnemyModelNameQueue.Count; i++)
        {
            string enemyModelName = EnemyModelNameQueue[i];
            // Each queued name is loaded and cloned. If the queue is empty, no enemy exists and fx
            // later fails on _enemyModelList[0].
            GameObject enemyObj = NetworkResources.GetInstance().getPetModelPrefab(enemyModelName);
            GameObject enemyModel = Instantiate(enemyObj) as GameObject;

            // Without includeInactive, only active children are moved to layer 16 here, unlike the
            // pet below, which passes true.
            Transform[] enemyTransformList = enemyModel.GetComponentsInChildren<Transform>();

            foreach (Transform traTest in enemyTransformList)
            {
                traTest.GetComponent<Transform>().gameObject.layer = 16;
            }

            enemyModel.transform.parent = this.UIParent.transform;
            enemyModel.transform.localPosition = _enemyPosArr[i];
            enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0f, -90f, 0f));
            enemyModel.transform.localScale = Vector3.one * 55f;

            // The same enemy controller is loaded for every enemy, so setEnemyState can drive all
            // of them with one integer.
            RuntimeAnimatorController enemyAnimationController = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
            Animator enemyModelAnimator = enemyModel.GetComponent<Animator>();
            enemyModelAnimator.runtimeAnimatorController = enemyAnimationController;
            // Root motion is off, so animation clips do not move the models; positions come only
            // from this script and its tweens.
            enemyModelAnimator.applyRootMotion = false;

            _enemyModelList.Add(enemyModel);
        }

        if (string.IsNullOrEmpty(PetModelName))
        {
            PetModelName = "YZ_ZD_017_GSQ";
        }
        GameObject prefObj = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
        _petModel = Instantiate(prefObj) as GameObject;

        // Passing true also includes inactive children in the layer change.
        Transform[] transformList = _petModel.GetComponentsInChildren<Transform>(true);

        foreach (Transform traT in transformList)
        {
            traT.GetComponent<Transform>().gameObject.layer = 16;
        }

        _petModel.transform.parent = this.UIParent.transform;
        _petModel.transform.localPosition = _petPosArr[0];
        _petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[0]);
        _petModel.transform.localScale = Vector3.one * 55f;

        RuntimeAnimatorController petAnimationController = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
        _petModelAnimator = _petModel.GetComponent<Animator>();
        _petModelAnimator.runtimeAnimatorController = petAnimationController;
        _petModelAnimator.applyRootMotion = false;

        //开始播放所有的动作
        this.playEffects();

        // Timeline through the timers alone: hitForward at 0.2 s, changeContainer1 at 1.2 s,
        // hitBack at 1.6 s, changeCamera1 at 2.1 s, jump at 2.4 s, rush at 2.7 s, fx about 2.8 s
        // after the 0.1 s tween, changeCamera3 and run at 4.8 s, JAtk at 5.4 s, changeCamera5 at
        // 6.3 s, flyAway at 8.8 s and destroyAll about 10.1 s. Invoke and iTween find methods by
        // name, so renaming a step breaks the chain without a compile error.
        this.Invoke("hitForward", 0.2f);
    }

    private void playEffects()
    {
        this.GetComponent<EffectsManager>().playEffects(_petModel);
    }

    /// <summary>
    /// Two timers start here: the enemies react at 0.7 s, while the container move starts at 1 s.
    /// </summary>
    private void hitForward()
    {
        _petModelAnimator.SetInteger("state", 1);
        this.Invoke("changeContainer1", 1f);
        this.Invoke("enemyHit", 0.7f);
    }

    /// <summary>
    /// Puts every enemy in state 5, then in state 6 after 0.4 s. It is reached both after
    /// hitForward and after JAtk.
    /// </summary>
    private void enemyHit()
    {
        this.setEnemyState(5);
        this.Invoke("resetEnemyState", 0.4f);
    }

    private void resetEnemyState()
    {
        this.setEnemyState(6);
    }

    private void changeContainer1()
    {
        // islocal makes the tween target UIParent's local position and rotation, the same space
        // Start used with these arrays.
        iTween.MoveTo((GameObject)this.UIParent, iTween.Hash(new object[]{
			"position",
			this._containerPosArr[1],
			"time",
			0.5f,
			"islocal",
			true
		}));
        // oncompletetarget sends hitBack to this object; otherwise iTween would send the message
        // to UIParent.
        iTween.RotateTo((GameObject)this.UIParent, iTween.Hash(new object[]{
			"rotation",
			this._containerAngleArr[1],
			"time",
			0.5f,
			"islocal",
			true,
			"oncomplete",
			"hitBack",
			"oncompletetarget",
			this.gameObject
		}));

        // hitBack is also scheduled here at 0.4 s, before the 0.5 s rotation ends, so it is
        // reached both from this timer and from the oncomplete message.
        this.Invoke("hitBack", 0.4f);
    }

    private void hitBack()
    {
        _petModelAnimator.SetInteger("state", 2);
        this.Invoke("changeCamera1", 0.5f);
    }

    private void changeCamera1()
    {
        this.MyCamera.transform.localPosition = _cameraPosArr[1];
        this.MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[1]);

        this.Invoke("jump", 0.3f);
    }

    private void jump()
    {
        _petModelAnimator.SetInteger("state", 3);
        this.Invoke("rush", 0.3f);
    }

    private void rush()
    {
        // A 0.1 s linear move to _petPosArr[1]. fx runs only when the tween finishes, so this step
        // has no timer of its own.
        iTween.MoveTo((GameObject)this._petModel, iTween.Hash(new object[]{
			"position",
			this._petPosArr[1],
			"time",
			0.1f,
			"easetype",
			iTween.EaseType.linear,
			"islocal",
			true,
			"oncomplete",
			"fx",
			"oncompletetarget",
			this.gameObject
		}));
    }

    private void fx()
    {
        // LookAt aims the whole pet transform at the first enemy's world position, replacing the
        // rotation set in Start.
        this._petModel.transform.LookAt(_enemyModelList[0].transform.position);
        _petModelAnimator.SetInteger("state", 4);

        this.Invoke("changeCamera2", 1f);
        this.Invoke("enemyHits", 0.5f);
    }

    private void changeCamera2()
    {
        // The camera move takes 0.8 s and changeCamera3 follows at 1 s, so the next cut happens
        // after the move has ended.
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash(new object[]{
			"position",
			this._cameraPosArr[2],
			"time",
			0.8f,
			"islocal",
			true
		}));
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash(new object[]{
			"rotation",
			this._cameraAngleArr[2],
			"time",
			0.8f,
			"islocal",
			true
		}));

        this.Invoke("changeCamera3", 1f);
    }

    private void changeCamera3()
    {
        this.MyCamera.transform.localPosition = _cameraPosArr[3];
        this.MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[3]);

        // run is called directly, so the pet starts moving in the same frame as the camera cut.
        _petModelAnimator.SetInteger("state", 5);
        this.run();
    }

    private void run()
    {
        iTween.MoveTo(this._petModel, iTween.Hash(new object[]{
			"position",
			this._petPosArr[2],
			"time",
			0.8f,
			"easetype",
			iTween.EaseType.linear,
			"islocal",
			true
		}));

        // JAtk fires at 0.6 s, while the 0.8 s move to _petPosArr[2] is still running.
        this.Invoke("JAtk", 0.6f);
    }

    private void JAtk()
    {
        _petModelAnimator.SetInteger("state", 6);

        this.Invoke("enemyHit", 0.8f);
        this.Invoke("changeCamera4", 0.4f);
    }

    private void changeCamera4()
    {
        this.MyCamera.transform.localPosition = _cameraPosArr[4];
        this.MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[4]);

        this.Invoke("changeCamera5", 0.5f);
    }

    private void changeCamera5()
    {
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash(new object[]{
			"position",
			this._cameraPosArr[5],
			"time",
			0.8f,
			"islocal",
			true
		}));
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash(new object[]{
			"rotation",
			this._cameraAngleArr[5],
			"time",
			0.8f,
			"islocal",
			true
		}));

        _petModelAnimator.SetInteger("state", 7);

        this.Invoke("enemyHits1", 0.5f);
        this.Invoke("flyAway", 2.5f);
    }

    /// <summary>
    /// enemyHits and enemyHits1 both set state 1 and later 0 through resetEnmeyIdle1. They differ
    /// only in holding state 1 for 1.5 s or for 1 s.
    /// </summary>
    private void enemyHits()
    {
        this.setEnemyState(1);
        this.Invoke("resetEnmeyIdle1", 1.5f);
    }

    private void enemyHits1()
    {
        this.setEnemyState(1);
        this.Invoke("resetEnmeyIdle1", 1f);
    }

    private void resetEnmeyIdle1()
    {
        this.setEnemyState(0);
    }

    /// <summary>
    /// The enemies get state 7 while the pet switches to state 8 and moves to _petPosArr[3] in 0.3
    /// s. destroyAll follows 1.3 s later.
    /// </summary>
    private void flyAway()
    {
        this.setEnemyState(7);
        _petModelAnimator.SetInteger("state", 8);

        iTween.MoveTo(_petModel, iTween.Hash(new object[]{
			"position",
			this._petPosArr[3],
			"time",
			0.3f,
			"easetype",
			iTween.EaseType.linear,
			"islocal",
			true
		}));

        this.Invoke("destroyAll", 1.3f);
    }

    /// <summary>
    /// The callback runs before Destroy, and Destroy takes effect at the end of the frame, so the
    /// callback can still read this object.
    /// </summary>
    private void destroyAll()
    {
        MusicController.Instance.Stop();

        if (this.callback != null)
        {
            this.callback();
        }
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Sets the same integer on each enemy's Animator in list order. With an empty list it does
    /// nothing.
    /// </summary>
    private void setEnemyState(int state){

        foreach(GameObject enemyObj in _enemyModelList)
        {
            Animator enemyAnimator = enemyObj.GetComponent<Animator>();
            enemyAnimator.SetInteger("state", state);
        }
    }
}
