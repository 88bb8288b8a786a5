/*
 * Plays a close-up where the pet leaps and lands in place. Start spawns the pet under UIParent and
 * schedules ready. ready turns the container, and the end of that turn triggers jump. jump raises
 * the pet and pulls the camera back, then schedules fall by Invoke. The end of the landing tween
 * spawns up to four enemies, while changeCamera2 schedules destroyAll on a fixed 2-second timer.
 * The Animator's "state" integer steps 1, 2, 3 across ready, jump and fall.
 */
using UnityEngine;


/*
 * 扑 YZ_ZD_008_GSQ 005
 ***/
public class SkillPublic005 : CloseUp
{

    private Animator _petModelAnimator;
    public GameObject UIParent;
    public Camera MyCamera;
    private GameObject _petModel;
    private string _modePath = "Prefabs/Pet/pet_alone/";
    private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
    private string _animatorPetPath = "animator/SkillPublic005";

    /// <summary>
    /// Only indices 0 and 1 are read. The camera backs off from z about 7.49 to 10.83 during the
    /// jump and returns to index 0 on the fall.
    /// </summary>
    private Vector3[] _cameraPosArr = new Vector3[]{
        new Vector3(-0.1616244f,  3.296159f,   7.485481f),
        new Vector3(-0.2489859f,  3.66506f,  10.83104f),
		new Vector3(-9.709992f, 4.933756f, 5.095319f),
		new Vector3(-0.05929565f, 6.78035f, -0.3124661f),
		new Vector3(-7.525f, 6.243f, -13.9f)
    };

    private Vector3[] _cameraAngleArr = new Vector3[]{
        new Vector3(6.29023f,  178.5042f, 1.699644f),
        new Vector3(6.290229f,  178.5042f, 1.699644f),
		new Vector3(-3.362122f, -95.13177f, 3.171462f),
		new Vector3(32.64187f, 56.35783f, -7.943634f),
		new Vector3(13.051f, 28.518f, -6.416f)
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
    /// Index 1 (about 36.6 degrees) is the target of the opening turn, which gates the jump.
    /// </summary>
    private Vector3[] _containerAngleArr = new Vector3[]{
        new Vector3(0,    0,    0),
        new Vector3(0,    36.59288f,    0),
        new Vector3(0,    153.69f,    0),
        new Vector3(0,    114.6128f,    0),
        new Vector3(0,    0.5686227f,    0),
        new Vector3(0,    161.6422f,    0),
        new Vector3(-14.32242f,    -113.0741f,    -0.1502686f)
    };

    /// <summary>
    /// _petPosArr[1] lifts the pet about 2.58 units straight up for the jump, and fall returns it
    /// to index 0, the origin.
    /// </summary>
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
    /// Enemy spawn slots. createTargetPets reads at most the first four.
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
        // Passing true also covers inactive children and the root, so the whole model goes to
        // layer 16.
        Transform[] childrens = _petModel.GetComponentsInChildren<Transform>(true);
        foreach (Transform trans in childrens)
        {
            trans.gameObject.layer = 16;
        }
        _petModel.transform.parent = UIParent.transform;
        // The pet starts at UIParent's origin. The jump and fall tweens are local too, so they
        // move it relative to the container.
        _petModel.transform.localPosition = _petPosArr[0];
        _petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[0]);
		_petModel.transform.localScale = Vector3.one * 55;

        RuntimeAnimatorController rac = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
        _petModelAnimator = _petModel.GetComponent<Animator>();
        _petModelAnimator.runtimeAnimatorController = rac;
        // Root motion is off so the jump height comes only from the iTween moves, not from the
        // clips.
        _petModelAnimator.applyRootMotion = false;

        // ready fires 0.2 seconds after Start. Effects start immediately.
        Invoke("ready", 0.2f);
        playEffects();
    }

    private void playEffects()
    {
        transform.GetComponent<EffectsManager>().playEffects(_petModel);
    }

    private void rotateContainer1()
    {
        // iTween sends jump to this GameObject once the 2-second turn ends, so the leap only
        // starts after the container has settled.
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[1], "time", 2.0f, "value", 1, "islocal", true, "oncomplete", "jump", "oncompletetarget", gameObject));
    }

    private void ready()
    {
        _petModelAnimator.SetInteger("state", 1);
        rotateContainer1();
    }

    private void jump()
    {
        _petModelAnimator.SetInteger("state", 2);
        // The rise takes 0.3 seconds and fall is scheduled 0.5 seconds after jump, so the pet
        // holds at the top for about 0.2 seconds.
        iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[1], "time", 0.3f, "islocal", true));
        changeCamera1();
        Invoke("fall", 0.5f);
    }

    private void changeCamera1()
    {
        // Same 0.3 seconds as the rise, so camera and pet move together.
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[1], "time", 0.3f, "islocal", true));
    }

    private void fall()
    {
        _petModelAnimator.SetInteger("state", 3);
        // Enemies are spawned when this 0.3-second landing finishes, so they appear as the pet
        // touches down.
        iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[0], "time", 0.3f, "islocal", true, "oncomplete", "createTargetPets", "oncompletetarget", gameObject));
        changeCamera2();
    }

    private void changeCamera2()
    {
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[0], "time", 0.3f, "islocal", true));
        // destroyAll is timed from the start of the fall, not from the landing. Fall begins at
        // about 0.2 + 2.0 + 0.5 = 2.7 s, enemies appear at about 3.0 s, and removal happens at
        // about 4.7 s.
        Invoke("destroyAll", 2.0f);
    }

    private void createTargetPets()
    {
        // The loop ends after four spawns or at the end of the queue. An empty queue adds no
        // enemies.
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
        // Music stops and callback runs before the object is destroyed at the end of the frame.
        MusicController.Instance.Stop();
        if (callback != null)
        {
            callback();
        }
        Destroy(this.gameObject);
    }
}
