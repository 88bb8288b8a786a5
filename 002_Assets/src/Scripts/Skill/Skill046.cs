/*
 * Plays a scripted close-up for one skill: it spawns an enemy model and a pet model under
 * UIParent, resets the camera and container to their first poses, then runs a chain of steps. Each
 * step sets the pet animator's "state" integer and moves or turns UIParent, the pet or both. It
 * then hands control to the next step through either a delayed Invoke or an iTween "oncomplete"
 * message. Every step reaches the next by method name, so renaming any step method silently breaks
 * the chain. The chain stops at rotateContaner7.
 */
using UnityEngine;

public class Skill046 : MonoBehaviour
{
    private Animator _petModelAnimator;
    private Animator _enemyModelAnimator;
    public GameObject UIParent;
    public Camera MyCamera;
    private GameObject _enemyModel;
    private GameObject _petModel;
    public string PetModelName = string.Empty;
    public string EnemyModelName = string.Empty;
    private string _modePath = "Prefabs/Pet/pet_alone/";
    private string _animatorEnemyPath = "animator/BigSkillEnemyHit";
    private string _animatorPetPath = "animator/YZ_ZD_046_packet_skill";

    // camera resetting
    private Vector3[] _cameraPosArr = new[]
    {
        new Vector3(-0.4812179f, 2.04372f, -4.162994f),
        new Vector3(-1.682373f, 3.196732f, -2.160762f),
        new Vector3(1.818054f, 2.214417f, -3.194165f),
        new Vector3(-2.166351f, 3.040436f, -2.739532f),
        new Vector3(-4.445526f, 4.642639f, -3.526429f),
        new Vector3(-4.746735f, 1.999054f, 1.986973f),
        new Vector3(0.9255676f, 2.506271f, 5.720005f)
    };

    private Vector3[] _cameraAngleArr = new[]
    {
        new Vector3(0, 50.03627f, 0),
        new Vector3(13.88245f, -40.68646f, 2.575684f),
        new Vector3(8.771125f, -43.15469f, -0.0609436f),
        new Vector3(7.953024f, -17.6369f, 3.711379f),
        new Vector3(36.61739f, 31.07598f, -3.709351f),
        new Vector3(4.488836f, 136.6924f, 2.48105f),
        new Vector3(22.65648f, 161.711f, -6.30957f)
    };

    // container resetting
    private Vector3[] _containerPosArr = new[]
    {
        new Vector3(0f, 0f, 0f),
        new Vector3(3.219282f, 0.5092298f, -1.948701f),
        new Vector3(0.8492932f, 0.5267237f, -2.838143f),
        new Vector3(2.794338f, 0.07899541f, 2.932662f),
        new Vector3(4.425107f, 0.04503077f, 2.666926f),
        new Vector3(-1.131217f, 0.04389322f, 4.668766f),
        new Vector3(-3.490126f, 0.06655651f, 1.457129f),
        new Vector3(4.131814f, 0.1294678f, 5.816658f),
        new Vector3(17.14819f, 1.315638f, 8.464882f),
        new Vector3(6.391964f, -1.62235f, 12.19285f),
        new Vector3(-1.749924f, -3.64926f, 23.36073f)
    };

    private Vector3[] _containerAngleArr = new[]
    {
        new Vector3(0f, 0f, 0f),
        new Vector3(0f, -65.49411f, 0f),
        new Vector3(0f, -42.28299f, 0f),
        new Vector3(0f, 66.17404f, 0f),
        new Vector3(0f, 94.89376f, 0f),
        new Vector3(0f, 43.48809f, 0f),
        new Vector3(0f, 15.37445f, 0f),
        new Vector3(0f, 97.55143f, 0f),
        new Vector3(0f, -30.34332f, 4.5825f),
        new Vector3(11.7097f, -4.839111f, 3.774755f),
        new Vector3(-3.876343f, 100.8109f, 12.08032f)
    };

    // pet resetting
    private Vector3[] _petPosArr = new[]
    {
        new Vector3(4.720781f, 0f, -0.2792108f),
        new Vector3(5.698414f, 0f, -0.2792108f),
        new Vector3(8.217931f, 0f, -0.2792112f),
        new Vector3(0.8089182f, 6.130035f, 0.2737665f)
    };

