using UnityEngine;
using System.Collections.Generic;
using System.Collections;


public class AbstractPet : GameBase
{
    public AC ac;
    public PetAttribute mAttribute;
    protected Grid mGrid;
    protected Grid mTempGrid;
    protected Grid mTargetGrid;
    public List<int> CanStayIndex;
   
    public List<int> BossMoveHint;
    protected Pet currentBeAttacker;
    public Pet crossAttacker;
    protected int comboCount;
    protected int moveCount;

    public ERoundState roundState;

    public Transform attackPE;
    public Transform attackRightPE;
    public Transform attackPE_Boss;

    public int effectedLeaderSkill;

    protected DirectionClass DC=new DirectionClass();
    protected bool hasDead;
    
    protected List<Grid> mBossGrids = new List<Grid>();

    protected List<AttackStruct> mBeattackerInformation = new List<AttackStruct>();
    
  
    protected List<AttackStruct> mAttackerInformation = new List<AttackStruct>();

    protected List<Pet> mPetsCanAttack = new List<Pet>();
    protected List<Pet> mPetsCanCross = new List<Pet>();

    protected bool isVisible;
    protected bool mIsAroundFog;
    protected bool isInTordano;


    protected Vector3 modelPositionBeforeAttack = Vector3.zero;
    protected Vector3 bossPositionBeforeAttack = Vector3.zero;
    protected bool flagArrowRotate = false;

    protected List<int> statesShowing = new List<int>();

    
    protected SkillInformation currentSkill;
    protected PetStateManager petStateManager;
    public GameUIHeadButton HeadButton;
    public bool deathWithBuff = false;
    public int round;
		

		private Hashtable arrowsHash = new Hashtable();

    protected ComboAnimation comboAnim;
    protected HPAnimation hpAnim;
    protected ATKStatistics atkStatistics;
	protected ComboPower comboPower;
	public ArrowControl arrowControl;
    public Transform cacheTransform;
    public GameObject cacheGameObject;
    protected Transform modelParent;
    protected Transform modelLocation;
    protected Transform model;

    public virtual void changeState(AbstractState state)
    {
        state.Enter(this);
    }

    public string getAnimationName()
    {
        if (ac == null)
        {
            return "ac is null";
        }
        string animationName = ac.AnimationName();
        return animationName;
    }

    protected void init()
    {
        ac = new AC(Model);
        attackPE = sim.deepSearchChildWithTag(this.cacheTransform, "AttackVFX");
        attackRightPE = sim.deepSearchChildWithTag(this.cacheTransform, "AttackVFXRight");
        attackPE_Boss = sim.deepSearchChildWithTag(this.cacheTransform, "AttackVFX_Boss");
        sim.disable(attackPE);
        sim.disable(attackRightPE);
        sim.disable(attackPE_Boss);
    }

    protected void initScript()
    {
        if (mAttribute.PetType == 1)
        {
            if (Tutorial.instance.enableTutorial)
                gameObject.AddComponent<PetMovementTutorial>();
            else
                gameObject.AddComponent<PetMovement>();
        }
        else if (mAttribute.PetType == 2)
        {
            gameObject.AddComponent<MonsterMovement>();
        }
        cacheGameObject.AddComponent<BloodValue>();
        atkStatistics = cacheGameObject.AddComponent<ATKStatistics>();
        comboPower = cacheGameObject.AddComponent<ComboPower>();
        comboAnim = cacheGameObject.AddComponent<ComboAnimation>();
        arrowControl = Arrow.AddComponent<ArrowControl>();
        cacheGameObject.AddComponent<PropertyControl>();
        cacheGameObject.AddComponent<KernelCollision>();
        petStateManager = cacheGameObject.AddComponent<PetStateManager>();
        hpAnim = HPModel.GetComponent<HPAnimation>();
        arrowControl.ShowArrowDirection(this);
    }

    protected void initAngle()
    {
        modelParent = sim.deepSearch(this.cacheTransform, "model_parent");
        modelLocation = modelParent.GetChild(0);
        model = modelLocation.GetChild(0);
        adjustAngle(EDirection.none, true, false);
    }

