/*
 * Plays a longer scripted close-up with several enemies, inherited from CloseUp along with the
 * model names, the enemy name queue and the callback. Start spawns one enemy per queued name and
 * the pet under UIParent, then a chain of steps runs. The steps are linked by Invoke timers,
 * iTween "oncomplete" messages and direct calls. The pet steps its animator "state" from 1 to 12
 * while setEnemyState drives every enemy's animator at once. At rushToEnemy the chain splits into
 * two timelines, one for hits and one for container moves, which run in parallel. The sequence
 * ends when destroyAll stops the music, runs the callback and destroys this GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill048 : CloseUp
{
    private Animator _petModelAnimator;
    private Animator _enemyModelAnimator;
    public GameObject UIParent;
    public Camera MyCamera;
    private GameObject _enemyModel;
    private GameObject _petModel;
    /// <summary>
    /// Holds the spawned enemies in queue order; index 0 is the one the pet turns to face, so at
    /// least one enemy must exist.
    /// </summary>
    private List<GameObject> _enemyModelList;
    private string _modePath = "Prefabs/Pet/pet_alone/";
    private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
    private string _animatorPetPath = "animator/YZ_ZD_048_packet_skill";

    // camera resetting
    private Vector3[] _cameraPosArr = new[]
    {
        new Vector3(3.888262f, 1.959427f, -3.358357f),
        new Vector3(4.147632f, 1.803318f, 0.06506205f),
        new Vector3(-8.21193f, 0.5526152f, -4.477593f),
        new Vector3(-6.83572f, 0.8145214f, -3.489678f),
        new Vector3(-1.550989f, 2.407067f, 6.690573f),
        new Vector3(-5.659724f, 1.149671f, 4.628676f),
        new Vector3(0.9255676f, 2.506271f, 5.720005f)
    };

    private Vector3[] _cameraAngleArr = new[]
    {
        new Vector3(13.79933f, -48.46606f, 3.054573f),
        new Vector3(11.65474f, -95.97253f, -2.780457f),
        new Vector3(-8.788361f, 54.32724f, 8.169888f),
        new Vector3(-8.788361f, 54.32724f, 8.169888f),
        new Vector3(4.252578f, -151.9363f, -11.20734f),
        new Vector3(-5.398926f, 161.0905f, -10.70749f),
        new Vector3(22.65648f, 161.711f, -6.30957f)
    };

    // container resetting
    private Vector3[] _containerPosArr = new[]
    {
        new Vector3(0f, 0f, 0f),
        new Vector3(0.1150508f, -0.5621012f, -0.5416522f),
        new Vector3(-0.7184162f, -0.5502064f, -0.8650184f),
        new Vector3(-0.6912661f, -0.7293012f, -1.061714f),
        new Vector3(-0.5887156f, -1.049529f, -0.1052189f),
        new Vector3(-2.096425f, -0.1509335f, -0.1261792f),
        new Vector3(-3.790556f, 0.1172138f, -1.567108f),
        new Vector3(-3.324986f, 0.1523196f, 0.2748928f),
        new Vector3(-4.361757f, -0.3054301f, 1.767354f),
        new Vector3(-3.722692f, 0.1956861f, 1.472772f),
        new Vector3(-1.749924f, -3.64926f, 23.36073f)
    };

    private Vector3[] _containerAngleArr = new[]
    {
        new Vector3(0f, 0f, 0f),
        new Vector3(-17.74188f, 59.172f, 16.37382f),
        new Vector3(6.954182f, -150.9438f, -22.98849f),
        new Vector3(10.66346f, -141.8068f, -21.58566f),
        new Vector3(-23.14478f, 119.0199f, -6.385223f),
        new Vector3(6.659024f, -10.44278f, 1.630231f),
        new Vector3(-10.74731f, 91.75146f, 5.957257f),
        new Vector3(10.11022f, -93.95251f, -6.990601f),
        new Vector3(13.54914f, -78.21686f, -3.828979f),
        new Vector3(0.9930815f, 23.7606f, 14.03565f),
        new Vector3(-3.876343f, 100.8109f, 12.08032f)
    };

    // pet resetting
    private Vector3[] _petPosArr = new[]
    {
        new Vector3(-1.054749f, -0.01296902f, 0.005310059f),
        new Vector3(-3.64465f, 0.02602437f, -0.7199913f),
        new Vector3(-1.500491f, 0.02764909f, -0.7207939f),
        new Vector3(-15.94447f, 0.0100683f, -0.7177311f),
        new Vector3(-3.808737f, 0.01006776f, -0.71773f),
        new Vector3(-1.5f, 0.01006752f, -0.7177296f)
    };

    private Vector3[] _petAngleArr = new[]
    {
        new Vector3(0, 90f, 0),
        new Vector3(0, 90f, 0),
        new Vector3(0, 90f, 0),
        new Vector3(0, 90f, 0),
        new Vector3(0, 90f, 0),
        new Vector3(0, 90f, 0)
    };

    // enemy resetting
    private Vector3[] _enemyPosArr = new[]
    {
        new Vector3(1, 0f, -0.3123755f),
        new Vector3(1.153083f, 0f, 1.345654f),
        new Vector3(1.497709f, 0f, -2.469136f),
        new Vector3(2.707707f, 0f, -0.3123755f)
    };

    /// <summary>
    /// Resets camera and container to index 0 so each run starts from the same framing. Enemies are
    /// created before the pet, which is also why fly can drive them from its first frame.
    /// </summary>
    private void Start()
    {
        // reset state
        MyCamera.transform.localPosition = _cameraPosArr[0];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);
        UIParent.transform.localPosition = _containerPosArr[0];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);

        // create animation
        if (string.IsNullOrEmpty(EnemyModelName))
            EnemyModelName = "YZ_ZD_008_GSQ";
        _enemyModelList = new List<GameObject>();
        // Each queued name takes its position from _enemyPosArr at the same index, so the queue
        // may hold at most four names. An empty queue leaves the list empty, and flyEnd then fails
        // on index 0.
        var list = EnemyModelNameQueue;
        for (var i = 0; i < list.Count; i++)
        {
            var emName = list[i];
            var prefab = NetworkResources.GetInstance().getPetModelPrefab(emName);
            var em = Instantiate(prefab) as GameObject;
            foreach (var child in em.GetComponentsInChildren<Transform>())
            {
                child.gameObject.layer = 16;
            }

            em.transform.parent = UIParent.transform;
            em.transform.localPosition = _enemyPosArr[i];
            // Enemies face yaw -90 while the pet faces +90, so the two sides face each other along
            // x.
            em.transform.localRotation = Quaternion.Euler(new Vector3(0, -90, 0));
            em.transform.localScale = Vector3.one * 55f;
            var enemyAni = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
            var emAni = em.GetComponent<Animator>();
            emAni.runtimeAnimatorController = enemyAni;
            // Root motion is off so the hit clips cannot move the enemies away from their
            // _enemyPosArr slots.
            emAni.applyRootMotion = false;
            _enemyModelList.Add(em);
        }

        if (string.IsNullOrEmpty(PetModelName))
            PetModelName = "YZ_ZD_091_GSQ";

        var pPrefab = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
        _petModel = Instantiate(pPrefab) as GameObject;
        // Passing true also reaches inactive children, unlike the enemy loop above.
        foreach (var child in _petModel.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = 16;
        }

        _petModel.transform.parent = UIParent.transform;
        _petModel.transform.localPosition = _petPosArr[0];
        _petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[0]);
        _petModel.transform.localScale = Vector3.one * 55;
        var petAni = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
        _petModelAnimator = _petModel.GetComponent<Animator>();
        _petModelAnimator.runtimeAnimatorController = petAni;
        _petModelAnimator.applyRootMotion = false;
        playEffects();
        // The pet's first move starts 0.5 s after spawn and effects.
        Invoke("fly", 0.5f);
    }

    private void playEffects()
    {
        transform.GetComponent<EffectsManager>().playEffects(_petModel);
    }

    private void fly()
    {
        _petModelAnimator.SetInteger("state", 1);
        setEnemyState(7);
        // Follows the iTweenPath named "FlyPath" for 1.2 s at constant speed. The path must exist
        // in the scene under that name, or GetPath has nothing to return. Enemies switch to state
        // 7 as the flight begins.
        iTween.MoveTo(_petModel, iTween.Hash("path", iTweenPath.GetPath("FlyPath"), "time", 1.2f, "easetype", iTween.EaseType.linear,
            "oncomplete", "flyEnd",
            "oncompletetarget", gameObject));
    }

    private void flyEnd()
    {
        // LookAt uses world positions and replaces the pet's rotation set in Start; rollEnd later
        // restores it from _petAngleArr[1].
        _petModel.transform.LookAt(_enemyModelList[0].transform.position);
        _petModelAnimator.SetInteger("state", 2);

        changeCamera1();
    }

    /// <summary>
    /// Runs at about 1.7 s. The camera cuts instantly, and 0.1 s later the container also cuts, so
    /// the two jumps land one after the other.
    /// </summary>
    private void changeCamera1()
    {
        MyCamera.transform.localPosition = _cameraPosArr[1];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[1]);
        Invoke("changeContainer1", 0.1f);
    }

    private void changeContainer1()
    {
        UIParent.transform.localPosition = _containerPosArr[1];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[1]);
        // Called directly, so the container's tweened moves start from the pose just snapped to
        // index 1.
        changeContainer2();
    }

    private void changeContainer2()
    {
        _petModelAnimator.SetInteger("state", 3);
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[2], "time", 0.5f, "islocal", true));
        iTween.RotateTo(UIParent,
            iTween.Hash("rotation", _containerAngleArr[2], "time", 0.5f, "islocal", true, "oncomplete",
                "changeContainer3", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// These two steps and changeContainer4 each hand off through the rotate's oncomplete. Their
    /// times of 0.5, 0.5 and 1 s put atk2 at about 3.8 s.
    /// </summary>
    private void changeContainer3()
    {
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[3], "time", 0.5f, "islocal", true));
        iTween.RotateTo(UIParent,
            iTween.Hash("rotation", _containerAngleArr[3], "time", 0.5f, "islocal", true, "oncomplete",
                "changeContainer4", "oncompletetarget", gameObject));
    }

    private void changeContainer4()
    {
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[4], "time", 1f, "islocal", true));
        iTween.RotateTo(UIParent,
            iTween.Hash("rotation", _containerAngleArr[4], "time", 1f, "islocal", true, "oncomplete", "atk2",
                "oncompletetarget", gameObject));
    }

    private void atk2()
    {
        _petModelAnimator.SetInteger("state", 4);
        Invoke("changeCamera2", 1);
    }

    /// <summary>
    /// Runs 1 s after state 4. All enemies go to state 8, the camera cuts to index 2 and the roll
    /// starts in the same frame.
    /// </summary>
    private void changeCamera2()
    {
        setEnemyState(8);
        MyCamera.transform.localPosition = _cameraPosArr[2];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[2]);
        roll();
    }

    private void roll()
    {
        _petModelAnimator.SetInteger("state", 5);
        // The pet turns to the first enemy before the "RollPath" tween, so it faces that enemy as
        // the 0.5 s path starts.
        _petModel.transform.LookAt(_enemyModelList[0].transform.position);
        iTween.MoveTo(_petModel,
            iTween.Hash("path", iTweenPath.GetPath("RollPath"), "time", 0.5f, "easetype",
                iTween.EaseType.linear,
                "oncomplete", "rollEnd", "oncompletetarget", gameObject));
    }

    private void rollEnd()
    {
        // Snaps the pet to index 1 after the path, so the later linear moves start from a known
        // local pose whatever the path ended on.
        _petModel.transform.localPosition = _petPosArr[1];
        _petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[1]);
        _petModelAnimator.SetInteger("state", 6);
        changeContainer5();
    }

    private void changeContainer5()
    {
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[5], "time", 0.5f, "islocal", true));
        iTween.RotateTo(UIParent,
            iTween.Hash("rotation", _containerAngleArr[5], "time", 0.5f, "islocal", true, "oncomplete",
                "rushToEnemy", "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Starts two timelines that then run in parallel. The pet's 0.1 s move leads to atk3, then
    /// enemyHit, then resetEnemyState. The camera's 0.2 s rotate leads through changeContainer6 and
    /// 7 to back. Only the rotate carries the camera's callback, since it and the move share one
    /// duration.
    /// </summary>
    private void rushToEnemy()
    {
        _petModelAnimator.SetInteger("state", 7);
        iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[2], "time", 0.1f,
            "easetype", iTween.EaseType.linear, "islocal", true,
            "oncomplete", "atk3", "oncompletetarget", gameObject));
        iTween.MoveTo(MyCamera.gameObject,
            iTween.Hash("position", _cameraPosArr[3], "time", 0.2f, "islocal", true));
        iTween.RotateTo(MyCamera.gameObject,
            iTween.Hash("rotation", _cameraAngleArr[3], "time", 0.2f, "islocal", true, "oncomplete",
                "changeContainer6", "oncompletetarget", gameObject));
    }

    private void atk3()
    {
        _petModelAnimator.SetInteger("state", 8);
        // The enemy reaction is timed to land 0.5 s after the pet's state 8.
        Invoke("enemyHit", 0.5f);
    }

    private void changeContainer6()
    {
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[6], "time", 1f, "islocal", true));
        iTween.RotateTo(UIParent,
            iTween.Hash("rotation", _containerAngleArr[6], "time", 1f, "islocal", true, "oncomplete", "changeContainer7",
                "oncompletetarget", gameObject));
    }

    private void changeContainer7()
    {
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[7], "time", 0.5f, "islocal", true));
        iTween.RotateTo(UIParent,
            iTween.Hash("rotation", _containerAngleArr[7], "time", 0.5f, "islocal", true, "oncomplete", "back",
                "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Runs at about 7.5 s. The pet slides to index 3, far down negative x; the camera cut 0.5 s
    /// later frames its next attack from there.
    /// </summary>
    private void back()
    {
        _petModelAnimator.SetInteger("state", 9);
        iTween.MoveTo(_petModel,
            iTween.Hash("position", _petPosArr[3], "time", 0.3f, "easetype", iTween.EaseType.linear, "islocal",
                true));
        Invoke("changeCamera3", 0.5f);
    }

    private void changeCamera3()
    {
        MyCamera.transform.localPosition = _cameraPosArr[4];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[4]);
        atk4();
    }

    /// <summary>
    /// Sets up two timers from one moment. The enemy hit fires at +0.5 s and the camera cut at +1.5
    /// s, leaving 1 s after the hit before the pet runs.
    /// </summary>
    private void atk4()
    {
        _petModelAnimator.SetInteger("state", 10);
        Invoke("enemyHit1", 0.5f);
        Invoke("changeCamera4", 1.5f);
    }

    private void changeCamera4()
    {
        MyCamera.transform.localPosition = _cameraPosArr[5];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[5]);
        run();
    }

    /// <summary>
    /// The pet move and container move both last 0.5 s, and only the container rotate's completion
    /// calls atk5.
    /// </summary>
    private void run()
    {
        _petModelAnimator.SetInteger("state", 11);
        iTween.MoveTo(_petModel,
            iTween.Hash("position", _petPosArr[4], "time", 0.5f, "easetype", iTween.EaseType.linear, "islocal",
                true));
        changeContainer8();
    }

    private void changeContainer8()
    {
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[8], "time", 0.5f, "islocal", true));
        iTween.RotateTo(UIParent,
            iTween.Hash("rotation", _containerAngleArr[8], "time", 0.5f, "islocal", true, "oncomplete", "atk5",
                "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Reached only from atk5. The easeInExpo ease keeps the container nearly still early on and
    /// rushes it into index 9 at the end; its oncomplete calls end about 0.6 s later.
    /// </summary>
    private void changeContainer9()
    {
        iTween.MoveTo(UIParent,
            iTween.Hash("position", _containerPosArr[9], "time", 0.6f, "islocal", true, "easetype",
                iTween.EaseType.easeInExpo));
        iTween.RotateTo(UIParent,
            iTween.Hash("rotation", _containerAngleArr[9], "time", 0.6f, "islocal", true, "easetype",
                iTween.EaseType.easeInExpo, "oncomplete", "end",
                "oncompletetarget", gameObject));
    }

    /// <summary>
    /// finalHit is timed by Invoke at 0.8 s, so it fires 0.2 s after changeContainer9's 0.6 s tween
    /// finishes, while the pet is still on its 1 s move to index 5.
    /// </summary>
    private void atk5()
    {
        _petModelAnimator.SetInteger("state", 12);
        Invoke("finalHit", 0.8f);
        iTween.MoveTo(_petModel,
            iTween.Hash("position", _petPosArr[5], "time", 1f, "easetype", iTween.EaseType.linear, "islocal",
                true));
        changeContainer9();
    }

    /// <summary>
    /// Waits 1 s after the last camera move before teardown; in total the sequence lasts roughly
    /// 11.6 s from Start.
    /// </summary>
    private void end()
    {
        Invoke("destroyAll", 1);
    }

    private void destroyAll()
    {
        // The music is stopped and the callback run before Destroy. Unity removes the object only
        // at the end of the frame, so the callback still sees it.
        MusicController.Instance.Stop();
        if (callback != null)
        {
            callback.Invoke();
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Fetches each enemy's Animator on every call, so each enemy prefab needs an Animator on its
    /// root. Any enemy in the list receives the same state value.
    /// </summary>
    private void setEnemyState(int state)
    {
        foreach (var em in _enemyModelList)
        {
            var animator = em.GetComponent<Animator>();
            animator.SetInteger("state", state);
        }
    }

    private void finalHit()
    {
        setEnemyState(7);
    }

    /// <summary>
    /// Enemies go to state 5 and return to state 6 after 0.8 s. enemyHit1 uses the same pair with a
    /// shorter 0.4 s gap.
    /// </summary>
    private void enemyHit()
    {
        setEnemyState(5);
        Invoke("resetEnemyState", 0.8f);
    }

    private void enemyHit1()
    {
        setEnemyState(5);
        Invoke("resetEnemyState", 0.4f);
    }

    private void resetEnemyState()
    {
        setEnemyState(6);
    }

    private void Update()
    {
    }
}
