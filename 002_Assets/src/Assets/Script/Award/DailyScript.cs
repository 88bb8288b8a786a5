/*
 * Fills one daily task row from a StructData.Daily. The is_full flag switches the row between
 * showing the progress labels and showing the finished hint, finish icon and get button.
 */
using UnityEngine;

public class DailyScript : MonoBehaviour
{

    public UILabel Title;
    public UILabel Lab_Progress;
    public UILabel Lab_ProgressValue;
    public UILabel Content;
    public UISprite Sprite_Icon;
    public UISprite Sprite_Hint;
    public UISprite Is_Finishi;
    public UIButton get_Button;

    public int availableAwardNum;//当前可领取的奖励

    public void setDailyInfo(StructData.Daily daily)
    {
        Title.text = daily.title;
        Lab_Progress.text = daily.lab_Progress;
        Lab_ProgressValue.text = daily.lab_ProgressValue;
        Content.text = daily.content;
        Sprite_Icon.spriteName = daily.sprite_Icon;

        Lab_Progress.enabled = !daily.is_full;
        Lab_ProgressValue.enabled = !daily.is_full;
        Sprite_Hint.enabled = daily.is_full;
        Is_Finishi.enabled = daily.is_full;
        NGUITools.SetActive(get_Button.gameObject, daily.is_full);
        
        // Random.Range with int arguments excludes the upper bound, so this is 1 to 5. It is
        // rerolled on every call and is not taken from the daily data.
        availableAwardNum = Random.Range(1, 6);
    }
}
