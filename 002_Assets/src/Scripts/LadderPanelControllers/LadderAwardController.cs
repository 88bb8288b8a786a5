/*
 * Shows a popup of ladder reward tiers. A caller passes a flat award list to
 * SetCurrentLadderAwardInfo, which groups the awards by LadderLevel and sorts the groups. It then
 * creates one row per group under AwardTrans and highlights the player's current tier. Start wires
 * the close button and reveals AwardTrans after 0.1 seconds. Closing destroys the whole popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class LadderAwardController : MonoBehaviour {

	public Transform AwardTrans;
	public UIEventListener CloseEvent;
	/// <summary>
	/// Debounce flag for the close button. activeEventAction resets it after UIClass.EventGap
	/// seconds.
	/// </summary>
	private bool eventAction=false;

	private Vector3 awardInitialPosition=new Vector3(0f,198f,0f);
	/// <summary>
	/// Vertical step between rows: row ii sits at y = 198 - 137*ii, so row 2 is at y = -76.
	/// </summary>
	private float yGap=-137f;

	private List<List<LadderAwardStruct>> ladderAwardDetailList=new List<List<LadderAwardStruct>>();
	// Use this for initialization
	void Start () {
		CloseEvent.onClick=CloseEventFunction;
		Invoke("activeAwardTransObj",0.1f);
	}

	void CloseEventFunction(GameObject pt){
		MusicCtrl.PlayEffect("button");
		// Ignores the click while an earlier one is pending or while two or more fingers touch the
		// screen.
		if (!eventAction&&Input.touchCount<2) {
			eventAction=true;
			Invoke("activeEventAction",UIClass.EventGap);
			Destroy(gameObject);
		}
	}

	public void SetCurrentLadderAwardInfo(List<LadderAwardStruct> awardDetail){
		foreach (LadderAwardStruct award in awardDetail) {
			int currentLevel=int.Parse(award.LadderLevel);

			// An award for level L joins group L-1 when at least L groups already exist; otherwise
			// a new group is appended. For example, levels 1,1,2 give [[1,1],[2]].
			if(ladderAwardDetailList.Count<currentLevel){
				List<LadderAwardStruct> newAwardDetailList=new List<LadderAwardStruct>();
				newAwardDetailList.Add(award);
				ladderAwardDetailList.Add(newAwardDetailList);
			}else{
				ladderAwardDetailList[currentLevel-1].Add(award);
			}
		}

		// Orders groups by the level of their first award. Every group is created holding one
		// award, so index 0 always exists.
		ladderAwardDetailList.Sort((award0,award1)=>{
			int currentLevel0=int.Parse(award0[0].LadderLevel);
			int currentLevel1=int.Parse(award1[0].LadderLevel);
			return (currentLevel0-currentLevel1);
		});

		generateAward();
	}

	void activeAwardTransObj(){
		AwardTrans.gameObject.SetActive(true);
	}

	void generateAward(){
		int currentLevel=0;
		// The current tier is computed only after at least 10 matches. Otherwise currentLevel
		// stays 0, and no row is highlighted because ii never equals -1.
		if(LadderMatchController.Instance.selfTimes>=10){
			currentLevel=int.Parse(UIClass.GetCurrentLadderLevel(int.Parse(LadderMatchController.Instance.IntegralValue.text)).level);
		}
		UIClass.Nornetro("currentLevel : "+currentLevel);
		for(int ii=0;ii<ladderAwardDetailList.Count;ii++){
			GameObject AwardObj=UIClass.GenerateCurrentObj("LadderAward",AwardTrans);
			AwardObj.transform.localPosition=awardInitialPosition+new Vector3(0,yGap*ii,0);
			// Row ii shows group ii, so tier currentLevel is found at index currentLevel-1.
			if(ii==currentLevel-1 && LadderMatchController.Instance.selfTimes>=10){
				AwardObj.GetComponent<UILadderAward>().SetCurrentAwardDetail(ladderAwardDetailList[ii],true);
			}else{
				AwardObj.GetComponent<UILadderAward>().SetCurrentAwardDetail(ladderAwardDetailList[ii],false);
			}
		}
	}

	void activeEventAction(){
		eventAction=false;
	}
}