    private Vector3[] _petAngleArr = new[]
    {
        new Vector3(0, -90f, 0),
        new Vector3(0, -90f, 0),
        new Vector3(0, -90f, 0),
        new Vector3(0, -90f, 0)
    };

    /// <summary>
    /// Sets camera and container to index 0 first, so every run starts from the same framing
    /// whatever the scene held. Empty inspector names fall back to fixed model names before any
    /// prefab is looked up.
    /// </summary>
    private void Start()
    {
        // reset state
        MyCamera.transform.localPosition = _cameraPosArr[0];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);
        UIParent.transform.localPosition = _containerPosArr[0];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);

        // create animation
        if (string.IsNullOrEmpty(PetModelName))
            PetModelName = "YZ_ZD_046_GSJJQ";

        if (string.IsNullOrEmpty(EnemyModelName))
            EnemyModelName = "YZ_ZD_008_GSQ";

        // The enemy is parented to UIParent so that every later container tween carries it along
        // with the pet.
        var prefab = NetworkResources.GetInstance().getPetModelPrefab(EnemyModelName);
        _enemyModel = Instantiate(prefab) as GameObject;
        // Only active children are gathered here, while the pet loop below also includes inactive
        // ones.
        foreach (var child in _enemyModel.GetComponentsInChildren<Transform>())
        {
            child.gameObject.layer = 16;
        }

        _enemyModel.transform.parent = UIParent.transform;
        // The enemy sits at x = -16.963 facing yaw +90, and the pet at x ≈ 4.72 facing yaw -90, so
        // the two face each other along the container's x axis.
        _enemyModel.transform.localPosition = new Vector3(-16.963f, 0, 0);
        _enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
        // The scale of 55 is set after parenting, so it is relative to UIParent's own scale.
        _enemyModel.transform.localScale = Vector3.one * 55f;
        var enemyAni = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
        _enemyModelAnimator = _enemyModel.GetComponent<Animator>();
        _enemyModelAnimator.runtimeAnimatorController = enemyAni;
        // Root motion is off, so clips cannot shift the models; only this script and iTween move
        // them.
        _enemyModelAnimator.applyRootMotion = false;

        var pPrefab = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
        _petModel = Instantiate(pPrefab) as GameObject;
        // Passing true also reaches children that are inactive at spawn, so objects enabled later
        // during the animation still render on layer 16.
        foreach (var child in _petModel.GetComponentsInChildren<Transform>(true))
        {
            child.gameObject.layer = 16;
        }

        _petModel.transform.parent = UIParent.transform;
        _petModel.transform.localPosition = _petPosArr[0];
        _petModel.transform.localRotation = Quaternion.Euler(_petAngleArr[0]);
        _petModel.transform.localScale = Vector3.one * 55f;
        var petAni = Resources.Load(_animatorPetPath) as RuntimeAnimatorController;
        _petModelAnimator = _petModel.GetComponent<Animator>();
        _petModelAnimator.runtimeAnimatorController = petAni;
        _petModelAnimator.applyRootMotion = false;
        // Effects need _petModel, so this call must come after the pet is created.
        playEffects();
        // The pet gets 0.2 s on its starting pose before state 1. Invoke resolves "ready" by name
        // at call time.
        Invoke("ready", 0.2f);
    }

    private void playEffects()
    {
        // Requires an EffectsManager on this same GameObject; without one GetComponent returns
        // null and this line throws.
        transform.GetComponent<EffectsManager>().playEffects(_petModel);
    }
    private void ready()
    {
        // The pet controller is driven only through the "state" integer, which this chain raises
        // from 1 to 7.
        _petModelAnimator.SetInteger("state", 1);
        Invoke("rotateContaner1", 0.5f);
    }

    /// <summary>
    /// Runs at about 0.7 s. Move and rotate both last 1 s, so only the rotate carries "oncomplete";
    /// its finish stands for both. "islocal" makes the tween target localPosition and
    /// localRotation, matching how Start placed UIParent.
    /// </summary>
    private void rotateContaner1()
    {
        _petModelAnimator.SetInteger("state", 2);
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[1], "time", 1f,"islocal",true));
        iTween.RotateTo(UIParent,
            iTween.Hash("rotation", _containerAngleArr[1], "time", 1f, "islocal", true, "oncomplete",
                "rotateContaner2", "oncompletetarget", gameObject));
    }


    private void rotateContaner2()
    {
        // The 0.5 s tweens have no callback; atk2Ready is timed by Invoke, so it fires about 0.5 s
        // after they end.
        _petModelAnimator.SetInteger("state", 3);
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[2], "time", 0.5f, "islocal", true));
        iTween.RotateTo(UIParent,
            iTween.Hash("rotation", _containerAngleArr[2], "time", 0.5f, "islocal", true));
        Invoke("atk2Ready", 1);
    }

    private void atk2Ready()
    {
        _petModelAnimator.SetInteger("state", 4);
        Invoke("rotateContaner3", 1.5f);
    }

    /// <summary>
    /// Starts roughly 1.5 s after state 4, at about 4.2 s; this and the next step chain through
    /// iTween callbacks rather than timers.
    /// </summary>
    private void rotateContaner3()
    {
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[3], "time", 0.3f, "islocal", true));
        iTween.RotateTo(UIParent,
            iTween.Hash("rotation", _containerAngleArr[3], "time", 0.3f, "islocal", true, "oncomplete",
                "rotateContaner4", "oncompletetarget", gameObject));
    }

    private void rotateContaner4()
    {
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[4], "time", 0.5f, "islocal", true));
        iTween.RotateTo(UIParent,
            iTween.Hash("rotation", _containerAngleArr[4], "time", 0.5f, "islocal", true, "oncomplete", "Atk2",
                "oncompletetarget", gameObject));
    }

    /// <summary>
    /// Runs at about 5.0 s, once rotateContaner4's 0.5 s rotate ends. The pet slides linearly from
    /// index 0 to index 1 in 0.2 s.
    /// </summary>
    private void Atk2()
    {
        _petModelAnimator.SetInteger("state", 5);
        iTween.MoveTo(_petModel,
            iTween.Hash("position", _petPosArr[1], "time", 0.2f, "easetype", iTween.EaseType.linear, "islocal",
                true));
        Invoke("roll", 0.8f);
    }

    /// <summary>
    /// The pet, the container move and the container rotate each run 0.3 s in parallel, with the
    /// pet tweened relative to UIParent while UIParent itself moves.
    /// </summary>
    private void roll()
    {
        _petModelAnimator.SetInteger("state", 6);
        iTween.MoveTo(_petModel,
            iTween.Hash("position", _petPosArr[2], "time", 0.3f, "easetype", iTween.EaseType.linear, "islocal",
                true));
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[5], "time", 0.3f, "islocal", true));
        iTween.RotateTo(UIParent,
            iTween.Hash("rotation", _containerAngleArr[5], "time", 0.3f, "islocal", true));
        Invoke("rotateContaner5", 0.5f);
    }

    private void rotateContaner5()
    {
        _petModelAnimator.SetInteger("state", 7);
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[6], "time", 0.3f, "islocal", true));
        iTween.RotateTo(UIParent,
            iTween.Hash("rotation", _containerAngleArr[6], "time", 0.3f, "islocal", true));
        Invoke("rotateContaner6", 1.5f);
    }

    private void rotateContaner6()
    {
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[7], "time", 0.5f, "islocal", true));
        iTween.RotateTo(UIParent,
            iTween.Hash("rotation", _containerAngleArr[7], "time", 0.5f, "islocal", true));
        Invoke("rotateContaner7", 1.5f);
    }

    /// <summary>
    /// Final step, at about 9.3 s: it snaps the container straight to index 8 without a tween,
    /// giving a hard cut.
    /// </summary>
    private void rotateContaner7()
    {
        UIParent.transform.localPosition = _containerPosArr[8];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[8]);
    }

    private void end()
    {
    }

    private void Update()
    {
    }
}
