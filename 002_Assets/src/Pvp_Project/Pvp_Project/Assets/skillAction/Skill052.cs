/*
 * Plays a scripted close-up of a pet's multi-hit skill. Start spawns one enemy model per name in
 * EnemyModelNameQueue and then the pet model under UIParent, gives each a skill animator
 * controller, and starts a timed chain. Each step sets the pet Animator's integer "state" and
 * schedules the next step by Invoke or by an iTween oncomplete callback, while camera cuts and
 * UIParent tweens reframe the shot. Enemy reactions go through setEnemyState, which pushes one
 * state to every spawned enemy at once. The chain ends in destroyAll, about 9.9 seconds after
 * Start if every tween finishes on time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class Skill052 : CloseUp
{
    Animator _petModelAnimator;

	Animator _enemyModelAnimator;

    public GameObject UIParent;
    public Camera MyCamera;
    private GameObject _enemyModel;
    private GameObject _petModel;
    private string _modePath = "Prefabs/Pet/pet_alone/";
    
    private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
    private string _animatorPetPath = "animator/YZ_ZD_052_packet_skill";
    
    /// <summary>
    /// Camera shots indexed by step: entry i here pairs with entry i of _cameraAngleArr (Euler
    /// degrees, local to the camera's parent), and the sequence reads indices 0 to 4.
    /// </summary>
    private Vector3[] _cameraPosArr = new Vector3[]{
        new Vector3(-2.356396f,3.576314f,-5.613722f),
        new Vector3(-2.125437f,2.222835f,5.014025f),
        new Vector3(10.8517f,4.163324f,5.25028f),
        new Vector3(13.42578f,3.601572f,-0.6534979f),
        new Vector3(-1.546224f,4.776717f,7.19724f),
        new Vector3(-4.746735f,1.999054f,1.986973f),
        new Vector3(0.9255676f,2.506271f,5.720005f)};
    private Vector3[] _cameraAngleArr = new Vector3[]{
        new Vector3(23.48843f,17.59236f,-2.092087f),
        new Vector3(7.451323f,131.2718f,-1.474854f),
        new Vector3(26.59914f,-116.5654f,2.055604f), 
        new Vector3(12.36432f,-81.71146f,3.319323f),
        new Vector3(16.61067f,153.1685f,1.311271f), 
        new Vector3(4.488836f,136.6924f,2.48105f),
        new Vector3(22.65648f,161.711f,-6.30957f)};
    /// <summary>
    /// Local pose keyframes for UIParent, the container that holds every spawned model, so moving
    /// it moves pet and enemies together; entries pair by index with _containerAngleArr, and only
    /// indices 0 to 3 are read.
    /// </summary>
    private Vector3[] _containerPosArr = new Vector3[]{
        new Vector3(0,0,0f), 
        new Vector3(0,0,0f), 
        new Vector3(1.750885f,0,0.5167359f),
        new Vector3(1.750885f,0,0.5167359f),
        new Vector3(0.1833594f,1.015279f,-0.6615764f),
        new Vector3(0.6204959f,1.015279f,-2.362756f),
        new Vector3(0.2102104f,1.015279f,-1.284426f),
        new Vector3(0.2102104f,1.015279f,-1.284426f),
        new Vector3(17.14819f,1.315638f,8.464882f),
        new Vector3(6.391964f,-1.62235f,12.19285f),
        new Vector3(-1.749924f,-3.64926f,23.36073f)};
    private Vector3[] _containerAngleArr = new Vector3[]{
        new Vector3(0,0,0f),
        new Vector3(0,173.5594f,0f),
        new Vector3(0,151.8419f,0f),
        new Vector3(0.0445658f,66.09436f,-0.1618652f),
        new Vector3(0,-63.39832f,0f),
        new Vector3(0,-14.41101f,0),
        new Vector3(0,8.923618f,0),
        new Vector3(0,38.94874f,0),
        new Vector3(0,-30.34332f,4.5825f),
        new Vector3(11.7097f,-4.839111f,3.774755f),
        new Vector3(-3.876343f,100.8109f,12.08032f)};
    /// <summary>
    /// Local pet poses under UIParent, paired by index with _petAngleArr; index 0 is the spawn
    /// pose, and 1 and 2 are targets of the pet's iTween moves.
    /// </summary>
    private Vector3[] _petPosArr = new Vector3[]{
        new Vector3(-1.5f,0,0f), 
        new Vector3(-6.65f,0,0f), 
        new Vector3(-1.495184f,0,0f),
        new Vector3(0.8089182f,6.130035f,0.2737665f)};
    private Vector3[] _petAngleArr = new Vector3[]{
        new Vector3(0,90,0f), 
        new Vector3(0,90,0f), 
        new Vector3(0,90,0f),
        new Vector3(0,-90,0f)};
    /// <summary>
    /// Spawn slot for each enemy, picked by its index in EnemyModelNameQueue, so the queue must
    /// hold at most four names or the lookup throws.
    /// </summary>
    private Vector3[] _enemyPosArr = new Vector3[]{
        new Vector3(1f,0,0f),
        new Vector3(0.5f,0,-2f),
        new Vector3(1.5f,0,2.5f),
        new Vector3(3.2f,0,0f)
    };
    /// <summary>
    /// Filled in Start and read by setEnemyState and backEnemys, which run only from Invoke calls
    /// scheduled after Start, so the list is set before they iterate it.
    /// </summary>
    private List<GameObject> _enemyModelList;

	void Start()
	{
        // Camera and container are reset to keyframe 0 before spawning, so the models are placed
        // against the starting shot.
        MyCamera.transform.localPosition = _cameraPosArr[0];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);
        
        UIParent.transform.localPosition = _containerPosArr[0];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);

        if (string.IsNullOrEmpty(EnemyModelName))
        {
            EnemyModelName = "YZ_ZD_008_GSQ";
        }
        _enemyModelList = new List<GameObject>();
        List<string> enemyModelList = EnemyModelNameQueue;
        // One model per queued name; an empty queue spawns no enemies, and the enemy state calls
        // then change nothing.
        for (int j = 0; j < enemyModelList.Count; j++)
        {
            string enemyModelName = enemyModelList[j];
            GameObject modeLPrefab = NetworkResources.GetInstance().getPetModelPrefab(enemyModelName);
            _enemyModel = UnityEngine.Object.Instantiate(modeLPrefab) as GameObject;
            // Without the includeInactive flag only active children move to layer 16; the pet loop
            // below passes true and also covers inactive children.
            Transform[] ts = _enemyModel.GetComponentsInChildren<Transform>();

            foreach (Transform child in ts)
            {
                child.gameObject.layer = 16;
            }

            // Parenting first makes the position, rotation and 55 scale set below relative to
            // UIParent.
            _enemyModel.transform.parent = UIParent.transform;
            _enemyModel.transform.localPosition = _enemyPosArr[j];
            _enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0, -90, 0f));
            _enemyModel.transform.localScale = Vector3.one * 55;
            RuntimeAnimatorController animatorEnemy = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;

            _enemyModelAnimator = _enemyModel.GetComponent<Animator>();
            _enemyModelAnimator.runtimeAnimatorController = animatorEnemy;
            // With root motion off, the animations cannot shift the model, so its position comes
            // only from the arrays and the iTween moves.
            _enemyModelAnimator.applyRootMotion = false;
            // _enemyModel and _enemyModelAnimator end up holding only the last spawned enemy;
            // later code reaches every enemy through this list.
            _enemyModelList.Add(_enemyModel);

        }


        if (string.IsNullOrEmpty(PetModelName))
        {
            PetModelName = "YZ_ZD_052_STD";
        }
        GameObject petModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
        _petModel = UnityEngine.Object.Instantiate(petModelPrefab) as GameObject;
        Transform[] myts = _petModel.GetComponentsInChildren<Transform>(true);

        foreach (Transform child in myts)
        {
            child.gameObject.layer = 16;
        }

        _petModel.transform.parent = UIParent.transform;
        _petModel.transform.localPosition = _petPosArr[0];
        _petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[0]);

        _petModel.transform.localScale = Vector3.one * 55;

        RuntimeAnimatorController animatorPet= Resources.Load(_animatorPetPath) as RuntimeAnimatorController;

        _petModelAnimator = _petModel.GetComponent<Animator>();
        _petModelAnimator.runtimeAnimatorController = animatorPet;
        _petModelAnimator.applyRootMotion = false;

        // The effects receive the pet model, so this call must come after the pet is spawned.
        playEffects();

        // Invoke takes the method by name, so renaming any step method in this chain stops the
        // sequence without a compile error.
        Invoke("atk1", 0.5f);
	}
    private void playEffects() {
        transform.GetComponent<EffectsManager>().playEffects(_petModel);
    }

	/// <summary>
	/// First strike: enemies react 0.6s later and the container starts its 1s turn at 0.8s, which
	/// is about 1.1s and 1.3s after Start.
	/// </summary>
	void atk1()
	{

		_petModelAnimator.SetInteger("state",1);

        Invoke("enemyHit1", 0.6f);
        Invoke("changeCamera1", 0.8f);

	}
    void changeCamera1() 
    { 
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[1], "time", 1f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[1], "time", 1f, "islocal", true, "easetype", iTween.EaseType.linear));
        // atk2 starts 0.2s into the 1s container tween, so the second strike plays while the view
        // is still turning.
        Invoke("atk2", 0.2f);

    }
    void atk2()
    { 

        _petModelAnimator.SetInteger("state", 2);
        Invoke("enemyHit2", 0.6f);
        Invoke("changeCamera2", 1f);
    }
    void changeCamera2()
    {
        MyCamera.transform.localPosition = _cameraPosArr[1];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[1]);
        _petModelAnimator.SetInteger("state", 3);
        // oncompletetarget makes iTween send atk3 to this object rather than to the pet, which has
        // no such method; atk3 fires when the 0.5s dash ends, about 3.0s after Start.
        iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[1], "time", 0.5f, "easetype", iTween.EaseType.linear, "islocal", true, "oncomplete", "atk3", "oncompletetarget", this.gameObject));
    }
    void atk3()
    {
        _petModelAnimator.SetInteger("state", 4);
        Invoke("enemyHit3", 0.6f);
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[2], "time", 2f, "islocal", true, "easetype", iTween.EaseType.linear));
        // Only the rotate tween carries oncomplete, so changeCamera3 runs once, when the 2s turn
        // ends; both tweens share that duration.
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[2], "time", 2f, "islocal", true, "easetype", iTween.EaseType.linear,"oncomplete","changeCamera3","oncompletetarget",this.gameObject));
    }
    void changeCamera3()
    {
        MyCamera.transform.localPosition = _cameraPosArr[2];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[2]);
        _petModelAnimator.SetInteger("state", 5);
        Invoke("changeCamera4", 1f);
    }
    void changeCamera4()
    {
        MyCamera.transform.localPosition = _cameraPosArr[3];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[3]);
        _petModelAnimator.SetInteger("state", 6);

        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[3], "time", 1f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[3], "time", 1f, "islocal", true, "easetype", iTween.EaseType.linear));
        // atk4 is chained to the pet's 0.5s slide, not to the 1s container swing, so the fourth
        // strike starts while the container is still moving.
        iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[2], "time", 0.5f, "easetype", iTween.EaseType.linear, "islocal", true, "oncomplete", "atk4", "oncompletetarget", this.gameObject));

    }
    void atk4()
    {
        _petModelAnimator.SetInteger("state", 7);
        // enemyHit1 is reused for a light hit at 0.5s, before the knock-back at 1.5s.
        Invoke("enemyHit1", 0.5f);
        Invoke("enemyHit4", 1.5f);
        Invoke("changeCamera5", 2.2f);
    }
    void changeCamera5()
    {
        MyCamera.transform.localPosition = _cameraPosArr[4];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[4]);
        // Timing from Start: atk4 at about 6.5s and this cut at 8.7s, so destroyAll runs near
        // 9.9s.
        Invoke("destroyAll", 1.2f);
    }
    void destroyAll()
    {
		// The callback runs before Destroy, and Destroy takes effect at the end of the frame, so
		// the callback still finds this object alive.
		MusicController.Instance.Stop();
        if (callback != null)
        {
            callback();
        }
        Destroy(this.gameObject);
    }
    void backEnemys()
    {
        foreach (GameObject enemyModel in _enemyModelList)
        {
            Vector3 enemyPos = enemyModel.transform.localPosition;
            // Pushes each enemy 10 units further along local x over 0.5s, in step with the
            // knock-back state; for example, a slot at x 1 ends at x 11.
            Vector3 endPos = new Vector3(enemyPos.x + 10f, enemyPos.y, enemyPos.z);
            iTween.MoveTo(enemyModel, iTween.Hash("position", endPos, "time", 0.5f, "easetype", iTween.EaseType.linear, "islocal", true));
        }

    }
    void enemyHit1()
    {
        enemyHit(0.2f);
    }
    void enemyHit2()
    {
        enemyHit(0.2f);
    }
    void enemyHit3()
    {
        enemyBigHit(1.4f);
    }
    void enemyHit4()
    {
        enemyHitBack();
        backEnemys();
    }
    /// <summary>
    /// A big hit holds state 1 for the given time and then returns to 0; with the 1.4s from
    /// enemyHit3, enemies react at about 3.6s and recover near 5.0s.
    /// </summary>
    void enemyBigHit(float time)
    {
        setEnemyState(1);
        Invoke("resetBigEnemyState", time);
    }
    void resetBigEnemyState()
    {
        setEnemyState(0);
    }

    /// <summary>
    /// Light hit: state 5, then state 6 after the given time, which is 0.2s from both callers.
    /// </summary>
    void enemyHit(float time)
    {
        setEnemyState(5);
        Invoke("resetEnemyState", time);
    }
    /// <summary>
    /// Knock-back sets state 7 with no scheduled reset, so enemies stay in it until destroyAll.
    /// </summary>
    void enemyHitBack()
    {
        setEnemyState(7);
    }
    void resetEnemyState()
    {
        setEnemyState(6);
    }
    /// <summary>
    /// Each enemy's Animator is looked up on every call, and all enemies receive the same state in
    /// the same frame.
    /// </summary>
    void setEnemyState(int state)
    {
        foreach (GameObject enemyModel in _enemyModelList)
        {
            Animator enemyModelAnimator = enemyModel.GetComponent<Animator>();
            enemyModelAnimator.SetInteger("state", state);
        }
    }
    
}
