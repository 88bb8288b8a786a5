/*
 * Plays a scripted attack cut-scene as a chain of Invoke calls, with each step scheduling the next
 * by name. After 1 s the pet enters state 1 and then 2, turns away and back while the camera
 * switches, and is then hidden as enemies spawn under each EnermyTrans. The enemies play their
 * shot effects and are hidden before Destroyobj runs the inherited callback and removes the parent
 * object. The skip button jumps straight to Destroyobj, and the anchor flash runs alongside as its
 * own repeating loop.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffetsManager005 : CloseUp
{
    public List<Renderer> SkyRender;
    public List<GameObject> CameraList;

    public Animation DouAnimation;
    public List<GameObject> AnchleList;
    public List<GameObject> EnermyTrans;
    public List<GameObject> EnermyShotEffect;
    public GameObject petModle;
    public Animator PetAnimator;

    private Animator petShowAnimation;
    private float animtaionGap = 1;
    
    public UIEventListener skip;

    List<GameObject> enermy = new List<GameObject>();
    // Use this for initialization
    void Start()
    {
        skip.onClick = Destroyobj;
        Invoke("actionReadyAttack", 1);
    }
    /// <summary>
    /// Anchors restart hidden at a flat z scale of 0.1; the cycle then shows anchor 0 and anchor 1
    /// in turn, stretching each to z 4, every 0.5 s, and repeats with no end condition here.
    /// </summary>
    void setAncleActiveShow()
    {
        resetAncleScale();
        Invoke("activeShotAnimation0", 0.3f);
    }
    void activeShotAnimation0()
    {
        DouAnimation.Play();
        AnchleList[0].gameObject.SetActive(true);
        AnchleList[1].gameObject.SetActive(false);
        TweenScale.Begin(AnchleList[0].gameObject, 0.05f, new Vector3(1, 1, 4));
        Invoke("activeShotAnimation1", 0.5f);
    }
    void activeShotAnimation1()
    {
        DouAnimation.Play();
        AnchleList[0].gameObject.SetActive(false);
        AnchleList[1].gameObject.SetActive(true);
        TweenScale.Begin(AnchleList[1].gameObject, 0.05f, new Vector3(1, 1, 4));
        Invoke("setAncleActiveShow", 0.5f);
    }
    void backPetModle()
    {
        petModle.transform.localPosition += new Vector3(0.1f, 0, 0);
    }
    void resetAncleScale()
    {
        foreach (GameObject ancleObj in AnchleList)
        {
            ancleObj.transform.localScale = new Vector3(1, 1, 0.1f);
            ancleObj.gameObject.SetActive(false);
        }
    }
    void actionReadyAttack()
    {
        PetAnimator.SetInteger("state", 1);
        // animtaionGap / 2 puts the attack state 0.5 s after the ready state.
        Invoke("actionAttack", animtaionGap / 2);
        setAncleActiveShow();
    }
    void actionAttack()
    {
        PetAnimator.SetInteger("state", 2);
        // This starts another anchor cycle alongside the one begun in actionReadyAttack.
        Invoke("setAncleActiveShow", 0.5f);
        Invoke("actionAttackRotation", 0.01f);
    }
    void actionAttackRotation()
    {
        // The pet turns one degree per step. Invoke fires at most once per frame, so the turn
        // speed follows the frame rate. localEulerAngles reads back in the range 0 to 360, so a
        // turn starting at 160, for example, takes 65 steps to reach 95.
        petModle.transform.localEulerAngles -= new Vector3(0, 1, 0);
        if (petModle.transform.localEulerAngles.y <= 95f)
        {
            activeCamera1();
        }
        else
        {
            Invoke("actionAttackRotation", 0.01f);
        }
    }
    void activeCamera1()
    {
        // The pet snaps to 50 before turning back; from there it takes 110 one-degree steps to
        // reach 160.
        petModle.transform.localEulerAngles = new Vector3(0, 50, 0);
        for (int ii = 0; ii < CameraList.Count; ii++) {
            if (ii == 1) {
                CameraList[ii].gameObject.SetActive(true);
            }
            else
            {
                CameraList[ii].gameObject.SetActive(false);
            }
        }
        Invoke("actionAttackRotationBack", 0.01f);
    }
    void actionAttackRotationBack()
    {
        petModle.transform.localEulerAngles += new Vector3(0, 1f, 0);
        if (petModle.transform.localEulerAngles.y >= 160)
        {
            activeCamera0();
        }
        else
        {
            Invoke("actionAttackRotationBack", 0.01f);
        }
    }
    void activeCamera0()
    {
        for (int ii = 0; ii < CameraList.Count; ii++)
        {
            if (ii == 0)
            {
                CameraList[ii].gameObject.SetActive(true);
            }
            else
            {
                CameraList[ii].gameObject.SetActive(false);
            }
        }
        activeEnermyTrans();
    }
    void activeEnermyTrans()
    {
        petModle.gameObject.SetActive(false);
        generateEnermy();
    }
    void generateEnermy()
    {
        for (int ii = 0; ii < EnermyTrans.Count; ii++)
        {
            // Each enemy becomes a child of its EnermyTrans entry, so enermy keeps the same index
            // order; only the first two get fixed poses.
            GameObject bingoEnermy = NGUITools.AddChild(EnermyTrans[ii], NetworkResources.GetInstance().getPetModelPrefab("YZ_ZD_019_STD"));
            bingoEnermy.transform.localScale = new Vector3(15, 15, 15);
            if (ii == 0)
            {
                bingoEnermy.transform.localPosition = new Vector3(-2.22f, -0.5f, 0f);
                bingoEnermy.transform.eulerAngles = new Vector3(24.3f, 164.45f, -12.28f);
            }
            else if (ii == 1) {
                bingoEnermy.transform.localPosition = new Vector3(1.09f, -0.08f, 0.39f);
                bingoEnermy.transform.eulerAngles = new Vector3(30.78f, -150.78f, 4.1f);
            }
            foreach (Transform ts in bingoEnermy.GetComponentsInChildren<Transform>())
            {
                // Layer 14 is set on every descendant, since a layer applies to each object and
                // not to its children.
                ts.gameObject.layer = 14;
            }
            enermy.Add(bingoEnermy);
        }
        DouAnimation.Stop();
        Invoke("activeEnermyShotEffect", 1.5f);

    }
    void activeEnermyShotEffect()
    {
        DouAnimation.Play();
        for (int ii = 0; ii < EnermyTrans.Count; ii++) {
            // This loop needs at least as many EnermyShotEffect entries as EnermyTrans entries.
            RuntimeAnimatorController ctrlEffectAnimation = Resources.Load("animator/Effects") as RuntimeAnimatorController;
            enermy[ii].GetComponent<Animator>().runtimeAnimatorController = ctrlEffectAnimation;
            petShowAnimation = petModle.GetComponent<Animator>();
            petShowAnimation.SetInteger("state", 1);
            EnermyShotEffect[ii].gameObject.SetActive(true);
        }
        Invoke("disActiveEneryShow", animtaionGap);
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
        callback();
        // Destroying the parent also removes this component, so no Invoke still pending fires
        // after a skip.
        Destroy(transform.parent.gameObject);
    }

}
