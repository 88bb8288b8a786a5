/*
 * Shows a pet that has just been drawn in the lottery. Start fills the localized stat captions and
 * wires up the confirm and detail buttons. SetCurrentNewPetDetail builds a level-1 pet from an ID,
 * fills every name, star, property, stat and skill widget, and spawns its 3D model under the model
 * holder. Clicking the model runs a short chain of Invoke calls that sets a random Animator state.
 * Confirm advances the lottery index, tells whichever controllers exist to refresh, and destroys
 * this panel. SetCurrentNewPetDetail must run before the detail button is used, because that
 * handler reads curentActionPet.
 */
using UnityEngine;
using System.Xml.Serialization;

public class LotteryNewShowController : MonoBehaviour
{
    public UIEventListener PetModleTrans;
    public UILabel Name;
    public UIStar StarLevel;
    public UISprite LeftStarLevels;
    public UISprite PropertyIcon;
    public UISprite LeftPropertyIcon;
    public UILabel LeftName;
    public UILabel LeftLevel;
    public UILabel Level;

    public UILabel Leader;
    public UILabel HpValue;
    public UILabel AtkValue;
    public UILabel AtkTimeValue;
    public UILabel InitiativeSkillName;
    public UILabel InitiativeSkillRount;
    public UILabel InitiativeSkillDes;
    public UILabel CaptainSkillName;
    public UILabel CaptainSkillDes;
    public UIEventListener ConfirmEvent;
    public UIEventListener ShowPetDetailEvent;
    public GameObject PetDetailPanel;
    public GameObject NewPropPanel;
    public UIDirecter DirectorController;
    public UISprite FlyIcon;

    public UILabel NewShowName;
    public UISprite NewShowPropertyIcon;
    public UISprite NewShowStarLevel;



    /// <summary>
    /// Holds the spawned model instance so the next generatePetModle call can destroy it before
    /// spawning another.
    /// </summary>
    private GameObject petModle;
    private Animator petShowAnimation;
    /// <summary>
    /// Set by SetCurrentNewPetDetail and read later by the detail button handler.
    /// </summary>
    private PlayerStruct.ZenlalioPet curentActionPet;

    //ChineseConfig.GeNaKuLbl
    public UILabel AtkLbl;
    public UILabel HpLbl;
    public UILabel LeaderLbl;
    public UILabel AtkTimesLbl;
    public UILabel ZhudongSkillLbl;
    public UILabel CaptionSkillLbl;



