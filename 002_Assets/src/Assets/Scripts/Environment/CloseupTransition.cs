/*
 * Screen wipe made of two panels and a cover, created under the UI root by init and driven from
 * Start by the type field. Begin slides the panels in and fades the cover in, then goes through
 * changeCover and anim2 to slide out and release itself. End slides the panels out, fades the
 * cover away and releases itself.
 */
using UnityEngine;

public class CloseupTransition : GameBase {
    
    public enum EAnim {
        Begin,
        End
    }
    
    public EAnim type;
    
    public Transform left;
    public Transform right;
    public Transform cover;
    //一个动画时间，左右两个面的开关动画都是这个时间
    public float time = 0.3f;
    //屏幕宽度
    public float screenWidth = 1200;
    
    public static CloseupTransition init() {
        GameObject ui = ResourceCenter.createUI("TransitionCloseup", GameUIController.instance.transform);
        return ui.GetComponent<CloseupTransition>();
    }
    
    void Start() {
        switch (type) {
            case EAnim.Begin :
                //设定面的excact位置
                Animation3D.create(left, new Vector3(screenWidth,0,0), Vector3.zero, time);
                Animation3D.create(right, new Vector3(-screenWidth,0,0), Vector3.zero, time);
                //第一张面的透明度动画
                UIAnimation.alpha(cover, 0 , 1, time, "changeCover", this.gameObject);
                break;
            case EAnim.End :
                //设定面的excact位置
                Animation3D.create(left, Vector3.zero,new Vector3(screenWidth,0,0), time);
                Animation3D.create(right, Vector3.zero, new Vector3(-screenWidth,0,0), time);
                //第一张面的透明度动画
                UIAnimation.alpha(cover, 1 , 0, time, null, null);
                // Release waits one frame past the slide time, e.g. 0.3 s plus a frame with the
                // default time, so it fires after the time-long slides have run.
                Invoke("release", time + Time.deltaTime);
                break;
        }
        
        
    }
    
    void release() {
        sim.release(transform);
    }
    
    //传出动画切换
    void changeCover() {
        // Called by name when the cover fade finishes; holds the closed state for twice the slide
        // time before anim2 runs.
        Invoke("anim2", 2* time);
    }
    
    //第二个动画
    void anim2() {
        sim.release(cover);
        sim.release(right);
        Animation3D.create(left, Vector3.zero, new Vector3(screenWidth,0,0), time*2);
        Invoke("release", time + Time.deltaTime);
    }
    
}
