/*
 * Shows one arena battle record: Bind sets win or loss sprites, the rank change, the enemy and
 * leader-pet icon, and a "time ago" label. The replay button plays the stored battle by its id.
 */
using UnityEngine;

public class PVEHistoryItem : MonoBehaviour {

    public ChangeLanguageTypeSp01 iswin_qizi;
    public UISprite iswin_jiantou;
    public UIPetIcon pet;
    public UILabel enemyLevel;
    public UILabel enemyName;
    public UILabel zhanDouTime;
    public string EnemyID;
    public UILabel CHangeNums;
	public UIEventListener Btn_luxiang;
	/// <summary>
	/// Kept by Bind for playVideo, so Bind must run before the replay button is clicked.
	/// </summary>
	SystemStruct.PveHistory p;
	// Use this for initialization
	void Start () {

		Btn_luxiang.onClick = playVideo;
	}
    public void Bind(SystemStruct.PveHistory ph)
    {
		p=ph;
        // Only "1" counts as a win; any other value uses the loss sprites.
        if (ph.Iswin == "1")
        {
             iswin_qizi.UispName="009_qizhi2";
             iswin_jiantou.spriteName = "009_jiantou2";
        } else
        {
            iswin_qizi.UispName = "009_qizhi1";
            iswin_jiantou.spriteName = "009_jiantou1";
        }

       

        // A change of "0" hides both the count and its arrow.
        if (ph.ChangeNums == "0")
        {
              CHangeNums.gameObject.SetActive(false);
              iswin_jiantou.gameObject.SetActive(false);
        }
        else
        {
               CHangeNums.text = ph.ChangeNums;
        }

		if (ph.IsHaveLuxiang == "0")
		{
			Btn_luxiang.gameObject.SetActive(false);
		}

        enemyName.text = ph.enemyName;
        enemyLevel.text = ph.enemyLevel;
        pet.Pet.PetID = ph.enemyLeaderPetId;
        pet.Pet.Level = ph.enemyLeaderPetLevel;
        pet.Pet.AutoPetID = "0";
        pet.SetPetInfo();
        // The icon's collider is turned off, so the icon does not respond to presses.
        pet.PressEventHandle.collider.enabled = false;

        // HappenTimes is in seconds, and the largest fitting unit is chosen with integer division.
        // For example, 90 gives 1 minute and 7200 gives 2 hours.
        int DesTime = int.Parse(ph.HappenTimes);

        if (DesTime < 60)
        {
			zhanDouTime.text = string.Format(ChineseConfig.PveChangeEnemy[UIClass.LanguangType][7],DesTime.ToString());
        }
        else if (DesTime < 60 * 60)
        {
			zhanDouTime.text = string.Format(ChineseConfig.PveChangeEnemy[UIClass.LanguangType][8],(DesTime / 60).ToString());
        }
        else if (DesTime < 24 * 3600)
        {
			zhanDouTime.text = string.Format(ChineseConfig.PveChangeEnemy[UIClass.LanguangType][9],(DesTime / 3600).ToString());
        }
        else
        {
			zhanDouTime.text =  string.Format(ChineseConfig.PveChangeEnemy[UIClass.LanguangType][10],(DesTime / (24 * 3600)).ToString());
        }

    }

	
	/// <summary>
	/// 播放录像
	/// </summary>
	/// <param name="o">O.</param>
	void playVideo(GameObject o){
		UIClass.pve_end=true; 
		new CloudPveVideo().init(p.pveid);
	}
}
