/*
 * Holds two plain value structs, Daily and Gem. Every field is a display string except
 * Daily.is_full, and the shown code neither fills nor reads them.
 */
using UnityEngine;
public class StructData {
    

    
    public struct Daily
    {
        public string title;
        public string lab_Progress; //目标完成度，/10，1/10
        public string lab_ProgressValue;//具体现在完成进度，99/7256
        public string content;
        public string sprite_Icon;
        public string sprite_Hint;//程度纹饰
        public bool is_full;// 是否超过总数
    }
    public struct Gem
    {

        public string title;
        public string type;            //宝石类型显示，猛堪，耐力，攻击，敏捷，智慧
        public string usableProperty; //可用性
        public string jiniangLimit;   //记录限制
        public string propertyAddition; //属性添加量         
        public string sprite_Icon;//图片
    }

  

}
