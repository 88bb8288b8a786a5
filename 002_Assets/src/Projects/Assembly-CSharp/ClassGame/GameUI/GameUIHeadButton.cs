/*
 * Binds one pet to a head button and keeps the button's look in step with that pet's skill
 * cooldown. Setting pet picks the leader or normal frame at once. Start records the rest position,
 * shows the icon and the leader-skill marker, and runs the first cooldown update. updateCD is
 * called again as the cooldown changes: it pops the number and switches between the ready and
 * cooling looks, and during the leader tutorial it loops an arrow to the button. iconOut and shake
 * move the button for other fight code.
 */
using UnityEngine;

public class GameUIHeadButton : GameBase
{
    private Pet mPet;

    private UILabel skill_cd;
    private UISprite leader_icon;
    private UISprite head_icon;
    private UISprite skill_ok;
    private UISprite icon_frame;

    public Vector3 initPosition;
    void Start()
    {
        // Without a pet, initPosition stays zero and no setup happens.
        if (pet == null)
        {
            return;
        }
        initPosition = transform.localPosition;
        updateCD();
        head_icon = sim.search(transform, "icon").GetComponent<UISprite>();
        head_icon.spriteName = petIconName(pet);
        //头像的那个加字
        Transform addTransform = sim.search(transform, "add");
        // The "add" marker shows only when effectedLeaderSkill is nonzero. Tapping it opens an
        // alert with that state's description and marks the add UI as open until confirm.
        if (mPet.effectedLeaderSkill == 0)
		{
			sim.setSpriteVisible(addTransform, false);
		}
		else
		{
            addTransform.gameObject.AddComponent<UIEventListener>().onClick = showEffectedLeaderSkill;
		}
    }

    private void showEffectedLeaderSkill(GameObject go)
    {
        if (GameController.instance.GameState == EGameState.GameOver)
            return;
        MusicCtrl.PlayEffect("button");
        AlertController.ErrorBtn(HashCenter.state(mPet.effectedLeaderSkill.ToString()).state_desc, confirm);
        GameUIController.instance.isShowingAddUI = true;
    }
    
    private void confirm(GameObject button)
    {
	    // Expects the tapped button to be a direct child of the alert root that holds
	    // UIAlertClass.
	    GameObject parentObject = button.transform.parent.gameObject;
        parentObject.GetComponent<UIAlertClass>().ClosePanel(parentObject);
		GameUIController.instance.isShowingAddUI = false;
    }

    private UILabel skillCD
    {
        get
        {
            if (skill_cd == null)
            {
                skill_cd = sim.search(transform, "SkillCD").GetComponent<UILabel>();
            }
            return skill_cd;
        }
    }

    private void updateSkillCDText()
    {
        skillCD.text = pet.mAttribute.SkillCD.ToString();
        TweenScale.Begin(skillCD.gameObject, 0.2f, Vector3.one);
    }

    public void updateCD()
    {
        if (pet == null)
        {
            return;
        }
        if (pet.mAttribute.SkillCD >= 0)
        {
            // The number pops in two steps: the label grows to 1.8 over 0.2 s, then
            // updateSkillCDText, called by name when the tween ends, writes the new value and
            // shrinks it back to 1.
            TweenScale ts = TweenScale.Begin(skillCD.gameObject, 0.2f, new Vector3(1.8f, 1.8f, 1.8f));
            ts.eventReceiver = gameObject;
            ts.callWhenFinished = "updateSkillCDText";
            // A cooldown equal to the full table value restores the cooling look, and zero shows
            // the ready look. Values in between keep the current look: with a full value of 3, the
            // look resets at 3 and turns ready only at 0.
            if (pet.mAttribute.SkillCD == int.Parse(pet.mAttribute.staticAttribute.skill_cd))
            {
                resetSkill();
            }
            else if (pet.mAttribute.SkillCD == 0)
            {
                skillOK();
            }
            // In tutorial action type 3, a ready leader gets an arrow that tweens from the origin
            // to this button's local position plus its grandparent's local position.
            if (Tutorial.instance.actionType == 3)
            {
                if (pet.mAttribute.SkillCD == 0 && pet.mAttribute.isLeader)
                {
                    GameObject go = TutorialArrow.createAt(Vector3.zero, true);
                    TweenPosition tp = TweenPosition.Begin(go, 1, transform.localPosition + transform.parent.parent.localPosition);
                    tp.eventReceiver = gameObject;
                    tp.callWhenFinished = "NewbieSkillStep";
                }
            }
            
        }
        else
        {
            // A negative cooldown marks a pet without a skill.
            skillCD.text = "noskill";
        }
    }

