/*
 * Creates the BigSkillTransition UI and tweens the scale of its "Sprite" child between 40 and 1
 * over one second.
 */
using UnityEngine;

public class BigSkillTransitionCtrl : MonoBehaviour {

    public bool PlayOrder = true;
	// Use this for initialization
	void Start () {
	
	}

    public static BigSkillTransitionCtrl init()
    {
        GameObject go = ResourceCenter.createUI("BigSkillTransition", GameUIController.instance.UIHint);
        iSimple isp = new iSimple();
        BigSkillTransitionCtrl ctrller = isp.search(go.transform, "Sprite").GetComponent<BigSkillTransitionCtrl>();
        return ctrller;
    }

    public void anim()
    {

        // True shrinks it from 40 to 1, and false grows it from 1 to 40; the scale is reset first
        // so the tween starts from a known value.
        if (PlayOrder)
        {
            transform.localScale = Vector3.one*40;
             TweenScale.Begin(gameObject, 1, Vector3.one);
        }
        else
        {
            transform.localScale = Vector3.one;
            TweenScale.Begin(gameObject, 1, Vector3.one*40);
        }
    }
	


}
