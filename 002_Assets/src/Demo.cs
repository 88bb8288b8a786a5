/*
 * Drives one NGUI menu button: Start sends clicks to Open, which calls a
 * MainSceneContoller.Instance screen chosen by the button's name, and presses to ShowBlue, which
 * shows the first child's sprite only while held. Update moves the button along a curve set by its
 * world height each frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Demo : MonoBehaviour
{
    static Dictionary<String, int> hl;
    private float PZ = 160, RX = 40, PX = 140;

    void Start()
    {
        // AddComponent comes first so that the GetComponent below finds a listener to take the
        // onPress handler.
        this.gameObject.AddComponent <UIEventListener>().onClick= Open;
        this.gameObject.GetComponent<UIEventListener>().onPress = ShowBlue;

    }
   void Update()
    {
        var TestY = gameObject.transform.position.y;
        // Each band maps world y to local x and z, and neighbouring bands meet at their edges: y
        // 0.8 gives x -70, z 120; y 0.3 gives x 40, z 50; y -0.3 gives x 40, z 20; y -0.8 gives x
        // -70, z 50. A y of 1 or more, or exactly 0.6, 0 or -0.6, leaves the position unchanged.
        if (TestY < 1 && TestY > 0.6f) {
            gameObject.transform.localPosition = new Vector3(-140 * (1 - (1 - TestY) / 0.4f), gameObject.transform.localPosition.y, Mathf.Abs(80 * (1 - (1 - TestY) / 0.4f)) + 80);
        }
        else if (TestY < 0.6f && TestY > 0f) {
            gameObject.transform.localPosition = new Vector3(80 - 80 * (TestY / 0.6f), gameObject.transform.localPosition.y, Mathf.Abs(60 * (TestY / 0.6f)) + 20);
        }
        else if (TestY < 0 && TestY > -0.6f) {
            gameObject.transform.localPosition = new Vector3(80 - 80 * (-TestY / 0.6f), gameObject.transform.localPosition.y, 20);
        }
        else if (TestY < -0.6f) {
            gameObject.transform.localPosition = new Vector3(140 * (1 - (TestY + 1) / 0.4f)*-1, gameObject.transform.localPosition.y, Mathf.Abs(60-60*((TestY + 1) / 0.4f))+20);
        }
    }

 
    void ShowBlue(GameObject go, bool status) {
        GameObject bule = go.transform.GetChild(0).gameObject;
        if (status)
        {
            bule.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
        }
        else
        {
            bule.GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
        }
    }


    void Open(GameObject go)
    {

        // Names not listed are ignored.
        switch (go.name)
        {
            case "fuben":
                {
                    MainSceneContoller.Instance.showfuben();
                    break;
                }
            case "JJC":
                {
                    MainSceneContoller.Instance.showJJC();
                    break;
                }
            case "gonghui":
                {
                    MainSceneContoller.Instance.ShowClans();
                    break;
                }
            case "yuanzheng":
                {
                    MainSceneContoller.Instance.showWarShip();
                    break;
                }
            case "huodong":
                {
                    MainSceneContoller.Instance.showActFuben();
                    break;
                }
            case "blackstore":
                {
                    MainSceneContoller.Instance.showblackstore();
                    break;
                }

        }
    }

}
