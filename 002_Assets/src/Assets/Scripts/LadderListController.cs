/*
 * Shows a ladder leaderboard with three entries. Each entry shows a team of pet icons, a summed
 * fight value, a name, a score and a 3D model of its leader. SetCurrentWinHistoryInfo maps list
 * entry 1 to the WinMax block, entry 2 to the Hight block and entry 0 to the WinSer block, giving
 * them slot indexes 0, 1 and 2. Those slots index both the model list and the rotation flags.
 * Press handlers on TurnAroundEvent set a slot's flag from the pressed object's name. Update then
 * spins that slot's model by following horizontal mouse movement until the button is released.
 */
using UnityEngine;
using System.Collections.Generic;

public class LadderListController : MonoBehaviour {

    public UIEventListener CloseEvent;
    public List<UIEventListener> TurnAroundEvent;
    private bool eventAction = false;
    //------winUI-------
    public UILabel WinTimes;
    public Transform WinMaxModleTrans;
    public UILabel WinMaxFightValue;
    public List<UIPetIcon> WinMaxTeamList;
    public UILabel WinMaxName;
    public UILabel WinMaxScoreValue;
    //-------hightIU-------
    public Transform HightModleTrans;
    public UILabel HightFightValue;
    public List<UIPetIcon> HightTeamList;
    public UILabel HightName;
    public UILabel HightScoreValue;
    //---------winSerUI--------
    public UILabel WinSerTimes;
    public Transform WinSerModleTrans;
    public UILabel WinSerFightValue;
    public List<UIPetIcon> WinSerTeamList;
    public UILabel WinSerName;
    public UILabel WinSerScoreValue;
    //-----------------
    List<bool> turnAround = new List<bool>();
    /// <summary>
    /// Leader models by slot. Entries are added with Insert at the slot index, so slots must be
    /// generated in order 0, 1, 2 with one leader each for the indexes to line up.
    /// </summary>
    List<GameObject> petModle = new List<GameObject>();
    /// <summary>
    /// Drag state: whether a drag is active, and the mouse position at the previous frame of that
    /// drag.
    /// </summary>
    private bool StartMoveflg;
    private Vector3 StartMoveV3 = Vector3.zero;
	// Use this for initialization
	void Start () {
        // Three flags, matching the three slots; they must exist before Update indexes them.
        for (int i = 0; i < 3; i++) {
            turnAround.Add(false);
        }
        this.CloseEvent.onClick = CloseEventFunction;
        for (int j = 0; j < TurnAroundEvent.Count; j++) {
            // onPress fires with true on press and false on release, which turns the slot flag on
            // and off.
            this.TurnAroundEvent[j].onPress = TurnAroundEventFunction;
        }
	}
    
	// Update is called once per frame
	void Update () {
        if (turnAround[0]) {
            turnAroundPetModle(0);
        } else if (turnAround[1]) {
            turnAroundPetModle(1);
        } else if (turnAround[2]) {
            turnAroundPetModle(2);
        }
	}

    private void CloseEventFunction(GameObject pt) {
        MusicCtrl.PlayEffect("button");
        if (!eventAction) {
            if (Input.touchCount < 2) {
                eventAction = true;
                this.Invoke("activeEventAction", UIClass.EventGap);

                Destroy(this.gameObject);
            }
        }
    }

    private void TurnAroundEventFunction(GameObject pt, bool press) {
        // The pressed object's name must parse as a slot index of 0 to 2; int.Parse throws for any
        // other name.
        int index = int.Parse(pt.gameObject.name);
        if (press) {
            turnAround[index] = true;
        } else {
            turnAround[index] = false;
        }
    }
    //-------winHistory information--------
    public void SetCurrentWinHistoryInfo(List<LadderTopStruct> ladderTopList) {
        // Needs at least three entries; only entries 1 and 0 supply a TopTimes count.
        setCurrentTeamMemberInfo(WinMaxTeamList, WinMaxFightValue, ladderTopList[1], WinMaxName, WinMaxScoreValue, 0, WinMaxModleTrans.transform);
        WinTimes.text = ladderTopList[1].TopTimes;

        setCurrentTeamMemberInfo(HightTeamList, HightFightValue, ladderTopList[2], HightName, HightScoreValue, 1, HightModleTrans.transform);

        setCurrentTeamMemberInfo(WinSerTeamList, WinSerFightValue, ladderTopList[0], WinSerName, WinSerScoreValue, 2, WinSerModleTrans.transform);
        WinSerTimes.text = ladderTopList[0].TopTimes;
    }

