/*
 * Localizes the three caption labels of a stage info popup on Start, using entries 8, 0 and 2 of
 * the stage label table for the current language.
 */
using UnityEngine;

public class YZStageInfo : MonoBehaviour {
    public GameObject Grid;
    public UIEventListener btnClose;
    public UIEventListener btnGameStart;
    public UILabel lblstageName;
    public UILabel lblstageDesc;
    public UILabel[] ChangeLbl;
    // Use this for initialization
    void Start()
    {
        ChangeLbl[0].text = ChineseConfig.StageLbl[UIClass.LanguangType][8];
        ChangeLbl[1].text = ChineseConfig.StageLbl[UIClass.LanguangType][0];
        ChangeLbl[2].text = ChineseConfig.StageLbl[UIClass.LanguangType][2];
    }
}
