/*
 * Plays a scripted close-up of a pet striking an enemy. Start spawns both models under UIParent
 * and starts the pet's effects. After readyTime, init hands off to Control and CameraControl,
 * which schedule animation states and container poses with Invoke at offsets summed from t. During
 * the first strike, repeating invokes flash two tagged children of the pet until the pose step
 * cancels them. The charge step leads to a lunge whose tween completion plays the enemy's hit, and
 * completion of the last container turn calls end, which tears the close-up down and fires
 * callback.
 */
using UnityEngine;
///<summary>vfx</summary>
public class Skill005 : CloseUp {

    private const float readyTime = 0.5f;
    private const float attackTime1 = 1.8f;
    private const float poseTime = 1.4f;
    private const float attackTime2 = 1.5f;
    private const float backTime = 1.8f;

	public Transform mCamera;
    public GameObject UIParent;
	private Transform pet;
	private Transform enemy;
    protected Animator petAnim;
    protected Animator enemyAnim;

    private Transform _leftLight;
    private Transform _rightLight;

    protected string animatorPath = "animator/CloseUp_Storm";
    protected string animatorBeatenPath = "animator/CloseUp_Beaten";

    protected Vector3[] cameraEulers = {
                                                       new Vector3(0, 337, 0),new Vector3(0, 360, 0),
                                                       new Vector3(0, 90, 0),new Vector3(0, 225, 0),
                                                       new Vector3(0, 270, 0)
                                                   };

    /// <summary>
    /// Poses for UIParent, which moves instead of the camera: index 0 at the ready step, 1 at the
    /// pose step, 2 as the end of the right-side swing. The angle array has one extra entry, index
    /// 3, used only by the final turn, which keeps position 2.
    /// </summary>
    private Vector3[] _containerPosArr = {
                                         new Vector3(-1.47f, 5.0f, -10.95f), new Vector3(0.1f, 5.1f, -15.48f),
	                                     new Vector3(1.675f, 5.1f, -11.5f)
                                     };
    private Vector3[] _containerAngleArr = {
                                          new Vector3(0, 25.8f, 0), new Vector3(0, -87.3f, -25.71f),
	                                      new Vector3(0, 124.26f, 0.1f),new Vector3(0, 90.4f, 0.1f)
                                      };
    /// <summary>
    /// Step offsets are prefix sums of this array: relative to init, the steps fire at 0, 0.5, 2.3
    /// (0+0.5+1.8), 3.7 and 5.2 seconds.
    /// </summary>
    private float[] t = { 0, 0.5f, 1.8f, 1.4f, 1.5f, 1.8f };

    void Start() {
        if (string.IsNullOrEmpty(PetModelName))
        {
            PetModelName = "YZ_ZD_005_GSP";
        }
        if (string.IsNullOrEmpty(EnemyModelName))
        {
            EnemyModelName = "YZ_ZD_022_GSP";
        }

        //左边宠物形象
        GameObject petModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(PetModelName);
        GameObject p = (GameObject)GameObject.Instantiate(petModelPrefab);
        pet = p.transform;
        // Both models sit under UIParent in local space, so every later move of the container
        // carries them along with it.
        pet.parent = UIParent.transform;
        petAnim = pet.GetComponent<Animator>();
        petAnim.runtimeAnimatorController = Resources.Load(animatorPath) as RuntimeAnimatorController;
        pet.localPosition = new Vector3(2, 0, 0);
        pet.localEulerAngles = new Vector3(0, -90, 0);
        pet.localScale = Vector3.one * 55;
        // GetComponentsInChildren without true skips inactive children, so only the active parts
        // of the model are moved to layer 16.
        Transform[] pchildren = pet.GetComponentsInChildren<Transform>();
        foreach (Transform t1 in pchildren)
        {
            t1.gameObject.layer = 16;
        }

        //右边敌方形象
        GameObject enemyModelPrefab = NetworkResources.GetInstance().getPetModelPrefab(EnemyModelName);
        GameObject e = (GameObject)GameObject.Instantiate(enemyModelPrefab);
        enemy = e.transform;
        enemy.parent = UIParent.transform;
        enemyAnim = enemy.GetComponent<Animator>();
        enemyAnim.runtimeAnimatorController = Resources.Load(animatorBeatenPath) as RuntimeAnimatorController;
        enemy.localPosition = new Vector3(-20, 0, 0);
        enemy.localScale = Vector3.one * 55;
        enemy.localEulerAngles = new Vector3(0, 90, 0);
        Transform[] echildren = enemy.GetComponentsInChildren<Transform>();
        foreach (Transform t1 in echildren)
        {
            t1.gameObject.layer = 16;
        }
        // init runs 0.5 s after Start, so every offset scheduled from it is shifted by readyTime,
        // while the effects start at once.
        Invoke("init", readyTime);
        playEffects();
    }

    private void playEffects()
    {
        transform.GetComponent<EffectsManager>().playEffects(pet.gameObject);
    }

    private void Control() {
        Invoke("leftCloseup", t[0]);
        Invoke("leftAttack", t[0] + t[1]);
        Invoke("poseCloseup", t[0] + t[1] + t[2]);
        Invoke("delayXuli", t[0] + t[1] + t[2] + t[3]);//蓄力
    }

    private void CameraControl() {
        Invoke("cameraReady", t[0]);
        Invoke("leftCamera", t[0] + t[1]);
        Invoke("poseCamera", t[0] + t[1] + t[2]);
        Invoke("rightCamera", t[0] + t[1] + t[2] + t[3]);
        Invoke("backCamera", t[0] + t[1] + t[2] + t[3] + t[4]);
    }

