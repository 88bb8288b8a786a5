/*
 * Plays a close-up of one pet and one enemy. The view changes mainly by tweening UIParent, which
 * carries both models, through a series of local poses. Start places the camera and container at
 * their first entries, spawns the enemy at a fixed offset and the pet at its first slot, then
 * starts a timed chain. Each step sets the pet's Animator "state" and schedules the next by Invoke
 * or by an iTween "oncomplete" message to this gameObject, so those method-name strings must match
 * the methods. destroyAll ends it by stopping music, firing callback and destroying this object.
 */
using UnityEngine;
/// <summary>
/// 乱舞
/// </summary>
public class SkillPublic007 : CloseUp
{
    Animator _petModelAnimator;
    Animator _enemyModelAnimator;
    public GameObject UIParent;
    public Camera MyCamera;

    private GameObject _enemyModel;
    private GameObject _petModel;

    string _modePath = "Prefabs/Pet/pet_alone/";
    string _animatorEnemyPath = "animator/BigSkillEnemyHit";
    string _animatorPetPath = "animator/YZ_ZD_046_packet_skill";

    /// <summary>
    /// Only entry 0 is read, in Start. Nothing here moves the camera afterwards, so later changes
    /// of view come from moving UIParent.
    /// </summary>
    Vector3[] _cameraPosArr = new Vector3[]{
        new Vector3 (-0.4812179f,2.04372f,-4.162994f),//默认相机位置
        new Vector3 (-1.682373f,3.196732f,-2.160762f),
        new Vector3 (1.818054f,2.214417f,-3.194165f),
        new Vector3 (-2.166351f,3.040436f,-2.739532f),
        new Vector3 (-4.445526f,4.642639f,-3.526429f),
        new Vector3 (-4.746735f,1.999054f,1.986973f),
        new Vector3 (0.9255676f,2.506271f,5.720005f)
    };

    Vector3[] _cameraAngleArr = new Vector3[]{
        new Vector3 (0,50.03627f,0),//默认相机角度
        new Vector3 (13.88245f,-40.68646f,2.575684f),
        new Vector3 (8.771125f,-43.15469f,-0.0609436f),
        new Vector3 (7.953024f,-17.6369f,3.711379f),
        new Vector3 (36.61739f,31.07598f,-3.709351f),
        new Vector3 (4.488836f,136.6924f,2.48105f),
        new Vector3 (22.65648f,161.711f,-6.30957f)
    };

    //容器
    Vector3[] _containerPosArr = new Vector3[]{
        new Vector3(0,0,0),
        new Vector3(3.219282f,0.5092298f,-1.948701f),
        new Vector3(0.8492932f,0.5267237f,-2.838143f),
        new Vector3(2.794338f,0.07899541f,2.932662f),
        new Vector3(4.425107f,0.04503077f,2.666926f),
        new Vector3(-1.131217f,0.04389322f,4.668766f),
        new Vector3(-3.490126f,0.06655651f,1.457129f),
        new Vector3(4.131814f,0.1294678f,5.816658f),
        new Vector3(17.14819f,1.315638f,8.464882f),
        new Vector3(6.391964f,-1.62235f,12.19285f),
        new Vector3(-1.749924f,-3.64926f,23.36073f)
    };

    /// <summary>
    /// Rotations paired by index with _containerPosArr. The chain walks indices 1 through 8 in
    /// order, tweening to 1–7 and snapping to 8.
    /// </summary>
    Vector3[] _containerAngleArr = new Vector3[]{
        new Vector3(0,0,0),
        new Vector3(0,-65.49411f,0),
        new Vector3 (0, -42.28299f,0),
        new Vector3 (0, 66.17404f,0),
        new Vector3 (0, 94.89376f,0),
        new Vector3 (0,43.48809f,0),
        new Vector3(0,15.37445f,0),
        new Vector3(0,97.55143f,0),
        new Vector3(0,-30.34332f,4.5825f),
        new Vector3(11.7097f,-4.839111f,3.774755f),
        new Vector3(-3.876343f,100.8109f,12.08032f)
    };

    /// <summary>
    /// Pet local slots under UIParent: entry 0 at spawn, 1 for the Atk2 lunge and 2 for the roll.
    /// </summary>
    Vector3[] _petPosArr = new Vector3[]{
        new Vector3(4.720781f,0,-0.2792108f),//默认宠物的位置
        new Vector3(5.698414f,0,-0.2792108f),
        new Vector3(8.217931f,0,-0.2792112f),
        new Vector3(0.8089182f,6.130035f,0.2737665f)
    };

    Vector3[] _petAngleArr = new Vector3[]{
        new Vector3(0,-90,0),//宠物初始角度
        new Vector3(0,-90,0),
        new Vector3 (0, -90, 0),
        new Vector3 (0, -90, 0)
    };

    void Start()
    {
        MyCamera.transform.localPosition = _cameraPosArr[0];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);

