/*
 * Fills one leaderboard row from a PlayerStruct.ListBangInfo record. Bind first shows the rank:
 * special sprites for the top three, one or two digit sprites up to 99, or a plain label from 100
 * on. It then loads the leader pet icon and writes every stat label, whatever the board. The Type
 * argument then picks which of five panels stays visible. On several boards a row whose key value
 * is the string "0" is removed, unless IsYourself is set; in that case the row stays but its rank
 * sprites are hidden. IsYourself must therefore be set before Bind is called.
 */
using UnityEngine;

public class AllPaiHangBangItems : MonoBehaviour {
   public UISprite ShiWei;
   public UISprite GeWei;
   public UISprite QianShan;
   public UILabel Mingci;

   public GameObject WuMing;
   public UIPetIcon PetIcon;
   public UILabel Pet_Name;
   public GameObject List_yuanzheng;
   public GameObject List_Pve;
   public GameObject List_pvp;
   public GameObject List_zhandouli;
   public GameObject List_fuben;
   public UILabel Pve_DuizhanNums;
   public UILabel Pve_Shenglv;

   public UILabel Pvp_ChangeThings;
   public UILabel Pvp_ShengLv;
   public UILabel Pvp_Rank;
   public UISprite Pvp_duanwei;


   public UILabel Stars_changeThings;
   public UILabel FuBen_Stars;
   public UILabel FuBen_GuanQiaNums;
   public UILabel FuBen_VipLevel;

   public UILabel YuanZ_VipLevel;
   public UILabel YuanZ_GuanQiaNum;
  

   /// <summary>
   /// When true the row belongs to the viewing player: it is kept even with a zero score, and on
   /// some boards it shows placeholder text instead of rank sprites.
   /// </summary>
   public bool IsYourself;
  

	// Use this for initialization
	void Start () {
	
	}