    protected void initPartState()
    {
        if (mAttribute.refitParts == null)
        {
            return;
        }
        foreach (PlayerStruct.RefitPart part in mAttribute.refitParts)
        {
            string partID = part.PartID;
            string stateID = HashCenter.refitPart(partID).state_id;
            if (stateID != null && stateID != "0" && stateID != string.Empty)
            {
                Adapter.AddBuff(this, int.Parse(stateID));
            }
        }
    }

    private Transform _model;
    public Transform Model
    {
        get
        {
            if (_model == null)
            {
                Transform model_parent = sim.deepSearch(this.cacheTransform, "model_parent");
                _model = model_parent.GetChild(0).GetChild(0);
            }
            return _model;
        }
    }

    private CreateSword _swordCreator;
    public CreateSword swordCreator
    {
        get
        {
            if (_swordCreator == null)
            {
                GameObject swordParent = ResourceCenter.createUI("SwordParent", (Transform)null);
                _swordCreator = swordParent.GetComponent<CreateSword>();
                _swordCreator.name = "swordParent_" + this.name;
            }
            return _swordCreator;
        }
        set { _swordCreator = value; }
    }

    private Transform hpModel;
    public Transform HPModel
    {
        get
        {
            if (hpModel == null)
            {
                hpModel = sim.deepSearch(this.cacheTransform, "bloodValue");
            }
            return hpModel;
        }
    }

    private Transform hpParent;
    private Transform HPParent
    {
        get
        {
            if (hpParent == null)
            {
                hpParent = sim.search(this.cacheTransform, "hp_Parent");
            }
            return hpParent;
        }

    }

    private GameObject arrow;
    public GameObject Arrow
    {
        get
        {
            if (arrow == null)
            {
                arrow = sim.deepSearch(this.cacheTransform, "arrows").gameObject;
            }
            return arrow;
        }
    }

    private GameObject shadowParent;
    public GameObject Shadow
    {
        get
        {
            if (shadowParent == null)
            {
                shadowParent = sim.deepSearch(this.cacheTransform, "yinying").gameObject;
            }
            return shadowParent;
        }
    }

    public int MoveCount
    {
        get
        {
            return moveCount;
        }
        set
        {
            moveCount = value;
        }
    }

    private Transform atk_Property;
    private Transform atkProperty
    {
        get
        {
            if (atk_Property == null)
            {
                atk_Property = sim.deepSearch(this.cacheTransform, "atkProperty");
            }
            return atk_Property;
        }
    }

    private EDirection previousDirection;

    public void adjustAngle(EDirection direction = EDirection.none, bool isRotate = true, bool usingPreviousDirection = false)
    {
        if (mAttribute.isTower())
        {
            cacheTransform.localPosition = grid.mAttribute.position;
            Model.transform.localPosition = Vector3.zero;
            return;
        }
        if (usingPreviousDirection)
        {
            direction = previousDirection;
        }
        previousDirection = direction;
        ArtStruct artStruct;
        EDirection useDirection = direction;
        if (direction == EDirection.none)
        {
            useDirection = mAttribute.PetType == 2 ? EDirection.UpRight : EDirection.DownLeft;
        }
        artStruct = grid.mAttribute.calculateArtStruct(useDirection, (EBossType)mAttribute.BossType);

        cacheTransform.localScale = artStruct.petScale;
        if (mAttribute.BossType == 2)
        {
            cacheTransform.localPosition = grid.mAttribute.position + new Vector3(1.29f, 0, -1.24f);
        }
        else
        {
            cacheTransform.localPosition = grid.mAttribute.position;
        }

        modelParent.localPosition = Vector3.zero;
        modelParent.eulerAngles = Vector3.zero;

        modelLocation.localPosition = Vector3.zero;
        modelLocation.eulerAngles = Vector3.zero;

        model.position = artStruct.modelPosition;
        if (isRotate)
            model.eulerAngles = artStruct.modelRotation;
        model.localScale = artStruct.modelScale;
    }

