/*
 * Plays a scripted close-up in which one pet model leaps along named iTween paths and strikes a
 * row of enemy models, then removes itself. Start builds the scene under UIParent and starts a
 * chain of steps. Each step schedules the next, either by Invoke with a delay or by an iTween
 * "oncomplete" message sent back to this gameObject, so the method names in those strings must
 * match the methods exactly. The steps share the pet's Animator, the enemy list and the camera,
 * and they drive every animation through the integer parameter "state". destroyAll ends the chain
 * by stopping music, firing callback and destroying this object.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 乱舞
/// </summary>
public class SkillPublic006 : CloseUp
{
    Animator _petModelAnimator;
    Animator _enemyModelAnimator;
    public GameObject UIParent;
    public Camera MyCamera;

    private GameObject _enemyModel;
    private GameObject _petModel;

    List<GameObject> _enemyModelList;


    string _modePath = "Prefabs/Pet/pet_alone/";
    string _animatorEnemyPath = "animator/BigSkillEnemyHit";
    string _animatorPetPath = "animator/SkillPublic006";

    /// <summary>
    /// Camera local positions by shot, paired by index with _cameraAngleArr. Start uses entry 0,
    /// changeCamera1 and changeCamera2 tween to entries 1 and 2, and changeCamera3 snaps to entry
    /// 3.
    /// </summary>
    Vector3[] _cameraPosArr = new Vector3[]{
        new Vector3 (-6.84051f,0.7360412f,-1.789335f),//默认相机位置
        new Vector3 (0.1009358f,1.361433f,-9.667964f),
        new Vector3 (8.369596f,2.605678f,-6.038278f),
        new Vector3 (-2.713007f,2.991692f,4.03724f),
        new Vector3 (-4.445526f,4.642639f,-3.526429f),
        new Vector3 (-4.746735f,1.999054f,1.986973f),
        new Vector3 (0.9255676f,2.506271f,5.720005f)
    };

    Vector3[] _cameraAngleArr = new Vector3[]{
        new Vector3 (-8.566528f,-57.11105f,-2.87384f),//默认相机角度
        new Vector3 (-4.390442f,-5.727081f,-0.1516418f),
        new Vector3 (11.67f,-25.84805f,13.62863f),
        new Vector3 (23.72357f,144.8973f,6.432037f),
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

    Vector3[] _petPosArr = new Vector3[]{
        new Vector3(-15,0,0),//默认宠物的位置
        new Vector3(5.698414f,0,-0.2792108f),
        new Vector3(8.217931f,0,-0.2792112f),
        new Vector3(0.8089182f,6.130035f,0.2737665f)
    };

    Vector3[] _petAngleArr = new Vector3[]{
        new Vector3(0,90,0),//宠物初始角度
        new Vector3(0,-90,0),
        new Vector3 (0, -90, 0),
        new Vector3 (0, -90, 0)
    };

    /// <summary>
    /// Local slots for the enemies, indexed by their order in EnemyModelNameQueue. There are four
    /// slots, so a queue of five or more names makes Start throw on _enemyPosArr[i].
    /// </summary>
    Vector3[] _enemyPosArr = new Vector3[]{
        new Vector3(5,0,0),
        new Vector3 (5.5f, 0, 2),
        new Vector3(5.5f,0,-2),
        new Vector3(7.5f,0,0),
    };

    void Start()
    {
        MyCamera.transform.localPosition = _cameraPosArr[0];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[0]);

        UIParent.transform.localPosition = _containerPosArr[0];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);


        //=================================================================敌方模型
        if (string.IsNullOrEmpty(EnemyModelName))
        {
            EnemyModelName = "YZ_ZD_008_GSQ";
        }
        _enemyModelList = new List<GameObject>();
        var names = EnemyModelNameQueue;
        // Each name spawns one enemy. Its active child transforms go to layer 16, and it is
        // parented under UIParent at its slot, turned to -90 degrees on Y and scaled by 55. It
        // then gets the shared hit controller with root motion off, so its clips cannot shift it
        // out of its slot.
        for (int i = 0; i < names.Count; i++)
        {
            var name = names[i];
            GameObject enemyModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(name);
            _enemyModel = Instantiate(enemyModelPrefab) as GameObject;
            foreach (Transform t in _enemyModel.GetComponentsInChildren<Transform>())
            {
                t.gameObject.layer = 16;

            }
            _enemyModel.transform.parent = UIParent.transform;
            _enemyModel.transform.localPosition = _enemyPosArr[i];
            _enemyModel.transform.localRotation = Quaternion.Euler(new Vector3(0, -90, 0));
            _enemyModel.transform.localScale = Vector3.one * 55f;

            RuntimeAnimatorController enemyControl = Resources.Load(_animatorEnemyPath) as RuntimeAnimatorController;
            // This field is overwritten on every pass and ends up holding the last enemy's
            // Animator, so setEnemyState fetches each Animator again.
            _enemyModelAnimator = _enemyModel.GetComponent<Animator>();
            _enemyModelAnimator.runtimeAnimatorController = enemyControl;
            _enemyModelAnimator.applyRootMotion = false;
            _enemyModelList.Add(_enemyModel);
        }

        // 友方模型
        if (string.IsNullOrEmpty(PetModelName))
        {
            PetModelName = "YZ_ZD_027_GJ";
        }
        GameObject petModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
        _petModel = Instantiate(petModelPrefab) as GameObject;
        
        // Passing true also moves inactive children to the layer, unlike the enemy loop above.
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
        // Root motion is off because the iTween paths, not the clips, move the pet.
        _petModelAnimator.applyRootMotion = false;

        playEffects();
        // The chain starts 0.2 s after Start. If this object is destroyed first, Unity drops the
        // pending Invoke.
        Invoke("jump1", 0.2f);
        

    }

    void playEffects()
    {
       
        // Needs an EffectsManager on this same GameObject; without one GetComponent returns null
        // and this call throws.
        transform.GetComponent<EffectsManager>().playEffects(_petModel);
    }

    void jump1()
    {
        _petModelAnimator.SetInteger("state", 1);
        // The pet moves along "Path1" for 1 s, and on arrival iTween sends "atk1" to this
        // gameObject. The camera tween started below runs in parallel over the same second.
        iTween.MoveTo(_petModel, iTween.Hash("path", iTweenPath.GetPath("Path1"), "time", 1.0f, "easetype", iTween.EaseType.linear, "oncomplete", "atk1", "oncompletetarget", gameObject));
        changeCamera1();
    }

    void changeCamera1()
    {
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[1], "time", 1.0f, "islocal", true));
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash("rotation", _cameraAngleArr[1], "time", 1.0f, "islocal", true));
    }

    /// <summary>
    /// Every spawned enemy gets the same "state", so all of them react together. The short hit uses
    /// 5 and then 6, and the last hit uses 1 and then 0.
    /// </summary>
    void setEnemyState(int state)
    {
        for (int i = 0; i < _enemyModelList.Count; i++)
        {
            var enemyModel = _enemyModelList[i];
            var enemyAnimator = enemyModel.GetComponent<Animator>();
            enemyAnimator.SetInteger("state", state);
        }
    }

    void atk1()
    {
        // Only the first enemy is targeted, so an empty name queue makes this throw. Timing:
        // enemyHit fires at 0.5 s and resetEnemyState at 0.7 s, so each hit resolves before jump2
        // at 0.8 s.
        _petModel.transform.LookAt(_enemyModelList[0].transform);
        _petModelAnimator.SetInteger("state", 2);
        Invoke("enemyHit", 0.5f);
        Invoke("jump2", 0.8f);
    }

    void enemyHit()
    {
        setEnemyState(5);
        Invoke("resetEnemyState", 0.2f);
    }

    void resetEnemyState()
    {
        setEnemyState(6);
    }

    void jump2()
    {
        _petModelAnimator.SetInteger("state", 1);
        // Path2 lasts only 0.1 s while the camera swings over 0.3 s, so atk2 begins while the
        // camera is still moving.
        iTween.MoveTo(_petModel, iTween.Hash("path", iTweenPath.GetPath("Path2"), "time", 0.1f, "easetype", iTween.EaseType.linear, "oncomplete", "atk2", "oncompletetarget", gameObject));
        changeCamera2();
    }

    void changeCamera2()
    {
        iTween.MoveTo(MyCamera.gameObject, iTween.Hash("position", _cameraPosArr[2], "time", 0.3f, "islocal", true));
        iTween.RotateTo(MyCamera.gameObject, iTween.Hash("rotation", _cameraAngleArr[2], "time", 0.3f, "islocal", true));
    }

    void atk2()
    {
        _petModel.transform.LookAt(_enemyModelList[0].transform);
        _petModelAnimator.SetInteger("state", 3);
        Invoke("enemyHit", 0.5f);
        Invoke("jump3", 0.8f);
    }

    void jump3()
    {
        // No camera change here; the camera stays at shot 2 through Path3 and Path4.
        _petModelAnimator.SetInteger("state", 4);
        iTween.MoveTo(_petModel, iTween.Hash("path", iTweenPath.GetPath("Path3"), "time", 0.5f, "easetype", iTween.EaseType.linear, "oncomplete", "atk3", "oncompletetarget", gameObject));
    }

    void atk3()
    {
        _petModel.transform.LookAt(_enemyModelList[0].transform);
        _petModelAnimator.SetInteger("state", 5);
        Invoke("enemyHit", 0.5f);
        Invoke("jump4", 0.8f);
    }

    void jump4()
    {
        iTween.MoveTo(_petModel, iTween.Hash("path", iTweenPath.GetPath("Path4"), "time", 0.2f, "easetype", iTween.EaseType.linear, "oncomplete", "atk4", "oncompletetarget", gameObject));
    }

    void atk4()
    {
        _petModel.transform.LookAt(_enemyModelList[0].transform);
        _petModelAnimator.SetInteger("state", 6);

        // The last hit overlaps the next leap. enemyHit1 sets 1 at 0.1 s and resets to 0 at 1.1 s,
        // while jump5 fires at 1.0 s.
        Invoke("enemyHit1", 0.1f);
        Invoke("jump5", 1.0f);
    }

    void enemyHit1()
    {
        setEnemyState(1);
        Invoke("resetEnemyState1", 1f);
    }
    void resetEnemyState1()
    {
        setEnemyState(0);
    }

    void changeCamera3()
    {
        MyCamera.transform.localPosition = _cameraPosArr[3];
        MyCamera.transform.localRotation = Quaternion.Euler(_cameraAngleArr[3]);
    }

    void jump5()
    {
        // The camera is snapped with no tween, giving a hard cut to shot 3 as the final dash
        // starts.
        changeCamera3();
        // "orienttopath" turns the pet along its direction of travel, so end aims it at the first
        // enemy again after arrival. easeInExpo makes this 0.5 s dash start slow and finish fast.
        iTween.MoveTo(_petModel, iTween.Hash("path", iTweenPath.GetPath("Path5"), "time", 0.5f, "orienttopath", true, "movetopath", true, "easetype", iTween.EaseType.easeInExpo, "oncomplete", "end", "oncompletetarget", gameObject));
    }

    void end()
    {
        _petModelAnimator.SetInteger("state", 7);
        _petModel.transform.LookAt(_enemyModelList[0].transform);
        // State 7 plays for 0.8 s before teardown.
        Invoke("destroyAll", 0.8f);
    }

    void destroyAll()
    {
        MusicController.Instance.Stop();

        // callback is optional, and the object is destroyed either way. Stop runs before callback,
        // so any audio the callback starts is not stopped here.
        if (callback != null)
        {
            callback();
        }


        Destroy(gameObject);
        
    }



}
