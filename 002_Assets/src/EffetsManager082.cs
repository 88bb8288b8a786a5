using UnityEngine;
using System.Collections.Generic;

public class EffetsManager082 : MonoBehaviour
{
    public List<Renderer> SkyRender;
    public List<GameObject> CameraList;
    public Animation DouAnimation;
    public voidDelegate callback;
    public List<GameObject> AnchleList;
    public GameObject EnermyTrans;
    public List<GameObject> EnermyShotEffect;
    public GameObject petModle;
    public Animation PetIconShow;
    public Animator RingAnimator;
    public Animator PetAnimator;

    private Animator petShowAnimation;
    private GameObject enermy;
    private Vector3 templePosition = new Vector3(0.9f, 0.1f, 0);
    private float animtaionGap = 1;
    public UIEventListener skip;
    // Use this for initialization
    void Start()
    {
        skip.onClick = Destroyobj;
        Invoke("showPet", 1);
    }
    void setAncleActiveShow()
    {
        petModle.transform.localPosition = templePosition;
        resetAncleScale();
        Invoke("activeShotAnimation", animtaionGap / 5);

    }
    void activeShotAnimation()
    {
        DouAnimation.Play();
        foreach (GameObject ancleObj in AnchleList)
        {
            ancleObj.SetActive(true);
            TweenScale.Begin(ancleObj.gameObject, 0.05f, new Vector3(1, 1, 4));
        }
        Invoke("backPetModle", 0.1f);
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
    void showPet()
    {
        petModle.transform.localPosition = new Vector3(-0.1f, -0.2f, 0);
        Invoke("scrollPostion0", animtaionGap / 2);
    }
    void scrollPostion0()
    {
        petModle.transform.eulerAngles = new Vector3(0, -150, 0);
        PetAnimator.SetInteger("state", 1);
        RingAnimator.SetInteger("state", 1);
        TweenPosition.Begin(petModle.gameObject, animtaionGap / 2, new Vector3(0.0f, 0.3f, 0f));
        Invoke("scrollPostion1", animtaionGap / 2);
    }
    void scrollPostion1()
    {
        PetAnimator.SetInteger("state", 2);
        TweenPosition.Begin(petModle.gameObject, animtaionGap / 2, new Vector3(0.9f, 0.1f, 0f));
        Invoke("ringEffection", animtaionGap / 5);
    }

    void ringEffection()
    {
        setAncleActiveShow();
        TweenScale.Begin(petModle.gameObject, animtaionGap / 3, new Vector3(8f, 8f, 8f));
        Invoke("activeCamera1", animtaionGap);
    }
    void activeCamera1()
    {
        setAncleActiveShow();
        for (int ii = 0; ii < CameraList.Count; ii++)
        {
            if (ii == 1)
            {
                CameraList[ii].gameObject.SetActive(true);
            }
            else
            {
                CameraList[ii].gameObject.SetActive(false);
            }
        }
        Invoke("activeCamera2", animtaionGap);
    }
    void activeCamera2()
    {
        setAncleActiveShow();
        for (int ii = 0; ii < CameraList.Count; ii++)
        {
            if (ii == 2)
            {
                CameraList[ii].gameObject.SetActive(true);
            }
            else
            {
                CameraList[ii].gameObject.SetActive(false);
            }
        }
        Invoke("activeCamera0", animtaionGap);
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
        enermy = NGUITools.AddChild(EnermyTrans, NetworkResources.GetInstance().getPetModelPrefab("YZ_ZD_019_STD"));
        enermy.transform.localPosition = new Vector3(-1.8f, -0.5f, 0);
        enermy.transform.localScale = new Vector3(15, 15, 15);
        enermy.transform.eulerAngles = new Vector3(0, 150, 0);
        foreach (Transform ts in enermy.GetComponentsInChildren<Transform>())
        {
            ts.gameObject.layer = 14;
        }
        Invoke("activeEnermyShotEffect", animtaionGap / 4);
    }
    void activeEnermyShotEffect()
    {
        DouAnimation.Play();
        RuntimeAnimatorController ctrlEffectAnimation = Resources.Load("animator/Effects") as RuntimeAnimatorController;
        enermy.GetComponent<Animator>().runtimeAnimatorController = ctrlEffectAnimation;
        petShowAnimation = petModle.GetComponent<Animator>();
        petShowAnimation.SetInteger("state", 1);
        foreach (GameObject effect in EnermyShotEffect)
        {
            effect.gameObject.SetActive(true);
        }
        Invoke("disActiveEneryShow", animtaionGap);

    }
    void disActiveEneryShow()
    {
        EnermyTrans.gameObject.SetActive(false);
        Destroyobj(null);
    }
    void Destroyobj(GameObject go=null)
    {
        MusicCtrl.PlayEffect("button");
        callback();
        Destroy(transform.parent.gameObject);
    }

}