    protected void stateWorkOnAttribute(BuffInformation bState)
    {
        if (bState.moveState != 0)
        {
            changeFly();
        }
        bool isRotateSomeAttribute = false;
        if (bState.stateMoveDirection != 0)
        {
            int tempDirection = bState.stateMoveDirection == -1 ? 0 : bState.stateMoveDirection;
            mAttribute.MoveDirections = DC.directions(tempDirection);
            isRotateSomeAttribute = true;
        }
        if (bState.stateSpeedMoveDirection != 0)
        {
            int tempDirection = bState.stateSpeedMoveDirection == -1 ? 0 : bState.stateSpeedMoveDirection;
            mAttribute.SpeedMoveDirections = DC.directions(tempDirection);
            isRotateSomeAttribute = true;
        }
        if (isRotateSomeAttribute)
        {
            arrowControl.ShowArrowDirection(this);
            GameController.instance.gameManager.weatherController.updateWeather();
            Adapter.pathFinding();
        }
        if (!isVisible)
        {
            sim.setVisiable(Arrow.transform, false);
        }
        if (bState.stateInvisible == 1)
        {
            mAttribute.isStateInvisible = true;
        }
    }

    protected void removeStateWorkOnAttribute(string id)
    {
        SystemStruct.StateProperty state = HashCenter.state(id);

        if (state.no_harm_property != "0" || state.not_harm_rate != "0")
        {
            mAttribute.MoveDirections = new DirectionClass().directions(int.Parse(mAttribute.staticAttribute.move_direction));
            mAttribute.SpeedMoveDirections = new DirectionClass().directions(int.Parse(mAttribute.staticAttribute.speed_move_direction));
            arrowControl.ShowArrowDirection(this);
            GameController.instance.gameManager.weatherController.updateWeather();
            Adapter.pathFinding();
        }
        if (mAttribute.isStateInvisible && int.Parse(state.state_effect) == (int)BuffController.StateEffect.Invisible)
        {
            mAttribute.isStateInvisible = false;

        }
    }

    protected void changeFly()
    {
        wing.renderer.enabled = mAttribute.staticAttribute.is_flyer == "1";
    }

    private Transform _leaderIcon;
    protected Transform leaderIcon
    {
        get
        {
            if (_leaderIcon == null)
            {
                _leaderIcon = sim.deepSearch(this.cacheTransform, "leaderIcon");
            }
            return _leaderIcon;
        }

    }

    private Transform _wing;
    protected Transform wing
    {
        get
        {
            if (_wing == null)
            {
                _wing = sim.deepSearch(this.cacheTransform, "isFlyer");
            }
            return _wing;
        }
    }

    public Transform getArrow(int direction)
    {
        string name = "arrow" + direction;
        if (arrowsHash.ContainsKey(name) == false)
        {
            arrowsHash.Add(name, sim.deepSearch(this.cacheTransform, name));
        }
        return arrowsHash[name] as Transform;
    }

    public void rotateArrow(int arrowNum, Vector3 euler)
    {
        Transform transform = getArrow(arrowNum);
        transform.localRotation = Quaternion.Euler(euler);
    }


    public void setArrowVisible(int arrowNum, bool visible, bool recover = false)
    {
        Pet pet = this as Pet;
        PetAttribute attrib = pet.mAttribute;
        if (visible && pet.isAroundFog && !recover)
        {
            return;
        }

        if (!attrib.MoveDirections.Contains(arrowNum) && !attrib.SpeedMoveDirections.Contains(arrowNum))
            return;

        getArrow(arrowNum).renderer.enabled = visible;
        if (recover)
        {
            getArrow(arrowNum).localRotation = Quaternion.Euler(new Vector3(0, arrowNum * 45 + 180, 0));
        }
    }

    public void recoveryArrows()
    {
        foreach (int arrow in mAttribute.attackDirections)
        {
            float angle = arrow * 45 + 180;
            rotateArrow(arrow, new Vector3(0f, angle, 0f));
            setArrowVisible(arrow, true, true);
        }
    }

    public void invisible()
    {
        isVisible = false;
        sim.setVisiable(cacheTransform, isVisible);
        if (GetComponent<BloodValue>())
        {
            GetComponent<BloodValue>().invisible();
        }

        if (BossGrids != null)
        {
            foreach (Grid g in BossGrids)
            {
                if (g != null && g.gridFloorRound != null)
                    g.gridFloorRound.SetActive(false);
            }
        }
    }

