/*
 * Plays an intro Spine animation that finishes through Over, either when any track ends or when
 * the skip button, wired after 0.5 seconds, is clicked. Holding the mouse button triples the
 * speed.
 */
using UnityEngine;
using System;

public class VideoController : MonoBehaviour
{

    public SkeletonAnimation skeletonAnimation;

    public GameObject btnskip;

    void Start()
    {
        skeletonAnimation.state.End += new Spine.AnimationState.StartEndDelegate((Spine.AnimationState state, int trackIndex)=>
                                                                                 {
            Over(null);
        });

        Invoke("aaa", 0.5f);
    }

    void aaa()
    {
        UIEventListener.Get(btnskip).onClick = Over;
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Time.timeScale = 3f;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            Time.timeScale = 1f;
        }
    }

    public void Over(GameObject go)
    {
        NewbieController.Instance.Callback();
        // Resetting here matters when the animation ends while the button is held, since Update no
        // longer runs after the object is destroyed.
        Time.timeScale = 1f;
        UnityEngine.Object.Destroy(gameObject);
    }
}
