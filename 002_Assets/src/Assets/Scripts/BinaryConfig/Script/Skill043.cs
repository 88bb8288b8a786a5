/*
 * Plays a close-up in which a pet closes in on a single enemy, strikes it and blows it away,
 * driven by timed steps. Start spawns both models as children of this object, attaches the fire
 * effects to tagged parts of the pet and schedules SetFX018. From there each step either schedules
 * the next one with Invoke or hands control to FixedUpdate. While _updateAction is set,
 * FixedUpdate changes the orthographic camera size and calls the next step when a size limit is
 * reached. The last step, DestoryMe, cancels pending timers, stops the music, runs the inherited
 * callback and destroys this object.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill043 : CloseUp
{
    private Animator _petModelAnimator;
    private Animator _enemyModelAnimator;
    private bool _updateAction = false;

    private string _modelPath = "Prefabs/Pet/pet_alone/";
    private string _animatorPetPath = "animator/BigSkillWrestle";
    private string _animatorEnemyPath = "animator/BigSkillEnemyHit";

    /// <summary>
    /// Local Euler angles for CameraParentObj: entry 0 is used in Start, 1 as the 1.5 s
    /// TweenRotation target, 2 in SetCameraStep2, 3 in SetCameraStep4 and 4 in SetCameraStep5.
    /// </summary>
    private Vector3[] _cameraV3Arr = new Vector3[]{
        new Vector3(13, 153, 12),
        new Vector3(13, 57, 12),
        new Vector3(13, -70, -4.5f),
        new Vector3(22.49f, -8.8f, -4.75f),
		 new Vector3(11.46254f, 123.805f, -1.114288f)};

    /// <summary>
    /// Size limits read by FixedUpdate: entry 0 ends the growth in step 0, and entry 2 ends the
    /// shrink in step 3.
    /// </summary>
    private float[] _cameraSizeArr = new float[] { 5f, 5f, 3.5f, 2.5f };
    /// <summary>
    /// Holds -1 until SetFX018 runs. FixedUpdate acts only on steps 0 and 3; any other value leaves
    /// the camera size unchanged.
    /// </summary>
    private int _animationStep = -1;

    public GameObject CameraParentObj;
    public Camera CameraObj;
    public GameObject BombObj;
    public GameObject LineObj;
    public GameObject HitObj;
    public GameObject SuperObj;
    public GameObject BombAHitObj;
	public GameObject JuQi;
    /// <summary>
    /// Two fire effects set from outside the script. Start reparents them to the pet parts tagged
    /// AttackVFX and AttackVFXRight.
    /// </summary>
    public Transform[] _fire = new Transform[2];

    private GameObject _enemyModel;
    private GameObject _petModel;
    public List<Transform> soundList;

    

    void Start()
    {
        CameraParentObj.transform.localRotation = Quaternion.Euler(_cameraV3Arr[0]);

        if (string.IsNullOrEmpty(PetModelName))
        {
            PetModelName = "YZ_ZD_043_QT";
        }

        if (string.IsNullOrEmpty(EnemyModelName))
        {
            EnemyModelName = "YZ_ZD_022_GSP";
        }

        GameObject enemyObj = NetworkResources.GetInstance().getPetModelPrefab(EnemyModelName);
        _enemyModel = Instantiate(enemyObj) as GameObject;

        Transform[] enemyTransformList = _enemyModel.GetComponentsInChildren<Transform>();

        foreach (Transform traTest in enemyTransformList)
        {
            traTest.GetComponent<Transform>().gameObject.layer = 16;
        }

        // The enemy starts 14 units in front of the pet (z 12 against z -2) and is turned 180
        // degrees to face it. SetCameraStep1 later slides them to z 2 and z 0.
        _enemyModel.transform.parent = this.transform;
        _enemyModel.transform.localPosition = new Vector3(0, 0, 12);
        _enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        _enemyModel.transform.localScale = Vector3.one * 55f;

        RuntimeAnimatorController enemyAnimationController = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
        _enemyModelAnimator = _enemyModel.GetComponent<Animator>();
        _enemyModelAnimator.runtimeAnimatorController = enemyAnimationController;
        _enemyModelAnimator.applyRootMotion = false;

        GameObject prefObj = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
        _petModel = Instantiate(prefObj) as GameObject;

        Transform[] transformList = _petModel.GetComponentsInChildren<Transform>(true);

        foreach (Transform traT in transformList)
        {
            traT.GetComponent<Transform>().gameObject.layer = 16;
        }

        _petModel.transform.parent = this.transform;

        _petModel.transform.localPosition = new Vector3(0, 0, -2);
        _petModel.transform.localRotation = Quaternion.identity;
        _petModel.transform.localScale = Vector3.one * 55f;

        RuntimeAnimatorController petAnimationController = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
        _petModelAnimator = _petModel.GetComponent<Animator>();
        _petModelAnimator.runtimeAnimatorController = petAnimationController;
        _petModelAnimator.applyRootMotion = false;
        // State 1 is set as soon as the controller is assigned, so the pet's first clip starts
        // before any timed step.
        _petModelAnimator.SetInteger("state", 1);

        // SuperObj is parented first, so its active descendants are searched too. If several
        // transforms carry the same tag, the last one found keeps that fire effect.
        SuperObj.transform.parent = _petModel.transform;
        Transform[] transformListNew = _petModel.GetComponentsInChildren<Transform>();
        foreach (Transform tra in transformListNew)
        {
            if (tra.tag == "AttackVFX")
            {
                _fire[0].parent = tra;
                // The offsets are applied after reparenting, so they are relative to the tagged
                // transform.
                _fire[0].localPosition = new Vector3(-0.002773224f, -2.988148e-06f, 0.0009736374f);
                _fire[0].localRotation = Quaternion.Euler(new Vector3(-38.69125f, 19.29881f, -179.9253f));
            }
            else if (tra.tag == "AttackVFXRight")
            {
                _fire[1].parent = tra;
                _fire[1].localPosition = new Vector3(-0.003829469f, -0.0002964938f, -0.003037389f);
                _fire[1].localRotation = Quaternion.Euler(new Vector3(-6.978058f, 39.15165f, 140.985f));
            }
            // This name check runs for every transform, whether or not it matched a tag above.
            if (tra.name == "dihuo" || tra.name == "diyan")
            {
                NGUITools.SetActive(tra.gameObject,false);
            }
        }

        this.Invoke("SetFX018", 0.5f);
    }

    /// <summary>
    /// Worked example: step 0 stops at the first size at or above 5, and step 3 then subtracts 0.03
    /// per fixed step, so going from 5 down to 3.5 takes about 50 steps. _updateAction is cleared
    /// before the next step is called, so each handover happens once.
    /// </summary>
    void FixedUpdate()
    {
        if (_updateAction)
        {
            if (_animationStep == 0)
            {
                CameraObj.orthographicSize = CameraObj.orthographicSize + 0.06f;

                if (CameraObj.orthographicSize >= _cameraSizeArr[0])
                {
                    _updateAction = false;
                    SetCameraStep0();
                }
            }
            if (_animationStep == 3)
            {
                CameraObj.orthographicSize = CameraObj.orthographicSize - 0.03f;

                if (CameraObj.orthographicSize <= _cameraSizeArr[2])
                {
                    _updateAction = false;
                    SetCameraStep5();
                }
            }
        }
    }

    /// <summary>
    /// SuperObj is moved under the transform named Bip01 Spine before it gets its local pose, so
    /// the pose is relative to that transform. If no such transform exists, it stays under the pet
    /// with the same pose.
    /// </summary>
    private void SetFX018()
    {
        NGUITools.SetActive(SuperObj, true);
        Transform[] transformListNew = _petModel.GetComponentsInChildren<Transform>();
        foreach (Transform tra in transformListNew)
        {
            if(tra.name == "Bip01 Spine")
            {
                SuperObj.transform.parent = tra;
            }
        }
        // Unity's bool test is false for both null and destroyed objects, so a missing fire effect
        // is skipped.
        if (_fire[0])
        {
            NGUITools.SetActive(_fire[0].gameObject, true);
        }
        if(_fire[1])
        {
            NGUITools.SetActive(_fire[1].gameObject, true);
        }

        SuperObj.transform.localPosition = new Vector3(-0.01496293f, -0.002579802f, 0f);
        SuperObj.transform.localRotation = Quaternion.Euler(new Vector3(80.92203f, 119.6529f, -62.35419f));

        // Starts the step 0 size growth; the chain continues from FixedUpdate, not from a timer.
        _updateAction = true;
        _animationStep = 0;

        this.playEffects();
    }

    private void playEffects()
    {
        this.GetComponent<EffectsManager>().playEffectsSound(soundList);
    }

    private void SetCameraStep0()
    {
        this.SetCameraStep1();
    }

    private void SetCameraStep1()
    {
        NGUITools.SetActive(LineObj, true);
        // NGUI's TweenPosition changes the local position, so both models slide within this object
        // over 0.2 s, the same time as the Invoke delay below.
        TweenPosition.Begin(_enemyModel, 0.2f, new Vector3(0, 0, 2f));
        TweenPosition.Begin(_petModel, 0.2f, Vector3.zero);
        this.Invoke("SetActionAndFX019", 0.2f);
    }

    private void SetActionAndFX019()
    {
        NGUITools.SetActive(HitObj, true);
        TweenRotation.Begin(CameraParentObj, 1.5f, Quaternion.Euler(_cameraV3Arr[1]));
        this._enemyModelAnimator.SetInteger("state",1);
        this._petModelAnimator.SetInteger("state", 2);

        // Step 1 keeps FixedUpdate idle during the 1.5 s rotation, and SetCameraStep2 then snaps
        // to angle 2.
        this.Invoke("SetCameraStep2", 1.5f);
        _updateAction = true;
        _animationStep = 1;
    }

    private void SetCameraStep2()
    {
        _updateAction = true;
        _animationStep = 2;
        CameraParentObj.transform.localRotation = Quaternion.Euler(_cameraV3Arr[2]);
        // Step 2 is replaced by step 3 within the same call, so FixedUpdate never sees 2 and the
        // shrink starts on the next fixed step.
        this.SetCameraStep3();
    }

    private void SetCameraStep3()
    {
        _updateAction = true;
        _animationStep = 3;
    }

    private void SetCameraStep4()
    {
        _updateAction = true;
        _animationStep = 4;
        CameraParentObj.transform.localPosition = new Vector3(-0.9f, 1.384f, 1.56f);
        CameraParentObj.transform.localRotation = Quaternion.Euler(_cameraV3Arr[3]);
        CameraObj.orthographicSize = 5;
    }

    private void SetCameraStep5()
    {
        NGUITools.SetActive(HitObj, false);
         this._enemyModelAnimator.SetInteger("state", 0);
         this._petModelAnimator.SetInteger("state", 3);

        CameraObj.transform.localPosition = new Vector3(0, 0, -10);
        CameraParentObj.transform.localPosition = new Vector3(-0.1889931f, 1.638651f, 2.529078f);
        CameraParentObj.transform.localRotation = Quaternion.Euler(_cameraV3Arr[4]);
        this.Invoke("SetAHitStop", 1f);
    }

    private void SetAHitStop()
    {
        this._petModelAnimator.SetInteger("state", 4);

        this.Invoke("SetAHitStart", 0.1f);
    }

    private void SetAHitStart()
    {
        if (_fire[0])
        {
            NGUITools.SetActive(_fire[0].gameObject, false);
        }
        if (_fire[1])
        {
            NGUITools.SetActive(_fire[1].gameObject, false);
        }
        this._enemyModelAnimator.SetInteger("state", 2);

        NGUITools.SetActive(BombAHitObj, true);
        this.Invoke("SetAHit", 0.2f);
    }

    private void SetAHit()
    {
        // The enemy is pushed to z 5.5 over 0.3 s, while Bomb fires at 0.2 s, before the push
        // ends.
        TweenPosition.Begin(_enemyModel, 0.3f, new Vector3(0, 0, 5.5f));
        this.Invoke("Bomb", 0.2f);
    }

    private void Bomb()
    {
        NGUITools.SetActive(BombObj, true);
        this.Invoke("DestoryEnemy", 0.4f);
    }

    private void DestoryEnemy()
    {
        // The enemy is destroyed 0.4 s after the bomb appears, and DestoryMe waits another 0.5 s.
        NGUITools.Destroy(_enemyModel);
        this.Invoke("DestoryMe", 0.5f);
    }

    private void DestoryMe()
    {
        // Drops any timers still pending on this component. The callback still runs before
        // Destroy.
        CancelInvoke();

        MusicController.Instance.Stop();

        if (this.callback != null)
        {
            this.callback();
        }
        GameObject.Destroy(this.gameObject);
    }


}
