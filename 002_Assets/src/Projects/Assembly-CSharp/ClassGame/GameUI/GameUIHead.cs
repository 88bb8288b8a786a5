/*
 * Runs the row of pet head buttons plus the pause, auto and stay-attack buttons in the fight HUD.
 * initHeadIcon pairs each btnHead child with a sorted pet by the digit that ends its name. Tapping
 * a head, after a chain of state checks, prepares that pet's skill, opens the skill panel and
 * slides the head out; restorePetHeadPosition later slides it back. petClicked and petHeadPosition
 * carry the selection between those calls, and isHeadClickEnable debounces taps for half a second.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUIHead : GameUIBase
{
    private Pet petClicked;
    private GameObject petHeadClicked;
    private Vector3 petHeadPosition;
	private GameObject alert;

    public bool isHeadClickEnable = true;
	
	static Dictionary<string, int> jn;
    void Start()
    {
        bindButtons(transform);
    }

    protected override void buttonClick(GameObject button)
    {
        // Clicks are dropped after game over, while the skill panel is open or without a main
        // camera, before the click sound plays.
        if (GameController.instance.GameState == EGameState.GameOver)
            return;
        if (GameUIController.instance.isShowingSkillUI)
            return;
        if (Camera.main == null)
            return;

        base.buttonClick(button);

        switch (button.name)
        {
            case "pauseBtn":
                pauseClick();
                break;
            case "AutoBtn":
                button.GetComponent<AutoFightClass>().changeAuto();
                break;
			case "StayAttackBtn":
                button.GetComponent<StayAttack>().Enter();
                break;
            default:
                // Any other button whose name contains btnHead is a pet head; other names get only
                // the sound.
                if (button.name.Contains("btnHead"))
                {
                    headClick(button);
                }
                break;

        }
    }


    public void initHeadIcon()
    {
        List<Pet> pets = GetPetManager().sortedPets;
        int petCount = pets.Count;
        foreach (Transform ts in transform.GetComponentInChildren<Transform>())
        {
            //if is head buton
            if (!ts.name.Contains("btnHead"))
            {
                continue;
            }
            string name = ts.name;
            GameUIHeadButton headButton = ts.gameObject.AddComponent<GameUIHeadButton>();

            // Only the last character is read as the 1-based slot and must be a digit. For
            // example, "btnHead3" gives index 2, and a slot beyond the pet count is disabled.
            int count = int.Parse(name.Substring(name.Length - 1, 1));
            count = count - 1;
            if (count >= petCount)
            {
                sim.disable(ts);
                continue;
            }

            Pet p = pets[count];
            // The link goes both ways, which updateSkillCD, headOut and petHeadShake rely on when
            // they reach a button through its pet.
            headButton.pet = p;
            p.HeadButton = headButton;
        }
    }

    public Pet petPrepareSkill
    {
        get
        {
            return petClicked;
        }
    }

    public void updateSkillCD()
    {
        // Pets never bound to a head button are skipped.
        List<Pet> pets = GetPetManager().getPets();
        foreach (Pet p in pets)
        {
            if (p.HeadButton != null)
            {
                p.HeadButton.updateCD();
            }
        }
    }

    public void disableUIHeadButton(Pet pet)
    {
        if (pet.HeadButton != null)
        {
            Transform ts = pet.HeadButton.transform;
            // The disabled head loses its listener so it stops reacting, and its icon is tinted
            // dark gray (60/255, about 0.24, per channel).
            pet.HeadButton.resetSkill();
            sim.safeRemoveCompontent<UIEventListener>(ts);
            sim.search(ts, "icon").GetComponent<UISprite>().color = new Color(60 / 255.0f, 60 / 255.0f, 60 / 255.0f);
        }
    }

    void pauseClick()
    {
        if (Tutorial.instance.enableTutorial)
        {
            return;
        }
        
        // In PVP the pause button opens the escape prompt instead of the pause panel. Elsewhere
        // continueGame clears the pause flag when the panel calls back.
        if (GameController.instance.FightMode == EFightMode.PVP)
        {
            GameUIEscape mEscape = new GameUIEscape();
            mEscape.Enter();
            return;
        }

	    GameObject go = ResourceCenter.createUI("UIPause", GameUIController.instance.UIHint);
	    go.GetComponent<UIPause>().callback = continueGame;
	    GameUIController.instance.isShowingPauseUI = true ;
	}

    void headClick(GameObject button)
    {
        if (GameUIController.instance.isShowingSkillUI)
        {
            return;
        }
        if (!button.name.Contains("btnHead"))
        {
            return;
        }
        // Replays, lost pet control, tutorial action types 1 and 2, phases other than skill and
        // buff, no control power, a side that is fully dead and monsters that are all dying each
        // block the tap.
        if (GameController.instance.FightMode == EFightMode.VIDEO
            || GameController.instance.FightMode == EFightMode.PVEVIDEO)
            return;
        if (!GameController.instance.isPetControl)
            return;
        if (Tutorial.instance.actionType == 1 || Tutorial.instance.actionType == 2)
            return;

        if (PROCEDURE != ProcedureDefines.PROCEDURE_skillPhase && PROCEDURE != ProcedureDefines.PROCEDURE_buffPhase)
            return;
        if (!GameController.instance.controlPower)
            return;
        if (GetPetManager().isMonsterAllDeath() || GetPetManager().isPetAllDeath())
            return;
        if (GetPetManager().isMonsterAllDying())
            return;
        if (!isHeadClickEnable)
            return;

        // The half-second lock is taken before the pet checks below, so even a tap that then
        // returns early blocks taps until resetHeadEnable runs. The Invoke string must match that
        // method's name.
        isHeadClickEnable = false;
        Invoke("resetHeadEnable", 0.5f);

        petClicked = button.GetComponent<GameUIHeadButton>().pet;
        petHeadClicked = button;
        

        if (petClicked == null)
            return;
        // In tutorial action type 3 only the leader's head responds.
        if (Tutorial.instance.actionType == 3 && !petClicked.mAttribute.isLeader)
            return;
        SkillInformation skillInformation = new SkillInformation(petClicked, petClicked.mAttribute.petSkill);
        GetPetManager().prepareSkill(skillInformation);

        // The panel still opens during cooldown or under FlagBuffClosure, but with the launch
        // button disabled.
        if (petClicked.mAttribute.SkillCD > 0 || petClicked.mAttribute.FlagBuffClosure)
        {
            GameUIController.instance.DisableLaunchButton();
        }
        else
        {
            GameUIController.instance.EnableLaunchButton();
        }

        GameUIController.instance.UISkillShow(petClicked);

        // The head's rest position is saved here so restorePetHeadPosition can return it from
        // (-46, -585, 0).
        petHeadPosition = petHeadClicked.GetComponent<GameUIHeadButton>().initPosition;
        Animation3D.create(petHeadClicked.transform, petHeadPosition, new Vector3(-46, -585, 0), 0.15f);
        TutorialArrow.release();
    }

    void resetHeadEnable()
    {
        isHeadClickEnable = true;
    }

    void continueGame()
    {
        GameUIController.instance.isShowingPauseUI = false;
    }

    public void headOut(Pet pet, bool touchDown)
    {
        GameUIHeadButton headButton = pet.HeadButton;
        if (headButton == null)
            return;
        headButton.iconOut(touchDown);

    }

    public void petHeadShake(Pet pet)
    {
        GameUIHeadButton headButton = pet.HeadButton;
        if (headButton == null)
            return;
        headButton.shake();
    }

    public void restorePetHeadPosition()
    {
        // Needs an earlier head tap, since petClicked is only set in headClick.
        GameUIHeadButton headButton = petClicked.HeadButton;
        if (headButton != null)
        {
            Animation3D.create(headButton.transform, headButton.transform.localPosition, petHeadPosition, 0.15f);
        }
    }

}
