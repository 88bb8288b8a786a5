/*
 * Drives the battle entry menu. Start publishes the instance through Instance and routes every
 * BattleEvent button to one handler. For level-10 players without the per-user isOpenedJJC
 * preference key, it shows a newbie hand on the first button. It reopens the PVE or ladder panel
 * when UIClass flags a finished battle. Clicks are debounced for UIClass.EventGap seconds.
 */
using UnityEngine;
using Boomlagoon.JSON;
using System ;
public class UIBattleFrameController : MonoBehaviour {

	public static UIBattleFrameController Instance;
	public System.Collections.Generic.List<UIEventListener> BattleEvent;
    private bool eventAction=false;
	private static System.Collections.Generic.Dictionary<string, int> jf;
	void Start()
	{
		
		Instance = this;
		for(int i=0;i<BattleEvent.Count;i++)
		{
    		BattleEvent[i].onClick = BattleEventFunction;
	    }
		
		//新手引导
        string isOpenedJJC = PlayerConfig.UserBasic.user_id+"isOpenedJJC";
        if(!PlayerPrefs.HasKey(isOpenedJJC) && int.Parse(PlayerConfig.UserBasic.user_level) == 10)
        {
            AlertController.NewbieHand (BattleEvent[0].transform.position + new Vector3(0f, 0.02f, 0f), false, false, null, OpenPVE);
        }

		// Each end flag is cleared before its panel opens, so a later Start won't open it again.
		if(UIClass.pve_end)
		{
			UIClass.pve_end = false ;
			OpenPVE() ;
		}

        if (UIClass.pvp_end)
        {
            UIClass.pvp_end = false;
            OpenPVP();
        }
	}

	//执行新手引导
    public void OpenPVE()
    {
        UIClass.GenerateCurrentObj("PVEPanel", this.gameObject.transform);

    }

    public void OpenPVP()
    {
        UIClass.GenerateCurrentObj("LadderMatchPanel", this.gameObject.transform);

    }

	void BattleEventFunction(GameObject go)
	{
        MusicCtrl.PlayEffect("button");
        // Clicks made with two or more fingers down, or within the gap, are ignored, though the
        // button sound still plays.
        if(!eventAction&& Input.touchCount < 2)
        {
            eventAction = true;
            Invoke("activeEventAction", UIClass.EventGap);

			switch(go.name)
			{
				   case "left":
				   // left opens the PVE panel only from level 10; below that an error message is
				   // shown. Both branches log the PVE click to Umeng.
				   if(int.Parse(PlayerConfig.UserBasic.user_level) >= 10)
                   {
                        UIClass.GenerateCurrentObj("PVEPanel",this.transform);
                   }
				   else
                   {
				   	AlertController.ErrorBtn(ChineseConfig.PveChangeEnemy[UIClass.LanguangType][11],null);
				   }
				   Umeng.Analytics.Event("btn_click", "PVE");
  			       break ;
				   case "right":			
				   	UIClass.GenerateCurrentObj("LadderMatchPanel",this.transform);
				   
 			  	   Umeng.Analytics.Event("btn_click", "PVP");
  			   	   break ;
				   default:break ;
			}

		}
	}
    void activeEventAction()
    {
        eventAction = false;
    }
	void exitCurrentBattle()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
