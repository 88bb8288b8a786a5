/*
 * Plays a scripted close-up attack with several enemies and one pet. Start spawns an enemy model
 * for each name in EnemyModelNameQueue and one pet model under UIParent. A chain of Invoke delays
 * and iTween oncomplete callbacks then steps through camera moves, pet animator states and
 * movement, and enemy hit states. Each step schedules the next, so the methods run in one fixed
 * order from Start to destroyAll, roughly 7.6 seconds later. Poses come from position and
 * Euler-angle tables paired by index, and setEnemyState sets one animator "state" value on every
 * spawned enemy.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill011 : CloseUp
{
    private Animator _petModelAnimator;
    private Animator _enemyModelAnimator;
    public GameObject UIParent;
    public Camera MyCamera;
    private GameObject _enemyModel;
    private GameObject _petModel;

    /// <summary>
    /// Filled in Start in queue order, so index 0 is the first queued enemy; rotatePet turns the
    /// pet toward that entry.
    /// </summary>
    private List<GameObject> _enemyModelList;

    private string _modePath = "Prefabs/Pet/pet_alone/";
    private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
    private string _animatorPetPath = "animator/YZ_ZD_011_packet_skill";

    /// <summary>
    /// Camera local positions, paired by index with _cameraAngleArr: index 0 is set in Start and
    /// the later entries are used by the changeCamera steps and end.
    /// </summary>
    private Vector3[] _cameraPosArr = new Vector3[]{
        new Vector3(2.74704f, 1.848618f, -0.6132054f),
        new Vector3(2.942596f, 1.951599f, -1.589428f),
        new Vector3(1.378571f, 3.621033f, 8.856985f),
        new Vector3(-2.911133f, 3.770706f, 3.254819f),
        new Vector3(-0.6180115f, 4.548065f, -2.186939f),
        new Vector3(-0.5600281f, 1.178421f, 9.94437f),
        new Vector3(0.9255676f, 2.506271f, 5.720005f)
    };

    private Vector3[] _cameraAngleArr = new Vector3[] {
        new Vector3(7.153519f, -40.60017f, 0.7044373f),
        new Vector3(7.124864f, -38.60324f, 0.9526436f),
        new Vector3(18.87654f, -172.6317f, -7.523132f),
        new Vector3(20.15293f, 148.2997f, -8.988068f),
        new Vector3(36.0401f, 78.5384f, -21.97961f),
        new Vector3(-0.2157593f, 164.1719f, -5.820953f),
        new Vector3(22.65648f, 161.711f, -6.30957f)
    };

    /// <summary>
    /// Container local poses, paired by index with _containerAngleArr; Start applies index 0 and
    /// rotateContainer2 tweens to index 1.
    /// </summary>
    private Vector3[] _containerPosArr = new Vector3[]{
        new Vector3(0.0f, 0.0f, 0.0f),
        new Vector3(1.460541f, 0.007415771f, 2.172627f),
        new Vector3(0.4604797f, 1.742081f, 1.261571f),
        new Vector3(9.271902f, 5.883541f, -18.15685f),
        new Vector3(10.03174f, 0.4732548f, 6.412952f),
        new Vector3(0.09876251f, -0.2201417f, 8.22986f),
        new Vector3(-4.328365f, -0.883765f, 10.02607f),
        new Vector3(-9.491106f, -1.996518f, 10.26261f),
        new Vector3(-5.414388f, -4.20405f, 20.16221f),
        new Vector3(6.391964f, -1.62235f, 12.19285f),
        new Vector3(-1.749924f, -3.64926f, 23.36073f)
    };

    private Vector3[] _containerAngleArr = new Vector3[]{
        new Vector3(0.0f, 0.0f, 0.0f),
        new Vector3(0.0f, -140.3581f, 0.0f),
        new Vector3(62.35448f, 65.62908f, -67.38547f),
        new Vector3(-6.72345f, -128.3225f, -10.77338f),
        new Vector3(-10.08392f, 135.5163f, 7.724597f),
        new Vector3(1.136056f, 78.22397f, 12.62803f),
        new Vector3(-7.798035f, 120.7814f, 10.02748f),
        new Vector3(-12.19412f, 157.1469f, 3.496595f),
        new Vector3(3.473659f, -96.67603f, -11.80136f),
        new Vector3(11.7097f, -4.839111f, 3.774755f),
        new Vector3(-3.876343f, 100.8109f, 12.08032f)
    };

    /// <summary>
    /// Pet local positions: index 0 is the spawn point, 1 is the attack spot reached in jumpAtk and
    /// again in chuo, 2 is the ReadyChuo lunge, and 3 is where back sends the pet.
    /// </summary>
    private Vector3[] _petPosArr = new Vector3[] {
        new Vector3(0.0f, 0.0f, 8.0f),
        new Vector3(-0.001800537f, -0.0005187988f, 2.246274f),
        new Vector3(-0.001801729f, -0.0005187984f, 4.137629f),
        new Vector3(-11.3051f, -0.0005187984f, 13.50537f)
    };

    private Vector3[] _petAngleArr = new Vector3[]{
        new Vector3(0.0f, 180.0f, 0.0f),
        new Vector3(0.0f, 180.0f, 0.0f),
        new Vector3(0.0f, 180.0f, 0.0f),
        new Vector3(0.0f, 180.0f, 0.0f)
    };

    /// <summary>
    /// Indexed by the enemy's position in EnemyModelNameQueue, so that queue can hold at most four
    /// names; a fifth would index past the end of this array.
    /// </summary>
    private Vector3[] _enemyPosArr = new Vector3[]{
        new Vector3(0.0f, 0.0f, 0.0f),
        new Vector3(2.046509f, 0.0f, -0.5366325f),
        new Vector3(-2.031799f, 0.0f, -0.8812165f),
        new Vector3(0.0f, 0.0f, -1.766782f)
    };

    private void Start ()
    {
        MyCamera.transform.localPosition = _cameraPosArr[0];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);

        UIParent.transform.localPosition = _containerPosArr[0];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);

        // Falls back to a fixed model name when none has been set.
        if(string.IsNullOrEmpty(EnemyModelName)){
            EnemyModelName = "YZ_ZD_008_GSQ";
        }

        _enemyModelList = new List<GameObject>();

        List<string> result = EnemyModelNameQueue;

        // Builds one enemy per queued name; an empty queue spawns none, and rotatePet later reads
        // _enemyModelList[0], so it needs at least one.
        for(int i = 0; i < result.Count; i++){
            string petName = result[i];
            GameObject prefab = NetworkResources.GetInstance().getPetModelPrefab(petName);
            GameObject newModel = Instantiate(prefab) as GameObject;

            // Includes the root transform, but without the true argument inactive children are
            // skipped and keep their layer, unlike the pet below.
            Transform[] component = newModel.GetComponentsInChildren<Transform>();

            foreach(Transform child in component){
                child.gameObject.layer = 16;
            }

            // The parent is assigned before the local values so that the position, rotation and
            // scale below are measured relative to UIParent and move with it.
            newModel.transform.parent = UIParent.transform;
            newModel.transform.localPosition = _enemyPosArr[i];
            newModel.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
            newModel.transform.localScale = Vector3.one * 55.0f;

            // Root motion is turned off so the clips cannot move the model; its position stays
            // under the control of the iTween moves and the pose tables.
            RuntimeAnimatorController controller = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
            Animator animator = newModel.GetComponent<Animator>();
            animator.runtimeAnimatorController = controller;
            animator.applyRootMotion = false;

            _enemyModelList.Add(newModel);
        }

        if(string.IsNullOrEmpty(PetModelName)){
            PetModelName = "YZ_ZD_011_STD";
        }

        // Instantiated after the enemies, so playEffects and every later step can rely on
        // _petModel and _petModelAnimator.
        GameObject prefab00 = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
        _petModel = Instantiate(prefab00) as GameObject;

        // Passing true also relabels inactive children, so parts that switch on later in the
        // animation share the same layer.
        Transform[] component00 = _petModel.GetComponentsInChildren<Transform>(true);

        foreach(Transform child in component00){
            child.gameObject.layer = 16;
        }

        _petModel.transform.parent = UIParent.transform;
        _petModel.transform.localPosition = _petPosArr[0];
        _petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[0]);
        _petModel.transform.localScale = Vector3.one * 55.0f;

        RuntimeAnimatorController controller00 = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
        _petModelAnimator = _petModel.GetComponent<Animator>();
        _petModelAnimator.runtimeAnimatorController = controller00;
        _petModelAnimator.applyRootMotion = false;


        playEffects();

        // Start of the timed chain; every later step is reached only through Invoke or an iTween
        // oncomplete, both of which look methods up by string name, so renaming any of them
        // silently breaks the sequence.
        Invoke("changeCamera1", 0.1f);
    }

    private void playEffects(){
        this.transform.GetComponent<EffectsManager>().playEffects(_petModel);
    }

    private void changeCamera1()
    {
        // The camera tween runs for 1 second while jumpAtk starts at once, so the pet's jump plays
        // during the camera move.
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[1], "time", 1.0f, "islocal", true));
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash("rotation", _cameraAngleArr[1], "time", 1.0f, "islocal", true));

        jumpAtk();
    }

    private void jumpAtk()
    {
        _petModelAnimator.SetInteger("state", 1);
        // The pet's 0.8 s move starts now and ends about 0.2 s before this hit fires; atkLoop
        // follows 0.3 s after the hit.
        Invoke("enemeyHit", 1.0f);
        iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[1], "time", 0.8f, "easetype", iTween.EaseType.linear, "islocal", true));

        Invoke("atkLoop", 1.3f);
    }

    private void resetEnemyIdle()
    {
        setEnemyState(6);
    }

    private void enemeyHit()
    {
        // Plays the hit state on all enemies, then returns them to state 6 after 0.2 s; chuo
        // reuses this same pair.
        setEnemyState(5);

        Invoke("resetEnemyIdle", 0.2f);
    }

    private void atkLoop()
    {
        _petModelAnimator.SetInteger("state", 2);
        // From here the enemy loop starts at +0.5 s and the container spin at +1 s.
        Invoke("enemeyHitLoop", 0.5f);
        Invoke("rotateContainer1", 1f);
    }

    private void enemeyHitLoop()
    {
        setEnemyState(1);
    }

    private void rotateContainer1()
    {
        // The from/to values are never used; ValueTo only serves as a 0.6 s timer that calls
        // updateRotateContainer1 once per update.
        iTween.ValueTo(UIParent, iTween.Hash("from", 0, "to", 1, "time", 0.6f, "onupdate", "updateRotateContainer1", "onupdatetarget", this.gameObject));
        Invoke("rotateContainer2", 0.8f);
    }

    private void updateRotateContainer1(float value)
    {
        // Turns the container by a fixed -2 degrees around the pet on every update, so the total
        // turn depends on frame rate: at 60 fps, 0.6 s gives about 36 updates, or roughly 72
        // degrees.
        UIParent.transform.RotateAround(_petModel.transform.position, Vector3.up, -2.0f);
    }

    private void rotateContainer2()
    {
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[1], "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear));
        // The oncompletetarget is needed because the tween runs on UIParent; without it iTween
        // would send ReadyChuo to UIParent rather than to this script.
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[1],
                                    "time", 0.3f, "islocal", true, "easetype", iTween.EaseType.linear,
                                              "oncomplete", "ReadyChuo",
                                              "oncompletetarget", this.gameObject));
    }

    private void rotateContainer3()
    {
    }

    private void ReadyChuo()
    {
        // Sets the pet and enemies to new states together, pulls the pet forward in 0.1 s, and
        // leaves it there for 1 s before chuo.
        _petModelAnimator.SetInteger("state", 3);
        setEnemyState(0);

        iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[2], "time", 0.1f, "easetype", iTween.EaseType.linear, "islocal", true));

        Invoke("chuo", 1f);
    }

    private void chuo()
    {
        // Snaps the pet back to the attack spot in 0.1 s while state 4 plays; the hit follows 0.1
        // s later and the camera cut 0.5 s later.
        iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[1], "time", 0.1f, "easetype", iTween.EaseType.linear, "islocal", true));

        _petModelAnimator.SetInteger("state", 4);
        Invoke("enemeyHit", 0.1f);

        Invoke("changeCamera2", 0.5f);
    }

    private void changeCamera2()
    {
        // Hard cut to pose 2, followed by a 0.3 s tween to pose 3; back runs 0.1 s into that
        // tween, so the two overlap.
        MyCamera.transform.localPosition = _cameraPosArr[2];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[2]);

        iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[3], "time", 0.3f, "islocal", true));
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash("rotation", _cameraAngleArr[3], "time", 0.3f, "islocal", true));

        Invoke("back", 0.1f);
    }

    private void back()
    {
        _petModelAnimator.SetInteger("state", 5);
        // The 0.1 s move must finish before flyPet starts, because FlyPath is chained through
        // oncomplete.
        iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[3], "time", 0.1f, "easetype", iTween.EaseType.linear, "islocal", true, "oncomplete", "flyPet", "oncompletetarget", this.gameObject));
    }

    private void flyPet()
    {
        // Follows the scene path "FlyPath" over 1 s and faces along it; when the path ends,
        // rotatePet turns the pet to face the first enemy.
        iTween.MoveTo(_petModel, iTween.Hash("path", iTweenPath.GetPath("FlyPath"), "time", 1.0f, "orienttopath", true, "easetype", iTween.EaseType.linear,
                                             "oncomplete", "rotatePet", "oncompletetarget", this.gameObject));

        // Called straight away rather than on completion, so the camera moves during the flight,
        // and changeCamera4 at +0.8 s can start the rush before the 1 s flight ends.
        changeCamera3();
    }

    private void rotatePet()
    {
        _petModel.transform.LookAt(_enemyModelList[0].transform.position);
    }

    private void changeCamera3()
    {
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[4], "time", 0.5f, "islocal", true));
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash("rotation", _cameraAngleArr[4], "time", 0.5f, "islocal", true));

        // After the 0.5 s tween there is a 0.3 s hold before the hard cut in changeCamera4.
        Invoke("changeCamera4", 0.8f);
    }

    private void changeCamera4()
    {
        MyCamera.transform.localPosition = _cameraPosArr[5];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[5]);

        rushPet();
    }

    private void rushPet()
    {
        _petModelAnimator.SetInteger("state", 6);
        // The 0.1 s rush along "RushPath" ends by calling end, which leads into teardown.
        iTween.MoveTo(_petModel, iTween.Hash("path", iTweenPath.GetPath("RushPath"), "time", 0.1f, "orienttopath", true, "easetype",
            iTween.EaseType.linear, "oncomplete", "end", "oncompletetarget", this.gameObject));
    }

    private void end()
    {
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[6], "time", 0.5f, "islocal", true));
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash("rotation", _cameraAngleArr[6], "time", 0.5f, "islocal", true));

        // Leaves 1.5 s after the final camera move starts, so the 0.5 s tween finishes before
        // teardown.
        Invoke("destroyAll", 1.5f);
    }

    private void destroyAll()
    {
        // Stops music first, then lets the caller respond through callback, which is skipped when
        // null, and only after that destroys this object along with the models parented beneath
        // it.
        MusicController.Instance.Stop();

        if(callback != null){
            callback();
        }

        Destroy(this.gameObject);
    }

    private void setEnemyState(int state)
    {
        // Looks up each enemy's Animator on every call and writes the same "state" value to all of
        // them; if the list is empty, nothing happens.
        foreach(GameObject enemy in _enemyModelList)
        {
            Animator enemyModelAnimator = enemy.GetComponent<Animator>();
            enemyModelAnimator.SetInteger("state", state);
        }
    }
}