        UIParent.transform.localPosition = _containerPosArr[0];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);


        // 友方模型
        if (string.IsNullOrEmpty(PetModelName))
        {
            // Fallback pet model when none was set before Start.
            PetModelName = "YZ_ZD_046_GSJJQ";
        }

        //=================================================================敌方模型
        if (string.IsNullOrEmpty(EnemyModelName))
        {
            EnemyModelName = "YZ_ZD_008_GSQ";
        }
        GameObject enemyModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(EnemyModelName);
        _enemyModel = Instantiate(enemyModelPrefab) as GameObject;

        // Only active children are moved to layer 16 here; the pet loop below passes true and
        // includes inactive ones.
        foreach (Transform t in _enemyModel.GetComponentsInChildren<Transform>())
        {
            t.gameObject.layer = 16;

        }
        _enemyModel.transform.parent = UIParent.transform;
        // The enemy sits at x -16.963 facing +90 degrees on Y, and the pet starts at x 4.72 facing
        // -90. The two therefore face each other along the container's x axis.
        _enemyModel.transform.localPosition = new Vector3(-16.963f, 0, 0);
        _enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
        _enemyModel.transform.localScale = Vector3.one * 55f;

        RuntimeAnimatorController enemyControl = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
        _enemyModelAnimator = _enemyModel.GetComponent<Animator>();
        _enemyModelAnimator.runtimeAnimatorController = enemyControl;
        _enemyModelAnimator.applyRootMotion = false;

        GameObject petModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
        _petModel = Instantiate(petModelPrefab) as GameObject;

        foreach (Transform t in _petModel.GetComponentsInChildren<Transform>(true))
        {
            t.gameObject.layer = 16;

        }
        _petModel.transform.parent = UIParent.transform;
        _petModel.transform.localPosition = _petPosArr[0];
        _petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[0]);
        _petModel.transform.localScale = Vector3.one * 55f;

        RuntimeAnimatorController playerControl = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
        _petModelAnimator = _petModel.GetComponent<Animator>();
        _petModelAnimator.runtimeAnimatorController = playerControl;
        // Root motion is off so that the clips leave the pet where the iTweens put it.
        _petModelAnimator.applyRootMotion = false;

        playEffects();
        // Approximate timeline from Start: ready at 0.2 s, rotateContaner1 at 0.7, rotateContaner2
        // at 1.7, atk2Ready 2.7, rotateContaner3 4.2, rotateContaner4 4.5, Atk2 5.0, roll 5.8,
        // rotateContaner5 6.6, rotateContaner6 8.6, rotateContaner7 10.1 and destroyAll 11.1.
        // Tween completions follow frame timing, so these times can drift slightly.
        Invoke("ready", 0.2f);


    }

    void playEffects()
    {
        transform.GetComponent<EffectsManager>().playEffects(_petModel);
    }

    void ready()
    {
        _petModelAnimator.SetInteger("state", 1);
        Invoke("rotateContaner1", 0.5f);
    }

    void rotateContaner1()
    {
        _petModelAnimator.SetInteger("state", 2);
        // The move and the rotation share a 1 s duration, and only the rotation carries
        // oncomplete, so rotateContaner2 fires once both are done.
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[1], "time", 1.0f, "islocal", true));
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[1], "time", 1.0f, "islocal", true, "oncomplete", "rotateContaner2", "oncompletetarget", gameObject));
    }

    void rotateContaner2()
    {
        _petModelAnimator.SetInteger("state", 3);
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[2], "time", 0.5f, "islocal", true));
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[2], "time", 0.5f, "islocal", true));
        // atk2Ready fires 1 s after this step starts, and rotateContaner3 follows 1.5 s after
        // that. The container holds pose 2 in between, since its 0.5 s tweens finish early.
        Invoke("atk2Ready", 1f);
    }

    void atk2Ready()
    {
        _petModelAnimator.SetInteger("state", 4);
        Invoke("rotateContaner3", 1.5f);
    }

    void rotateContaner3()
    {
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[3], "time", 0.3f, "islocal", true));
        // Poses 3 and 4 chain through oncomplete, 0.3 s and then 0.5 s, after which Atk2 fires.
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[3], "time", 0.3f, "islocal", true, "oncomplete", "rotateContaner4", "oncompletetarget", gameObject));
    }

    void rotateContaner4()
    {
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[4], "time", 0.5f, "islocal", true));
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[4], "time", 0.5f, "islocal", true, "oncomplete", "Atk2", "oncompletetarget", gameObject));
    }

    void Atk2()
    {
        _petModelAnimator.SetInteger("state", 5);
        // "islocal" makes _petPosArr[1] relative to UIParent, the pet's parent, so the lunge lands
        // on the same slot however the container is posed.
        iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[1], "time", 0.2f, "easetype", iTween.EaseType.linear, "islocal", true));
        Invoke("roll", 0.8f);
    }

    void roll()
    {
        _petModelAnimator.SetInteger("state", 6);
        iTween.MoveTo(_petModel, iTween.Hash("position", _petPosArr[2], "time", 0.3f, "easetype", iTween.EaseType.linear, "islocal", true));
        // The pet and container tweens here start together and last 0.3 s, so the roll and the
        // view change finish at the same time.
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[5], "time", 0.3f, "islocal", true));
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[5], "time", 0.3f, "islocal", true));
        Invoke("rotateContaner5", 0.8f);
    }

    void rotateContaner5()
    {
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[6], "time", 0.3f, "islocal", true));
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[6], "time", 0.3f, "islocal", true));
        // The 2 s wait leaves the container at pose 6 while state 6 plays.
        Invoke("rotateContaner6", 2f);
    }

    void rotateContaner6()
    {
        _petModelAnimator.SetInteger("state", 7);
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[7], "time", 0.5f, "islocal", true));
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[7], "time", 0.5f, "islocal", true));
        Invoke("rotateContaner7", 1.5f);
    }

    void rotateContaner7()
    {
        // The last pose is a hard cut rather than a tween, and destroyAll follows 1 s later.
        UIParent.transform.localPosition = _containerPosArr[8];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[8]);
        Invoke("destroyAll", 1f);
    }

    void destroyAll()
    {
        MusicController.Instance.Stop();

        if (callback != null)
        {
            // Stop runs before callback, so any audio the callback starts is not stopped here. The
            // object is destroyed whether or not a callback is set.
            callback();
        }

        Destroy(gameObject);
        
    }

    void Update()
    {

    }
}
