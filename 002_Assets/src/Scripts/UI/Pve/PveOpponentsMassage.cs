/*
 * Fills the opponent detail panel from a PveRank entry and rebuilds its row of pet icons from
 * PetTeams, which is read when Bind runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class PveOpponentsMassage : MonoBehaviour {
	
	//玩家昵称
	public UILabel MyName;
	
	//等级
	public UILabel level;
	
	//排名
	public UILabel PaiMing;
	
	//胜利次数
	public UILabel WinTimes;
	
	//失败次数
	public UILabel LoseTimes;
	
	//战斗力
	public UILabel ZhanDouLi;	
	
	//玩家头像
	public UISprite Touxiang;	
	
	//装精灵头像ICon
	public GameObject PetListGird;
	
	//注释文字
	public GameObject IsCaption;
	
	//宠物队伍
	public List<string[]> PetTeams;
	
	void Start () {
		IsCaption.SetActive(false);
	}
	
	public void Bind(SystemStruct.PveRank MyRank)
	{
		MyName.text = MyRank.UserName;
		ZhanDouLi.text = MyRank.ZhanDouLi;
		WinTimes.text = MyRank.WinTimes;
		// Losses are derived as AllTimes minus WinTimes, e.g. 12 and 7 give 5.
		LoseTimes.text = (int.Parse(MyRank.AllTimes)-int.Parse(MyRank.WinTimes)).ToString();
		PaiMing.text = MyRank.Rank;
		level.text = MyRank.UserLevel;
		
		// Removes every earlier icon except the child named Sprite.
		for (int i = 0; i < PetListGird.transform.childCount; i++) {
			GameObject go = PetListGird.transform.GetChild(i).gameObject;
			if (go.name!="Sprite") {
				Destroy(go);
				
			}
			
		}
		// Without a team list the caption stays hidden and no icons are made.
		if (PetTeams == null) {
			IsCaption.SetActive(false);
			return;
		}
		IsCaption.SetActive(true);
		for (int i = 0; i < PetTeams.Count; i++) {
			
			GameObject item = NGUITools.AddChild(PetListGird,NetworkResources.GetInstance().UIBundle.Load("PetIcon",typeof(GameObject)) as GameObject);
			// Icons step 70 units from x = -110, so the third sits at x = 30.
			item.transform.localPosition = new Vector3(-110+70*i, -80f, 0);
			item.transform.localScale = new Vector3(0.6f,0.6f,1);
			UIPetIcon pet = item.GetComponent<UIPetIcon>();
			pet.Pet.AutoPetID = "1";
			// Each team entry holds the pet ID at [0] and its level at [1].
			pet.Pet.PetID = PetTeams[i][0];
			pet.Pet.Level = PetTeams[i][1];
			pet.SetPetInfo();
			// These icons are display only, so their clicks are switched off.
			pet.collider.enabled =false;
		}
	}	
}
