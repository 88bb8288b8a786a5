/*
 * Runs the ladder matchmaking waiting panel. Start shows the player's own captain icon and win
 * rate, starts a looping highlight over PPSprite and wires the close button. Update polls the
 * static flag UIClass.LadderPPStationDone, which this class only clears; when it is true, the
 * class reads the countdown start from UIClass.LadderPPCountValue and shows the opponent's captain
 * and win rate. A countdown then ticks once every countGap seconds through Invoke. At zero it
 * cancels every pending Invoke on this component, which also stops the sprite loop, and calls
 * MusicController.Instance.PvpReadyOk.
 */
using UnityEngine;
using System.Collections.Generic;

public class LadderFitController : MonoBehaviour {

    public UIPetIcon MyCaptain;
    public UILabel MyWinRate;
    public UIPetIcon OpponentCaptian;
    public UILabel OppoentWinRate;
    public UIEventListener CloseEvent;
    public GameObject EmptyObj;
    public GameObject PPFinishedObj;
    public GameObject OppoentObjk;
    public GameObject PPProgressObj;
    public UILabel CountTime;
    public List<UISprite> PPSprite;
    /// <summary>
    /// Index of the sprite to highlight on the next animation step; it wraps to 0 when it reaches
    /// PPSprite.Count.
    /// </summary>
    private int currentShowIndex = 0;
    public float AnimationGap = 0.2f;
    /// <summary>
    /// Debounce flag: while true, close clicks are ignored; it resets UIClass.EventGap seconds
    /// after an accepted click.
    /// </summary>
    private bool eventAction = false;
    /// <summary>
    /// Start value of 5, overwritten by UIClass.LadderPPCountValue before the countdown is shown.
    /// </summary>
    private int countValue = 5;
    private float countGap = 1f;
    public UILabel ChangeLbl;
	// Use this for initialization
	void Start () {
        ChangeLbl.text = ChineseConfig.PvpLbl[UIClass.LanguangType][11];
        setMyCaptainInfo();
        // Starts the self-rescheduling animation; each call re-invokes itself after AnimationGap
        // seconds.
        showPPSpriteAnimation();
        CloseEvent.onClick = CloseEventFunction;
        
	}
    
	// Update is called once per frame
	void Update () {
        if (UIClass.LadderPPStationDone) {
            // The flag is cleared before use, so the opponent setup and countdown start once for
            // each time the flag is raised.
            UIClass.LadderPPStationDone = false;
            countValue = UIClass.LadderPPCountValue;
            SetCurrentLabberMember();
        }
	}

    private void CloseEventFunction(GameObject pt) {
        // The click sound plays even when the click is then ignored by the debounce or by a
        // multi-touch of two or more fingers.
        MusicCtrl.PlayEffect("button");
        if (!eventAction) {
            if (Input.touchCount < 2) {
                eventAction = true;
                this.Invoke("activeEventAction", UIClass.EventGap);
                // Two-button alert kept in UIClass.AlertObj so the callbacks can destroy it. The
                // first callback leaves matchmaking; the second only dismisses the alert and keeps
                // waiting.
                UIClass.AlertObj = AlertController.ErrorTwoBtn(ChineseConfig.LadderVar[UIClass.LanguangType][5],this.exitPPPanel,this.activePPConnection);
            }
        }
        
    }

    private void activeEventAction() {
        eventAction = false;
    }

    private void exitPPPanel(GameObject pt) {
        UIClass.LadderPPing = false;
        MusicController.Instance.CancleCurrentConnectionAction();
        if (UIClass.AlertObj != null) {
            Destroy(UIClass.AlertObj.gameObject);
        }
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Only removes the alert; the panel and UIClass.LadderPPing are left as they are.
    /// </summary>
    private void activePPConnection(GameObject pt) {
        if (UIClass.AlertObj != null) {
            Destroy(UIClass.AlertObj.gameObject);
        }
    }

    private void SetCurrentLabberMember() {
        // Hiding the close button means the wait can no longer be cancelled once an opponent is
        // shown.
        CloseEvent.gameObject.SetActive(false);
        // Takes the first entry in table enumeration order whose IsLeader is "1" as the opponent
        // captain; if there is none, the icon is left unchanged.
        foreach (PlayerStruct.Player2Pet player2pet in PlayerConfig.Player2PetTable.Values) {
            if (player2pet.IsLeader == "1") {
                PlayerStruct.Pet OpponentPet = new PlayerStruct.Pet();
                OpponentPet.AutoPetID = player2pet.AutoPetID;
                OpponentPet.PetID = player2pet.PetID;
                OpponentPet.Level = player2pet.Level;

                OpponentCaptian.Pet = OpponentPet;
                OpponentCaptian.SetPetInfo();
                break;
            }
        }
        OppoentWinRate.text = PvpConfig.WinRate + "%";

        PPFinishedObj.gameObject.SetActive(true);
        OppoentObjk.gameObject.SetActive(true);
        EmptyObj.gameObject.SetActive(false);
        PPProgressObj.gameObject.SetActive(false);

        this.CountTime.text = countValue.ToString();
        // First tick after countGap. With a start of 5 and a gap of 1 s, the label shows 5, 4 … 0
        // at one-second steps, and the ready call comes on the sixth tick, about 6 s in.
        this.Invoke("countEvent", countGap);

    }
    private void setMyCaptainInfo() {
        // Saved team index, or 0 when no key exists. It indexes the team names in the enumeration
        // order of PlayerConfig.UserPetTeamList's keys.
        int teamIndex = (int)PlayerPrefs.GetInt(PlayerConfig.UserID + "LadderTeamID");
        List<string> teamNameList = new List<string>();
        foreach (string petTeamName in PlayerConfig.UserPetTeamList.Keys) {
            teamNameList.Add(petTeamName);
        }
        List<PlayerStruct.PetTeam> petTeam = (List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList[teamNameList[teamIndex]];
        foreach (PlayerStruct.PetTeam every in petTeam) {
            if (every.Leader == "1") {
                MyCaptain.Pet = (PlayerStruct.Pet)PlayerConfig.UserPetList[every.AutoPetID];
                MyCaptain.SetPetInfo();
                break;
            }
        }
        // Copies the label text from LadderMatchController.Instance, so that controller must
        // exist; the text is whatever it has loaded so far.
        MyWinRate.text = LadderMatchController.Instance.WinningValue.text;
    }

    private void showPPSpriteAnimation() {

        // Wraps after the last sprite, so with 4 sprites the highlight goes 0,1,2,3,0…
        if (currentShowIndex == PPSprite.Count) {
            currentShowIndex = 0;
        }
        for (int i = 0; i < PPSprite.Count; i++) {
            if (i == currentShowIndex) {
                PPSprite[i].spriteName = "009_loading1";
            } else {
                PPSprite[i].spriteName = "009_loading2";
            }
        }
        currentShowIndex += 1;
        this.Invoke("showPPSpriteAnimation", AnimationGap);
        
    }

    private void countEvent() {
        if (countValue == 0) {
            // CancelInvoke with no arguments drops all pending Invokes on this component,
            // including showPPSpriteAnimation and activeEventAction.
            this.CancelInvoke();
            MusicController.Instance.PvpReadyOk();
        } else {
            countValue -= 1;
            this.CountTime.text = countValue.ToString();
            this.Invoke("countEvent", countGap);
        }
    }
}