    public void visible()
    {
        if (hasDead) return;
        isVisible = true;
        sim.setVisiable(cacheTransform, isVisible);

        initProperty();

        recoveryArrows();

        if (petStateManager != null)
        {
            petStateManager.restartCircle();
        }
        if (GetComponent<BloodValue>())
        {
            GetComponent<BloodValue>().visible();
        }
        if (BossGrids != null)
        {
            foreach (Grid g in BossGrids)
            {
                if (g != null && g.gridFloorRound != null)
                    g.gridFloorRound.SetActive(true);
            }
        }
    }

    private void initProperty()
    {
        leaderIcon.renderer.enabled = mAttribute.isLeader;
        wing.renderer.enabled = mAttribute.staticAttribute.is_flyer == "1";
    }

    protected void arrowsDirectToBeattackers()
    {
        List<int> temp = new List<int>();

        foreach (AttackStruct b in petStructCanAttack)
        {
            Vector3 v0 = new Vector3(0, -1f, 0);
            Transform arrow = getArrow(b.direction);
            Vector3 v1 = Vector3.Normalize(Physics3D.worldToNGUI(b.beAttacker.cacheTransform.localPosition) - Physics3D.worldToNGUI(arrow.transform.position));
            float angle = Vector3.Angle(v0, v1);
            if (v1.x > 0)
                angle = -angle;
            rotateArrow(b.direction, new Vector3(0f, angle, 0f));
            temp.Add(b.direction);
        }
        for (int i = 0; i < 8; i++)
        {
            if (temp.Contains(i) == false)
            {
                float angle = i * 45 + 180;
                rotateArrow(i, new Vector3(0, angle, 0));
            }
        }
    }

    int frames;
    protected void updateArrow()
    {
        if (frames <= 5)
        {
            frames++;
        }
        else
        {
            frames = 0;
            if (flagArrowRotate == true)
            {
                arrowsDirectToBeattackers();
            }
        }
    }

    public virtual void releaseBuff(int stateID)
    {

    }

    public void showSkillOK()
    {
        SkillOK.init(this);
    }

    public List<Grid> BossGrids
    {
        get
        {
            mBossGrids.Clear();
            if (mGrid == null)
            {
                return mBossGrids;
            }
            if (mAttribute.BossType == 1)
            {
                mBossGrids.Add(mGrid);
            }
            if (mAttribute.BossType == 2)
            {
                foreach (var item in mGrid.theBossFour)
                    mBossGrids.Add(item);
            }
            return mBossGrids;
        }
    }

    public bool isBoss()
    {
        return mAttribute.BossType == 2;
    }

    public bool isOpponentPet()
    {
        return mAttribute.PetType == 2;
    }

    public bool IsInTordano
    {
        get
        {
            return isInTordano;
        }
        set
        {
            isInTordano = value;
        }
    }

    public List<AttackStruct> attackList
    {
        get
        {
            List<AttackStruct> removeArr = new List<AttackStruct>();
            for (int index = 0; index < mAttackerInformation.Count; index++)
            {
                AttackStruct attackStr = mAttackerInformation[index];
                if (attackStr.attacker == null || attackStr.beAttacker == null || attackStr.attacker.mAttribute.FlagBuffPalsy)
                {
                    removeArr.Add(attackStr);
                }
            }
            foreach (var attackStr in removeArr)
            {
                mAttackerInformation.Remove(attackStr);
            }

            return mAttackerInformation;
        }
        set
        {
            mAttackerInformation = value;
        }
    }


    public List<AttackStruct> petStructCanAttack
    {
        get
        {
            List<AttackStruct> removeArr = new List<AttackStruct>();
            for (int index = 0; index < mBeattackerInformation.Count; index++)
            {
                AttackStruct attackStr = mBeattackerInformation[index];
                if (attackStr.beAttacker == null)
                {
                    removeArr.Add(attackStr);
                }
            }
            foreach (var attackStr in removeArr)
            {
                mBeattackerInformation.Remove(attackStr);
            }

            return mBeattackerInformation;
        }
        set
        {
            mBeattackerInformation = value;
        }
    }

    public List<Pet> petsCanAttack
    {
        get
        {
            return mPetsCanAttack;
        }
        set
        {
            mPetsCanAttack = value;
        }
    }

    public List<Pet> petsCanCross
    {
        get
        {
            return mPetsCanCross;
        }
        set
        {
            mPetsCanCross = value;
        }
    }

