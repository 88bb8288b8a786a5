/*
 * Plays a close-up that chains camera shots through tween completion callbacks. Start spawns and
 * scales the pet under UIParent and schedules ready. From there each tween's oncomplete names the
 * next step: changeCamera1 leads to action, then a short timed wait leads to changeCamera2. After
 * that, changeCamera3, changeCamera4 and changeCamera5 follow. changeCamera3 and changeCamera5 cut
 * the camera and container to new poses instantly. The last step spawns up to four enemies and
 * leaves a 2-second wait before destroyAll notifies callback and removes the object.
 */
using UnityEngine;

/**
 * 扫 YZ_ZD_008_GSQ 004
 * **/
public class SkillPublic004 : CloseUp
{
    private Animator _petModelAnimator;
    public GameObject UIParent;
    public Camera MyCamera;
    private GameObject _petModel;
    private string _modePath = "Prefabs/Pet/pet_alone/";
    private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
    private string _animatorPetPath = "animator/SkillPublic004";

    /// <summary>
    /// Positions in shot order: 0 at Start, 1 reached in changeCamera1, 2 tweened in changeCamera2,
    /// 3 set instantly in changeCamera3, 4 reached in changeCamera4, and 5 set instantly in
    /// changeCamera5.
    /// </summary>
    private Vector3[] _cameraPosArr = new Vector3[]{
        new Vector3(-0.228667f,  1.796121f,   8.261232f),
        new Vector3(-0.2080231f,  1.708947f,  7.470655f),
        new Vector3(-0.1812379f,  2.527563f,  7.38109f),
        new Vector3(-0.09985375f,  1.566603f,  2.225539f),
        new Vector3(-0.03639722f,  2.68591f,  2.192015f),
        new Vector3(0.8478162f, 4.416842f, 6.7866f),
    };

    /// <summary>
    /// Indices 1 and 4 are never applied, because those steps tween position only. Each equals the
    /// angle before it (0 and 3), so the camera keeps a matching rotation with no jump.
    /// </summary>
    private Vector3[] _cameraAngleArr = new Vector3[]{
        new Vector3(6.290231f,  178.5042f,  1.699644f),
        new Vector3(6.290231f,  178.5042f,  1.699644f),
        new Vector3(6.290232f,  178.5042f,  1.699644f),
        new Vector3(-10.00412f,  178.6662f,  3.271449f),
        new Vector3(-10.00412f,  178.6662f,  3.271449f),
        new Vector3(16.62263f, -169.4711f, -1.243256f),
    };

    private Vector3[] _containerPosArr = new Vector3[]{
        new Vector3(0,  0,  0),
        new Vector3(0,  0,  0),
        new Vector3(1.98f, 2.083f, -1.028f),
        new Vector3(2.319122f, -0.03269958f, -2.152357f),
        new Vector3(4.631287f, -0.05014038f, 2.635532f),
        new Vector3(-0.2750854f, -0.006958008f, -1.991313f),
        new Vector3(0.9107971f, 0.003250122f, 3.29586f)
    };

    /// <summary>
    /// Only index 0 (used at start and during the close shots) and index 1 (about 40.8 degrees,
    /// used for the opening turn and the last shot) are read.
    /// </summary>
    private Vector3[] _containerAngleArr = new Vector3[]{
        new Vector3(0,    0,    0),
        new Vector3(0,    40.80547f,    0),
        new Vector3(0,    153.69f,    0),
        new Vector3(0,    114.6128f,    0),
        new Vector3(0,    0.5686227f,    0),
        new Vector3(0,    161.6422f,    0),
        new Vector3(-14.32242f,    -113.0741f,    -0.1502686f)
    };

    private Vector3[] _petPosArr = new Vector3[]{
        new Vector3(0,  0,  0),
        new Vector3(0,  2.584306f,  0),
        new Vector3(-2,  0,  0),
        new Vector3(0,  1.2f,  0),
        new Vector3(-2.798373f, 1.205811f, -1.029448f),
        new Vector3(0.4729004f, 0.0004882813f, -1.551133f)
    };

    private Vector3[] _petAngleArr = new Vector3[]{
        new Vector3(0,    0,    0),
        new Vector3(0,    0,    0),
        new Vector3(0,    180,    0),
        new Vector3(0,    -110.2f,    0),
        new Vector3(0,    180,    0),
        new Vector3(0,    152.1544f,    0)
    };

    /// <summary>
    /// The first two slots put enemies on either side of the pet's origin, at x = 2 and x = -2.
    /// Only four slots are ever read.
    /// </summary>
    private Vector3[] _targetPetPosArr = new Vector3[]{
        new Vector3(2,  0,   0),
        new Vector3(-2,  0,  0),
		new Vector3(0.6923649f, 0, -3.256768f),
		new Vector3(0.3227632f, 0, -3.395603f),
		new Vector3(-2.798373f, 1.205811f, -1.029448f),
		new Vector3(0.4729004f, 0.0004882813f, -1.551133f)
    };

