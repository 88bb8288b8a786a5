/*
 * Holds one day's widgets and its reward list. AwardList starts empty, and each entry is an id and
 * count pair.
 */
using UnityEngine;
using System.Collections.Generic;

// 每月签到面板上的一天（EveryMonthItems）：第几天、奖励图标、已签/今天的标记，长按时显示的奖励列表
public class EveryMonthItem : MonoBehaviour
{
	public UILabel Days;
	public TipItem Icon;
	public GameObject IsQian;	//已签到
	public GameObject IsToday;	//今天可签
	public GameObject ItemList;	//奖励列表的弹框，第一个子物体放奖励

	//这一天的奖励 [道具id,数量]
	public List<string[]> AwardList = new List<string[]>();
}
