/*
 * BindData writes the scores, then either the placement countdown or the rank for the post-match
 * score.
 */
using UnityEngine;

// 天梯赛结束时胜负界面上的积分面板：赛前积分、这场的积分变化、赛后的段位（定级赛时显示还差几场定级）
public class UIFightPVP : MonoBehaviour
{
	public UILabel lblScore;	//赛前积分
	public UILabel lblChange;	//这场的积分变化
	public UISprite spLevel;	//赛后的段位图标
	public UILabel lblLevel;	//赛后的段位名，定级赛时为还差几场
	public UIEventListener btnOK;

	public void BindData(int preScore, int changeScore)
	{
		lblScore.text = preScore.ToString();
		if (changeScore > 0)
		{
			lblChange.text = "+" + changeScore.ToString();
		}
		else
		{
			// Zero and losses print as they are, for example 0 or -12.
			lblChange.text = changeScore.ToString();
		}

		//前10场是定级赛，这一场也算在内
		int times = UIClass.SelfTotalPvpTimes + 1;
		// With 6 earlier matches, times is 7 and 3 matches are shown as left. From 9 earlier
		// matches on, the rank shows.
		if (times < 10)
		{
			NGUITools.SetActive(spLevel.gameObject, false);
			lblLevel.text = string.Format(ChineseConfig.PVPResult[UIClass.LanguangType][2], (10 - times).ToString());
		}
		else
		{
			SystemStruct.PvpLevel level = UIClass.GetCurrentLadderLevel(preScore + changeScore);
			spLevel.spriteName = "009_duanwei" + level.level;
			lblLevel.text = level.name;
		}
	}
}
