/*
 * Per-developer debug logging: each static method prints val1 with a '>>>' marker and, if
 * non-null, val2 with a '<<<' marker, but only when show is on and the private debugerName matches
 * that method's tag, or when showAll is on. debugerName is fixed to "TORVEFEN", so with show alone
 * only TORVEFEN logs; the rest need showAll. Both flags start false, so nothing is logged by
 * default.
 */
using UnityEngine;

public class Debua : MonoBehaviour {
    
    /// <summary>
    /// Enables logging only for the method whose tag equals debugerName.
    /// </summary>
    public static bool show = false;	//是否打印信息
    /// <summary>
    /// Turns on every method regardless of debugerName.
    /// </summary>
    public static bool showAll = false; //显示所有，覆盖打印权限
    
    //第三个个人参数，编程人员的名字，记录在这里
    //debugerName判断不同的程序员，并且取出自己的信息
    private static string debugerName = "TORVEFEN";
    
    
    /// <summary>
    /// A null val1 still logs, as the marker alone; a null val2 skips the second line.
    /// </summary>
    public static void NORNETRO(object val1, object val2 = null) {
    if ((show && debugerName == "NORNETRO") || showAll) {
		Debug.Log("NORNETRO  >>>>>>>>>  " + val1);
		if (val2 != null) {
			Debug.Log("NORNETRO  <<<<<<<<<  " + val2);
		}
	}
    }
    
    public static void GALRAREX(object val1, object val2 = null) {
        if ((show && debugerName == "GALRAREX") || showAll) {
            Debug.Log("GALRAREX  >>>>>>>>>  " + val1);
            if (val2 != null) {
                Debug.Log("GALRAREX  <<<<<<<<<  " + val2);
            }
        }
    }
    
    public static void RENDALIX(object val1, object val2 = null) {
    if ((show && debugerName == "RENDALIX") || showAll) {
		Debug.Log("RENDALIX  >>>>>>>>>  " + val1);
		if (val2 != null) {
			Debug.Log("RENDALIX  <<<<<<<<<  " + val2);
		}
	}
    }
    
    /// <summary>
    /// The one method show alone enables; the HTTP post filter logs each posted URL through it.
    /// </summary>
    public static void TORVEFEN(object val1, object val2 = null) {
        if ((show && debugerName == "TORVEFEN") || showAll) {
            Debug.Log("TORVEFEN  >>>>>>>>>  " + val1);
            if (val2 != null) {
                Debug.Log("TORVEFEN  <<<<<<<<<  " + val2);
            }
        }
    }
    
    public static void TELNONIA(object val1, object val2 = null) {
        if ((show && debugerName == "TELNONIA") || showAll) {
            Debug.Log("TELNONIA  >>>>>>>>>  " + val1);
            if (val2 != null) {
                Debug.Log("TELNONIA  <<<<<<<<<  " + val2);
            }
        }
    }

    public static void WANGHUAN(object val1, object val2 = null) {
        if ((show && debugerName == "WANGHUAN") || showAll) {
            Debug.Log("WANGHUAN  >>>>>>>>>  " + val1);
            if (val2 != null) {
                Debug.Log("WANGHUAN  <<<<<<<<<  " + val2);
            }
        }
    }

    public static void NORVETRO(object val1, object val2 = null) {
        if ((show && debugerName == "NORVETRO") || showAll) {
            Debug.Log("NORVETRO  >>>>>>>>>  " + val1);
            if (val2 != null) {
                Debug.Log("NORVETRO  <<<<<<<<<  " + val2);
            }
        }
    }
}
