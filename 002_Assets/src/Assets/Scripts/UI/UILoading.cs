/*
 * Plays the loading transition while loading the Fight scene behind it. Start closes the gate
 * halves. When the top tween ends, ReadyToStep1 starts ToFight and, 0.5 s later, Setp1 spawns the
 * Spine loading animation. ToFight loads Fight in the background with activation held back. It
 * polls every 0.1 s until the animation's End callback sets isAnimationFinish. Then it destroys
 * the animation and lets the scene activate.
 */
using UnityEngine;
using System.Collections;
using Spine;
using System.Collections.Generic;
public class UILoading : MonoBehaviour
{
    public GameObject top;//大门上面
    public GameObject bottom;//大门下面

    public GameObject chilun;//齿轮

    public GameObject YellowQuan;//大圆圈
    
    public GameObject neichilun;//内齿轮

    public GameObject centen;//中间自转
    public GameObject loadingRes;
    public UILabel lblLoading;

    bool isBegin = false;
    bool isBeginAdd = false;
    private int loadingnum = 0;
    public int ScenesID = 0;


    private AsyncOperation _async;
    //动效集合  
    public GameObject spinechilun;
    public GameObject la; //产生的动效

    SkeletonAnimation skeletonAnimation;
    private bool isAnimationFinish;
    // Use this for initialization
    void Start()
    {
        Close();
    }
    // Update is called once per frame
    void Update()
    {

    }
    void Close()
    {
        //门关上
       TweenPosition tp = TweenPosition.Begin(top, 0.5f, new Vector3(0f, 142f, 0));
        TweenPosition.Begin(bottom, 0.5f, new Vector3(0f, -142f, 0));
        // Only the top tween reports completion. Both tweens last 0.5 s, so they finish together.
        tp.eventReceiver = gameObject;
        tp.callWhenFinished = "ReadyToStep1";
    }
    //进入第一步   拉动画的条幅
    void ReadyToStep1()
    {
        Invoke("Setp1", 0.5f);
        StartCoroutine("ToFight");               
    }

    //播放事件的回调事件
    public void Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        Debug.Log(trackIndex + " " + state.GetCurrent(trackIndex) + ": event " + e + ", " + e.Int);
    }
    private void Setp1()
    {
        // The animation is parented to the MusicController object rather than to this panel, and
        // it starts 1500 units to the right.
        la = NGUITools.AddChild(MusicController.Instance.gameObject, NetworkResources.GetInstance().UIBundle.Load("UILoadingAnimation") as GameObject);
        la.transform.localPosition = new Vector3(1500f, 0f, 0f);
        // The SkeletonAnimation is expected on the prefab's first child.
        skeletonAnimation = la.transform.GetChild(0).gameObject.GetComponent<SkeletonAnimation>();
        skeletonAnimation.state.Event += Event;
        
        //动画播放结束的回调
        skeletonAnimation.state.End += (state, trackIndex) =>{
            Debug.Log("start: " + state.GetCurrent(trackIndex));
            // Each End queues a non-looping loding_over on track 1. isAnimationFinish turns true
            // only when the current entry is loding_over, and that releases ToFight.
            skeletonAnimation.state.AddAnimation(1, "loding_over",false,0f);
            if (state.GetCurrent(trackIndex).ToString() == "loding_over") {
                isAnimationFinish = true;
            }
	};
    }
    //进入第二步直接播放转圈条幅动画
    void Step2()
    {
        NGUITools.SetActive(centen, true);
        // The centre piece turns half a circle in 0.3 s, and the loading text appears 0.5 s later.
        TweenRotation ts = TweenRotation.Begin(centen, 0.3f, Quaternion.Euler(0f, 0f, 180f));
        Invoke("ShowIsLoading", 0.5f);
    }


   

    void ShowIsLoading()
    {
        NGUITools.SetActive(loadingRes, true);
        isBeginAdd = true;
        TweenColor tsyellow = TweenColor.Begin(centen, 0.5f, new Color(1f, 1f, 1f, 0.2f));
        // PingPong makes the centre fade toward white at 0.2 alpha and back, over and over.
        tsyellow.style = UITweener.Style.PingPong;
        isBegin = false;
        Invoke("ChangeToOpen", 2f);
    }

    void ChangeToOpen()
    {
        int id = ScenesID;
        // A ScenesID of 2 enters the fight. A value of 1, or any other value, does nothing.
        switch (id)
        {
            case 1:
                break;
            case 2://进入游戏

                SceneController.enterFight();
                break;
        }
    }
    //协程 进入战斗场景
    IEnumerator ToFight()
    {
        //异步读取场景。
        _async = Application.LoadLevelAsync("Fight");
        //阻止当加载完成自动切换
        _async.allowSceneActivation = false;

        while (!isAnimationFinish)
        {
            yield return new WaitForSeconds(0.1f);
        }
        _async.allowSceneActivation = true;

        //释放动画资源
        Object.Destroy(la);
        yield return _async;
    }
}