	// Use this for initialization
	void Start ()
    {
        // Each caption comes from the language row picked by UIClass.LanguangType, at a fixed
        // index per caption.
        AtkLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][11];
        HpLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][12];
        LeaderLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][10];
        AtkTimesLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][14];
        ZhudongSkillLbl.text = ChineseConfig.GeNaKuLbl [UIClass.LanguangType] [0];
        CaptionSkillLbl.text = ChineseConfig.GeNaKuLbl [UIClass.LanguangType] [1];

        // Assigning onClick replaces any handler already on these listeners rather than adding to
        // it.
        ConfirmEvent.onClick = ConfirmEventFunction;
        ShowPetDetailEvent.onClick = ShowPetDetailEventFunction;
	}
    private void ShowPetDetailEventFunction(GameObject pt)
    {
        MusicCtrl.PlayEffect("button");
        TweenPosition.Begin(PetModleTrans.gameObject, UIClass.PageScrollDuration, new Vector3(-37f, -180, -500f));
        NewPropPanel.gameObject.SetActive(false);
        // int.Parse throws unless StarLevel is a plain integer string, such as "3".
        StarLevel.SetStarAnimationShow(int.Parse(curentActionPet.StarLevel));        
        PetDetailPanel.gameObject.SetActive(true);        
    }
    private void ConfirmEventFunction(GameObject pt)
    {
        MusicCtrl.PlayEffect("button");
        // The index is advanced before the other controllers are notified, so they see the new
        // value when they refresh.
        UIClass.CurrentLotteryPetIndex++;
        if (PetPropertyController.Instance != null)
        {
            PetPropertyController.Instance.ShowPet();
        }

        if (LotteryController.Instance != null)
        {
            LotteryController.Instance.ShowCurrentNewPetDetail();
        }
        Destroy(gameObject);
    }
    public void SetCurrentNewPetDetail(string AutoID)
    {
        PlayerStruct.Pet pet;
        // A placeholder pet with AutoPetID "0", level "1" and exp "0" lets GetCurrentPetDetail
        // derive a fresh pet's stats from the drawn ID alone.
        pet = new PlayerStruct.Pet();
        pet.AutoPetID = "0";
        pet.PetID = AutoID;
        pet.Level = "1";
        pet.Exp = "0";
        curentActionPet = GlobalPetsController.GetCurrentPetDetail(pet);
        Name.text = curentActionPet.Name;
        NewShowName.text = curentActionPet.Name;
        PropertyIcon.spriteName = GlobalPetsController.GetCurrentMainPropName(curentActionPet.MainProperty);
        NewShowPropertyIcon.spriteName = GlobalPetsController.GetCurrentMainPropName(curentActionPet.MainProperty);
        // The sprite name is built from the star level, so StarLevel "3" gives "004_star3".
        // MakePixelPerfect then resizes the widget to that sprite's native size.
        NewShowStarLevel.spriteName = "004_star"+curentActionPet.StarLevel;
        NewShowStarLevel.MakePixelPerfect();
        // Shows the current level over the cap, so MaxLevel "50" gives "1/50".
        LeftLevel.text = "1/" + curentActionPet.MaxLevel;
        LeftName.text = curentActionPet.Name;
        LeftPropertyIcon.spriteName = GlobalPetsController.GetCurrentMainPropName(curentActionPet.MainProperty);
        LeftPropertyIcon.MakePixelPerfect();
        LeftStarLevels.spriteName = "004_star" + curentActionPet.StarLevel;
        LeftStarLevels.MakePixelPerfect();
        Leader.text = curentActionPet.LeaderValue;
        HpValue.text = curentActionPet.HpValue;
        AtkValue.text = curentActionPet.AtkValue;
        AtkTimeValue.text = curentActionPet.AtkTimes;
        DirectorController.SetCurrentDirectorTag(curentActionPet.NomalMove, curentActionPet.HighMove, 0);
        // IsFly is compared as a string, and only the value "1" picks the second icon.
        if (curentActionPet.IsFly == "1")
        {
            FlyIcon.spriteName = "004_yidong2";
        }
        else
        {
            FlyIcon.spriteName = "004_yidong1";
        }
        FlyIcon.MakePixelPerfect();

        // An ID of "0" means there is no skill. In that case the round and description labels are
        // cleared, but the name label keeps whatever text it had.
        if (curentActionPet.MainSkillID != "0")
        {
            SystemStruct.SkillProperty tmpSKill;
            // The skill ID must be present in SkillTable for this cast and the field reads after
            // it to succeed.
            tmpSKill = (SystemStruct.SkillProperty)SystemConfig.SkillTable[curentActionPet.MainSkillID];
            InitiativeSkillName.text = tmpSKill.skill_name;
            // The cooldown is shown as froze_time followed by a localized suffix.
            InitiativeSkillRount.text = tmpSKill.froze_time + ChineseConfig.ZenlalioTipsVar[UIClass.LanguangType][12];
            InitiativeSkillDes.text = tmpSKill.skill_desc;
        }
        else
        {
            InitiativeSkillRount.text = string.Empty;
            InitiativeSkillDes.text = string.Empty;
        }
        if (curentActionPet.PassiveSkillID != "0")
        {
            SystemStruct.StateProperty tmpState;
            tmpState = (SystemStruct.StateProperty)SystemConfig.StateTable[curentActionPet.PassiveSkillID];
            CaptainSkillName.text = tmpState.state_name;
            CaptainSkillDes.text = tmpState.state_desc;
        }
        else
        {
            CaptainSkillDes.text = string.Empty;
        }
        generatePetModle(curentActionPet.ModleID);
    }
    private void generatePetModle(string petName)
    {
        if (petModle != null)
        {
            GameObject.Destroy(petModle.gameObject);
        }
        GameObject obj = null;
        // The assignment inside the condition uses Unity's object truth test. When no prefab is
        // returned, the else branch loads "YZ_ZD_000" and replaces petName, so the animator lookup
        // below uses that model's name.
        if ((obj = NetworkResources.GetInstance().getPetModelPrefab(petName)))
        {
            petModle = NGUITools.AddChild(PetModleTrans.gameObject, obj);
        }
        else
        {
            petName = "YZ_ZD_000";
            petModle = NGUITools.AddChild(PetModleTrans.gameObject, NetworkResources.GetInstance().getPetModelPrefab(petName));
        }
        petModle.transform.localPosition = new Vector3(0f, 0f, -1500f);
        petModle.transform.localScale = Vector3.one * 8000f;
        petModle.transform.eulerAngles = new Vector3(0f, 180f, 0f);
        petModle.layer = 5;
        // GetComponentsInChildren includes the root object, so the layer is applied to the whole
        // hierarchy. Children whose names contain "fx_" or "FX" are hidden.
        Transform[] trans = petModle.GetComponentsInChildren<Transform>();
        foreach (Transform tran in trans)
        {
            tran.gameObject.layer = 5;
            if (tran.name.Contains("fx_") || tran.name.Contains("FX"))
            {
                NGUITools.SetActive(tran.gameObject, false);
            }
        }
        string animationName = UIClass.GetModelAnimatorName(petName);
        // The controller is loaded from Resources under "animator/" using the name mapped from
        // petName. The model root must carry an Animator component.
        RuntimeAnimatorController rac = Resources.Load("animator/" + animationName) as RuntimeAnimatorController;
        petModle.GetComponent<Animator>().runtimeAnimatorController = rac;
        foreach (Transform tran in petModle.GetComponentsInChildren<Transform>())
        {
            if (tran.name.Contains("fx_") || tran.name.Contains("FX_"))
            {
                NGUITools.SetActive(tran.gameObject, false);
            }
        }
        petShowAnimation = petModle.GetComponent<Animator>();
        petShowAnimation.SetInteger("state", 0);
        // The click handler is wired only after petShowAnimation exists, so ShowModleCharacter
        // never runs without an Animator.
        PetModleTrans.onClick = ShowModleCharacter;
    }
    private void ShowModleCharacter(GameObject pt)
    {
        MusicCtrl.PlayEffect("button");
        // The state is set to 0 first; 0.2 s later a random state is set, and 0.1 s after that it
        // becomes -2.
        petShowAnimation.SetInteger("state", 0);
        Invoke("delayShowModle", 0.2f);
    }
    private void delayShowModle()
    {
        // The integer form of Random.Range excludes the maximum, so the result is 1, 2 or 3.
        int resultNumber = UnityEngine.Random.Range(1, 4);
        petShowAnimation.SetInteger("state", resultNumber);

        Invoke("resetCurrentPetModle", 0.1f);
    }
    private void resetCurrentPetModle()
    {
        // These delayed steps are invoked by method-name strings, so renaming a method silently
        // breaks the chain.
        petShowAnimation.SetInteger("state", -2);
    }
}
