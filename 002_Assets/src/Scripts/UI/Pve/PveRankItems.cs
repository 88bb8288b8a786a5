/*
 * Shows one row of the PVE ranking: the leader pet icon, name, level, challenge count, win rate,
 * and a rank drawn from sprites.
 */
using UnityEngine;
using System.Collections.Generic;

public class PveItems : MonoBehaviour {
	public UILabel PlayerName;
	public UILabel PlayerLevel;
	public UILabel RankShengLv; //胜率
	public UILabel RankTimes; //挑战次数
	public UISprite MingCi_GeW;
	public UISprite MingCi_ShiW;
	public UISprite MingCi_Qian3;
	public UIPetIcon pet;
	public SystemStruct.PveRank pverank;
	public List<string[]> RankTeam;
	// Use this for initialization
	void Start () {
	}
	
	public void bind(SystemStruct.PveRank pr){
		pverank = pr;
		//排名
		PlayerStruct.Pet pet1 = new PlayerStruct.Pet();
		pet1.AutoPetID = pr.UserId;
		pet1.PetID = pr.LeaderPetId;
		pet1.Level = pr.LeaderPetLevel;
		pet1.Exp = "0";
		pet.Pet = pet1;
		pet.SetPetInfo();
		int wint = int.Parse(pr.WinTimes);
		int allt =int.Parse(pr.AllTimes);
		// A player with no fights shows 0% instead of dividing by zero.
		if (allt == 0){
			RankShengLv.text = "0%";
		}else{
			// Integer division truncates, e.g. 7 wins of 9 gives 77%.
			int lv =  wint*100/allt;
			RankShengLv.text = lv.ToString() +"%";
		}
		RankTimes.text = pr.AllTimes;
		PlayerName.text = pr.UserName;
		PlayerLevel.text = "Lv"+pr.UserLevel;
		int rak = int.Parse(pr.Rank);
		// Ranks 1 to 3 use a text sprite numbered 19 minus the rank, so rank 1 uses 009_wenzi18.
		if (rak <= 3){
			MingCi_Qian3.gameObject.SetActive(true);
			MingCi_GeW.gameObject.SetActive(false);
			MingCi_ShiW.gameObject.SetActive(false);
			MingCi_Qian3.spriteName = "009_wenzi"+(19-rak).ToString();
			MingCi_Qian3.MakePixelPerfect();
		}else if (rak > 3 && rak < 10){
			MingCi_Qian3.gameObject.SetActive(false);
			MingCi_GeW.gameObject.SetActive(true);
			MingCi_ShiW.gameObject.SetActive(false);
			// Ranks 4 to 9 use one digit sprite offset by 10, e.g. rank 5 uses 009_shuzi_15.
			MingCi_GeW.spriteName = "009_shuzi_"+(10+rak).ToString();
			MingCi_GeW.MakePixelPerfect();
		}else if (rak>=10){
			MingCi_Qian3.gameObject.SetActive(false);
			MingCi_GeW.gameObject.SetActive(true);
			MingCi_ShiW.gameObject.SetActive(true);
			// For ranks of 10 or more the units digit maps to 10 plus the digit, with zero using
			// sprite 20; rank 30 gives 009_shuzi_20 plus tens sprite 009_shuzi_13.
			if (rak%10 == 0){
				MingCi_GeW.spriteName = "009_shuzi_20";
			}else{
				MingCi_GeW.spriteName = "009_shuzi_"+(rak%10+10).ToString();
			}
			MingCi_ShiW.spriteName = "009_shuzi_"+(10+(rak)/10).ToString();
			MingCi_GeW.MakePixelPerfect();
			MingCi_ShiW.MakePixelPerfect();
		}
	}
}
