/*
 * In Start, the tips object is shown only at newbie step 5, local step 3, and is destroyed
 * otherwise. While a newbie controller exists, a guide hand is placed on the confirm button with
 * Next, which advances the guide and destroys this popup.
 */
using UnityEngine;

public class AwardInfo : MonoBehaviour {
	
	public GameObject insParent;
	public SpringPosition sp;
	public UIEventListener listener;
	
	public GameObject HelloBabyTips;
	
	void Start()
    {
		if(NewbieController.Instance != null && NewbieController.Instance.Step == 5 && NewbieController.Instance.localStep == 3){
			NGUITools.SetActive(HelloBabyTips,true);
		}else{
			NGUITools.Destroy(HelloBabyTips);
		}
		
		if(NewbieController.Instance != null)
		{
			//出现新手引导
			AlertController.NewbieHand(listener.gameObject.transform.position, false, false, null, Next);
			
		}
    }

    public void Next()//新手引导下一步
    {
		NewbieController.Instance.Callback();
        Destroy(gameObject);
    }
}
