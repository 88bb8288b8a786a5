/*
 * Controls the boss-fight result panel. show cancels the boss connection's repeating calls, loads
 * one of two prefabs and attaches this component, and the caller then fills the panel through
 * success, fail or selfDeath. Start wires every UIEventListener under the panel to listenClick
 * and, with auto fight on, re-enters the fight after one second. The static isBossWarAuto flag is
 * shared by all panels and is cleared when the player leaves to the main scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameUIBossBalance : GameBase
{
	public Transform btnJixu;

    private static Dictionary<string,int> jm;
    private Vector3 firstPos = new Vector3(-220f, -85f, 0f);
	private Vector3 offset = new Vector3(110f, 0f, 0f);
	public static bool isBossWarAuto = false;
    void Start()
    {
		foreach (UIEventListener uie in transform.GetComponentsInChildren<UIEventListener>())
		{
			uie.onClick = listenClick;
			if (uie.gameObject.name == "jixu")
			{
				btnJixu = uie.transform;
			}
		}
		
		// Disabling the continue collider stops a manual tap from racing the timed re-entry.
		if (GameController.instance.enableAutoFight && btnJixu != null)
		{
			isBossWarAuto = true;
			btnJixu.GetComponent<BoxCollider>().enabled = false;
			StartCoroutine(enterFightAuto());
		}
    }

    /// <summary>
    /// Each label and object property below repeats the deep search by child name on every read;
    /// nothing is cached.
    /// </summary>
    private UILabel totalDamage
    {
        get
        {
            return sim.deepSearch(transform, "totalDamage").GetComponent<UILabel>();
        }
    }

    private UILabel rankInfo
    {
        get
        {
            return sim.deepSearch(transform, "rank").GetComponent<UILabel>();
        }
    }

    private UILabel coinNum
    {
        get
        {
            return sim.deepSearch(transform, "coinNum").GetComponent<UILabel>();
        }
    }

    private UILabel lastFatal
    {
        get
        {
            return sim.deepSearch(transform, "lastFatal").GetComponent<UILabel>();
        }
    }

    private GameObject successObj
    {
        get
        {
            return sim.deepSearch(transform, "ChengGongShow").gameObject;
        }
    }

    private GameObject failObj
    {
        get
        {
            return sim.deepSearch(transform, "ShiBaiShow").gameObject;
        }
    }

    private ChangeLanguageTypeSp01 titleSprite
    {
        get 
        {
            return sim.deepSearch(transform, "aLanguageSp").GetComponent<ChangeLanguageTypeSp01>();
        }
    }

    public static GameUIBossBalance show(int balanceType)
    {
        GameController.instance.bossConnect.CancelInvokeRepeat();
        GameObject go = null;
        // Types 1 and 2 use the result prefab; every other value uses the ranking prefab.
        if (balanceType == 1 || balanceType == 2)
        {
            go = ResourceCenter.createUI("BossJieGuo", GameUIController.instance.UIHint);//load UI
        }
        else
        {
            go = ResourceCenter.createUI("BossPaiMing", GameUIController.instance.UIHint);//load UI
        }
        // Start on the added component runs later, so a caller's success or fail call fills the
        // labels before the buttons are wired.
        GameUIBossBalance gameUIBossBalance = go.AddComponent<GameUIBossBalance>();

        return gameUIBossBalance;
    }

    private void showAwardIcon(List<PlayerStruct.AwardBonus> awardList)
    {
        int i = 0;
        foreach (PlayerStruct.AwardBonus aw in awardList)
        {
            GameObject itemGo = ResourceCenter.createUI("GetItem", gameObject);
            // Icons run left to right 110 units apart from (-220, -85), so the third icon (i = 2)
            // lands at (0, -85).
            itemGo.transform.localPosition = firstPos + i * offset;
            // bonus_amount must parse as an integer or int.Parse throws.
            itemGo.GetComponent<TipItem>().BindIcon(aw.bonus_id, int.Parse(aw.bonus_amount));
            itemGo.GetComponent<UIPanel>().depth = 53;
            i++;
        }
    }

    public void success(int selfDamage, int selfRank, int coin, List<PlayerStruct.AwardBonus> awardList, bool self)
    {
        // The fail art is released so only the success art remains. lastFatal is hidden by zero
        // alpha when self is false.
        sim.release(failObj.transform);
        titleSprite.UispName = "010_wenzi8";
        totalDamage.text = selfDamage.ToString();
        coinNum.text = coin.ToString();
        showAwardIcon(awardList);

        rankInfo.text = selfRank.ToString();
        if (!self)
        {
            lastFatal.alpha = 0;
        }
    }

    public void fail(int selfDamage, int selfRank, int coin, List<PlayerStruct.AwardBonus> awardList)
    {
        // Mirrors success but sets no title sprite, rank or lastFatal.
        sim.release(successObj.transform);
        totalDamage.text = selfDamage.ToString();
        coinNum.text = coin.ToString();
        showAwardIcon(awardList);
    }

    public void selfDeath(int damage, int rank)
    {
        totalDamage.text = damage.ToString();
        rankInfo.text = rank.ToString();
    }

	private void listenClick(GameObject button)
    {
        switch (button.name)
        {
            // "jixu" tears the game down and re-enters a fight, leaving isBossWarAuto as it is.
            // "Btnjixu" and "tuichu" clear the flag and return to the main scene.
            case "jixu":
				// The collider is turned off first so a second tap cannot run the transition
				// twice.
				button.GetComponent<BoxCollider>().enabled = false;
                GameController.instance.endGame();
                GameController.instance.releaseGame();
                SceneController.enterFight();
                break;
			case "Btnjixu":
			case "tuichu":
				button.GetComponent<BoxCollider>().enabled = false;
				GameController.instance.endGame();
				GameController.instance.releaseGame();
				isBossWarAuto = false;
				SceneController.enterMain();
				break;
        }

    }

	IEnumerator enterFightAuto()
	{
		yield return new WaitForSeconds(1f);
		// The flag is checked again after the wait, because a tap on Btnjixu or tuichu during that
		// second clears it and cancels the automatic re-entry.
		if (isBossWarAuto == true)
		{
			GameController.instance.endGame();
			GameController.instance.releaseGame();
			SceneController.enterFight();
		}
	}
}
