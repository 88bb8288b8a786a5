using UnityEngine;
/// <summary>
/// 用户信息显示界面
/// </summary>
public class TopShowPlayerMassage : MonoBehaviour {

    //保存玩家的名称
    public UILabel player_name = null;
    //保存排行变化
    public UILabel player_itemchange = null;
    //保存积分
    public UILabel player_jifen = null;
    //保存玩家的连胜
    public UILabel player_shenglv=null;
    //保存玩家的段位图标
    public UISprite tubiao;
    //保存玩家段位 
    public UILabel duanwei;
    //保存玩家显示的名次
    public ChangeLanguageTypeSp01 mingci;
    //保存在通用界面进行显示的名次
    public UISprite mingci1;   //显示十位的数字
    public UISprite mingci2;   //显示个位的数字
    //显示宠物头像
    public UIPetIcon playericon;
    void Start()
    {
        // The flag is set once in Start, before the first frame. GetComponent reads the UIPetIcon
        // on playericon's own GameObject.
        playericon.GetComponent<UIPetIcon>().ClearStateAndLock = true;
    }
}
