/*
 * Runs a once-per-second countdown for an activity entry that has IsNeedShowTime set. Duration
 * counts down to the opening, is then reloaded from Limit, and counts down to the closing. Opening
 * attaches the click handler unless a newbie guide exists. Closing removes the handler, and the
 * next tick stops the timer.
 */
using UnityEngine;

// 活动关卡列表上的一个活动（act）：今日剩余次数和时间。今天的活动每秒倒数：未开启时数到开启（变为可进入），开启中数到结束
public class UIActTimeShow : MonoBehaviour
{
	public UILabel lblNums;		//今日剩余次数
	public UILabel lblTime;		//倒计时，不是今天的活动为开启日期和时间

	public string WorldType;	//地图类型，5为Boss活动
	public int Duration;		//倒计时秒数：未开启时到开启，开启中到结束
	public int Limit;			//开启后持续的秒数
	public bool IsOpen;
	public bool IsClose;
	public bool IsNeedShowTime;	//今天的活动，显示倒计时

	void Start()
	{
		if (IsNeedShowTime)
		{
			ShowTime();
			InvokeRepeating("CountDown", 1f, 1f);
		}
	}

	void CountDown()
	{
		if (IsClose)
		{
			CancelInvoke("CountDown");
			return;
		}
		Duration--;
		if (Duration <= 0)
		{
			if (IsOpen)
			{
				IsOpen = false;
				IsClose = true;
				UIEventListener.Get(gameObject).onClick = null;
			}
			else
			{
				IsOpen = true;
				Duration = Limit;
				if (NewbieController.Instance == null)
				{
					UIEventListener.Get(gameObject).onClick = UIGuanQiaAct.Instance.OpenGuanQia;
				}
			}
		}
		ShowTime();
	}

	//[0] 距开启，[1] 距结束，[2] 已结束
	void ShowTime()
	{
		if (IsClose)
		{
			lblTime.text = ChineseConfig.ActivityTips[UIClass.LanguangType][2];
			return;
		}
		// Duration is shown as hours, minutes and seconds: 3725 gives 01:02:05.
		string time = string.Format("{0:D2}:{1:D2}:{2:D2}", Duration / 3600, Duration % 3600 / 60, Duration % 60);
		if (IsOpen)
		{
			lblTime.text = string.Format(ChineseConfig.ActivityTips[UIClass.LanguangType][1], time);
		}
		else
		{
			lblTime.text = string.Format(ChineseConfig.ActivityTips[UIClass.LanguangType][0], time);
		}
	}
}
