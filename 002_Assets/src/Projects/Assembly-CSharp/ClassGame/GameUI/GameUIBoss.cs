/*
 * Drives the boss-fight HUD: the boss health bar and its color, the boss portrait, a damage
 * ranking list and the player's own rank line. initBloodColor picks the bar sprite from a property
 * string and the portrait from the monster with BossType 2. refreshBossHPUI, refreshRankUI and
 * refreshSelfRank then update the bar and labels, and ranking rows are created on demand under
 * GameUIController.instance.UIBoss.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameUIBoss : GameBase
{
    public UIProgressBar blood;
    public UILabel playerNameLabel;
    public UILabel playerDamageLabel;
	public UISprite leaderHead;
	public int selfTotalDamage, selfRankInformation;

    public UILabel ChangeLbl;
	
	private List<DamageLabel> damageInformations = new List<DamageLabel>();
	private Vector3 topDamagePos = new Vector3(173, -138);
	private Vector3 topPosition = new Vector3(8, -138);
	private Vector3 offset = new Vector3(0, -20);
	private string playername = string.Empty;

    void Start()
    {
        ChangeLbl.text = ChineseConfig.BossLbl[UIClass.LanguangType][8];
    }

	/// <summary>
	/// Keys are the property strings "1", "2", "4" and "8"; any other property yields null as the
	/// sprite name. A new table is built on every read.
	/// </summary>
	private Hashtable bloodHash
	{
		get
		{
			Hashtable ht = new Hashtable();
			ht.Add("1", "010_bossxuetian5");
			ht.Add("2", "010_bossxuetian2");
			ht.Add("4", "010_bossxuetian3");
			ht.Add("8", "010_bossxuetian4");
			return ht;
		}
	}
	private string playerName
	{
		get
		{
			// The nickname is cached on first read, but an empty nickname is read again each time.
			if (playername == string.Empty) playername = PlayerConfig.UserBasic.nickname;
			return playername;
		}
	}
	public void initBloodColor(string property)
	{
        UnityEngine.Transform ts=sim.search (blood.transform,"Foreground");
	    UISprite sprite=ts.GetComponent<UISprite>();
	    sprite.spriteName=(string)bloodHash[property];
		leaderHead.spriteName = leaderHeadName;
	}

	/// <summary>
	/// The last monster with BossType 2 wins, and characters 6 to 8 of its model name follow the
	/// prefix, so that name needs at least nine characters. For example, characters 6 to 8 reading
	/// "abc" give "YZ_TX_abc".
	/// </summary>
	private string leaderHeadName
	{
		get
		{
			string modelName = string.Empty;
			foreach (Pet pet in GetPetManager().getMonsters())
			{
				if (pet.mAttribute.BossType == 2)
				{
					modelName = pet.mAttribute.staticAttribute.pet_model;
				}
			}
			name = modelName.Substring(6, 3);
			name = "YZ_TX_" + name;
			return name;
		}
	}

	public void refreshBossHPUI(float percent)
    {
        blood.value = percent;
    }

	public void refreshRankUI(List<string[]> infos)
	{
		// Rows are only ever added, each one offset lower, so row index 2 sits at (8, -178) for
		// rank and (173, -178) for damage. Rows past infos.Count keep their old text.
		while (infos.Count > damageInformations.Count)
		{
			DamageLabel dl = createNewLabel(string.Empty, string.Empty);
			dl.rankLabel.transform.localPosition = topPosition + damageInformations.Count * offset;
			dl.damageLabel.transform.localPosition = topDamagePos + damageInformations.Count * offset;
			damageInformations.Add(dl);
		}
		int Count = 0;
		foreach (string[] info in infos)
		{
			// Each entry holds a name at index 0 and a damage string at index 1, and the rank
			// shown is the 1-based position in infos.
			damageInformations[Count].rankLabel.text = (Count + 1).ToString()+"."+info[0];
			damageInformations[Count].damageLabel.text = info[1];
			Count++;
		}
	}

	/// <summary>
	/// 	刷新Self排名
	/// </summary>
	public void refreshSelfRank(int selfRank, int selfDamage)
	{ 
		selfTotalDamage = selfDamage;
		selfRankInformation = selfRank;
		
		playerNameLabel.text = selfRank.ToString()+"." + playerName;
		playerDamageLabel.text = selfDamage.ToString();
	}

	private DamageLabel createNewLabel(string name, string damage)
	{
		DamageLabel damageInformation;
		damageInformation = new DamageLabel();
		GameObject rankLabelObj = ResourceCenter.createUI("UILabel", GameUIController.instance.UIBoss);
		UILabel rankLabel = rankLabelObj.GetComponent<UILabel>();
		rankLabel.text = name;
		GameObject damageLabelObj = ResourceCenter.createUI("UILabel", GameUIController.instance.UIBoss);
		UILabel damageLabel = damageLabelObj.GetComponent<UILabel>();
		damageLabel.text = damage;
		damageInformation.rankLabel = rankLabel;
		damageInformation.damageLabel = damageLabel;
		return damageInformation;
	}
}
