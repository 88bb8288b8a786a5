/*
 * Answers whether a named asset uses the second victory animation by looking it up in a lazily
 * built static list of names.
 */
using UnityEngine;
using System.Collections.Generic;

public class VictoryTable {
    public VictoryTable() {
    }
    /// <summary>
    /// Null until the first names call, then built once and reused.
    /// </summary>
    private static List<string> _names;
    #region 根据名称判断是否使用第二种胜利动画
    /// <summary>
    /// Exact, case-sensitive match: "YZ_ZD_31_GSQ" returns true, but "YZ_ZD_031_GSQ" returns false,
    /// since the list mixes two- and three-digit numbering. A null name returns false.
    /// </summary>
    public static bool victoryAnim2(string name) {
        // List.Contains scans linearly; the list holds a few dozen names.
        if (names().Contains(name)) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Builds the list on first use; adding a name here is all it takes for victoryAnim2 to return
    /// true for it.
    /// </summary>
    private static List<string> names() {
        if (_names == null) {
            List<string> list = new List<string>();
            list.Add("YZ_ZD_001_GJ");
            list.Add("YZ_ZD_002_GJ");
            list.Add("YZ_ZD_003_GJ");
            
            list.Add("YZ_ZD_007_GSQ");
            list.Add("YZ_ZD_008_GSQ");
            list.Add("YZ_ZD_009_GSQ");
            list.Add("YZ_ZD_014_GSQ");
            
            list.Add("YZ_ZD_093_QT");
            
            list.Add("YZ_ZD_021_GSP");
            list.Add("YZ_ZD_022_GSP");
            list.Add("YZ_ZD_025_GJ");
            list.Add("YZ_ZD_026_GJ");
            list.Add("YZ_ZD_043_QT");
            list.Add("YZ_ZD_044_QT");
            list.Add("YZ_ZD_082_GSQ");
            list.Add("YZ_ZD_105_QT");
            
            list.Add("YZ_ZD_31_GSQ");
            list.Add("YZ_ZD_32_GSQ");
            list.Add("YZ_ZD_63_GSQ");
            list.Add("YZ_ZD_96_GSQ");
            list.Add("YZ_ZD_104_QT");
            list.Add("YZ_ZD_47_SD");
            list.Add("YZ_ZD_85_STD");
            list.Add("YZ_ZD_101_GSQ");
            
            list.Add("YZ_ZD_30_GSJJQ");
            list.Add("YZ_ZD_28_GJ");
            list.Add("YZ_ZD_38_GSQ");
            list.Add("YZ_ZD_59_GJ");
            list.Add("YZ_ZD_60_GJ");
            list.Add("YZ_ZD_73_GSJJQ");
            list.Add("YZ_ZD_74_GSJJQ");
            list.Add("YZ_ZD_75_GSJJQ");
            list.Add("YZ_ZD_091_GSQ");
            list.Add("YZ_ZD_092_GSQ");
            list.Add("YZ_ZD_067_QT");
            list.Add("YZ_ZD_070_QT");
            list.Add("YZ_ZD_071_QT");
            list.Add("YZ_ZD_069_QT");
            list.Add("YZ_ZD_076_GSQ");
            
            
            _names = list;
        }
        return _names;
    }
    
    #endregion
}