    void Start()
    {
        // Camera and container start at pose 0, so the first tweens start from known values.
        MyCamera.transform.localPosition = _cameraPosArr[0];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);
        UIParent.transform.localPosition = _containerPosArr[0];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);

        if (string.IsNullOrEmpty(PetModelName))
        {
            PetModelName = "YZ_ZD_008_GSQ";
        }

        if (string.IsNullOrEmpty(EnemyModelName))
        {
            EnemyModelName = "YZ_ZD_008_GSQ";
        }

        GameObject originPetModel = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
        _petModel = Instantiate(originPetModel) as GameObject;
        // Passing true includes inactive children and the root, so every part ends up on layer 16.
        Transform[] childrens = _petModel.GetComponentsInChildren<Transform>(true);
        foreach (Transform trans in childrens)
        {
            trans.gameObject.layer = 16;
        }
        _petModel.transform.parent = UIParent.transform;
        _petModel.transform.localPosition = _petPosArr[0];
        _petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[0]);
		_petModel.transform.localScale = Vector3.one * 55;

        // The controller replaces the prefab's own. Root motion is off so clips do not move the
        // model off its set position.
        RuntimeAnimatorController rac = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
        _petModelAnimator = _petModel.GetComponent<Animator>();
        _petModelAnimator.runtimeAnimatorController = rac;
        _petModelAnimator.applyRootMotion = false;

        // ready runs 0.2 seconds after Start, while effects begin immediately. Both Invoke and the
        // oncomplete hooks find methods by name, so renames break the chain silently.
        Invoke("ready", 0.2f);
        playEffects();
    }

    private void playEffects()
    {
        transform.GetComponent<EffectsManager>().playEffects(_petModel);
    }

    private void ready()
    {
        // Setting state 1 here starts the pet's first animation. action later raises it to 2.
        _petModelAnimator.SetInteger("state", 1);
        changeCamera1();
    }

    private void rotateContainer1()
    {
        // This turn has the same 1.5 seconds as the camera move that starts alongside it, so both
        // end together. Only the camera tween carries the oncomplete.
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[1], "time", 1.5f, "value", 1, "islocal", true));
    }

    private void changeCamera1()
    {
        rotateContainer1();
        // When this 1.5-second move ends, iTween sends "action" to this GameObject, and that
        // advances the sequence.
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[1], "time", 1.5f, "islocal", true, "oncomplete", "action", "oncompletetarget", gameObject));
    }

    private void action()
    {
        _petModelAnimator.SetInteger("state", 2);
        // A 0.5-second pause after state 2 before the next shot.
        Invoke("changeCamera2", 0.5f);
    }

    private void changeCamera2()
    {
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[2], "time", 1.0f, "islocal", true));
        // Position and rotation tween together over 1 second. Only the rotation tween triggers
        // changeCamera3, which is enough because both take the same time.
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash("rotation", _cameraAngleArr[2], "time", 1.0f, "islocal", true, "oncomplete", "changeCamera3", "oncompletetarget", gameObject));
    }

    private void changeCamera3()
    {
        // Hard cut: the container returns to yaw 0 and the camera jumps to pose 3 with no tween.
        // changeCamera4 then slides on from there at once.
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);
        MyCamera.transform.localPosition = _cameraPosArr[3];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[3]);
        changeCamera4();
    }

    private void changeCamera4()
    {
        // A 2-second slide to position 4 that keeps the pose 3 rotation.
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[4], "time", 2.0f, "islocal", true, "oncomplete", "changeCamera5", "oncompletetarget", gameObject));
    }

    private void changeCamera5()
    {
        // Second hard cut: the container goes back to the opening-turn yaw, and the camera jumps
        // to pose 5 for the final shot.
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[1]);
        MyCamera.transform.localPosition = _cameraPosArr[5];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[5]);
        createTargetPets();
        // Up to this point: 0.2 + 1.5 + 0.5 + 1.0 + 2.0 = 5.2 seconds. destroyAll follows 2
        // seconds later, about 7.2 seconds after Start.
        Invoke("destroyAll", 2);
    }

    private void createTargetPets()
    {
        // Stops after four models or at the end of the queue. An empty queue spawns nothing.
        int i = 0;
        GameObject obj = null;
        foreach (string name in EnemyModelNameQueue)
        {
            GameObject originObj = NetworkResources.GetInstance().getPetModelPrefab(name);
            obj = Instantiate(originObj) as GameObject;
            Transform[] childrens = obj.GetComponentsInChildren<Transform>(true);
            foreach (Transform trans in childrens)
            {
                trans.gameObject.layer = 16;
            }
            obj.transform.parent = UIParent.transform;
            obj.transform.localPosition = _targetPetPosArr[i];
            obj.transform.localEulerAngles = new Vector3(0, 0, 0);
			obj.transform.localScale = Vector3.one * 55;

            RuntimeAnimatorController rac = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
            Animator ani = obj.GetComponent<Animator>();
            ani.runtimeAnimatorController = rac;
            ani.applyRootMotion = false;
            ++i;
            if (i >= 4)
            {
                break;
            }
        }
    }

    private void destroyAll()
    {
        // callback runs before the object is destroyed at frame end.
        MusicController.Instance.Stop();
        if (callback != null)
        {
            callback();
        }
        Destroy(this.gameObject);
    }
}