    protected void init() {
        Control();
        CameraControl();
    }

    private void leftCloseup() {
        petAnim.SetInteger("state", 2);
    }

    private void attack() {
        Invoke("setEnemyVisible", 0.7f);
        petAnim.SetInteger("state", 3);
        enemyAnim.SetInteger("state", 4);
        CancelInvoke("showLeftLight");
        CancelInvoke("showRightLight");
        InvokeRepeating("showRightLight", 0.2f, 1f);
        InvokeRepeating("showLeftLight", 0.8f, 1f);
    }

    /// <summary>
    /// Pending light invokes are cancelled first so a repeat call doesn't stack a second pair of
    /// timers. After this step at 0.5 s, the right light flashes at 0.7 and 1.7 s and the left at
    /// 1.3 s, until poseCloseup at 2.3 s cancels both.
    /// </summary>
    private void leftAttack()
    {
        petAnim.SetInteger("state", 3);
        enemyAnim.SetInteger("state", 4);
        CancelInvoke("showLeftLight");
        CancelInvoke("showRightLight");
        InvokeRepeating("showRightLight", 0.2f, 1f);
        InvokeRepeating("showLeftLight", 0.8f, 1f);   
    }
    /// <summary>
    /// State 7 is held for 1.2 s, so rightAttack fires 4.9 s after init, before backCamera at 5.2
    /// s.
    /// </summary>
    private void delayXuli() { 
        //左侧攻击蓄力
        petAnim.SetInteger("state", 7);
        Invoke("rightAttack", 1.2f);
    }

    private void rightAttack() { 
        //右侧攻击
        petAnim.SetInteger("state", 8);
        // The lunge moves the pet's local x by 2 from where it stands (2 to 4 with the Start pose)
        // in 0.2 s. oncompletetarget sends enemyHit to this object, because the method lives here
        // and not on the pet.
        iTween.MoveTo(pet.gameObject, iTween.Hash("x", pet.localPosition.x + 2.0f, "time", 0.2, "islocal", true, "easetype", iTween.EaseType.easeOutExpo, "oncomplete", "enemyHit", "oncompletetarget", gameObject));
        iTween.RotateTo(pet.gameObject, iTween.Hash("x", -14.5, "time", 0.2, "islocal", true, "easetype", iTween.EaseType.easeOutExpo));
    }

    private void enemyHit()
    {
        enemyAnim.SetInteger("state", 2);
    }

    /// <summary>
    /// Returns the enemy to state 0 and stops the light flashes that leftAttack started.
    /// </summary>
    private void poseCloseup() {
        petAnim.SetInteger("state", 1);
        enemyAnim.SetInteger("state", 0);
        CancelInvoke("showLeftLight");
        CancelInvoke("showRightLight");
    }

    private void backCloseup() {
        petAnim.SetInteger("state", 6);
        enemyAnim.SetInteger("state", 6);
        CancelInvoke("showLeftLight");
        CancelInvoke("showRightLight");
    }

    private void cameraReady() {
        UIParent.transform.localPosition = _containerPosArr[0];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[0]);
    }

    private void leftCamera() {
    }

    private void poseCamera() {
        UIParent.transform.localPosition = _containerPosArr[1];
        UIParent.transform.localRotation = Quaternion.Euler(_containerAngleArr[1]);
    }

    private void rightCamera() {
        // Eases in over 0.5 s, running from 3.7 s to 4.2 s after init.
        iTween.MoveTo(UIParent, iTween.Hash("position", _containerPosArr[2], "time", 0.5, "islocal", true, "easetype", iTween.EaseType.easeInExpo));
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[2], "time", 0.5, "islocal", true, "easetype", iTween.EaseType.easeInExpo));
    }

    private void backCamera() {
        // Only rotation changes, so the container stays at position 2. Completion calls end on
        // this object, and teardown follows 0.5 s later.
        iTween.RotateTo(UIParent, iTween.Hash("rotation", _containerAngleArr[3], "time", 0.3, "islocal", true, "oncomplete", "end", "oncompletetarget", gameObject));
    }

    private void end()
    {
        Invoke("destroyAll", 0.5f);
    }

    private void destroyAll()
    {
        // Music is stopped and callback fired before Destroy, so the caller is notified while this
        // close-up still exists.
        MusicController.Instance.Stop();
        if (callback != null) { callback(); }
        Destroy(this.gameObject);
    }

    private Transform leftLight
    {
        get
        {
            // Searched once by tag under the pet's Animator transform and cached. While the search
            // finds nothing, the field stays null and the search repeats on each access.
            if (_leftLight == null)
            {
                _leftLight = GameBase.sim.deepSearchChildWithTag(petAnim.transform, "CloseupPE");
            }
            return _leftLight;
        }
    }

    private Transform rightLight
    {
        get
        {
            if (_rightLight == null)
            {
                _rightLight = GameBase.sim.deepSearchChildWithTag(petAnim.transform, "AttackVFX");
            }
            return _rightLight;
        }
    }

    private void showLeftLight()
    {
        // Each repeating tick calls disable and then enable on the same child, so both calls run
        // even when the child is already on.
        GameBase.sim.disable(leftLight);
        GameBase.sim.enable(leftLight);
    }

    private void showRightLight()
    {
        GameBase.sim.disable(rightLight);
        GameBase.sim.enable(rightLight);
    }
}
