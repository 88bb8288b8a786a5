/*
 * Shows and edits up to four pet teams, and the cards it builds for each team are cached in
 * PetTeamAutoIds so edits survive switching tabs until they are saved. The first time a team
 * number is shown, its cards are built from PlayerConfig.UserPetTeamList; later showings rebuild
 * them from the cached UIMemberDetails list. Long-press dragging swaps two members, the slide-in
 * list adds, replaces or removes members, and the adjust panel moves 3D models between seats to
 * set each member's order. Fight and leadership totals are rebuilt on each redraw, changed step by
 * step on edits, and checked against the level's MaxLeadership. Saving sends every cached team as
 * JSON, and the seat button opens the adjust panel only after that save returns error 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using System;
using static PlayerStruct;
public class UIPetTeamControlls : MonoBehaviour
{
	public List<ZenlalioPet> PetList = new List<ZenlalioPet>();
	public UIEventListener Btn_ZhanWei;
	public UIEventListener[] Btn_ChangeTeam;
	public UILabel ZhuDongSkillLbl;
	public UILabel LeaderShowLbl;
	public UILabel TeamFight;
	public UILabel PlayerLadder;
	public GameObject PetTeamList;
	public GameObject UIPetMakeUpTeam;
	public GameObject UIpetmakeZZ;
	public GameObject RepacePetLIst;
	public UILabel LeaderSkillName;
	public UILabel LeaderSkillSec;
	public UIEventListener Btn_showSkill;
	public UIEventListener Btn_ShowLeader;
	public UIEventListener LeaderSkillShow;
	public UIEventListener LeaderShow;
	public UIEventListener SaveTeamChange;
	/// <summary>
	/// Maps a team number as a string ("1".."4") to that team's List&lt;UIMemberDetails&gt;.
	/// ShowTeamMessage fills it on first view, every edit method reads and writes it, and
	/// CreatNewJason sends each entry it holds. Clearing it, as Start and Reset do, makes the next
	/// redraw reload from PlayerConfig and drop unsaved edits.
	/// </summary>
	public Hashtable PetTeamAutoIds = new Hashtable();
	public GameObject UIAdjustPanel;
	public UIEventListener[] Btn_CloseAdjust;
	public GameObject[] AdjustSeats;
	public GameObject[] posLockIcon;
	public GameObject AdjustPetsList;
	public bool IsChangeTeam;
	private int xiabiao;
	/// <summary>
	/// The card whose click opened the slide-in list; ReplacePetTeamMember and DownPetTeamMember
	/// act on it.
	/// </summary>
	private GameObject IsChoosePet;
	/// <summary>
	/// True when IsChoosePet is an empty slot, so a pick adds a member; false when a pick replaces
	/// an existing member.
	/// </summary>
	private bool IsNullOrNot;
	/// <summary>
	/// Running leadership total of the shown team, reset in ShowTeamMessage and then changed by
	/// each add, replace or remove.
	/// </summary>
	private int leaderValue;
	private int fightValue;
	/// <summary>
	/// Rows of the adjust panel's list, filled in the same order as currentAdjustList from the same
	/// team list, so index i in both lists is the same pet.
	/// </summary>
	private List<UIMemberDetails> Pet_AdJust = new List<UIMemberDetails>();
	/// <summary>
	/// TeamOrder values already used by the shown team; TeamOrderNum draws only values not in this
	/// list.
	/// </summary>
	private List<int> currentTeamOrderList = new List<int>();
	/// <summary>
	/// Keys of UserPetTeamList in enumeration order; PetsTeamNum - 1 indexes it, so team 1 is the
	/// first key.
	/// </summary>
	private List<string> PetTeamKeys = new List<string>();
	/// <summary>
	/// Selected team, 1 to 4, used both as the cache key and in the slot sprite name suffix.
	/// </summary>
	private int PetsTeamNum = 1;
	private GameObject ShowNowPet;
	private bool IsSkillShow;
	private bool IsLeaderShow;
	private GameObject alert;
	public static UIPetTeamControlls Instance;
	/// <summary>
	/// Models placed on seats by ShowPetsModels, read by index when orders are copied back to
	/// Pet_AdJust.
	/// </summary>
	private List<UIMemberAdjust> currentAdjustList = new List<UIMemberAdjust>();
	private UIMemberAdjust currentAdjustMember;
	/// <summary>
	/// Seat the dragged model was lifted from; it goes back here when dropped away from any seat or
	/// on a locked one.
	/// </summary>
	private Transform initialDragTrans;
	private string needMoney;
	/// <summary>
	/// Set once a drag starts lifting a model and cleared on release, so the lift happens once per
	/// drag.
	/// </summary>
	private bool MoveState;
	/// <summary>
	/// When true, a finished save in TeamUpDate goes on to open the adjust panel.
	/// </summary>
	private bool isShowZhanwei = false;
	private NewbieHandController NewChangeTeam;
	private GameObject NewBindThings;
	private GameObject newBUgThings;
	private GameObject Leader;
	/// <summary>
	/// Blocks repeat presses of the seat button until CanCleAdJustPanel closes the panel.
	/// </summary>
	private bool CanClick;
	/// <summary>
	/// Grid slot the dragged card was dropped on: 0 to 3, or 100 when it is outside every slot.
	/// </summary>
	private int NowPosIndex;
	/// <summary>
	/// Ticks counted by PressTimeadd while a card is held; 13 ticks unlock dragging.
	/// </summary>
	private int PressTimes;
	private GameObject PressGame;
	/// <summary>
	/// Set by PressTimeadd after a long enough hold; a release without it snaps the card back.
	/// </summary>
	private bool CanMove;
	private bool IsCanBack = true;
	/// <summary>
	/// Sets the labels and singleton, snapshots the team keys, draws team 1, and binds the buttons.
	/// </summary>
	void Start ()
	{
		ZhuDongSkillLbl.text = ChineseConfig.GeNaKuLbl [UIClass.LanguangType] [1];
		LeaderShowLbl.text = ChineseConfig.GeNaKuLbl [UIClass.LanguangType] [2];
		Instance = this;
		IsFirstPress = true;
		PetTeamAutoIds.Clear ();
		isShowZhanwei = false;
		CanClick = true;
		PetTeamKeys.Clear ();
		foreach (string k in PlayerConfig.UserPetTeamList.Keys) {
			PetTeamKeys.Add (k);
		}
		ShowTeamMessage ();
		PetsTeamNum = 1;
		IsCanBack = true;
		if (IsCanBack) {
			SaveTeamChange.onClick = TeamUpDates;
		}
		// Interactive buttons are bound only outside the newbie guide; during the guide
		// MainNewGuide drives the clicks.
		if (NewbieController.Instance == null) {
			UIpetmakeZZ.GetComponent<UIEventListener> ().onClick = ZZOnClick;
			LeaderSkillShow.onClick = ShowSkillDesc;
			Btn_ShowLeader.onClick = ShowLeaderDesc;
			LeaderShow.onClick = ShowLeaderDesc;
			Btn_ZhanWei.onClick = showZhanwei;
			for (int i = 0; i < Btn_ChangeTeam.Length; i++) {
				Btn_ChangeTeam [i].onClick = ChangeTeam;
			}
			for (int i = 0; i < posLockIcon.Length; i++) {
				posLockIcon [i].GetComponent<UIEventListener> ().onClick = BuyLockPos;
			}
			for (int i = 0; i < Btn_CloseAdjust.Length; i++) {
				Btn_CloseAdjust [i].onClick = CanCleAdJustPanel;
			}
			// The library back button leaves the panel while the team view is up; ChangeTeamMember
			// rebinds it while the slide-in list is open.
			WargnerLibraryPanelControlls.Instance.Btn_back.onClick = UpDateTeamMemberToWWW;
		}
	}
	/// <summary>
	/// Leaves the library panel through BackToMainControlls and does not post the team.
	/// </summary>
	private void UpDateTeamMemberToWWW (GameObject go)
	{
		WargnerLibraryPanelControlls.Instance.BackToMainControlls (null);
	}

	/// <summary>
	/// Toggles the leader skill description popup, tracking its state in IsSkillShow.
	/// </summary>
	public void ShowSkillDesc (GameObject go)
	{
		if (!IsSkillShow) {
			LeaderSkillShow.gameObject.SetActive (true);
			IsSkillShow = true;
		} else {
			LeaderSkillShow.gameObject.SetActive (false);
			IsSkillShow = false;
		}
	}

	/// <summary>
	/// Toggles the leadership description popup; both Btn_ShowLeader and the popup itself call it,
	/// so clicking the popup closes it.
	/// </summary>
	public void ShowLeaderDesc (GameObject go)
	{
		if (!IsLeaderShow) {
			LeaderShow.gameObject.SetActive (true);
			IsLeaderShow = true;
		} else {
			LeaderShow.gameObject.SetActive (false);
			IsLeaderShow = false;
		}
	}
	/// <summary>
	/// Puts the view back on team 1 with its tab marked selected, and drops every cached edit by
	/// clearing PetTeamAutoIds before redrawing.
	/// </summary>
	public void Reset ()
	{
		foreach (UIEventListener l in Btn_ChangeTeam) {
			l.gameObject.collider.enabled = true;
		}
		IsFirstPress = true;
		// The selected tab's collider is disabled so clicking it again does nothing, the same rule
		// ChangeTeam keeps.
		Btn_ChangeTeam [0].gameObject.collider.enabled = false;
		IsChangeTeam = false;
		isShowZhanwei = false;
		PetsTeamNum = 1;
		Btn_ChangeTeam [0].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiA_1";
		Btn_ChangeTeam [1].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiB_2";
		Btn_ChangeTeam [2].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiC_2";
		Btn_ChangeTeam [3].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiD_2";
		PetTeamAutoIds.Clear ();
		ShowTeamMessage ();
	}
	/// <summary>
	/// Rebuilds the four grid slots for PetsTeamNum, sums fight and leadership, fills the leader
	/// skill labels, and records used TeamOrder values.
	/// </summary>
	private void ShowTeamMessage ()
	{
		currentTeamOrderList.Clear ();
		int k = 0;
		leaderValue = 0;
		fightValue = 0;
		// Destroy takes effect at the end of the frame, so childCount does not shrink while this
		// loop runs.
		for (int i = 0; i < PetTeamList.transform.childCount; i++) {
			GameObject ob = PetTeamList.transform.GetChild (i).gameObject;
			Destroy (ob);
		}
		UnityEngine.Debug.Log ("Now Show Team");
		// This team was already shown, so the new cards copy their data from the cached components
		// to keep unsaved edits.
		if (PetTeamAutoIds.ContainsKey (PetsTeamNum.ToString())) {
            List<UIMemberDetails> yu1 = PetTeamAutoIds [PetsTeamNum.ToString ()] as List<UIMemberDetails>;

			foreach (UIMemberDetails s in yu1) {
				GameObject gg = UIClass.GenerateCurrentObj ("MemberDetail", PetTeamList.transform);
				// Two-column grid filled row by row: k = 0 gives (-185, 66), k = 1 gives (248,
				// 66), k = 2 gives (-185, -89), k = 3 gives (248, -89).
				gg.transform.localPosition = new Vector3 (-185 + 433 * (k % 2), 66 - 155 * (k / 2), 0);
				gg.GetComponent<UIMemberDetails> ().SetCurrentReplaceMemberInfo (s);
				fightValue += int.Parse (gg.GetComponent<UIMemberDetails> ().CurrentActionMember.FightValue);
				leaderValue += int.Parse (gg.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue);
				gg.GetComponent<UIEventListener> ().onClick = ChangeTeamMember;
				gg.GetComponent<UIEventListener> ().onDrag = DragMembers;
				gg.GetComponent<UIEventListener> ().onPress = PressMembers;
				gg.GetComponent<UIMemberDetails> ().XiaBiao.spriteName = "004_di2." + PetsTeamNum.ToString ();
				// Only the member flagged IsLeader "1" sets the skill labels. SkillID "0" means no
				// skill: the name comes from PetPropertyVar and the description button is unbound.
				if (gg.GetComponent<UIMemberDetails> ().CurrentActionMember.IsLeader == "1") {
						if (gg.GetComponent<UIMemberDetails> ().CurrentActionMember.SkillID != "0") {
							SystemStruct.StateProperty yu2 = (SystemStruct.StateProperty)SystemConfig.StateTable [gg.GetComponent<UIMemberDetails> ().CurrentActionMember.SkillID];
							LeaderSkillName.text = yu2.state_name;
							LeaderSkillSec.text = yu2.state_desc;
							if (NewbieController.Instance == null)
								Btn_showSkill.onClick = ShowSkillDesc;
						} else {
							LeaderSkillName.text = ChineseConfig.PetPropertyVar [UIClass.LanguangType] [9];
							LeaderSkillSec.text = string.Empty;
							Btn_showSkill.onClick = null;
						}
				}
				currentTeamOrderList.Add (int.Parse (gg.GetComponent<UIMemberDetails> ().CurrentActionMember.TeamOrder));
				k += 1;
			}
		} else {
            // First view of this team: its data comes from the config entry at
            // PetTeamKeys[PetsTeamNum - 1], and the new components are collected in yu3 for the
            // cache.
            List<PetTeam> yu2 = PlayerConfig.UserPetTeamList [PetTeamKeys [PetsTeamNum - 1]] as List<PetTeam>;
            List<UIMemberDetails> yu3 = new List<UIMemberDetails>();
			foreach (PetTeam r in yu2) {
				GameObject gg = UIClass.GenerateCurrentObj ("MemberDetail", PetTeamList.transform);
				gg.transform.localPosition = new Vector3 (-185 + 433 * (k % 2), 66 - 155 * (k / 2), 0);
				gg.GetComponent<UIMemberDetails> ().SetCurrentMemberInfo (r);
				gg.GetComponent<UIMemberDetails> ().XiaBiao.spriteName = "004_di2." + PetsTeamNum.ToString ();
				fightValue += int.Parse (gg.GetComponent<UIMemberDetails> ().CurrentActionMember.FightValue);
				leaderValue += int.Parse (gg.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue);
				yu3.Add (gg.GetComponent<UIMemberDetails> ());
				// During the guide, cards can't be clicked, and only the leader's icon is
				// re-enabled further down.
				if (NewbieController.Instance != null) {
					gg.collider.enabled = false;
					gg.GetComponent<UIMemberDetails> ().PetIcon.collider.enabled = false;
				}
				gg.GetComponent<UIEventListener> ().onClick = ChangeTeamMember;
				gg.GetComponent<UIEventListener> ().onDrag = DragMembers;
				gg.GetComponent<UIEventListener> ().onPress = PressMembers;
				if (gg.GetComponent<UIMemberDetails> ().CurrentActionMember.IsLeader == "1") {
					Leader = gg;
					if (gg.GetComponent<UIMemberDetails> ().CurrentActionMember.SkillID != "0") {
						SystemStruct.StateProperty yu4 = (SystemStruct.StateProperty)SystemConfig.StateTable [gg.GetComponent<UIMemberDetails> ().CurrentActionMember.SkillID];
						LeaderSkillName.text = yu4.state_name;
						LeaderSkillSec.text = yu4.state_desc;
						if (NewbieController.Instance == null)
							Btn_showSkill.onClick = ShowSkillDesc;
					} else {
						LeaderSkillName.text = ChineseConfig.PetPropertyVar [UIClass.LanguangType] [9];
						LeaderSkillSec.text = string.Empty;
						Btn_showSkill.onClick = null;
					}
					if (NewbieController.Instance != null) {
						Leader.collider.enabled = false;
						Leader.GetComponent<UIMemberDetails> ().PetIcon.collider.enabled = true;
					}
				}
				currentTeamOrderList.Add (int.Parse (gg.GetComponent<UIMemberDetails> ().CurrentActionMember.TeamOrder));
				k += 1;
			}
			// Later redraws and edits of this team read from this cached list.
			PetTeamAutoIds.Add (PetsTeamNum.ToString (), yu3);
		}
		// Pads the grid with empty cards up to four. For example, with two members, empty cards go
		// in slots 2 and 3 at (-185, -90) and (248, -90).
		if (k < 4) {
			for (int i = k; i < 4; i++) {
				GameObject gg = UIClass.GenerateCurrentObj ("EmptyMember", PetTeamList.transform);
				gg.transform.localPosition = new Vector3 (-185 + 433 * (i % 2), 65 - 155 * (i / 2), 0);
				if (NewbieController.Instance != null) {
					UnityEngine.Debug.Log (">>>>>>>>>>>>>>>>");
					newBUgThings = gg;
					// During the guide, an empty slot is clickable only at step 5, local step 3.
					// newBUgThings ends up as the last empty card made.
					if (NewbieController.Instance.Step == 5 && NewbieController.Instance.localStep == 3) {
						newBUgThings.collider.enabled = true;
					} else {
						newBUgThings.collider.enabled = false;
					}
				}
				gg.GetComponent<CHangeXIaBiao> ().XiaBiao.spriteName = "004_di2." + PetsTeamNum.ToString ();
				gg.GetComponent<UIEventListener> ().onClick = ChangeTeamMember;
			}
		}
		// The leadership label reads "used/max", with max taken from the player level's
		// MaxLeadership.
		string yu = ((SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable [PlayerConfig.UserBasic.user_level]).MaxLeadership;
		PlayerLadder.text = leaderValue.ToString () + "/" + yu;
		TeamFight.text = fightValue.ToString ();
	}
	/// <summary>
	/// Moves the dragged card to the pointer's world position. PressMembers decides on release
	/// whether it swaps or snaps back.
	/// </summary>
	private void DragMembers (GameObject go, Vector2 ve)
	{
		Vector3 PointMove = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		go.transform.position = PointMove;
	}
	/// <summary>
	/// True between gestures. The first press callback of a gesture stores the start position and
	/// starts the hold timer.
	/// </summary>
	private bool IsFirstPress = true;
	private Vector3 EverPostion;
	/// <summary>
	/// Runs on both press and release. The first call raises the card's panel depth and starts the
	/// 0.1 s tick timer. On mouse-up, a card held for at least 13 ticks is mapped to a grid slot by
	/// its world position and swapped with that slot's member.
	/// </summary>
	private void PressMembers (GameObject go, bool Ispress)
	{
		if (IsFirstPress) {
			EverPostion = go.transform.position;
			go.GetComponent<UIPanel> ().depth = 35;
			IsFirstPress = false;
			PressGame = go;
			PressTimes = 0;
			InvokeRepeating ("PressTimeadd", 0.0f, 0.1f);

		}
		if (Input.GetMouseButtonUp (0)) {
			CancelInvoke ("PressTimeadd");
			if (CanMove) {

				// Slot bounds in world units: left column x in (-1, -0.2), right column x in (0,
				// 1.2), top row y in (0.1, 0.4), bottom row y in (-0.4, -0.1).
				if (go.transform.position.x > -1f && go.transform.position.x < -0.2f && go.transform.position.y < 0.4f && go.transform.position.y > 0.1f) {
					NowPosIndex = 0;
				} else if (go.transform.position.x > 0f && go.transform.position.x < 1.2f && go.transform.position.y < 0.4f && go.transform.position.y > 0.1f) {
					NowPosIndex = 1;
				} else if (go.transform.position.x > -1f && go.transform.position.x < -0.2f && go.transform.position.y < -0.1f && go.transform.position.y > -0.4f) {
					NowPosIndex = 2;
				} else if (go.transform.position.x > 0f && go.transform.position.x < 1.2f && go.transform.position.y < -0.1f && go.transform.position.y > -0.4f) {
					NowPosIndex = 3;
				} else {
					NowPosIndex = 100;
				}
				List<UIMemberDetails> yu = PetTeamAutoIds [PetsTeamNum.ToString ()] as List<UIMemberDetails>;
				UnityEngine.Debug.Log (NowPosIndex);
				// A drop on an empty slot (index not below Count) or outside the grid snaps back,
				// so members only swap with members.
				if (NowPosIndex != 100 && yu.Count > NowPosIndex) {

		

					// Equal TeamOrder means the card was dropped on its own slot, which counts as
					// no move.
					if (yu [NowPosIndex].CurrentActionMember.TeamOrder != go.GetComponent<UIMemberDetails> ().CurrentActionMember.TeamOrder) {
						int tt = 100;
						// Finds the dragged card's index in the cached list by matching TeamOrder.
						for (int i = 0; i < yu.Count; i++) {
							if (yu [i].CurrentActionMember.TeamOrder == go.GetComponent<UIMemberDetails> ().CurrentActionMember.TeamOrder) {
								tt = i;
							}
						}
						// The leader flag stays with the list position, not the pet. If the
						// dragged pet at index 0 was leader and lands on index 2, the pet that
						// moves into index 0 becomes leader.
						if (yu [tt].CurrentActionMember.IsLeader == "1") {
							yu [tt].CurrentActionMember.IsLeader = "0";
							yu [NowPosIndex].CurrentActionMember.IsLeader = "1";
						} else if (yu [NowPosIndex].CurrentActionMember.IsLeader == "1") {
							yu [tt].CurrentActionMember.IsLeader = "1";
							yu [NowPosIndex].CurrentActionMember.IsLeader = "0";
						}
						// TeamOrder values also stay with positions. If index 0 had order 1 and
						// index 2 had order 3, after the swap the pets exchange orders and index 0
						// still holds 1.
						int yux = int.Parse (yu [tt].CurrentActionMember.TeamOrder);
						int yuxx = int.Parse (yu [NowPosIndex].CurrentActionMember.TeamOrder);
						UIMemberDetails yuu = yu [tt];
						yu [tt] = yu [NowPosIndex];
						yu [NowPosIndex] = yuu;
						yu [tt].CurrentActionMember.TeamOrder = yux.ToString (); 
						yu [NowPosIndex].CurrentActionMember.TeamOrder = yuxx.ToString ();
						yu [tt].CurrentOrder = yux;
						yu [NowPosIndex].CurrentOrder = yuxx;
						PetTeamAutoIds [PetsTeamNum.ToString ()] = yu;
						UnityEngine.Debug.Log ("change");
						// The redraw places both cards in their new slots from the updated cache,
						// and the save button appears.
						ShowTeamMessage ();
						SaveTeamChange.gameObject.SetActive (true);
					} else {
						go.transform.position = EverPostion; 
					}
				} else {
					go.transform.position = EverPostion; 
				}
				// Restores the normal depth and re-arms the gesture for the next press.
				go.GetComponent<UIPanel> ().depth = 31;
				IsFirstPress = true;
				CanMove = false;
			} else {
				UnityEngine.Debug.Log ("no");
				go.transform.position = EverPostion; 
				go.GetComponent<UIPanel> ().depth = 31;
				IsFirstPress = true;
			}
		}
	}
	/// <summary>
	/// Ticks every 0.1 s from PressMembers. On the 13th tick, about 1.3 s in, it stops itself and
	/// allows dragging.
	/// </summary>
	private void PressTimeadd ()
	{
		PressTimes++;
		if (PressTimes >= 13) {
			CancelInvoke ("PressTimeadd");
			CanMove = true;
		}
	}

	/// <summary>
	/// Selects a team by the tab object's name "Team1".."Team4", marks only that tab with its "_1"
	/// sprite, and redraws. Any other name leaves PetsTeamNum unchanged and every tab unmarked.
	/// </summary>
	public void ChangeTeam (GameObject go)
	{
		foreach (UIEventListener l in Btn_ChangeTeam) {
			l.gameObject.collider.enabled = true;
		}
		go.collider.enabled = false;
		Btn_ChangeTeam [0].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiA_2";
		Btn_ChangeTeam [1].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiB_2";
		Btn_ChangeTeam [2].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiC_2";
		Btn_ChangeTeam [3].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiD_2";
		switch (go.name) {
		case "Team1":
			PetsTeamNum = 1;
			Btn_ChangeTeam [0].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiA_1";
			break;
		case "Team2":
			PetsTeamNum = 2;
			Btn_ChangeTeam [1].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiB_1";
			break;
		case "Team3":
			PetsTeamNum = 3;
			Btn_ChangeTeam [2].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiC_1";
			break;
		case "Team4":
			PetsTeamNum = 4;
			Btn_ChangeTeam [3].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiD_1";
			break;
		}
		ShowTeamMessage ();
	}

	private void ZZOnClick (GameObject go)
	{
		BackToTeamPanel (go);
	}
	/// <summary>
	/// Slides the list panel to x = -700 over 0.5 s. The mask is hidden after the same 0.5 s, so it
	/// stays up until the slide ends.
	/// </summary>
	public void BackToTeamPanel (GameObject go)
	{
		Invoke ("BackToTeamPanel1", 0.5f);
		TweenPosition.Begin (UIPetMakeUpTeam, 0.5f, new Vector3 (-700f, 0, 0));
		if (NewbieController.Instance == null) {
			WargnerLibraryPanelControlls.Instance.Btn_back.onClick = UpDateTeamMemberToWWW;
		}
	}
	void BackToTeamPanel1 ()
	{
		UIpetmakeZZ.SetActive (false);
	}

	/// <summary>
	/// Opens the slide-in list for a grid card. An empty card puts the list in add mode, a member
	/// card in replace mode.
	/// </summary>
	public void ChangeTeamMember (GameObject go)
	{
		IsChoosePet = go;
		if (go.name == "EmptyMember(Clone)") {
			IsNullOrNot = true;
		} else
			IsNullOrNot = false;
		for (int i = 0; i < RepacePetLIst.transform.childCount; i++) {
			GameObject ob = RepacePetLIst.transform.GetChild (i).gameObject;
			Destroy (ob);
		}
		// The replace header is hidden first; ShowRestTeamMember shows it again only in replace
		// mode.
		UIPetMakeUpTeam.transform.FindChild ("replaceAncle").gameObject.SetActive (false);
		RepacePetLIst.transform.parent.gameObject.GetComponent<UIScrollView> ().ResetPosition ();
		UIpetmakeZZ.SetActive (true);
		UIPetMakeUpTeam.SetActive (true);
		TweenPosition.Begin (UIPetMakeUpTeam, 0.5f, new Vector3 (20f, 0, 0));
		ShowRestTeamMember ();
		if (NewbieController.Instance == null) {
			WargnerLibraryPanelControlls.Instance.Btn_back.onClick = BackToTeamPanel;
		}

	}
	/// <summary>
	/// Returns true when no member of the current team has this AutoPetID, so the caller lists only
	/// pets outside the team.
	/// </summary>
	private bool IsInNowTeam (string PetId)
	{
		int yu = 0;
		List<UIMemberDetails> yus = PetTeamAutoIds [PetsTeamNum.ToString ()] as List<UIMemberDetails>;
		foreach (UIMemberDetails ss in yus) {
			if (ss.CurrentActionMember.AutoPetID == PetId) {
				yu++;
			}
		}
		if (yu == 0) {
			return true;
		}
		return false;
	}
	/// <summary>
	/// Fills the slide-in list with the player's pets that are outside the current team and whose
	/// MaxLevel is not "1". In replace mode it also shows the chosen member at the top.
	/// </summary>
	public void ShowRestTeamMember ()
	{
		if (ShowNowPet != null) {
			Destroy (ShowNowPet);
		}
        List<ZenlalioPet> wPets = GlobalPetsController.TurnPlayerPetBeZenlalioPet(true);
		int yu = 0;
		foreach (ZenlalioPet w in wPets) {
			if (w.MaxLevel != "1") {
				if (IsInNowTeam (w.AutoPetID)) {
					GameObject gg = UIClass.GenerateCurrentObj ("MemberLongDetail", RepacePetLIst.transform);
					// Add mode uses a taller clip region starting near the top, with rows from y =
					// 195. Replace mode shrinks the region below the header, with rows from y =
					// 117. Rows are 140 apart in both.
					if (IsNullOrNot) {
						RepacePetLIst.transform.parent.gameObject.GetComponent<UIPanel> ().clipOffset = Vector2.zero;
						RepacePetLIst.transform.parent.gameObject.transform.localPosition = new Vector3 (-222f, -32f, 0);
						RepacePetLIst.transform.parent.gameObject.GetComponent<UIPanel> ().baseClipRegion = new Vector4 (0f, 17f, 534f, 498f);
						UIPetMakeUpTeam.transform.FindChild ("replaceAncle").gameObject.SetActive (false);
						gg.transform.localPosition = new Vector3 (0, 195 - 140 * yu, 0);
					} else {
						RepacePetLIst.transform.parent.gameObject.GetComponent<UIPanel> ().clipOffset = new Vector2 (0, 9f);
						RepacePetLIst.transform.parent.gameObject.transform.localPosition = new Vector3 (-222f, -137, 0);
						RepacePetLIst.transform.parent.gameObject.GetComponent<UIPanel> ().baseClipRegion = new Vector4 (0f, 22f, 540f, 318f);
						UIPetMakeUpTeam.transform.FindChild ("replaceAncle").gameObject.SetActive (true);
						gg.transform.localPosition = new Vector3 (0, 117 - 140 * yu, 0);
					}
					gg.GetComponent<UIMemberDetails> ().SetCurrentMemberPetInfo (w);
					gg.GetComponent<UIEventListener> ().onClick = ReplacePetTeamMember;
					yu++;
					// During the guide, the hand is moved after 0.6 s to NewBindThings, which ends
					// as the last row listed.
					if (NewbieController.Instance != null) {
						NewBindThings = gg;
						Invoke ("showhand", 0.6f);
                    }
                }
			}
		}
		if (!IsNullOrNot) {
			UIPetMakeUpTeam.transform.FindChild ("replaceAncle").gameObject.SetActive (true);
			ShowNowPet = UIClass.GenerateCurrentObj ("MemberLongDetail", UIPetMakeUpTeam.transform);
			ShowNowPet.transform.localPosition = new Vector3 (-222, 155, 0);
			ShowNowPet.GetComponent<UIMemberDetails> ().SetCurrentMemberPetInfo (IsChoosePet.GetComponent<UIMemberDetails> ().CurrentActionMember);
			ShowNowPet.GetComponent<UIMemberDetails> ().BgSprite.UispName = "004_di2";
			// Only a non-leader can be taken out of the team by clicking its top entry; the leader
			// can only be replaced.
			if (IsChoosePet.GetComponent<UIMemberDetails> ().CurrentActionMember.IsLeader != "1") {
				ShowNowPet.GetComponent<UIEventListener> ().onClick = DownPetTeamMember;
			}
		}
	}
	private void showhand ()
	{
		NewChangeTeam.HandPos.gameObject.transform.position = NewBindThings.transform.position;
	}
	/// <summary>
	/// Applies a pick from the list if the new leadership total stays within MaxLeadership,
	/// otherwise shows a tip. For example, with 30 used, max 40 and a pet costing 12: adding gives
	/// 42 and is refused, while replacing a member costing 8 gives 34 and is allowed.
	/// </summary>
	public void ReplacePetTeamMember (GameObject go)
	{
		if (IsNullOrNot && leaderValue + int.Parse (go.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue) <= int.Parse (((SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable [PlayerConfig.UserBasic.user_level]).MaxLeadership) ||
		    !IsNullOrNot && leaderValue + int.Parse (go.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue) - int.Parse (IsChoosePet.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue) <= int.Parse (((SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable [PlayerConfig.UserBasic.user_level]).MaxLeadership)) {
			// Add mode: a new card takes the empty card's position and a random free TeamOrder, is
			// appended to the cached list, and the empty card is destroyed.
			if (IsNullOrNot) {
				List<UIMemberDetails> buding = PetTeamAutoIds [PetsTeamNum.ToString ()] as List<UIMemberDetails>;
				// TeamOrderNum also records the drawn order in currentTeamOrderList, so a second
				// add can't draw it again.
				go.GetComponent<UIMemberDetails> ().CurrentActionMember.TeamOrder = TeamOrderNum ().ToString ();
				GameObject ReaplceMember = UIClass.GenerateCurrentObj ("MemberDetail", PetTeamList.transform);
				ReaplceMember.transform.localPosition = IsChoosePet.transform.localPosition;
				ReaplceMember.GetComponent<UIMemberDetails> ().SetCurrentReplaceMemberInfo (go.GetComponent<UIMemberDetails> ());
				ReaplceMember.GetComponent<UIMemberDetails> ().XiaBiao.spriteName = "004_di2." + PetsTeamNum.ToString ();
				if (NewbieController.Instance == null) {
					ReaplceMember.GetComponent<UIEventListener> ().onClick = ChangeTeamMember;
					ReaplceMember.GetComponent<UIEventListener> ().onDrag = DragMembers;
					ReaplceMember.GetComponent<UIEventListener> ().onPress = PressMembers;
				}
				buding.Add (ReaplceMember.GetComponent<UIMemberDetails> ());
				Destroy (IsChoosePet);
				BackToTeamPanel (go);
				fightValue += int.Parse (ReaplceMember.GetComponent<UIMemberDetails> ().CurrentActionMember.FightValue);
				leaderValue += int.Parse (ReaplceMember.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue);
				string yu = ((SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable [PlayerConfig.UserBasic.user_level]).MaxLeadership;
				PlayerLadder.text = leaderValue.ToString () + "/" + yu;
				TeamFight.text = fightValue.ToString ();
				if (NewbieController.Instance != null) {
					NewChangeTeam.HandPos.transform.position = SaveTeamChange.transform.position;
					newBUgThings.collider.enabled = false;
					ReaplceMember.GetComponent<UIMemberDetails> ().PetIcon.collider.enabled = false;
				}
			} else {
				BackToTeamPanel (go);
				fightValue += int.Parse (go.GetComponent<UIMemberDetails> ().CurrentActionMember.FightValue);
				fightValue -= int.Parse (IsChoosePet.GetComponent<UIMemberDetails> ().CurrentActionMember.FightValue);
				leaderValue += int.Parse (go.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue);
				leaderValue -= int.Parse (IsChoosePet.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue);
				string yu = ((SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable [PlayerConfig.UserBasic.user_level]).MaxLeadership;
				PlayerLadder.text = leaderValue.ToString () + "/" + yu;
				TeamFight.text = fightValue.ToString ();

				// The new member inherits the leader flag, and when replacing the leader the skill
				// labels follow its skill.
				if (IsChoosePet.GetComponent<UIMemberDetails> ().CurrentActionMember.IsLeader == "1") {
					if (go.GetComponent<UIMemberDetails> ().CurrentActionMember.SkillID != "0") {
						SystemStruct.StateProperty yu2 = (SystemStruct.StateProperty)SystemConfig.StateTable [go.GetComponent<UIMemberDetails> ().CurrentActionMember.SkillID];
						LeaderSkillName.text = yu2.state_name;
						LeaderSkillSec.text = yu2.state_desc;
						Btn_showSkill.onClick = ShowSkillDesc;
					} else {
						LeaderSkillName.text = ChineseConfig.PetPropertyVar [UIClass.LanguangType] [9];
						LeaderSkillSec.text = string.Empty;
						Btn_showSkill.onClick = null;
					}
					go.GetComponent<UIMemberDetails> ().CurrentActionMember.IsLeader = "1";
				} else {
					go.GetComponent<UIMemberDetails> ().CurrentActionMember.IsLeader = "0";
				}
				// The new member takes over the slot's TeamOrder, so positions in the order set
				// don't change.
				go.GetComponent<UIMemberDetails> ().CurrentActionMember.TeamOrder = IsChoosePet.GetComponent<UIMemberDetails> ().CurrentActionMember.TeamOrder;
				go.GetComponent<UIMemberDetails> ().CurrentOrder = int.Parse (IsChoosePet.GetComponent<UIMemberDetails> ().CurrentActionMember.TeamOrder);
				List<UIMemberDetails> buding = PetTeamAutoIds [PetsTeamNum.ToString ()] as List<UIMemberDetails>;
				for (int i = 0; i < buding.Count; i++) {
					UnityEngine.Debug.Log (buding [i].CurrentActionMember.AutoPetID);
					if (buding [i].CurrentActionMember.AutoPetID == IsChoosePet.GetComponent<UIMemberDetails> ().CurrentActionMember.AutoPetID) {
						buding [i] = go.GetComponent<UIMemberDetails> ();
					}
                   
				}
				PetTeamAutoIds [PetsTeamNum.ToString ()] = buding;
				for (int i = 0; i < buding.Count; i++) {
					UnityEngine.Debug.Log (buding [i].CurrentActionMember.AutoPetID);
				}
				// The grid card stays in place and only switches its shown data to the new member.
				IsChoosePet.GetComponent<UIMemberDetails> ().SetCurrentReplaceMemberInfo (go.GetComponent<UIMemberDetails> ());
			}
			SaveTeamChange.gameObject.SetActive (true);
		} else {
			AlertController.ErrorBtn (ChineseConfig.ZenlalioTipsVar [UIClass.LanguangType] [13], null);
		}
	}
	/// <summary>
	/// Removes the chosen non-leader from the cached team, frees its TeamOrder, puts an empty card
	/// in its slot, and lowers both totals.
	/// </summary>
	private void DownPetTeamMember (GameObject go)
	{
		BackToTeamPanel (go);
		List<UIMemberDetails> buding = PetTeamAutoIds [PetsTeamNum.ToString ()] as List<UIMemberDetails>;
		int yu = -1;
		for (int i = 0; i < buding.Count; i++) {
			if (IsChoosePet.GetComponent<UIMemberDetails> ().CurrentActionMember.AutoPetID == buding [i].CurrentActionMember.AutoPetID) {
				yu = i;
			}
		}
		buding.RemoveAt (yu);
		PetTeamAutoIds [PetsTeamNum.ToString ()] = buding;
		currentTeamOrderList.Remove (int.Parse (IsChoosePet.GetComponent<UIMemberDetails> ().CurrentActionMember.TeamOrder));
		GameObject yua = UIClass.GenerateCurrentObj ("EmptyMember", PetTeamList.transform);
		yua.transform.localPosition = IsChoosePet.transform.localPosition;
		yua.GetComponent<UIEventListener> ().onClick = ChangeTeamMember;
		yua.GetComponent<CHangeXIaBiao> ().XiaBiao.spriteName = "004_di2." + PetsTeamNum.ToString ();
		fightValue -= int.Parse (IsChoosePet.GetComponent<UIMemberDetails> ().CurrentActionMember.FightValue);
		leaderValue -= int.Parse (IsChoosePet.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue);
		string z = ((SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable [PlayerConfig.UserBasic.user_level]).MaxLeadership;
		PlayerLadder.text = leaderValue.ToString () + "/" + z;
		TeamFight.text = fightValue.ToString ();
		Destroy (IsChoosePet);
		SaveTeamChange.gameObject.SetActive (true);
	}
	/// <summary>
	/// Draws a random TeamOrder not yet used by the team. Orders 1, 2, 3, 4 and 8 are always
	/// possible; Unlock_times 1, 2 or 3 adds 7, then 6, then 5. For example, with orders {1, 2, 3}
	/// used and no unlocks, the result is 4 or 8.
	/// </summary>
	private int TeamOrderNum ()
	{
		List<int> bbb = new List<int> ();
		bbb.Add (1);
		bbb.Add (2);
		bbb.Add (3);
		bbb.Add (4);
		bbb.Add (8);
		switch (PlayerConfig.UserBasic.Unlock_times) {
		case 1:
			bbb.Add (7);
			break;
		case 2:
			bbb.Add (7);
			bbb.Add (6);
			break;
		case 3:
			bbb.Add (7);
			bbb.Add (6);
			bbb.Add (5);
			break;
		default:
			break;
		}
		// Random.Range with int arguments excludes the upper bound, so every index of the pool can
		// be drawn.
		int xyz = bbb [UnityEngine.Random.Range (0, bbb.Count)];
		while (currentTeamOrderList.Contains (xyz)) {
			xyz = bbb [UnityEngine.Random.Range (0, bbb.Count)];
		}
		UnityEngine.Debug.Log ("randomOrder");
		currentTeamOrderList.Add (xyz);
		return xyz;
	}
	/// <summary>
	/// The seat button saves first. isShowZhanwei makes the save's success open the adjust panel,
	/// and CanClick blocks repeat presses meanwhile.
	/// </summary>
	private void showZhanwei (GameObject go)
	{
		if (CanClick) {
			 
			CanClick = false;
			isShowZhanwei = true;
			TeamUpDates (go);
		}
	}
	/// <summary>
	/// Opens the adjust panel. The list rows and the models are built 0.2 s later by two separate
	/// Invokes, in that order.
	/// </summary>
	private void ShowAdjustPanel ()
	{
		UIAdjustPanel.SetActive (true);
		Invoke ("ShowPetsInNowTeam", 0.2f);
		Invoke ("ShowPetsModels", 0.2f);
		CheckLockPos ();
	}
	/// <summary>
	/// Closes the adjust panel. Only "adjust_btn" writes the seat orders into the cache. Both
	/// buttons then destroy the models and rows, save the teams again and redraw.
	/// </summary>
	private void CanCleAdJustPanel (GameObject go)
	{
		switch (go.name) {
		case "cancle_btn":	
			break;
		case "adjust_btn":
			UpdateZhanwWei ();
			break;
		}
		UIAdjustPanel.SetActive (false);
		List<UIMemberDetails> buding = PetTeamAutoIds [PetsTeamNum.ToString ()] as List<UIMemberDetails>;
		
		for (int yu = 0; yu < currentAdjustList.Count; yu++) {
			if (currentAdjustList [yu].gameObject != null) {
				Destroy (currentAdjustList [yu].gameObject);
			}
		}
		for (int yu = 0; yu < AdjustPetsList.transform.childCount; yu++) {
			GameObject ob = AdjustPetsList.transform.GetChild (yu).gameObject;
			Destroy (ob);
		}
		currentAdjustList.Clear ();
		Pet_AdJust.Clear ();
		isShowZhanwei = false;
		IsCanBack = false;
		StartCoroutine ("TeamUpDate");
		CanClick = true;
		ShowTeamMessage ();
	}
	/// <summary>
	/// Copies each adjust row's CurrentOrder onto the cached member with the same AutoPetID, as
	/// both TeamOrder text and the stations display.
	/// </summary>
	private void UpdateZhanwWei ()
	{
		List<UIMemberDetails> buding = PetTeamAutoIds [PetsTeamNum.ToString ()] as List<UIMemberDetails>;
		UnityEngine.Debug.Log (Pet_AdJust.Count);
		for (int i = 0; i < buding.Count; i++) {
			for (int k = 0; k < Pet_AdJust.Count; k++) {
				UIMemberDetails pet = Pet_AdJust [k];
				if (pet.CurrentActionMember.AutoPetID == buding [i].CurrentActionMember.AutoPetID) {
					buding [i].CurrentActionMember.TeamOrder = pet.CurrentOrder.ToString ();
					buding [i].CurrentOrder = pet.CurrentOrder;
					buding [i].StationsController.SetCurrentMemberStations (buding [i].CurrentOrder);
				}
			}			
		}
	}
	/// <summary>
	/// Builds one row per member, 135 apart from y = 198, numbered 1 upward in list order, and
	/// collects them in Pet_AdJust.
	/// </summary>
	private void ShowPetsInNowTeam ()
	{
		int yu = 0;
		List<UIMemberDetails> buding = PetTeamAutoIds [PetsTeamNum.ToString ()] as List<UIMemberDetails>;
		foreach (UIMemberDetails haha in buding) {
			GameObject gg = UIClass.GenerateCurrentObj ("MemberAdjustDetail", AdjustPetsList.transform);
			gg.transform.localPosition = new Vector3 (-144f, 198 - 135 * yu, 0);
			UIMemberDetails mm = gg.GetComponent<UIMemberDetails> ();
			mm.CurrentOrder = haha.CurrentOrder;
			mm.StationsController.SetCurrentMemberStations (mm.CurrentOrder);
			mm.SetCurrentReplaceMemberInfo (haha);
			mm.TeamOrder.gameObject.SetActive (true);
			mm.TeamOrder.spriteName = "004_biaoji" + (yu + 1).ToString ();
			yu++;
			Pet_AdJust.Add (mm);
		}
	}
	/// <summary>
	/// Puts each member's model on seat CurrentOrder - 1, so order 1 goes to AdjustSeats[0] and
	/// order 8 to AdjustSeats[7]. A model id with no prefab falls back to "YZ_ZD_000".
	/// </summary>
	private void ShowPetsModels ()
	{

		int yu = 0;
		List<UIMemberDetails> buding = PetTeamAutoIds [PetsTeamNum.ToString ()] as List<UIMemberDetails>;
		foreach (UIMemberDetails haha in buding) {
			string petModleId = haha.CurrentActionMember.ModleID;
			if (NetworkResources.GetInstance ().getPetModelPrefab (petModleId) == null) {
				petModleId = "YZ_ZD_000";
			}
			GameObject gg = NGUITools.AddChild (AdjustSeats [haha.CurrentOrder - 1], NetworkResources.GetInstance ().getPetModelPrefab (petModleId));
			gg.transform.localPosition = new Vector3 (15, -30, -500f);
			gg.transform.eulerAngles = new Vector3 (30, -151, 17);
			gg.transform.localScale = new Vector3 (2300f, 2300f, 2300f);
			gg.gameObject.name = "AdjustMember";
			// Layer 5 is Unity's built-in UI layer, set on every child so the UI camera draws the
			// whole model; children named with "fx_" or "FX" are turned off.
			gg.layer = 5;
			foreach (Transform t in gg.GetComponentsInChildren<Transform>()) {
				t.gameObject.layer = 5;
				if (t.name.Contains ("fx_") || t.name.Contains ("FX")) {
					NGUITools.SetActive (t.gameObject, false);
				}
			}
			string animatorName = UIClass.GetModelAnimatorName (petModleId);
			RuntimeAnimatorController ac = Resources.Load ("animator/" + animatorName) as RuntimeAnimatorController;
			gg.GetComponent<Animator> ().runtimeAnimatorController = ac;
			gg.GetComponent<Animator> ().SetInteger ("state", 0);
			GameObject ggg = UIClass.GenerateCurrentObj ("AdjustModleUI", AdjustSeats [haha.CurrentOrder - 1].transform);
			ggg.transform.localPosition = Vector3.zero;
			ggg.transform.eulerAngles = new Vector3 (0, 0, 15f);
			ggg.transform.localScale = Vector3.one;
			UIDirecter directer = ggg.GetComponent<UIDirecter> ();
			// The name and skill overlay is made a child of the model, so it moves with the model
			// when dragged.
			ggg.transform.parent = gg.transform;
			// The collider and listeners make the model draggable. UIMemberAdjust carries its
			// order and pet id through the drag.
			BoxCollider co = gg.AddComponent<BoxCollider> ();
			co.center = new Vector3 (0, 0.02f, 0);
			co.size = new Vector3 (0.04f, 0.04f, 0.04f);
			UIMemberAdjust pp = gg.AddComponent<UIMemberAdjust> ();
			pp.CurrentOrder = haha.CurrentOrder;
			pp.AutoID = haha.CurrentActionMember.AutoPetID;
			pp.DirecterController = directer;
			pp.DirecterController.SetCurrentDirectorTag (haha.CurrentActionMember.NomalMove, haha.CurrentActionMember.HighMove, yu + 1);
			gg.AddComponent<UIEventListener> ().onDrag = AdjustSeatEventFunction;
			gg.AddComponent<UIEventListener> ().onPress = CheckPetsPostion;
			yu++;
			currentAdjustList.Add (pp);
		}
	}
	/// <summary>
	/// On the first drag step past the 0.1 threshold, the model is lifted from its seat by
	/// reparenting it to the seat's parent, and that seat is remembered. Each step then places it
	/// at the pointer, raised 0.1 in y.
	/// </summary>
	private void AdjustSeatEventFunction (GameObject go, Vector2 positionT)
	{
		Vector3 positionA = Camera.main.ScreenToWorldPoint (go.transform.position) + new Vector3 (0, 0.1f, 0);
		if (!MoveState && Vector3.Distance (positionA, new Vector3 (positionT.x, positionT.y, 0)) > 0.1f) {
			MoveState = true;
			currentAdjustMember = go.gameObject.GetComponent<UIMemberAdjust> ();
			initialDragTrans = currentAdjustMember.transform.parent.transform;
			currentAdjustMember.transform.parent = currentAdjustMember.transform.parent.parent.transform;
		}
		Vector3 position = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		currentAdjustMember.gameObject.transform.position = new Vector3 (position.x, position.y, 0) + new Vector3 (0, 0.1f, 0);

	}
	/// <summary>
	/// On release, drops the dragged model on the first seat within 0.18 world units. An occupied
	/// seat swaps orders with the other model, which moves to the origin seat; an empty seat gives
	/// order i + 1 unless it is still locked.
	/// </summary>
	private void CheckPetsPostion (GameObject go, bool iscan)
	{
		if (initialDragTrans == null || currentAdjustMember == null) {
			return;
		}
		if (Input.GetMouseButtonUp (0)) {
			MoveState = false;
			bool isReplace = false;
			for (int i = 0; i < AdjustSeats.Length; i++) {
				if (Vector3.Distance (AdjustSeats [i].transform.position, currentAdjustMember.gameObject.transform.position) < 0.18f) {
					isReplace = true;
					if ((bool)AdjustSeats [i].transform.FindChild ("AdjustMember")) {
						UIMemberAdjust pet = AdjustSeats [i].transform.FindChild ("AdjustMember").GetComponent<UIMemberAdjust> ();
						int yu = pet.CurrentOrder;
						pet.CurrentOrder = currentAdjustMember.CurrentOrder;
						currentAdjustMember.CurrentOrder = yu;
						pet.transform.parent = initialDragTrans;
						pet.transform.localPosition = new Vector3 (15, -30, -500f);
					} else {
						// Locked seats by Unlock_times: 0 blocks indices 4, 5 and 6; 1 blocks 4
						// and 5; 2 blocks 4. For example, with one unlock, seat 6 gives order 7
						// and seat 5 is refused.
						switch (PlayerConfig.UserBasic.Unlock_times) {
						case 0:
							if (i == 4 || i == 5 || i == 6) {
								isReplace = false;
							} else {
								currentAdjustMember.CurrentOrder = i + 1;
							}
							break;
						case 1:
							if (i == 4 || i == 5) {
								isReplace = false;
							} else {
								currentAdjustMember.CurrentOrder = i + 1;
							}
							break;
						case 2:
							if (i == 4) {
								isReplace = false;
							} else {
								currentAdjustMember.CurrentOrder = i + 1;
							}
							break;
						default:
							currentAdjustMember.CurrentOrder = i + 1;
							break;
						}
					}
					// For a refused seat isReplace is false, so the model is parented to the seat
					// here only for a moment; the check below sends it back to initialDragTrans.
					if (isReplace) {
						initialDragTrans = currentAdjustMember.transform.parent.transform;
					}
					currentAdjustMember.transform.parent = AdjustSeats [i].transform;
					currentAdjustMember.transform.localPosition = new Vector3 (15, -30, -500f);
					break;
				}
			}
			if (!isReplace) {
				currentAdjustMember.transform.parent = initialDragTrans;
				currentAdjustMember.transform.localPosition = new Vector3 (15, -30, -500f);
			}
			// Copies each model's order onto the list row at the same index, so the rows show the
			// new seats before anything is saved.
			for (int yu = 0; yu < Pet_AdJust.Count; yu++) {
				Pet_AdJust [yu].CurrentOrder = currentAdjustList [yu].CurrentOrder;
				Pet_AdJust [yu].StationsController.SetCurrentMemberStations (Pet_AdJust [yu].CurrentOrder);
			}
			UnityEngine.Debug.Log (initialDragTrans.name);
		}
	}
	/// <summary>
	/// Handles a click on a lock icon, whose name indexes UnlockPosPriceList. With no unlocks,
	/// icons "1" and "2" only show a notice, and with one unlock only icon "2" does; any other icon
	/// asks to pay the price.
	/// </summary>
	private void BuyLockPos (GameObject go)
	{
		int k = PlayerConfig.UserBasic.Unlock_times;
		needMoney = SystemConfig.UnlockPosPriceList [int.Parse (go.name)].ToString ();
		string s = string.Empty;
		bool isNeedCheck = false;
		if (k == 0) {
			if (go.name == "1" || go.name == "2") {
				s = ChineseConfig.BuyPos [UIClass.LanguangType] [0];
			} else {
				s = string.Format (ChineseConfig.BuyPos [UIClass.LanguangType] [1], needMoney);
				isNeedCheck = true;
			}
		} else if (k == 1) {
			if (go.name == "2") {
				s = ChineseConfig.BuyPos [UIClass.LanguangType] [0];
			} else {
				s = string.Format (ChineseConfig.BuyPos [UIClass.LanguangType] [1], needMoney);
				isNeedCheck = true;
			}
		} else {
			s = string.Format (ChineseConfig.BuyPos [UIClass.LanguangType] [1], needMoney);
			isNeedCheck = true;
		}
		if (isNeedCheck) {
			alert = AlertController.ErrorTwoBtn (s, BeforeBuyPosCheck, null, null, null);
		} else {
			AlertController.ErrorBtn (s, null);
		}
	}
	/// <summary>
	/// Buys only if the diamond balance covers needMoney; otherwise offers to open the shop.
	/// </summary>
	private void BeforeBuyPosCheck (GameObject go)
	{
		Destroy (alert);
		if (int.Parse (PlayerConfig.UserBasic.user_diamond) >= int.Parse (needMoney)) {
			StartCoroutine ("BuyUnlockPos");
		} else {
			UIClass.AlertObj = AlertController.ErrorTwoBtn (ChineseConfig.AlertTwoBtn [UIClass.LanguangType] [2], MainSceneContoller.Instance.openshop, null, null, null);
		}
	}
	/// <summary>
	/// Posts the unlock request. A non-null reply reloads the basic user data, which carries
	/// Unlock_times, before the lock icons are refreshed.
	/// </summary>
	IEnumerator BuyUnlockPos ()
	{
		UnityEngine.Debug.Log (PlayerConfig.UserBasic.user_diamond);
		string postString = "userid=" + PlayerConfig.UserID;
		string[] httpString = HttpClass.FilterPostString (BasicConfig.ClientShopApi + "/unlock", postString, false);
		string requestString = string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL (httpString [0], (value) => {
			requestString = value;
		}, httpString [1], true, null));
		Debua.TORVEFEN (requestString, null);
		JSONObject json = HttpClass.WebReturnDelegate (requestString, this, "BuyUnlockPos");
		UnityEngine.Debug.LogError (requestString);
		if (json == null) {
			yield break;
		}
		LoadData.LoadBasic (json.GetArray ("basic"));
		CheckLockPos ();
	}
	/// <summary>
	/// Destroys the first Unlock_times lock icons. The next icon in line gets the "004_jinzhi"
	/// sprite and the rest "004_jinzhi1".
	/// </summary>
	private void CheckLockPos ()
	{
		if (PlayerConfig.UserBasic.Unlock_times > 0) {
			for (int yu = 0; yu < PlayerConfig.UserBasic.Unlock_times; yu++) {
				NGUITools.Destroy (posLockIcon [yu]);
			}
		}
		switch (PlayerConfig.UserBasic.Unlock_times) {
		case 0:
			posLockIcon [0].gameObject.GetComponent<UISprite> ().spriteName = "004_jinzhi";
			posLockIcon [1].gameObject.GetComponent<UISprite> ().spriteName = "004_jinzhi1";
			posLockIcon [2].gameObject.GetComponent<UISprite> ().spriteName = "004_jinzhi1";
			break;
		case 1:
			posLockIcon [1].gameObject.GetComponent<UISprite> ().spriteName = "004_jinzhi";
			posLockIcon [2].gameObject.GetComponent<UISprite> ().spriteName = "004_jinzhi1";
			break;
		case 2:
			posLockIcon [2].gameObject.GetComponent<UISprite> ().spriteName = "004_jinzhi";
			break;
		}
	}
	/// <summary>
	/// Builds the save payload, for example [{"team_id":"1","team":[[AutoPetID, TeamOrder,
	/// "1"],[AutoPetID, TeamOrder, "0"]]}]. Only teams in the cache, meaning ones shown since the
	/// last clear, are included, in Hashtable key order.
	/// </summary>
	private string CreatNewJason ()
	{
		string backString = string.Empty;
		string key = string.Empty;
		JSONArray tship = new JSONArray ();
		int yu = 0;
		foreach (string s in PetTeamAutoIds.Keys) {
			List<UIMemberDetails> shoujie = PetTeamAutoIds [s] as List<UIMemberDetails>;
			JSONArray jsonPets = new JSONArray ();
			foreach (UIMemberDetails yyy in shoujie) {
				JSONArray jsonOrder = new JSONArray ();
				jsonOrder.Add (yyy.CurrentActionMember.AutoPetID);
				jsonOrder.Add (yyy.CurrentActionMember.TeamOrder.ToString ());
				if (yyy.CurrentActionMember.IsLeader == "1") {
					jsonOrder.Add ("1");
				} else {
					jsonOrder.Add ("0");
				}
				jsonPets.Add (jsonOrder);
			}
			key = s;
			JSONObject jsonOne = new JSONObject ();
			jsonOne.Add ("team_id", key);
			jsonOne.Add ("team", jsonPets);
			tship.Add (jsonOne);
			yu += 1;
		}
		backString = tship.ToString ();
		return backString;
	}
	/// <summary>
	/// Hides the save button and starts the save. During the guide it also removes the guide hand
	/// and advances the guide.
	/// </summary>
	public void TeamUpDates (GameObject go)
	{	
		IsCanBack = false;
		if (NewbieController.Instance != null) {
			Destroy (NewChangeTeam.gameObject);
			NewbieController.Instance.Callback ();

		}
		StartCoroutine ("TeamUpDate");
		SaveTeamChange.gameObject.SetActive (false);
	}
	/// <summary>
	/// Posts every cached team. On error 0 the returned teams replace the player's team data, and a
	/// pending seat request opens the adjust panel.
	/// </summary>
	IEnumerator TeamUpDate ()
	{
		string postString = "userid=" + PlayerConfig.UserID + "&team=" + CreatNewJason ();
		string[] HttpParame = HttpClass.FilterPostString (BasicConfig.ClientBagApi + "/team", postString, false);
		string requsetText = string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL (HttpParame [0], (value) => {
			requsetText = value;	
		}, HttpParame [1], true, null));
		UIClass.Yululu ("teamUpdate >>>>>>>>> " + requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate (requsetText, this, "TeamUpDate");
		if (getBackJson == null) {
			yield break;
		}
		if (getBackJson ["error"].Number == 0) {	
			LoadData.LoadTeamList (getBackJson ["team"].Array);
			if (isShowZhanwei) {
				ShowAdjustPanel ();
			}
		}
		IsCanBack = true;
		UnityEngine.Debug.Log ("his is be down");
	}
	/// <summary>
	/// Places the guide hand for each newbie step. The captain step points at the first cached
	/// member's icon, and the change step makes the empty slot clickable and opens the list through
	/// NewBidControll1.
	/// </summary>
	public void MainNewGuide (SystemStruct.NewbieState state)
	{
		MusicCtrl.PlayEffect ("button");
		switch (state) {
		case SystemStruct.NewbieState.ForcedPressCaptainAvatar:
			{
				List<UIMemberDetails> Leader = PetTeamAutoIds [PetsTeamNum.ToString ()] as List<UIMemberDetails>;
				Vector3 LeaderPos = Leader [0].PetIcon.transform.position;
				NewbieHandController yu = AlertController.NewbieHand (LeaderPos, true, false, null, null);
				yu.transform.FindChild ("Sprite").collider.enabled = false;
				yu.ClickBtn.collider.enabled = false;
			}
			break;
		case SystemStruct.NewbieState.ForcedChangeMember:
			{
				newBUgThings.collider.enabled = true;
				Leader.GetComponent<UIMemberDetails> ().PetIcon.collider.enabled = false;
				NewChangeTeam = AlertController.NewbieHand (newBUgThings.transform.position, false, false, null, NewBidControll1);
				NewChangeTeam.transform.FindChild ("Sprite").collider.enabled = false;
				NewChangeTeam.ClickBtn.collider.enabled = false;
			}
			break;
		case SystemStruct.NewbieState.ForcedExitGenaku:
			{
				AlertController.NewbieHand (WargnerLibraryPanelControlls.Instance.Btn_back.transform.position + new Vector3 (0.3f, -0.1f, 0), false, false, null, NewBidControll2);
			}
			break;
		case SystemStruct.NewbieState.ChangePageToPetList:
			{
				AlertController.NewbieHand (WargnerLibraryPanelControlls.Instance.btn_biaoqian [1].transform.position, false, false, null, NewBidControlls4);
			}
			break;
		default:
			break;
		}
	}

	void NewBidControll1 ()
	{
		ChangeTeamMember (newBUgThings);
	}

	void NewBidControll2 ()
	{
		UpDateTeamMemberToWWW (null);
	}

	void NewBidControll3 ()
	{
		ReplacePetTeamMember (NewBindThings);
	}

	/// <summary>
	/// Guide callback that switches the library to its second tab.
	/// </summary>
	void NewBidControlls4 ()
	{
		WargnerLibraryPanelControlls.Instance.ChangeBiaoQian (WargnerLibraryPanelControlls.Instance.btn_biaoqian [1].gameObject);
	}
}
