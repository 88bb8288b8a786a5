/*
 * Plays a second scripted attack cut-scene as a chain of Invoke calls, each naming the next step.
 * At timeScale 1 the steps run at about 1 s (ready tween, white line fade), 3 s (pet grows, blue
 * flicker), 5 s (blue layer hidden, pet moved), 5.5 s (fly-in), 9.6 s (first enemy, red flicker),
 * 11.6 s (slow strike, flash and black lines), 13.7 s (second enemy) and 14.7 s, when Destroyobj
 * calls callback and removes the parent. The skip button calls Destroyobj at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffetsManager008 : MonoBehaviour
{
    public GameObject WhiteLine;
    public TweenScale ReadyScale;

    public List<Renderer> SkyRender;
    public List<GameObject> CameraList;
    

    public Animation DouAnimation;
    public voidDelegate callback;
    public List<GameObject> AnchleList;
    public List<GameObject> AncleEffectList;
    public List<GameObject> EnermyTrans;
    public List<GameObject> EnermyShotEffect;
    public GameObject petModle;
    public Animator PetAnimator;
    public UISprite BlueEffect;
    public UISprite RedEffect;
    public List<TweenPosition> BlackLineEffect;
    public UISprite OneshotEffect;
    public GameObject AllBlackEffect;

    private Animator petShowAnimation;
    /// <summary>
    /// enermyIndex pairs each activeEnermyShotEffect call with the enemy spawned before it: the
    /// first call uses enemy 0 from generateEnermy0 and the second uses enemy 1 from
    /// generateEnermy1, so each spawn must come before its shot.
    /// </summary>
    private int enermyIndex = 0;
    /// <summary>
    /// enlaregeScle is the size the pet tweens up to, and smallScale is its size at the start of
    /// the fly-in.
    /// </summary>
    private float enlaregeScle = 18;
    private float nextLarfescle = 15;
    private float smallScale = 3;
    public UIEventListener skip;
    private float animtaionGap = 1;

    List<GameObject> enermy = new List<GameObject>();
    // Use this for initialization
    void Start()
    {
        skip.onClick = Destroyobj;
        Invoke("actionReadyAttack", 1);
    }
    void setAncleActiveShow()
    {
        resetAncleScale();
        Invoke("activeShotAnimation0", 0.2f);
    }
    void activeShotAnimation0()
    {
    }

    void resetAncleScale()
    {
    }
    void actionReadyAttack()
    {
        petModle.gameObject.SetActive(true);
        ReadyScale.enabled = true;
        ReadyScale.GetComponent<TweenPosition>().enabled = true;
        // Fades WhiteLine to alpha 0 over 1 s; activeSpeedAction hides it outright 2 s after this.
        TweenAlpha.Begin(WhiteLine.gameObject, 1,0);
        Invoke("activeSpeedAction", 2f);
    }
    void activeSpeedAction()
    {
        WhiteLine.gameObject.SetActive(false);
        PetAnimator.SetInteger("state", 1);
        // Over 2 s the pet grows to 18 while the blue flicker runs.
        TweenScale.Begin(petModle.gameObject, 2f, new Vector3(enlaregeScle, enlaregeScle, enlaregeScle));
        activeBlueEffection();
        Invoke("activeAncleEffects", 1.5f);
        Invoke("disapearePetModle", 2);
    }
    void activeBlueEffection()
    {
       if (!BlueEffect.gameObject.activeSelf)
        {
            BlueEffect.gameObject.SetActive(true);
        }
         BlueEffect.spriteName = "02";
        BlueEffect.MakePixelPerfect();
        // blueredEffectTem is shorter than any frame, so activeBlueEffection and nextBlueEffection
        // swap between sprites 02 and 03 about once per frame. The loop has no stop condition
        // here; hiding BlueEffect's parent in disapearePetModle takes it off screen.
        Invoke("nextBlueEffection", blueredEffectTem);

    }

    float blueredEffectTem = 0.00005f;
    void nextBlueEffection()
    {
        BlueEffect.spriteName = "03";
        BlueEffect.MakePixelPerfect();
        Invoke("activeBlueEffection", blueredEffectTem);
    }

    void activeAncleEffects()
    {
        AncleEffectList[0].gameObject.SetActive(true);
    }
    void disapearePetModle()
    {
        if (BlueEffect.gameObject.activeSelf)
        {
            BlueEffect.transform.parent.gameObject.SetActive(false);
        }
        
        petModle.transform.localPosition = new Vector3(3.5f, 0.3f, 0);
        Invoke("actionAttackFly", 0.5f);
    }
    void actionAttackFly()
    {
        BlueEffect.gameObject.SetActive(false);
        float skillTime = 4f;
        activeShotAnimation0();
        petModle.transform.localScale = new Vector3(smallScale, smallScale, smallScale);
        petModle.transform.localPosition = new Vector3(1.2f, 0.3f, 0);
        petModle.transform.localEulerAngles = new Vector3(25,-135,15);
        PetAnimator.SetInteger("state", 2);
        // skillTime 4 times animtaionGap 1 gives a 4 s tween from scale 3 to 18 and to (-0.2,
        // -0.2, 0); generateEnermy0 follows 0.1 s after it ends.
        TweenScale.Begin(petModle.gameObject, animtaionGap * skillTime, new Vector3(enlaregeScle, enlaregeScle, enlaregeScle));
        TweenPosition.Begin(petModle.gameObject, animtaionGap * skillTime, new Vector3(-0.2f, -0.2f, 0f));
        Invoke("setAncleActiveShow", 0.7f);
        Invoke("generateEnermy0", animtaionGap * skillTime + 0.1f);

    }

    void generateEnermy0()
    {
        activeRedEffection();
        petModle.transform.localPosition = new Vector3(2.5f, 1.5f, 0f);
        // The first enemy goes under EnermyTrans[0] and is added to enermy at index 0, which
        // activeEnermyShotEffect reads 0.5 s later.
        GameObject bingoEnermy = NGUITools.AddChild(EnermyTrans[0], NetworkResources.GetInstance().getPetModelPrefab("YZ_ZD_019_STD"));
        bingoEnermy.transform.localScale = new Vector3(15, 15, 15);
        bingoEnermy.transform.localPosition = new Vector3(-1.8f, -0.4f, 0);
        bingoEnermy.transform.localEulerAngles = new Vector3(0, -180, 0);
        foreach (Transform ts in bingoEnermy.GetComponentsInChildren<Transform>())
        {
            // Layer 14 goes on every descendant, since a layer does not pass down to children.
            ts.gameObject.layer = 14;
        }
        enermy.Add(bingoEnermy);
        DouAnimation.Stop();
        Invoke("activeEnermyShotEffect", 0.5f);
        Invoke("actionAttackSlow", animtaionGap * 2);
    }

    void activeRedEffection()
    {
        if (!RedEffect.gameObject.activeSelf)
        {
            RedEffect.gameObject.SetActive(true);
        }
         RedEffect.spriteName = "04";
        RedEffect.MakePixelPerfect();
        // This is the same per-frame swap as the blue flicker, between sprites 04 and 05;
        // actionAttackSlow hides its parent.
        Invoke("nextRedEffection", blueredEffectTem);
    }
    void nextRedEffection()
    {
        RedEffect.spriteName = "05";
        RedEffect.MakePixelPerfect();
        Invoke("activeRedEffection", blueredEffectTem);
    }

    void actionAttackSlow()
    {
        EnermyShotEffect[0].gameObject.SetActive(false);
        enermy[0].gameObject.SetActive(false);
        RedEffect.transform.parent.gameObject.SetActive(false);
        petModle.transform.localPosition = new Vector3(0f, -0.2f, 0f);
        petModle.transform.localEulerAngles = new Vector3(0, -118, 0);
        PetAnimator.SetInteger("state", 3);
        // From here, OneshotEffect shows at 0.1 s, switches sprite at 0.3 s, gives way to the
        // black lines at 0.8 s and to the full black at 1.8 s, all before activeEnermyTrans clears
        // them at 2.1 s.
        Invoke("activeOneShotEffect", 0.1f);
        setAncleActiveShow();
        Invoke("activeEnermyTrans", animtaionGap*2 + 0.1f);
    }
    void activeOneShotEffect()
    {
        OneshotEffect.gameObject.SetActive(true);
        Invoke("nextOneShotEffection", 0.2f);
    }
    void nextOneShotEffection()
    {
        OneshotEffect.spriteName = "09";
        OneshotEffect.MakePixelPerfect();
        Invoke("activeBlackEffect", 0.5f);

    }

    void activeBlackEffect()
    {
        OneshotEffect.gameObject.SetActive(false);
        for (int ii = 0; ii < BlackLineEffect.Count; ii++) {
           // Enabling each TweenPosition starts its tween toward the target set on it.
           BlackLineEffect[ii].enabled = true;
        }
        Invoke("activeAllBlackEffect", 1);
    }

    void activeAllBlackEffect()
    {
        AllBlackEffect.gameObject.SetActive(true);
    }

    void activeEnermyTrans()
    {
        for (int ii = 0; ii < BlackLineEffect.Count; ii++)
        {
            BlackLineEffect[ii].gameObject.SetActive(false);
        }
        AllBlackEffect.gameObject.SetActive(false);
        petModle.gameObject.SetActive(false);
        generateEnermy1();
    }

    void generateEnermy1()
    {
        GameObject bingoEnermy = NGUITools.AddChild(EnermyTrans[1], NetworkResources.GetInstance().getPetModelPrefab("YZ_ZD_019_STD"));
        bingoEnermy.transform.localScale = new Vector3(15, 15, 15);
        bingoEnermy.transform.localPosition = new Vector3(0, 0, 0);
        bingoEnermy.transform.localEulerAngles = new Vector3(0, 103.5f, 0);
        foreach (Transform ts in bingoEnermy.GetComponentsInChildren<Transform>())
        {
            ts.gameObject.layer = 14;
        }
        enermy.Add(bingoEnermy);
        DouAnimation.Stop();
        Invoke("activeEnermyShotEffect", 0.5f);
        // The second shot starts at 0.5 s and the scene ends at 1 s, so this enemy's shot shows
        // for 0.5 s.
        Invoke("disActiveEneryShow", animtaionGap);
    }

    void activeEnermyShotEffect()
    {
        DouAnimation.Play();
        RuntimeAnimatorController ctrlEffectAnimation = Resources.Load("animator/Effects") as RuntimeAnimatorController;
        enermy[enermyIndex].GetComponent<Animator>().runtimeAnimatorController = ctrlEffectAnimation;
        petShowAnimation = enermy[enermyIndex].GetComponent<Animator>();
        petShowAnimation.SetInteger("state", 1);
        EnermyShotEffect[enermyIndex].gameObject.SetActive(true);
        enermyIndex++;
    }
    void disActiveEneryShow()
    {
        for (int ii = 0; ii < EnermyTrans.Count; ii++)
        {
            EnermyTrans[ii].gameObject.SetActive(false);
        }
        Destroyobj(null);

    }
    void Destroyobj(GameObject go = null)
    {
        MusicCtrl.PlayEffect("button");
        // callback is called with no null check, so it must be assigned before the scene ends or
        // is skipped.
        callback();
        Destroy(transform.parent.gameObject);
    }

}
