/*
 * Holds static PVP escape prompt text, reachable through the class without any component instance.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class PVPConfig : MonoBehaviour
{
    [NonSerialized]
    public static String[] escapeHint = {"逃跑将扣除积分 ！ ","提示" ,"逃跑" ,"取消"  };
        
        [NonSerialized]
        public  static String[] escapeHint2 = {"对方已逃跑 ","提示" };
}
