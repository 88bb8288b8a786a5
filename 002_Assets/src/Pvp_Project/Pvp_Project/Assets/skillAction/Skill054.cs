/*
 * Plays a scripted close-up of a pet skill in which the pet flies along a scene path and fires at
 * the enemies. Start places the camera and UIParent at keyframe 0, spawns each name in
 * EnemyModelNameQueue and then the pet under UIParent with skill animator controllers, and
 * schedules atk1. Control passes from step to step through Invoke delays and iTween oncomplete
 * callbacks, and each step sets the pet Animator's integer "state" or moves the camera or
 * container. setEnemyState drives every enemy with one state value. The run ends in destroyAll
 * about 9.5 seconds after Start if the tweens finish on time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class Skill054 : CloseUp
{
    Animator _petModelAnimator;

	Animator _enemyModelAnimator;

    public GameObject UIParent;
    public Camera MyCamera;
    private GameObject _enemyModel;
    private GameObject _petModel;
    private string _modePath = "Prefabs/Pet/pet_alone/";
    
    private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
    private string _animatorPetPath = "animator/YZ_ZD_054_packet_skill";
    
    /// <summary>
    /// Camera shots paired by index with _cameraAngleArr; indices 0 to 3 are used, and the camera
    /// returns to index 1 after the fly cut.
    /// </summary>
    private Vector3[] _cameraPosArr = new Vector3[]{
        new Vector3(10.40902f,5.533799f,0.4196787f),
        new Vector3(3.436184f,1.682216f,-7.077443f),
        new Vector3(-7.615132f,2.454852f,-11.12355f),
        new Vector3(2.059692f,1.664697f,-4.146431f),
        new Vector3(-1.546224f,4.776717f,7.19724f),
        new Vector3(-4.746735f,1.999054f,1.986973f),
        new Vector3(0.9255676f,2.506271f,5.720005f)};
    private Vector3[] _cameraAngleArr = new Vector3[]{
        new Vector3(22.18283f,-88.03235f,0),
        new Vector3(3.614275f,-20.34628f,-3.763672f),
        new Vector3(3.614275f,-20.34628f,-3.763702f), 
        new Vector3(-0.5812378f,-85.66727f,1.226839f),
        new Vector3(16.61067f,153.1685f,1.311271f), 
        new Vector3(4.488836f,136.6924f,2.48105f),
        new Vector3(22.65648f,161.711f,-6.30957f)};
    /// <summary>
    /// UIParent keyframes paired with _containerAngleArr; only indices 0 to 2 are read, and 0 and 1
    /// differ only in rotation.
    /// </summary>
    private Vector3[] _containerPosArr = new Vector3[]{
        new Vector3(0,0,0f), 
        new Vector3(0,0,0f), 
        new Vector3(0,0,0),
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
        new Vector3(0,14.8429f,0f),
        new Vector3(0,-18.30173f,0f),
        new Vector3(0.0445658f,66.09436f,-0.1618652f),
        new Vector3(0,-63.39832f,0f),
        new Vector3(0,-14.41101f,0),
        new Vector3(0,8.923618f,0),
        new Vector3(0,38.94874f,0),
        new Vector3(0,-30.34332f,4.5825f),
        new Vector3(11.7097f,-4.839111f,3.774755f),
        new Vector3(-3.876343f,100.8109f,12.08032f)};
    private Vector3[] _petPosArr = new Vector3[]{
        new Vector3(2.5f,0,0f), 
        new Vector3(-6.65f,0,0f), 
        new Vector3(-1.495184f,0,0f),
        new Vector3(0.8089182f,6.130035f,0.2737665f)};
    /// <summary>
    /// The pet starts at x 2.5, turned -90 degrees, toward enemies placed at negative x below.
    /// </summary>
    private Vector3[] _petAngleArr = new Vector3[]{
        new Vector3(0,-90,0f), 
        new Vector3(0,90,0f), 
        new Vector3(0,90,0f),
        new Vector3(0,-90,0f)};
    /// <summary>
    /// Spawn slot for each queued enemy name, so at most four names fit; slot 0 is the target of
    /// the LookAt in flyEnd.
    /// </summary>
    private Vector3[] _enemyPosArr = new Vector3[]{
        new Vector3(-10f,0,0f),
        new Vector3(-11f,0,-2.5f),
        new Vector3(-11f,0,2.5f),
        new Vector3(-13f,0,0f)
    };
    private List<GameObject> _enemyModelList;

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
        List<string> enemyModelList = EnemyModelNameQueue;
        for (int j = 0; j < enemyModelList.Count; j++)
        {
            string enemyModelName = enemyModelList[j];
            GameObject modeLPrefab = NetworkResources.GetInstance().getPetModelPrefab(enemyModelName);
            _enemyModel = UnityEngine.Object.Instantiate(modeLPrefab) as GameObject;
            Transform[] ts = _enemyModel.GetComponentsInChildren<Transform>();

            foreach (Transform child in ts)
            {
                child.gameObject.layer = 16;
            }

            _enemyModel.transform.parent = UIParent.transform;
            _enemyModel.transform.localPosition = _enemyPosArr[j];
            // Enemies turn +90 degrees, opposite to the pet's -90, so the two sides face each
            // other across the container.
            _enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0f));
            _enemyModel.transform.localScale = Vector3.one * 55;
            RuntimeAnimatorController animatorEnemy = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;

            _enemyModelAnimator = _enemyModel.GetComponent<Animator>();
            _enemyModelAnimator.runtimeAnimatorController = animatorEnemy;
            _enemyModelAnimator.applyRootMotion = false;
            _enemyModelList.Add(_enemyModel);

        }


        if (string.IsNullOrEmpty(PetModelName))
        {
            PetModelName = "YZ_ZD_054_GSP";
        }
        GameObject petModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
        _petModel = UnityEngine.Object.Instantiate(petModelPrefab) as GameObject;
        // Passing true also moves inactive pet children to layer 16, unlike the enemy loop above.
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

        playEffects();

        // Start of the timed chain; steps are named by string, so renaming a step breaks the
        // sequence silently.
        Invoke("atk1", 0.5f);
	}
	//特效开启
    private void playEffects()
    {
		gameObject.GetComponent<EffectsManager> ().playEffects (_petModel);
    }

	void atk1()
	{
		_petModelAnimator.SetInteger("state",1);
        // changeCamera1 runs 1s after state 1, about 1.5s after Start.
        Invoke("changeCamera1", 1f);
	}
    void changeCamera1()
    {
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[1], "time", 1f, "islocal", true, "easetype", iTween.EaseType.linear));
        // Only the rotate tween carries oncomplete, sent to this object, so changeCamera2 fires
        // once, when the 1s turn ends.
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[1], "time", 1f, "islocal", true, "easetype", iTween.EaseType.linear,"oncomplete","changeCamera2","oncompletetarget",this.gameObject));
        // atk2 runs at once, so the second strike overlaps the container turn.
        atk2();
    }
    void atk2()
    {
        _petModelAnimator.SetInteger("state", 2);
        // Enemies enter state 1 0.2s into the strike and stay in it until changeCamera3 sets them
        // back to 0.
        Invoke("enemyBigHit", 0.2f);
    }
    void changeCamera2()
    {
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[2], "time", 1f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[2], "time", 1f, "islocal", true, "easetype", iTween.EaseType.linear, "oncomplete", "changeCamera3", "oncompletetarget", this.gameObject));
    }
    void changeCamera3()
    {
        // Clears the big-hit state set after atk2 before the camera cut.
        setEnemyState(0);
        MyCamera.transform.localPosition = _cameraPosArr[1];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[1]);
        ready();
        // The ready pose is held for 1s before take-off, about 4.5s after Start.
        Invoke("fly", 1f);
    }
    void ready()
    {
        _petModelAnimator.SetInteger("state", 3);
    }
    void fly()
    {
        _petModelAnimator.SetInteger("state", 4);
        // The pet follows the path named FlyPath over 2s. With movetopath false, iTween adds no
        // lead-in curve from the pet's current position, and orienttopath turns the pet along the
        // path. flyEnd fires on arrival, about 6.5s after Start.
        iTween.MoveTo(_petModel, iTween.Hash("path", iTweenPath.GetPath("FlyPath"), "time", 2f, "movetopath", false, "orienttopath", true, "easetype", iTween.EaseType.linear,"oncomplete","flyEnd","oncompletetarget",this.gameObject));
        // The camera move starts with the flight, not after it.
        changeCamera4();
    }
    void changeCamera4()
    {
		iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[2], "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash("rotation", _cameraAngleArr[2], "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
        // Enemies flinch 0.3s in, as the 0.3s camera move ends, and the camera goes back to shot 1
        // at 0.8s while the pet is still flying.
        Invoke("enemyHitBack", 0.3f);
        Invoke("changeCamera5", 0.8f);
    }
    void changeCamera5()
    {
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[1], "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash("rotation", _cameraAngleArr[1], "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
        
    }
    void ReadyShot()
    {
        _petModelAnimator.SetInteger("state", 5);
    }
    void shot()
    {
        _petModelAnimator.SetInteger("state", 6);
        // Only x is tweened, to local 12, so y and z stay where the flight path left the pet.
        iTween.MoveTo(_petModel, iTween.Hash("x",12, "time", 0.5f, "easetype", iTween.EaseType.linear, "islocal", true));
        // Enemies go to state 7 in the same frame as the shot, and nothing resets them afterwards.
        setEnemyState(7);
    }
    void flyEnd()
    {
        // Needs at least one spawned enemy; with an empty queue, index 0 throws.
        _petModel.transform.LookAt(_enemyModelList[0].transform);
        ReadyShot();
        Invoke("shot", 1.3f);
        // shot follows at +1.3s and the final cut at +2s, then destroyAll 1s later, which is about
        // 7.8s, 8.5s and 9.5s after Start.
        Invoke("changeCamera6", 2f);
    }

    void changeCamera6()
    {
        MyCamera.transform.localPosition = _cameraPosArr[3];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[3]);
        Invoke("destroyAll", 1f);
    }
    void enemyBigHit()
    {
        setEnemyState(1);
    }
    void enemyHitBack()
    {
        // Flinch: state 5, then state 6 one second later.
        setEnemyState(5);
        Invoke("resetEnemyState", 1f);
    }
    void resetEnemyState()
    {
        setEnemyState(6);
    }
    void setEnemyState(int state)
    {
        foreach (GameObject enemyModel in _enemyModelList)
        {
            Animator enemyModelAnimator = enemyModel.GetComponent<Animator>();
            enemyModelAnimator.SetInteger("state", state);
        }


    }
    void destroyAll()
    {
		// The callback runs before Destroy, which completes at the end of the frame.
		MusicController.Instance.Stop();
        if (callback != null)
        {
            callback();
        }
        Destroy(this.gameObject);
    }
}