    /// <summary>
    /// ListNums is the rank shown. Type selects the board, from 1 to 10; any other value leaves all
    /// five panels hidden.
    /// </summary>
    public void Bind(PlayerStruct.ListBangInfo Items ,int ListNums,int Type) {
       //前三名
       QianShan.gameObject.SetActive(false);
       GeWei.gameObject.SetActive(false);
       ShiWei.gameObject.SetActive(false);
       //排名
      if (Mingci != null) {
          Mingci.gameObject.SetActive(false);
      }


       if (ListNums <= 3)
       {
           QianShan.gameObject.SetActive(true);
           // Top ranks use sprites counted down from 18: rank 1 gives "009_wenzi18" and rank 3
           // gives "009_wenzi16".
           QianShan.spriteName = "009_wenzi" + (19 - ListNums).ToString();
           QianShan.MakePixelPerfect();
       
       }
       else if (ListNums < 10)
       {
           GeWei.gameObject.SetActive(true);
           GeWei.spriteName = "009_shuzi_1" + (ListNums).ToString();
           GeWei.MakePixelPerfect();
       }
       else if (ListNums < 100)
       {
           // Two-digit ranks are split into digits; 47 gives ones 7 and tens 4, so the sprites are
           // "009_shuzi_17" and "009_shuzi_14".
           int GeWeiList = ListNums % 10;
           int ShiWeiList = ListNums /10;
           GeWei.gameObject.SetActive(true);
           GeWei.spriteName = "009_shuzi_1" + (GeWeiList).ToString();
           // A zero ones digit uses its own sprite, so rank 30 shows "009_shuzi_20" beside tens
           // "009_shuzi_13".
           if (GeWeiList == 0){
             GeWei.spriteName = "009_shuzi_20";
           }
           GeWei.MakePixelPerfect();
           ShiWei.gameObject.SetActive(true);
           ShiWei.spriteName = "009_shuzi_1" + (ShiWeiList).ToString();
           ShiWei.MakePixelPerfect();
       }
       else {
           // From rank 100 on, the number is shown as text instead of sprites.
           Mingci.gameObject.SetActive(true);
           Mingci.text = ListNums.ToString();
       }
     
       Pet_Name.text = Items.Name;
       // The icon is built from pet ID and level only and made non-interactive: presses are
       // disabled and its collider is turned off.
       PetIcon.Pet.AutoPetID = "0";
       PetIcon.Pet.PetID = Items.LeaderPetId;
       PetIcon.Pet.Level = Items.LeaderLevel;
       PetIcon.SetPetInfo();
       PetIcon.DisablePressAction = true;
       PetIcon.ClearStateAndLock = true;
       PetIcon.collider.enabled = false;
      

       // All stat labels are filled for every board; only the panel enabled below decides which of
       // them are seen.
       FuBen_GuanQiaNums.text = Items.NormalGuanqiaNums;
       FuBen_Stars.text = Items.NormalStarsNums;
       FuBen_VipLevel.text = Items.VipLevel;

       YuanZ_VipLevel.text = Items.VipLevel;
       YuanZ_GuanQiaNum.text = Items.YuanZGuanQiaNums;

       Pve_DuizhanNums.text = Items.PveWinTimes;
       Pve_Shenglv.text = Items.PveShenglv + "%";
       Pvp_ShengLv.text=Items.PvpShenglV + "%";
       Pvp_Rank.text = Items.PvpJiFen;


       List_Pve.SetActive(false);
       List_pvp.SetActive(false);
       List_zhandouli.SetActive(false);
       List_fuben.SetActive(false);
       List_yuanzheng.SetActive(false);
      
       

     switch (Type)
     {
         case 1:
             {
                 List_Pve.SetActive(true);
                
                

             } break ;
         case 2:
             {
                 // A zero-point row that is not the player's is removed. Destroy takes effect
                 // after the current frame, so the rest of this case still runs on it.
                 if (Items.PvpJiFen == "0" && !IsYourself) {
                     Destroy(this.gameObject);
                 }
                 else if (Items.PvpJiFen == "0" &&  IsYourself) {
                     QianShan.gameObject.SetActive(false);
                     GeWei.gameObject.SetActive(false);
                     ShiWei.gameObject.SetActive(false);
                     // The player's own zero-point row keeps its place but shows localized text
                     // from entry 2 of that table in place of its points.
                     Pvp_Rank.text = ChineseConfig.CompeteBeginTime[UIClass.LanguangType][2];
                 }
                 
                 List_pvp.SetActive(true);
                 Pvp_duanwei.gameObject.SetActive(true);
                
                 
                 // The tier sprite name comes from the ladder level looked up for the points; a
                 // player row holding "0" parses to 0 here.
                 SystemStruct.PvpLevel PvpLevelInfos = UIClass.GetCurrentLadderLevel(int.Parse(Items.PvpJiFen));
                 Pvp_duanwei.spriteName = "009_duanwei" + PvpLevelInfos.level;
                  

              } break ;
         case 3:
             {
                 // Same keep-or-remove rule as the points board, keyed on win streak. The streak
                 // value fills the label and the tier sprite is hidden.
                 if (Items.PvpLiansheng == "0" && !IsYourself) {
                     Destroy(this.gameObject);
                 }
                 else if (Items.PvpLiansheng == "0" && IsYourself) {
                     QianShan.gameObject.SetActive(false);
                     GeWei.gameObject.SetActive(false);
                     ShiWei.gameObject.SetActive(false);
                     Pvp_Rank.text = ChineseConfig.CompeteBeginTime[UIClass.LanguangType][2];
                 }
                
                 List_pvp.SetActive(true);
                 Pvp_duanwei.gameObject.SetActive(false);
                 Pvp_ChangeThings.text = Items.PvpLiansheng;
                     

              } break ;
         case 4:
             {
                 // Total-wins board, with the same rule and layout as the streak board.
                 if (Items.PvpWinTimes == "0" && !IsYourself) {
                     Destroy(this.gameObject);
                 }
                 else if (Items.PvpWinTimes == "0" && IsYourself) {
                     QianShan.gameObject.SetActive(false);
                     GeWei.gameObject.SetActive(false);
                     ShiWei.gameObject.SetActive(false);
                      Pvp_Rank.text = ChineseConfig.CompeteBeginTime[UIClass.LanguangType][2];
                 }
                 List_pvp.SetActive(true);
                 Pvp_duanwei.gameObject.SetActive(false);
                 Pvp_ChangeThings.text = Items.PvpWinTimes;
                
              } break ;
         case 5:
             {
                 // Boards 5 to 7 share one panel and differ only in which value fills its label;
                 // no row is removed on them.
                 List_zhandouli.SetActive(true);
                 Stars_changeThings.text = Items.AllPetZhanli;
              } break ;
         case 6:
             {
                 List_zhandouli.SetActive(true);
                 Stars_changeThings.text = Items.TeamPetZhanli;
                
              } break ;
         case 7:
             {
	             List_zhandouli.SetActive(true);
                 Stars_changeThings.text = Items.AllPetStars;

                     

              } break ;
         case 8:
         case 9:
             {
                 List_fuben.SetActive(true);
               
                 // Boards 8 and 9 share the dungeon panel and drop a row that is not the player's
                 // only when both its stars and its stages are "0".
                 if (Items.NormalStarsNums == "0" && Items.NormalGuanqiaNums == "0" && !IsYourself) {
                     Destroy(this.gameObject);
                 }
                 
              } break ;
         case 10:
             {
                 List_yuanzheng.SetActive(true);
                 if (Items.YuanZGuanQiaNums == "0" && !IsYourself) {
                     Destroy(this.gameObject);
                 }
                 else if (Items.YuanZGuanQiaNums == "0" && IsYourself) {
                     QianShan.gameObject.SetActive(false);
                     GeWei.gameObject.SetActive(false);
                     ShiWei.gameObject.SetActive(false);
                     
                 }
              
              } break ;
          


     }
     
    }
	
}
