/*
 * Announces a boss round. It plays the BossRound effect only when UIClass.MusicActive equals 1,
 * then slides the two warning objects toward opposite sides over three seconds.
 */
using UnityEngine;

public class RoundBossAnimation : MonoBehaviour {
	
	public GameObject leftyuan;
	public GameObject centeryuan;
	public GameObject righyuan;
	public GameObject leftwarring;
	public GameObject rightwarring;
	
	void Start () {
		if(UIClass.MusicActive == 1)
		{
			MusicCtrl.PlayEffect("BossRound");
		}
		TweenPosition.Begin(leftwarring,3,new Vector3(1200f,-190f,0));
		TweenPosition.Begin(rightwarring,3,new Vector3(-1200f,170f,0));
	}

	void RestartWarningTweens()
	{
		TweenPosition.Begin(leftwarring,3,new Vector3(1160f,-190f,0));
		TweenPosition.Begin(rightwarring,3,new Vector3(-1200f,170f,0));
	}
}
