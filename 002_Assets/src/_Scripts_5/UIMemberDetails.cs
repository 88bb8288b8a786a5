/*
 * Shows one team slot's pet. One of three setters fills the icon, leader value, HP, attack, leader
 * marker and station, and a long press on the icon opens the pet property panel. The setters write
 * bonus-adjusted HP, attack and attack count back into CurrentActionMember as strings, and keep
 * CurrentOrder and CurrentPetAutoID in step. Press handling runs through timed Invoke calls by
 * method name, and pressAction and showPetAction are the state those calls share.
 */
using System.Collections.Generic;
using UnityEngine;
//队伍成员信息类，包括成员相关信息及控制器方法
public class UIMemberDetails : MonoBehaviour
{
    //当前角色信息
    public PlayerStruct.ZenlalioPet CurrentActionMember;
    //当前角色的头像
    public UIPetIcon PetIcon;
    //当前角色指示器引用
    public UIDirecter Director;
    //当前角色统御值
    public UILabel LeaderValue;
    //当前角色血量
    public UILabel HPValue;
    //当前角色攻击
    public UILabel ATKValue;
    //队长标记
    public UISprite TeamOrder;
    //当前角色的站位控制器
    public UIStations StationsController;
    //当前角色在队伍中的顺序
    public int CurrentOrder;
    //当前角色的唯一标识
    public string CurrentPetAutoID;
    //背景层
    public ChangeLanguageTypeSp01 BgSprite;

    public UISprite XiaBiao;