    public Pet CurrentBeAttacker
    {
        get
        {
            return currentBeAttacker;
        }
        set
        {
            currentBeAttacker = value;
            if (currentBeAttacker != null)
            {
                int tempDirection = DC.directionOfTwoPets(this, currentBeAttacker);
                adjustAngle(DC.intToDirection(tempDirection), true, false);
            }
        }
    }

    public List<Pet> attackers
    {
        get
        {
            List<Pet> temp = new List<Pet>();

            foreach (AttackStruct a in attackList)
            {
                temp.Add(a.attacker);
            }

            return temp;
        }
    }

    public Grid grid
    {
        get
        {
            return mGrid;
        }
        set
        {
            mGrid = value;
            mTempGrid = value;
        }
    }

    public Grid tempGrid
    {
        get
        {
            return mTempGrid;
        }
        set
        {
            mTempGrid = value;
            MoveHighlightState.GetInstance().Enter(this,mTempGrid);
        }
    }

    public List<int> StatesShowing
    {
        get { return statesShowing; }
    }

    public Grid TargetGrid
    {
        get
        {
            return mTargetGrid;
        }
        set
        {
            mTargetGrid = value;
        }
    }

    public int ComboCount
    {
        get
        {
            return comboCount;
        }
        set
        {
            comboCount = value;
        }
    }


    public bool isAroundFog
    {
        get
        {
            bool isAround = true;

            foreach (Grid grid in BossGrids)
            {
                if (!grid.mAttribute.flagFog)
                {
                    isAround = false;
                }
            }
            return isAround;
        }
        set
        {
            mIsAroundFog = value;
            if(mAttribute.PetType == 1 ||GetPetManager().RoundCount<0)
                return;
            if (mAttribute.isStateInvisible) return;
            if (mIsAroundFog == true)
            {
                foreach (Grid grid in BossGrids)
                {
                    if (grid.mAttribute.flagFog == false)
                    {
                        visible();
                        return;
                    }
                }
                invisible();
            }
            else
            {
                visible();
            }
        }
    }

    public void statisticsATK(BattleValue.ReturnValue normalATK,int curretnPetIndex,int currentAtkIndex)
    {
        atkStatistics.show(this, normalATK, curretnPetIndex, currentAtkIndex);
    }

    public void statisticsRelease()
    {
        atkStatistics.hide();
    }

    public void showComboPower(float power)
    {
        comboPower.show(this,power);
    }

    public void releaseComboPower()
    {
        comboPower.releaseComboPower();
    }

    public void releaseAttackersSword()
    {
        if (GameController.instance.isDataSynchroning)
        {
            return;
        }
        if (mAttribute.BossType == 2)
        {
            return;
        }
        if (swordCreator != null)
        {
            swordCreator.ShowSelf(false);
        }
    }

    public void timeoutForce()
    {
        GameController.instance.gameManager.updatePetGridTable(grid, this as Pet, EDirection.none);
        adjustAngle(EDirection.none, false,true);
        if (GetComponent<PetMovement>())
            GetComponent<PetMovement>().clearPath();
        releaseMoveHL();
    }

    public void releaseMoveHL()
    {
        MoveHighlightState.GetInstance().Exit();
    }

    public bool GetVisible()
    {
        return isVisible;
    }

    public void removeFromFight()
    {
        invisible();
    }

    public bool isLSword()
    {
        string id = mAttribute.staticAttribute.pet_model;
        return GunTable.isUsingLSword(id);
    }

    public bool isLGun()
    {
        string id = mAttribute.staticAttribute.pet_model;
        return GunTable.isUsingLGun(id);
    }

    public bool isEGun()
    {
        string id = mAttribute.staticAttribute.pet_model;
        return GunTable.isUsingEGun(id);
    }

    public bool isGun()
    {
        string id = mAttribute.staticAttribute.pet_model;
        return GunTable.isUsingGun(id);
    }

    public bool isQT()
    {
        string id = mAttribute.staticAttribute.pet_model;
        return GunTable.isUsingQT(id);
    }

    public bool isESword()
    {
        string id = mAttribute.staticAttribute.pet_model;
        return GunTable.isUsingESword(id);
    }

