/*
 * Slides the shared UI hint panel in from x = -500 to the origin over 0.3 seconds, showing the
 * given text. After 1.2 seconds it slides the panel back out over 0.2 seconds.
 */
using UnityEngine;

public class SkillHintState
{
    private GameObject Go;
    public Transform cacheTransform;

    private iSimple sim = new iSimple();

    public SkillHintState()
    {
    }

    public void Enter(string str)
    {
        Go = GameUIController.instance.UICharactorHint;
        UILabel label = sim.search(Go.transform, "Label").GetComponent<UILabel>();
        label.text = str;

        Animation3D.create(Go.transform, new Vector3(-500, 0, 0), Vector3.zero, 0.3f, null, null, false);
        AppTimer.Call(new IAppTimerHandle.voidDelegate(backAnim), 1.2f);
    }

    public void backAnim()
    {
        Transform tr = Go.transform;
        Animation3D.create(tr, tr.localPosition, new Vector3(-500,0,0), 0.2f, null, null, false);
    }
}