    public void NewbieSkillStep()
    {
        // Each pass restarts the arrow from the origin after a one-second delay and schedules
        // itself again, so the loop runs until arrows[0] is gone.
        if (TutorialArrow.arrows[0] != null)
        {
            TweenPosition tp = TweenPosition.Begin(TutorialArrow.arrows[0], 1, transform.localPosition + transform.parent.parent.localPosition);
            tp.delay = 1;
            tp.duration = 1;
            tp.from = Vector3.zero;
            tp.to = transform.localPosition + transform.parent.parent.localPosition;
            tp.eventReceiver = gameObject;
            tp.callWhenFinished = "NewbieSkillStep";
        }
    }
    public Pet pet
    {
        set
        {
            mPet = value;
            if (mPet != null)
            {
                initHead(mPet);
            }
        }
        get
        {
            return mPet;
        }
    }

    private string petIconName(Pet pet)
    {
        string id = pet.mAttribute.staticAttribute.pet_id;
        string iconName = HashCenter.resource(id).Icon;
        return iconName; 
    }

    private void initHead(Pet p)
    {
        leader_icon = sim.search(transform, "iconLeader").GetComponent<UISprite>();
        icon_frame = sim.search(transform, "iconFrame").GetComponent<UISprite>();
        if (p.mAttribute.isLeader)
        {
			icon_frame.spriteName = "010_touxiangkuang1";
            sim.setSpriteVisible(leader_icon.transform, true);
        }
        else
        {
			icon_frame.spriteName = "010_touxiangkuang6";
            sim.setSpriteVisible(leader_icon.transform, false);

        }
    }

    private void skillOK()
    {
        Transform ok1 = sim.search(transform, "skill_ok_1");
        Transform ok2 = sim.search(transform, "skill_ok_2");
        Transform frame = sim.search(transform, "iconFrame");
        Transform cd = sim.search(transform, "SkillCD");
        Transform go = sim.search(transform, "go");

        sim.setSpriteVisible(ok1, true);
        sim.setSpriteVisible(ok2, true);
        sim.setSpriteVisible(frame, false);
        sim.setSpriteVisible(cd, false);
        sim.setSpriteVisible(go, true);

        // The go marker pulses by scaling toward 0.6 over one second in ping-pong style.
        TweenScale ts = TweenScale.Begin(go.gameObject, 1f, new Vector3(0.6f, 0.6f, 0.6f));
        ts.style = UITweener.Style.PingPong;
    }

    public void resetSkill()
    {
        Transform ok1 = sim.search(transform, "skill_ok_1");
        Transform ok2 = sim.search(transform, "skill_ok_2");
        Transform frame = sim.search(transform, "iconFrame");
        Transform cd = sim.search(transform, "SkillCD");
        Transform go = sim.search(transform, "go");

        sim.setSpriteVisible(ok1, false);
        sim.setSpriteVisible(ok2, false);
        sim.setSpriteVisible(frame, true);
        sim.setSpriteVisible(cd, true);
        sim.setSpriteVisible(go, false);

        sim.removeCompontent<TweenScale>(transform);
    }

    public void iconOut(bool moveOut)
    {
        Vector3 initPosition = this.initPosition;
        if (moveOut)
        {
            // Moving out snaps x to -55 and slides to -76; moving back slides from the current
            // spot to -55. y and z come from the rest position, and the 0.25 s animation ends on
            // the empty _callback.
            Animation3D.create(transform, new Vector3(-55, initPosition.y, initPosition.z), new Vector3(-76, initPosition.y, initPosition.z), 0.25f, "_callback");
        }
        else
        {
            Animation3D.create(transform, transform.localPosition, new Vector3(-55, initPosition.y, initPosition.z), 0.25f, "_callback");
        }
    }

    public void shake()
    {
        // Shakes by up to 0.01 on x and y for half a second.
        iTween.ShakePosition(gameObject, new Vector3(0.01f, 0.01f, 0f), 0.5f);
    }

    void _callback()
    {

    }
}
