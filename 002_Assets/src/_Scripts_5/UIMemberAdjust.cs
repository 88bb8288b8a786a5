using UnityEngine;
//成员调整事件分派脚本
public class UIMemberAdjust : MonoBehaviour
{

    //成员在队伍中的顺序
    public int CurrentOrder;
    //当前成员的唯一标识
    public string AutoID;
    //宠物指示器引用
    public UIDirecter DirecterController;

}
