/*
 * Shows one row of a PvP leaderboard. Bind stores the rank record and builds a PlayerStruct.Pet
 * from the captain id and level so the icon can draw. It then writes the name, score and rate, and
 * chooses between the plain value label and a ladder icon with its title. Finally it sets the
 * place sprites through GetNoSpName.
 */
using UnityEngine;

public class TopShowItem : MonoBehaviour {

    // 数字图片
    public UISprite number;
    /// <summary>
    /// number shows ranks 1 to 9 on a single sprite. number1 and number2 show the tens and units
    /// digits for ranks above 9.
    /// </summary>
    public UISprite number1;
    public UISprite number2;
    // 玩家名字
    public UILabel lblUserName;
    // 胜率
	public UILabel lblrate;
    // 分数
    public UILabel lblscore;
    // 数值
    public UILabel lblValue;

    /// <summary>
    /// This holds the record from the most recent Bind.
    /// </summary>
    public SystemStruct.PvpRank pvprank;
    /// <summary>
    /// 队长头像
    /// </summary>
    public UIPetIcon captainpeticon;

    public GameObject pvpIcon;
    public UILabel pvpTitle;
    void Start()
    {
		
    }

    /// <summary>
    /// 绑定竞技场排名
    /// </summary>
    public void Bind(SystemStruct.PvpRank pr, int mingci, string key)
    {
        this.pvprank = pr;
        //得到宠物数据，绑定头像
        PlayerStruct.Pet pet = new PlayerStruct.Pet();
        // Only the id and level come from the rank record. AutoPetID and Exp are set to "0" just
        // so the icon has a complete pet to draw.
        pet.AutoPetID = "0";
        pet.PetID = pr.captainPetID;
        pet.Level = pr.level;
        pet.Exp = "0";
        captainpeticon.Pet = pet;
        // SetPetInfo has to run after Pet is assigned, so that it reads the new captain.
        captainpeticon.SetPetInfo();

        lblUserName.text = pr.nickname;
        lblscore.text = pr.score;
        lblrate.text = pr.rate + "%";

        // For the "top_score" key the row shows the ladder tier instead of the raw value. Any
        // other key shows pr.value.
        if (key == "top_score")
        {
            NGUITools.SetActive(lblValue.gameObject, false);
            NGUITools.SetActive(pvpIcon, true);
            NGUITools.SetActive(pvpTitle.gameObject, true);
            // The tier is looked up from the parsed score, and int.Parse throws if the score text
            // is not a whole number.
            SystemStruct.PvpLevel pvplevel = UIClass.GetCurrentLadderLevel(int.Parse(pr.score));
            pvpIcon.GetComponent<UISprite>().spriteName = "009_duanwei" + pvplevel.level;
            // MakePixelPerfect resizes the sprite to its native size first, and the 0.4 scale is
            // applied after it, so swapping the two steps would undo the shrink.
            pvpIcon.GetComponent<UISprite>().MakePixelPerfect();
            pvpIcon.transform.localScale = new Vector3(0.4f, 0.4f, 1);
            pvpTitle.text = pvplevel.name;
        }
        else
        {
            NGUITools.SetActive(lblValue.gameObject, true);
            NGUITools.SetActive(pvpIcon, false);
            NGUITools.SetActive(pvpTitle.gameObject, false);
            lblValue.text = pr.value;
        }


        // The place sprites are set last, from the mingci argument rather than from any field of
        // the rank record.
        GetNoSpName(mingci);
    }

    /// <summary>
    /// 在通用界面上设置名次
    /// </summary>
    /// <param name="mingci"></param>
    void GetNoSpName(int mingci)
    {
        string tex = string.Empty;

        // Places 1 to 3 get fixed sprites. Above 9 the place is split into two digit sprites, and
        // anything else goes to the single-digit case.
        if (mingci == 1)
        {
            number.spriteName = "009_wenzi18";
        }
        else if (mingci == 2)
        {
            number.spriteName = "009_wenzi17";
        }
        else if (mingci == 3)
        {
            number.spriteName = "009_wenzi16";
        }
        else if (mingci > 9)
        {
            //灰色的排名
            NGUITools.SetActive(number.gameObject, false);
            NGUITools.SetActive(number1.gameObject, true);
            NGUITools.SetActive(number2.gameObject, true);

            string name1 = string.Empty;
            // The digit value plus 10 gives the sprite suffix. For place 47 the tens digit 4 gives
            // "009_shuzi_14" and the units digit 7 gives "009_shuzi_17".
            if (mingci / 10 == 0)
            {
                name1 = "009_shuzi_20";
            }
            else
            {
                name1 = "009_shuzi_" + ((mingci / 10) + 10).ToString();
            }
            string name2 = string.Empty;
            // A units digit of 0 uses "009_shuzi_20" instead. For place 30 the tens part is
            // "009_shuzi_13" and the units part is "009_shuzi_20".
            if (mingci % 10 == 0)
            {
                name2 = "009_shuzi_20";
            }
            else
            {
                name2 = "009_shuzi_" + ((mingci % 10) + 10).ToString();
            }
            number1.spriteName = name1;
            number1.MakePixelPerfect();

            number2.spriteName = name2;
            number2.MakePixelPerfect();
            // The return skips the single-sprite branch after both digit sprites are set.
            return;
        }
        else
        {
            // Places 4 to 9 add 10 to the place, so place 5 gives "009_shuzi_15".
            number.spriteName = "009_shuzi_" + (mingci + 10).ToString();
            number.MakePixelPerfect();
        }
    }
}
