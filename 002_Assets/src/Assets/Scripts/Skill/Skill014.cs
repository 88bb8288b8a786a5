/*
 * Plays a shorter scripted close-up attack with one pet facing a row of enemies. Start places the
 * camera and the UIParent container, spawns the queued enemies and the pet under UIParent, and
 * starts the effects. Then a fixed chain of iTween oncomplete callbacks and Invoke delays swings
 * the container through its pose table, cuts the camera, and advances the pet's animator "state"
 * from 1 to 5. The chain ends in destroyAll about 8.1 seconds after Start, which stops music,
 * invokes callback and destroys this object. Every step is reached by its string name, so renaming
 * any of these methods breaks the chain without a compile error.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill014 : CloseUp
{
    private Animator _petModelAnimator;
    private Animator _enemyModelAnimator;
    public GameObject UIParent;
    public Camera MyCamera;
    private GameObject _enemyModel;
    private GameObject _petModel;

    private List<GameObject> _enemyModelList;

    private string _modePath = "Prefabs/Pet/pet_alone/";
    private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
    private string _animatorPetPath = "animator/YZ_ZD_014_packet_skill";

    /// <summary>
    /// Camera local poses, paired by index with _cameraAngleArr; each is applied as a hard cut
    /// rather than a tween.
    /// </summary>
    private Vector3[] _cameraPosArr = new Vector3[]{
        new Vector3(3.544678f, 1.634506f, -5.629758f),
        new Vector3(0.9292908f, 3.640793f, 7.48688f),
        new Vector3(-3.291931f, -0.6465607f, -6.131299f),
        new Vector3(-3.679626f, 4.327698f, -1.874418f),
        new Vector3(-0.6180115f, 4.548065f, -2.186939f),
        new Vector3(-0.5600281f, 1.178421f, 9.94437f),
        new Vector3(0.9255676f, 2.506271f, 5.720005f)
    };

    private Vector3[] _cameraAngleArr = new Vector3[]{
        new Vector3(0.0f, -37.93048f, 0.0f),
        new Vector3(16.27167f, -159.675f, -1.649017f),
        new Vector3(-16.29626f, 21.29485f, 1.377067f),
        new Vector3(6.462229f, 50.05336f, -6.461945f),
        new Vector3(36.0401f, 78.5384f, -21.97961f),
        new Vector3(-0.2157593f, 164.1719f, -5.820953f),
        new Vector3(22.65648f, 161.711f, -6.30957f)
    };

    /// <summary>
    /// Container local poses, paired by index with _containerAngleArr; entries 1 to 5 are reached
    /// in turn by the rotateContainer steps.
    /// </summary>
    private Vector3[] _containerPosArr = new Vector3[]{
        new Vector3(0.0f, 0.0f, 0.0f),
        new Vector3(0.324585f, 0.1131287f, -0.9309039f),
        new Vector3(-0.3457947f, 0.1315613f, 0.6318502f),
        new Vector3(-0.473938f, 1.253815f, 0.974124f),
        new Vector3(-0.7468872f, 0.4809875f, -0.04893112f),
        new Vector3(-0.5058899f, 0.9564362f, 1.323919f),
        new Vector3(-4.328365f, -0.883765f, 10.02607f),
        new Vector3(-9.491106f, -1.996518f, 10.26261f),
        new Vector3(-5.414388f, -4.20405f, 20.16221f),
        new Vector3(6.391964f, -1.62235f, 12.19285f),
        new Vector3(-1.749924f, -3.64926f, 23.36073f)
    };

    private Vector3[] _containerAngleArr = new Vector3[]{
        new Vector3(0.0f, 0.0f, 0.0f),
        new Vector3(0.0f, 28.81963f, 0.0f),
        new Vector3(0.0f, -61.58276f, 0.0f),
        new Vector3(-10.41568f, 101.4795f, -8.557678f),
        new Vector3(-3.238922f, -58.21909f, 10.41765f),
        new Vector3(0.2658473f, 139.8992f, -9.771118f),
        new Vector3(-7.798035f, 120.7814f, 10.02748f),
        new Vector3(-12.19412f, 157.1469f, 3.496595f),
        new Vector3(3.473659f, -96.67603f, -11.80136f),
        new Vector3(11.7097f, -4.839111f, 3.774755f),
        new Vector3(-3.876343f, 100.8109f, 12.08032f)
    };

    /// <summary>
    /// The pet stays at index 0 for the whole sequence; the camera and container moves provide the
    /// motion.
    /// </summary>
    private Vector3[] _petPosArr = new Vector3[] {
        new Vector3(0.0f, 0.0f, 0.0f),
        new Vector3(-0.001800537f, -0.0005187988f, 2.246274f),
        new Vector3(-0.001801729f, -0.0005187984f, 4.137629f),
        new Vector3(-11.3051f, -0.0005187984f, 13.50537f)
    };

    private Vector3[] _petAngleArr = new Vector3[]{
        new Vector3(0.0f, -90.0f, 0.0f),
        new Vector3(0.0f, 180.0f, 0.0f),
        new Vector3(0.0f, 180.0f, 0.0f),
        new Vector3(0.0f, 180.0f, 0.0f)
    };

    /// <summary>
    /// Indexed by queue position, so EnemyModelNameQueue can hold at most four names before this
    /// array is read past its end.
    /// </summary>
    private Vector3[] _enemyPosArr = new Vector3[]{
        new Vector3(-27.89252f, 0.0f, 0.0f),
        new Vector3(-27.74213f, 0.0f, -2.548275f),
        new Vector3(-28.99179f, 0.0f, 2.580659f),
        new Vector3(-29.61686f, 0.0f, -0.3248844f)
    };

    private void Start ()
    {
        MyCamera.transform.localPosition = _cameraPosArr[0];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);

        UIParent.transform.localPosition = _containerPosArr[0];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);

        // Both names fall back to fixed model names when they are empty.
        if(string.IsNullOrEmpty(PetModelName)){
            PetModelName = "YZ_ZD_014_GSJJQ";
        }

        if(string.IsNullOrEmpty(EnemyModelName)){
            EnemyModelName = "YZ_ZD_008_GSQ";
        }

        _enemyModelList = new List<GameObject>();

        List<string> result = EnemyModelNameQueue;
        // Each queued enemy is placed in the row given by _enemyPosArr and turned 90 degrees about
        // Y.
        for(int i = 0; i < result.Count; i++){
            string petName = result[i];
            GameObject prefab = NetworkResources.GetInstance().getPetModelPrefab(petName);
            GameObject newModel = Instantiate(prefab) as GameObject;

            // Without the true argument, inactive children of the enemy are skipped and keep their
            // original layer.
            Transform[] component = newModel.GetComponentsInChildren<Transform>();
            foreach(Transform child in component){
                child.gameObject.layer = 16;
            }

            // The parent is assigned first so the following local pose and scale of 55 are
            // relative to UIParent, which is the object the later tweens move.
            newModel.transform.parent = UIParent.transform;
            newModel.transform.localPosition = _enemyPosArr[i];
            newModel.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 90.0f, 0.0f));
            newModel.transform.localScale = Vector3.one * 55.0f;

            // Root motion is turned off so the enemy clips cannot move the model away from its row
            // position.
            RuntimeAnimatorController controller = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
            Animator animator = newModel.GetComponent<Animator>();
            animator.runtimeAnimatorController = controller;
            animator.applyRootMotion = false;

            _enemyModelList.Add(newModel);
        }

        GameObject prefab00 = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
        _petModel = Instantiate(prefab00) as GameObject;

        // Unlike the enemies, inactive children are included here, so parts of the pet that switch
        // on later also get layer 16.
        Transform[] component00 = _petModel.GetComponentsInChildren<Transform>(true);
        foreach(Transform child in component00){
            child.gameObject.layer = 16;
        }

        _petModel.transform.parent = UIParent.transform;
        _petModel.transform.localPosition = _petPosArr[0];
        _petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[0]);
        _petModel.transform.localScale = Vector3.one * 55.0f;

        // With root motion off, the pet's animation cannot shift it from _petPosArr[0].
        RuntimeAnimatorController controller00 = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
        _petModelAnimator = _petModel.GetComponent<Animator>();
        _petModelAnimator.runtimeAnimatorController = controller00;
        _petModelAnimator.applyRootMotion = false;

        playEffects();

        // Schedules the first step 0.5 s after Start.
        Invoke("rotateContainer1", 0.5f);
    }

    private void playEffects(){
        this.transform.GetComponent<EffectsManager>().playEffects(_petModel );
    }

    private void rotateContainer1()
    {
        _petModelAnimator.SetInteger("state", 1);
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[1], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        // oncompletetarget sends rotateContainer2 to this script instead of to UIParent, which is
        // the object being tweened, so the next step starts right as this 0.5 s swing ends.
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[1],
                                              "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear,
                                              "oncomplete", "rotateContainer2",
                                              "oncompletetarget", this.gameObject));

    }

    private void rotateContainer2()
    {
        // Changes the enemy and pet states at the start of the 1 s swing; the camera cut follows 2
        // s later, so the container has been still for 1 s by then.
        setEnemyState(7);
        _petModelAnimator.SetInteger("state", 2);

        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[2], "time", 1.0f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[2],
                                              "time", 1.0f, "islocal", true, "easetype", iTween.EaseType.linear));

        Invoke("changeCamera1", 2f);
    }

    private void changeCamera1()
    {
        // Hard cut to pose 1, held for 1 s before the next cut.
        MyCamera.transform.localPosition = _cameraPosArr[1];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[1]);

        Invoke("changeCamera2", 1f);
    }

    private void changeCamera2()
    {
        // The pet's state 3 and the camera cut happen on the same frame; the container moves again
        // 0.1 s later.
        _petModelAnimator.SetInteger("state", 3);
        MyCamera.transform.localPosition = _cameraPosArr[2];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[2]);

        Invoke("rotateContainer3", 0.1f);
    }

    private void rotateContainer3()
    {
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[3], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[3],
                                              "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));

        // Each of the three container steps tweens for 0.5 s and then waits 1 s, so every swing
        // finishes before the next one starts.
        Invoke("rotateContainer4", 1f);
    }

    private void rotateContainer4()
    {
        _petModelAnimator.SetInteger("state", 4);
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[4], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[4],
                                              "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));

        Invoke("rotateContainer5", 1f);
    }

    private void rotateContainer5()
    {
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[5], "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[5],
                                              "time", 0.5f, "islocal", true, "easetype", iTween.EaseType.linear));

        // Both are timed from this step: fire runs at +0.3 s, during the 0.5 s swing, and the
        // final cut comes at +1 s.
        Invoke("changeCamera3", 1f);
        Invoke("fire", 0.3f);
    }

    private void fire()
    {
        _petModelAnimator.SetInteger("state", 5);
    }

    private void destroyAll()
    {
        // Stops music, calls callback if one is set, and then destroys this object together with
        // the models parented under UIParent.
        MusicController.Instance.Stop();

        if(callback != null){
            callback();
        }

        Destroy(this.gameObject);
    }

    private void changeCamera3()
    {
        MyCamera.transform.localPosition = _cameraPosArr[3];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[3]);

        // Holds the last camera pose for 1 s before teardown.
        Invoke("destroyAll", 1f);
    }

    private void setEnemyState(int state)
    {
        // Sets the same "state" on every spawned enemy and fetches each Animator on every call; an
        // empty list does nothing.
        foreach(GameObject enemy in _enemyModelList)
        {
            Animator enemyModelAnimator = enemy.GetComponent<Animator>();
            enemyModelAnimator.SetInteger("state", state);
        }
    }
}