    private void setCurrentTeamMemberInfo(List<UIPetIcon> MemberList, UILabel CurrengFight,LadderTopStruct ladderTopInfo, UILabel name, UILabel score, int index, Transform podleTrans) {
        List<LadderTeamPetStruct> petTeam = ladderTopInfo.TeamList;
        // Sorts the entry's own TeamList in place. The leader gets key 0 and the others sort by
        // AtkOrder ascending. Example: the leader has AtkOrder 3 and the others have 1 and 2, so
        // the order becomes leader, 1, 2.
        petTeam.Sort((member1, member2) => {
            int value1 = int.Parse(member1.AtkOrder);
            if (member1.Isleader == "1") {
                value1 = 0;
            }
            int value2 = int.Parse(member2.AtkOrder);
            if (member2.Isleader == "1") {
                value2 = 0;
            }
            return value1 - value2;
        });

    	int memberIndex = 0;
        int totalFightValue = 0;
    	foreach (LadderTeamPetStruct member in petTeam) {
            // The team must not have more members than MemberList has icons, or the index goes out
            // of range.
            if (!MemberList[memberIndex].gameObject.activeSelf) {
                MemberList[memberIndex].gameObject.SetActive(true);
            }
    		PlayerStruct.Pet membetPet = new PlayerStruct.Pet ();
            membetPet.AutoPetID = member.AutoID;
            membetPet.PetID = member.PetID;
            membetPet.Level = member.Level;
            membetPet.Fight = member.Fight;
            membetPet.Exp = member.Exp;

            MemberList[memberIndex].Pet = membetPet;
            MemberList[memberIndex].SetPetInfo();
            // Each member's Fight string must be an integer; the sum becomes the block's fight
            // label.
            totalFightValue += int.Parse(member.Fight);
            memberIndex++;

            // The model comes from the leader's detail ModleID; a team with two leaders would add
            // two models for one slot.
            if (member.Isleader == "1") {
                string petName = GlobalPetsController.GetCurrentPetDetail(membetPet).ModleID;
                generateCurrentPetModle(petName, index, podleTrans);
            }
    	}
        CurrengFight.text = totalFightValue.ToString();
        // Hides the icons left over after the team is placed. For example, a 3-member team with 5
        // icons hides icons 4 and 5.
        for (int i = memberIndex; i < MemberList.Count; i++) {
            if (MemberList[i].gameObject.activeSelf) {
                MemberList[i].gameObject.SetActive(false);
            }
        }

        name.text = ladderTopInfo.NickName;
        score.text = ladderTopInfo.PvpScore;
    }
    
    private void generateCurrentPetModle(string petName, int index, Transform modleTrans) {
        GameObject abstractPrefab = null;
        GameObject petObj;
        // Assignment inside the condition. If the lookup gives no prefab, the fallback name
        // "YZ_ZD_000" is used for both the prefab and the animator lookup.
        if (abstractPrefab = NetworkResources.GetInstance().getPetModelPrefab(petName)) {
            petObj = NGUITools.AddChild(modleTrans.gameObject, abstractPrefab);
        } else {
            petName = "YZ_ZD_000";
            petObj = NGUITools.AddChild(modleTrans.gameObject, NetworkResources.GetInstance().getPetModelPrefab(petName));
        }
        float scaleSize = 3500;
        // Slot 1, the Hight block, gets a larger model than the other two.
        if (index == 1) {
            scaleSize = 5000;
        }
        petObj.transform.localPosition = new Vector3(0, -100, -200);
        petObj.transform.localScale = new Vector3(scaleSize, scaleSize, scaleSize);
        petObj.transform.eulerAngles = new Vector3(0, 180, 0);

        string currentAnimatorName = UIClass.GetModelAnimatorName(petName);
        // The animator controller is loaded from Resources under "animator/" and starts with
        // integer parameter state set to 0.
        RuntimeAnimatorController r = Resources.Load("animator/" + currentAnimatorName) as RuntimeAnimatorController;
        petObj.GetComponent<Animator>().runtimeAnimatorController = r;
        Animator petAnimator = petObj.GetComponent<Animator>();
        petAnimator.SetInteger("state", 0);
        petModle.Insert(index, petObj);
    }

    private void turnAroundPetModle(int index) {
        // A new press records the starting mouse position and begins the drag.
        if (Input.GetMouseButtonDown(0)) {
            StartMoveflg = false;
            StartMoveV3 = Input.mousePosition;
            StartMoveflg = true;
        }
        
        // Release ends the drag and clears this slot's flag, so Update stops calling for it.
        if (Input.GetMouseButtonUp(0)) {
            StartMoveflg = false;
            turnAround[index] = false;
        }
        
        if (StartMoveflg) {
            // The target yaw moves by twice the horizontal mouse movement. For example, moving 10
            // px left adds 20 degrees. The Lerp factor of deltaTime×20 covers about a third of the
            // gap per frame at 60 fps.
            Vector3 vector2 = new Vector3(0, petModle[index].transform.localEulerAngles.y + (StartMoveV3.x - Input.mousePosition.x) * 2, 0);
            petModle[index].transform.localEulerAngles = Vector3.Lerp(petModle[index].transform.localEulerAngles, vector2, Time.deltaTime * 20);
            // Storing the current position makes each frame use only the movement since the last
            // frame.
            StartMoveV3 = Input.mousePosition;
        }
    }

    private void activeEventAction() {
        eventAction = false;
    }
   
}
