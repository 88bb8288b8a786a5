/*
 * Shows a level-up popup that compares the level, max energy and max leadership values of the new
 * level with those of the level below it, both looked up in SystemConfig.PlayerLevelTable. Closing
 * it runs a story check and then destroys the popup.
 */
using UnityEngine;

public class UIUpdateLv : MonoBehaviour
{
    public UILabel lblOldZDDJ;
    public UILabel lblOldDQTL;
    public UILabel lblOldLDL;
    public UILabel lblNewZDDJ;
    public UILabel lblNewDQTL;
    public UILabel lblNewLDL;
    public UIEventListener btnOK;
    public UILabel[] changed;
    // Use this for initialization
    void Start()
    {

        // ChineseConfig.UpdateLbl for the current language must have at least as many entries as
        // the changed array, because labels are filled by matching index.
        for (int i = 0; i < changed.Length; i++)
        {
            changed[i].text = ChineseConfig.UpdateLbl[UIClass.LanguangType][i];
        }

        btnOK.onClick = new UIEventListener.VoidDelegate(Close);
    }

    public void Bind(int newLV)
    {
        SystemStruct.UserLevelProperty newlp = (SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[newLV.ToString()];
        lblNewZDDJ.text = newlp.Level;
        lblNewDQTL.text = newlp.MaxEnergy;
        lblNewLDL.text = newlp.MaxLeadership;

        // The previous level is looked up with the key newLV - 1, so both newLV and the level
        // below it must exist in the table.
        SystemStruct.UserLevelProperty oldlp = (SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[(newLV - 1).ToString()];
        lblOldZDDJ.text = oldlp.Level;
        lblOldDQTL.text = oldlp.MaxEnergy;
        lblOldLDL.text = oldlp.MaxLeadership;
    }

    void Close(GameObject go)
    {
        MusicCtrl.PlayEffect("button");

        // The story check runs before the popup is destroyed.
        StoryController.Instance.CheckStory(4, "-1", null);
        NGUITools.Destroy(gameObject);
    }

}
