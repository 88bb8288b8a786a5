/*
 * Central fight HUD controller, reached through the static instance set in Awake. Other fight code
 * calls it to show hints, the skill panel, the countdown, coin and chip counts, the round number
 * and the boss UI, and most calls are forwarded to the component on the matching HUD object. The
 * public isShowing* flags are shared state that other UI code sets and reads while a panel is
 * open. init reads the pet manager for head buttons and the boss bar, so it must come after pets
 * and monsters exist.
 */
using UnityEngine;

public class GameUIController : GameUIBase
{
	public static GameUIController instance;

    public GameObject UISkill;
    public GameObject UIHint;
    public GameObject UIMenu;
    public GameObject UIHead;
    public GameObject UIFleet;
    public GameObject UIDrop;
    public GameObject UITimer;
    public GameObject UIBoss;
    public GameObject UICharactorHint;
    public UILabel RoundLabel;

    public bool isShowingSkillUI = false;
    public bool isShowingPropertyUI = false;
    public bool isShowingPauseUI = false;
    public bool isShowingAddUI = false;

    public GameUIHead uiHead;

    voidDelegate roundCallback;
    bool isEnemyRound;

    private int chipcount;

    void Awake()
    {
        instance = this;
        sim.enable(UIHint.transform);
        uiHead = UIHead.GetComponent<GameUIHead>();
    }

    public void init()
    {
        uiHead.initHeadIcon();
        if (GameController.instance.FightMode == EFightMode.BOSS)
        {
            instance.initBosswarUI();
        }
        updateRound(1);
    }


    /// <summary>
    /// hintLevel, hintBoss and hintGameStart make the identical hint call on the GameUIHint under
    /// UIHint; only the caller differs.
    /// </summary>
    public void hintLevel(voidDelegate del)
    {
        GameUIHint hint = this.safeGetCompontent<GameUIHint>(UIHint.transform);
        hint.hint(del);
    }

    public void hintBoss(voidDelegate del)
    {
        GameUIHint hint = this.safeGetCompontent<GameUIHint>(UIHint.transform);
        hint.hint(del);
    }

    public void hintGameStart(voidDelegate del)
    {
        GameUIHint hint = this.safeGetCompontent<GameUIHint>(UIHint.transform);
        hint.hint(del);
    }

    /// <summary>
    /// 战斗开始提示
    /// </summary>
    void hintRoud()
    {
        GameUIHint hint = this.safeGetCompontent<GameUIHint>(UIHint.transform);
        hint.hint(roundCallback, isEnemyRound);
    }

    /// <summary>
    /// The callback and side are stored in fields because Invoke cannot pass arguments. The delayed
    /// call is found by the string "hintRoud", so renaming that method stops the hint. A second
    /// call within 0.6 seconds overwrites the stored values.
    /// </summary>
    public void hintRound(voidDelegate del, bool enemyRound)
    {
        roundCallback = del;
        isEnemyRound = enemyRound;
        Invoke("hintRoud", 0.6f);
    }

    public void DisableLaunchButton()
    {
        UISkill.GetComponent<GameUISkill>().DisableLaunchButton();
    }

    public void EnableLaunchButton()
    {
        UISkill.GetComponent<GameUISkill>().EnableLaunchButton();
    }

    public void UISkillShow(Pet pet)
    {
        // Until isShowingSkillUI is cleared elsewhere, later calls do not show the panel again.
        if (!isShowingSkillUI)
        {
            isShowingSkillUI = true;
            UISkill.GetComponent<GameUISkill>().Show(pet);
        }
    }

    public int chipCount
    {
        set
        {
            chipcount = value;
            UIMenu.GetComponent<GameUIMenu>().changeChip(value);
        }
        get
        {
            return chipcount;
        }
    }

    public void UpdateCountdown(int time)
    {
        UITimer.GetComponent<GameUITimer>().updateTimer(time);

        // When the countdown reaches zero, the skill panel is also told the turn has timed out.
        if (time == 0)
        {
            UISkill.GetComponent<GameUISkill>().vsTimeout();
        }
    }

    public void changeCoinNum(Pet pet)
    {

        PetAttribute petAtt = pet.mAttribute;
        // Only PetType 2 units with a non-empty coins_value add coins, and that value must be an
        // integer string.
        if (petAtt.PetType == 2)
        {
            string mon_coins_value = petAtt.staticAttribute.monsterTable.coins_value;
            if (mon_coins_value != null && mon_coins_value != string.Empty)
            {
                if (UIMenu != null && UIMenu.GetComponent<GameUIMenu>() != null)
                {
                    UIMenu.GetComponent<GameUIMenu>().changeCoin(int.Parse(mon_coins_value));
                }
            }
        }
    }

    /// <summary>
    /// 刷新玩家倍速UI显示
    /// </summary>
    public void refreshTimescaleMark()
    {
        if (UIMenu != null)
        {
            UIMenu.GetComponent<GameUIMenu>().refreshTimescale();
        }
    }

	public void initBosswarUI()
	{
		// The boss menu replaces the normal menu under the same parent and at the same position.
		// UIBoss is repointed to the new menu, and the old menu is released before the blood bar
		// is colored.
		GameObject mBossUI = ResourceCenter.createUI("UIMenuBoss", UIMenu.transform.parent.gameObject);
        UIBoss = mBossUI;
		UIBoss.transform.localPosition = UIMenu.transform.localPosition;
		
		sim.release(UIMenu.transform);
		initBossWarBlood();
	}

	public void initBossWarBlood()
	{
		if (GameController.instance.FightMode != EFightMode.BOSS)
		{
			return;
		}
		// With no monsters the bar keeps its default sprite; otherwise the first monster's
		// main_property picks the color.
		if (GetPetManager().getMonsters().Count==0)
		{
			return;
		}
        UIBoss.GetComponent<GameUIBoss>().initBloodColor(GetPetManager().getMonsters()[0].mAttribute.staticAttribute.main_property);
	}
	
	public void updateRound(int round)
	{
		RoundLabel.text = string.Format(ChineseConfig.Fight[UIClass.LanguangType][0], round.ToString());
	}


}