    //是否按住图标
    private bool pressAction;
    //是否有查看成员的详情事件开始
    private bool showPetAction;

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(PetIcon.gameObject).onPress = DetailEventHandleFunction;
    }
    //处理宠物头像的长按和点击事件
    void DetailEventHandleFunction(GameObject pt, bool press)
    {
        // A press with a single touch arms two timers. A release, or any press while two or more
        // fingers are down, clears pressAction, so a pending showPetDetail then does nothing.
        if (Input.touchCount < 2 && press)
        {
            //当前为有效按住事件
            pressAction = true;
            //一定时间后长按事件开始，判断为有效的长按事件，执行相关响应函数
            Invoke("showPetDetail", UIClass.PressEventTime);
            //一定时间后解除按住标记
            Invoke("activeEventAction", UIClass.EventGap);
        }
        else
            pressAction = false;
    }
    //解除按住标记
    void activeEventAction()
    {
        // Once EventGap has passed, the press no longer counts, so showPetDetail only acts if
        // PressEventTime elapses before this runs and before the finger lifts.
        pressAction = false;
    }

    //查看队伍成员的详细信息
    void showPetDetail()
    {
        // Opens at most one panel per long press: showPetAction blocks repeats until
        // NewbieCallback clears it half a second later.
        if (pressAction)
            if (!showPetAction)
            {
                Debug.Log("sss");
                //成员的详细信息已被激活
                showPetAction = true;
                //根据长按的成员图标，实例化响应的界面
                GameObject go = NGUITools.AddChild(GameObject.FindWithTag("UIParent"), NetworkResources.GetInstance().UIBundle.Load("PetPropertyPanel") as GameObject);
                // The panel is told which pet to show and receives the team controller's Reset as
                // its CallBackFN.
                go.GetComponent<PetPropertyController>().PetAutoID = CurrentActionMember.AutoPetID;
                go.GetComponent<PetPropertyController>().CallBackFN = UIPetTeamControlls.Instance.Reset;
                //一定时间后，成员的详细信息的查看后的回调被调用
                Invoke("NewbieCallback", 0.5f);
            }
    }
    //成员的详细信息的查看后的回调 
    void NewbieCallback()
    {
        //设置响应标记
        showPetAction = false;
        //判断如果处在新手引导状态中，执行引导中相关判断
        if (NewbieController.Instance != null)
        {
            //关闭队伍调整层相关界面
            Destroy(GameObject.FindWithTag("UIParent").transform.FindChild("NewbieClick(Clone)").gameObject);
            //回调新手引导结束方法
            NewbieController.Instance.Callback();
        }
        //如果当前不处于新手引导状态中,执行对队伍成员的详细查看后相关方法
        else
            UIPetTeamControlls.Instance.TeamUpDates(null);
    }
    //设置队伍成员的当前信息
    public void SetCurrentMemberInfo(PlayerStruct.PetTeam member)
    {
        //获取并设置当前成员的宠物信息
        CurrentActionMember = GlobalPetsController.GetCurrentMemberDetail(member);
        //获取并设置LeaderValue信息        						
        PetIcon.Pet = (PlayerStruct.Pet)PlayerConfig.UserPetList[CurrentActionMember.AutoPetID];
        PetIcon.SetPetInfo();

        //为指示器设置当前角色的攻击类型
        Director.SetCurrentDirectorTag((CurrentActionMember.NomalMove), (CurrentActionMember.HighMove),0);
        LeaderValue.text = CurrentActionMember.LeaderValue;
        //		//根据当前角色的解放分量，重新设置当前角色的攻击值和血量
        List<float> temp = UIClass.GetPetRefitPart(CurrentActionMember.AutoPetID, float.Parse(CurrentActionMember.HpValue), float.Parse(CurrentActionMember.AtkValue));
        // GetPetRefitPart is given the unmodified HP and attack. Index 0 of its result is added to
        // attack, index 1 to HP and index 2 to attack count.
        float shx = temp[0];
        float signHp = temp[1];
        float whx = temp[2];

        // Here the flat AtkAdd and HpAdd are added too, and the list bonuses are applied even when
        // they are zero or negative. For example, attack "100" with 20 from the list and AtkAdd 5
        // becomes "125".
        CurrentActionMember.AtkValue = (float.Parse(CurrentActionMember.AtkValue) + shx+CurrentActionMember.AtkAdd).ToString();
        CurrentActionMember.AtkTimes = (float.Parse(CurrentActionMember.AtkTimes) + whx).ToString();

        CurrentActionMember.HpValue = (float.Parse(CurrentActionMember.HpValue) + signHp + CurrentActionMember.HpAdd).ToString();

        HPValue.text = CurrentActionMember.HpValue;

        // Attack is shown as the value and the count joined by X, for example "125X2".
        ATKValue.text = CurrentActionMember.AtkValue + "X" + CurrentActionMember.AtkTimes;
        //根据成员是否队长判断是否显示队长生标记
        if (CurrentActionMember.IsLeader =="1")
        {
            //显示队长标记
            string teamOrder = "004_biaoji1";
            // Leaders get the 004_biaoji1 sprite resized to its pixel size, while non-leaders have
            // the marker hidden.
            TeamOrder.spriteName = teamOrder;
            TeamOrder.MakePixelPerfect();
        }
        else
            //关闭队长标记
            TeamOrder.gameObject.SetActive(false);
        //设置队伍成员的当前信息，包括当前成员的Order,站位控制器，si
        CurrentOrder = int.Parse(CurrentActionMember.TeamOrder);
        // TeamOrder must hold an integer string, or int.Parse throws before the station and
        // CurrentPetAutoID are set.
        StationsController.SetCurrentMemberStations(CurrentOrder);
        CurrentPetAutoID = CurrentActionMember.AutoPetID;
    }
    //设置队伍成员的宠物当前信息
    public void SetCurrentMemberPetInfo(PlayerStruct.ZenlalioPet pet)
    {
        //为当前成员宠物进行设置
        CurrentActionMember = pet;
        PetIcon.Pet = (PlayerStruct.Pet)PlayerConfig.UserPetList[CurrentActionMember.AutoPetID];
        //设置空格数据的唯一标示，防止与当前宠物产生冲突
        PetIcon.Pet.AutoPetID = pet.AutoPetID;
        PetIcon.SetPetInfo();
        LeaderValue.text = CurrentActionMember.LeaderValue;
        // The bonus list is read before any value changes, so it is based on the incoming HP and
        // attack.
        List<float> temp = UIClass.GetPetRefitPart(CurrentActionMember.AutoPetID, float.Parse(CurrentActionMember.HpValue), float.Parse(CurrentActionMember.AtkValue));
        //设置空格的站位信息
        if (CurrentActionMember.TeamOrder != null)
        {

            // A null TeamOrder leaves CurrentOrder and the station as they were.
            CurrentOrder = int.Parse(CurrentActionMember.TeamOrder);
            StationsController.SetCurrentMemberStations(CurrentOrder);
        }
        //		//根据空格宠物的解放属性，重新设置攻击值和血量
        float shx = temp[0];
        float signHp = temp[1];
        float whx = temp[2];
        // Unlike SetCurrentMemberInfo, each bonus is added only when it is positive, and AtkAdd
        // and HpAdd are not added.
        if (shx > 0)
        {
            CurrentActionMember.AtkValue = (float.Parse(CurrentActionMember.AtkValue) + shx).ToString();
        }
        if (whx > 0)
        {
            CurrentActionMember.AtkTimes = (float.Parse(CurrentActionMember.AtkTimes) + whx).ToString();
        }
        if (signHp > 0)
        {
            CurrentActionMember.HpValue = (float.Parse(CurrentActionMember.HpValue) + signHp).ToString();
        }

        HPValue.text = CurrentActionMember.HpValue;
        ATKValue.text = CurrentActionMember.AtkValue + "X" + CurrentActionMember.AtkTimes;
        //为空格宠物设置指示器类型
        Director.SetCurrentDirectorTag(CurrentActionMember.NomalMove, CurrentActionMember.HighMove,0);
        // TeamOrder is overwritten with "11" after the station was set from the old value, so
        // anything that later reads this member, such as a replace copy, sees order 11.
        CurrentActionMember.TeamOrder = "11";
        ///根据成员是否队长判断是否显示队长生标记
        if (pet.IsLeader == "1")
        {
            //显示队长标记
            TeamOrder.gameObject.SetActive(true);
            string teamOrder = "004_biaoji1";
            TeamOrder.spriteName = teamOrder;
            TeamOrder.MakePixelPerfect();
        }
        else
            //关闭队长标记
            TeamOrder.gameObject.SetActive(false);
        //设置远程宠物的唯一标识
        CurrentPetAutoID = CurrentActionMember.AutoPetID;
    }
    //设置队伍成员在调整替换状态下的信息
    public void SetCurrentReplaceMemberInfo(UIMemberDetails memebrDetail)
    {
        //销毁当前成员的宠物数据
        CurrentActionMember = default(PlayerStruct.ZenlalioPet);
        //重新设置当前成员的宠物数据
        CurrentActionMember = memebrDetail.CurrentActionMember;
        // Takes the other slot's member data as it stands, then rebuilds the icon, indicator,
        // stats and marker from it the same way SetCurrentMemberPetInfo does.
        PetIcon.Pet = (PlayerStruct.Pet)PlayerConfig.UserPetList[CurrentActionMember.AutoPetID];
        PetIcon.SetPetInfo();
        //根据当前成员的指示器属性，设置当前指示器类型
        Director.SetCurrentDirectorTag(CurrentActionMember.NomalMove, CurrentActionMember.HighMove,0);
        //设置当前成员统治力
        LeaderValue.text = CurrentActionMember.LeaderValue;
        //		//根据解放属性，设置当前攻击值和血量
        List<float> temp = UIClass.GetPetRefitPart(CurrentActionMember.AutoPetID, float.Parse(CurrentActionMember.HpValue), float.Parse(CurrentActionMember.AtkValue));
        float shx = temp[0];
        float signHp = temp[1];
        float whx = temp[2];
        if (shx > 0)
        {
            CurrentActionMember.AtkValue = (float.Parse(CurrentActionMember.AtkValue) + shx).ToString();
        }
        if (whx > 0)
        {
            CurrentActionMember.AtkTimes = (float.Parse(CurrentActionMember.AtkTimes) + whx).ToString();
        }
        if (signHp > 0)
        {
            CurrentActionMember.HpValue = (float.Parse(CurrentActionMember.HpValue) + signHp).ToString();
        }

        HPValue.text = CurrentActionMember.HpValue;
        ATKValue.text = CurrentActionMember.AtkValue + "X" + CurrentActionMember.AtkTimes;
        //根据成员是否队长判断是否显示队长生标记
        if (CurrentActionMember.IsLeader =="1")
        {
            //显示队长标记
            TeamOrder.gameObject.SetActive(true);
            string teamOrder = "004_biaoji1";
            TeamOrder.spriteName = teamOrder;
            TeamOrder.MakePixelPerfect();
        }
        else
            //关闭队长标记
            TeamOrder.gameObject.SetActive(false);
        //设置队伍成员的当前信息，包括当前成员的Order，站位控制器
        CurrentPetAutoID = CurrentActionMember.AutoPetID;
        // If the source slot was filled by SetCurrentMemberPetInfo, its TeamOrder is "11", which
        // gives CurrentOrder 11.
        CurrentOrder = int.Parse(CurrentActionMember.TeamOrder);
        StationsController.SetCurrentMemberStations(CurrentOrder);
    }

}