    public bool isPao()
    {
        string id = mAttribute.staticAttribute.pet_model;
        return GunTable.isUsingPao(id);
    }
}

public class ArrowControl : GameBase
{
    public void ShowArrowDirection(AbstractPet pet)
    {
        setMaterial(pet);
        if (pet.mAttribute.isStateInvisible) return;
        for (int i = 0; i < 8; i++)
        {
            string name = "arrow" + i;
            var arrow = sim.search(this.transform, name);

            if (!pet.mAttribute.attackDirections.Contains(i))
            {
                arrow.renderer.enabled = false;
            }
            else
            {
                arrow.renderer.enabled = true;
            }
        }
    }

    private void setMaterial(AbstractPet pet)
    {
        foreach (int i in pet.mAttribute.MoveDirections)
        {
            string name = "arrow" + i;
            Transform hintArrow = sim.search(this.transform, name);
            if (pet.mAttribute.PetType == (int)ECamp.Friend)
                sim.setTexture(hintArrow, ResourceCenter.createTexture("010_jt1"));
            else
                sim.setTexture(hintArrow, ResourceCenter.createTexture("010_jt3"));
        }

        foreach (int i in pet.mAttribute.SpeedMoveDirections)
        {
            string name = "arrow" + i;
            Transform hintArrow = sim.search(this.transform, name);
            if (pet.mAttribute.PetType == (int)ECamp.Friend)
                sim.setTexture(hintArrow, ResourceCenter.createTexture("010_jt2"));
            else
                sim.setTexture(hintArrow, ResourceCenter.createTexture("010_jt4"));

        }
    }
}

public class BossName : GameBase
{
    public UILabel bossname;
    private void Start()
    {
        gameObject.AddComponent<DestroySelf>().delTime = 2.0f;
        
        Invoke("show", 0.5f);
    }

    private void show()
    {
        sim.enable(transform);
    }

    public static void init(Pet boss)
    {
        if (boss.mAttribute.BossType != 2)
        {
            return;
        }
        if (boss.isAroundFog||boss.mAttribute.isStateInvisible)
        {
            return;
        }
        
        GameObject name = ResourceCenter.createUI("BossName", GameUIController.instance.UIHint);
        name.transform.localPosition = Physics3D.worldToNGUI( boss.transform.localPosition + new Vector3(0, 0, -2.2319999f));
        BossName bossName = name.GetComponent<BossName>();
        bossName.bossname.text = boss.mAttribute.staticAttribute.pet_name;
        sim.disable(name.transform);
    }
}

public class BossSkillName :GameBase
{
    public const string path = "BossSkillName";
    public UILabel skillNameLabel;
    public static BossSkillName init(Pet pet,SkillInformation skillInfo)
    {
        if (pet.mAttribute.PetType != 2)
        {
            return null;
        }
        if (pet.isAroundFog || pet.mAttribute.isStateInvisible)
        {
            return null;
        }

        // 天气技能不用展示技能名称
        if (skillInfo.skillTarget.result == SkillResult.SummonWeather)
        {
            return null;
        }

        string  skillName = skillInfo.skillProperty.skill_name;
        GameObject go = ResourceCenter.createUI(path, (Transform)null);
        if (pet.isBoss())
        {
            go.transform.localPosition = Physics3D.worldToNGUI(pet.transform.localPosition + new Vector3(0, 0, -2.2319999f));
        }
        else
        {
            go.transform.localPosition = Physics3D.worldToNGUI(pet.transform.localPosition + new Vector3(0, 0, -0.868f));
            go.transform.localScale = Vector3.one * 0.65f;
        }
        go.AddComponent<DestroySelf>().delTime = 1.3f;
        BossSkillName skillNameScript = go.GetComponent<BossSkillName>();
        skillNameScript.skillNameLabel.text = skillName;
        return skillNameScript;
    }
}

public class FightSound{
    static FightSound instance;

    public static FightSound GetInstance(){
        if (instance == null) {
            instance = new FightSound();
        }
        return instance;
    }

    public void attackSound(string modelName)
    {
        string[] arr = modelName.Split('_');
        modelName = arr[arr.Length -1];
        MusicCtrl.PlayFightEffect(modelName);
    }

    public void bombSound()
    {
        MusicCtrl.PlayFightEffect("01801");
    }
}
