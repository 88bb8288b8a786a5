/*
 * Runs a turn-based battle between the player's pets and the monster side: it spawns units onto
 * grids, sequences their entrance animations, then steps each round through skills, movement,
 * attacks, buffs, weather, events, deaths, drops and the victory pose. Most phases share one
 * pattern: a list holds pending work, a MoveNext method starts its head, the unit's callback
 * removes it and sets a finish flag, and an outside driver polls the is...Empty or
 * IsCurrent...Finish methods before going on. agentQueue holds every living unit, while petQueue
 * and monsterQueue split units by PetType 1 and 2; removePet keeps all three in step. Damage for a
 * whole volley is computed once into normalATK, and the attack, combo and damage-display steps
 * then read it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetManager 
{
	/// <summary>
	/// Backing field for RoundCount; always write through the property so the round label in the UI
	/// stays in step.
	/// </summary>
	private int roundCount;					//回合计数器
    protected List<Pet> petQueue;             //我方佣兵队列
    protected List<Pet> monsterQueue;         //怪物队列
    /// <summary>
    /// Every created unit of both sides, in creation order; getAll returns this list, so target
    /// searches and combo display scan both sides through it.
    /// </summary>
    protected List<Pet> agentQueue;           //逻辑队列

    /// <summary>
    /// Holds the same list object as petQueue or monsterQueue, not a copy, so a unit removed from
    /// those lists also drops out of the current round.
    /// </summary>
    protected List<Pet> currentRoundQueue;    //当前回合队列 

	/// <summary>
	/// Targets of the acting side, filled by searchBeAttackers; the head entry is the target being
	/// resolved and isCurrentAttackFinish removes it.
	/// </summary>
	private List<Pet> beAttackers;					//被攻击者队列
    /// <summary>
    /// Targets whose only attacker is a boss; these skip the normal combo flow and are resolved by
    /// bossAttackStart and bossAttackFinishCallback.
    /// </summary>
    private List<Pet> beBossAttackers;              //boss被攻击者队列
    private List<Pet> attackers;              //攻击者队列

    //表现队列
	private List<Pet> deathQueue;				//死亡队列
	/// <summary>
	/// Attackers of the current target that still have to play their prepare animation;
	/// prepareAttackFinishCallback removes each one as it finishes.
	/// </summary>
	private List<Pet> prepareAttackerQueue;		//多重攻击时候当前队列

    /// <summary>
    /// Units that still have to play their entrance; summoned units are never added, so they do not
    /// hold up isAdmissionFinish.
    /// </summary>
    private List<Pet> admissionQueue;         //入场队列
	private List<Pet> winQueue;					//胜利队列
    private List<AbstractSpecialEvent> eventAdmissionQueue;     //特殊事件入场队列

    private List<AbstractSpecialEvent> eventTriggerQueue;              //事件触发队列
    private List<AbstractWeather> weatherTriggerQueue;          //天气触发队列
    private List<AbstractWeather> weatherQueue;                 //天气队列

    protected List<Drop> dropQueue;           //Drop队列
    
    protected List<BaseBuff> stateTriggerQueue;     //异常状态队列
    protected List<SkillInformation> skillQueue;    //技能队列

    //回合步骤完成
    private bool isCurrentSkillFinish;
    /// <summary>
    /// Each flag below is cleared when its MoveNext starts the head item and set by the matching
    /// finish callback, so the driver can wait for one item at a time.
    /// </summary>
    private bool isCurrentPrepareAttackerFinish;//当前攻击角色完成(回合用)
    private bool isMovePhaseFinish;
    private bool isCurrentBuffFinish;
    private bool isCurrentEventFinsh;
    private bool isCurrentWeatherFinish;

    //攻击计数器
    private int attackFinishCount;

    NumericalAnalysis analysis = ApplicationBase.analysis;

	//上回合死亡佣兵列表 随机工事
	private List<string> previousRoundDeathQueue;

    //一次攻击多个单位时候，一次性算出所有的攻击力
	BattleValue.ReturnValue normalATK;

    /// <summary>
    /// Pets kept in ascending teamOrder by insertPet; monsters are never added.
    /// </summary>
    List<Pet> _sortedPets = new List<Pet>();

    //构造方法
    public PetManager(){
        // Set through the property rather than the field so the UI shows round 1 from the start.
        RoundCount = 0;

        petQueue = new List<Pet>();
		agentQueue = new List<Pet>();
		monsterQueue = new List<Pet>();
		winQueue = new List<Pet>();

        beAttackers = new List<Pet>();
        beBossAttackers = new List<Pet>();
        deathQueue = new List<Pet>();
        admissionQueue = new List<Pet>();
        currentRoundQueue = new List<Pet>();
        prepareAttackerQueue = new List<Pet>();

        dropQueue = new List<Drop>();
        stateTriggerQueue = new List<BaseBuff>();
        skillQueue = new List<SkillInformation>();

		weatherQueue = new List<AbstractWeather>();
		weatherTriggerQueue = new List<AbstractWeather>();
		eventTriggerQueue = new List<AbstractSpecialEvent>();
        eventAdmissionQueue = new List<AbstractSpecialEvent>();

		previousRoundDeathQueue = new List<string>();
        
        isCurrentSkillFinish = false;

        // setCommunicationDelegate is virtual, so a subclass override runs here, before that
        // subclass's own constructor body has run.
        GameController.instance.initNet();

        setCommunicationDelegate();
    }
    

    //布置英雄和佣兵
    public void createPets(List<PetInformation> petInformations){
        // Each entry goes through createPet; an entry whose grid is missing is logged and skipped,
        // and the rest still spawn.
        foreach (PetInformation info in petInformations)
        {
            createPet(info);
        }
        // Leader skills are applied only on the first screen, and which side gets them is decided
        // by the PetType of the first entry alone.
        if (Cloud.instance.isFirstScreen() && petInformations.Count > 0)
        {
            if (petInformations[0].PetType == 1)//our pet exists
            {
                // With no state id, addLeaderSkill reads the leader's passive_skill; in FightET
                // mode every state in the warship list is then applied on top to the same side.
                addLeaderSkill(EPetType.pet);//first point to pet sideleader skill, use leader setting
                if (UIClass.GameMethod == SystemStruct.GameMethod.FightET)
                {
                    foreach (string petStateId in PlayerConfig.WarshipInfo.state_list)
                    {
                        addLeaderSkill(EPetType.pet, petStateId);//using warship setting
                    }
                }
            }
            if (petInformations[0].PetType == 2)//the other one exists
			{
				// The monster side gets its leader skill only in PVP, PVE and PVEVIDEO; in other
				// modes monsters start without it.
				if(GameController.instance.FightMode == EFightMode.PVP 
					|| GameController.instance.FightMode == EFightMode.PVE
					|| GameController.instance.FightMode == EFightMode.PVEVIDEO)
					addLeaderSkill(EPetType.monster);//monster side
            }
        }
    }

    //创建一个佣兵
    public Pet createPet(PetInformation petInfo){
        // The grid is chosen as LimitStation unless it is -1, in which case initStation is used; a
        // summoned unit ignores both and uses SummonedStation.
        int limitStation = petInfo.LimitStation;
        Grid grid = limitStation == -1 ? GetGrid(petInfo.initStation) : GetGrid(limitStation);
        if(petInfo.isSummoned) grid = GetGrid(petInfo.SummonedStation);

        // Without a grid or its attribute data the unit cannot be placed, so null is returned and
        // nothing is added to any list.
        if (grid == null || grid.mAttribute == null)
        {
            Debug.LogError("Grid is Error !! ");
            return null;
        }

        GameObject obj = ResourceCenter.create("pet_pro_10_using");
		
		iSimple.setLayer(obj, 0);
		
        Transform trans = obj.transform;
        trans.localScale = Defines.PetScale;
        trans.localPosition = grid.mAttribute.position;

        Pet pet = obj.AddComponent<Pet>();
        pet.mAttribute = petInfo;
		// Copies the numeric PetType into the static data and links the static data back to this
		// unit, so code holding only the static attribute can reach the Pet.
		pet.mAttribute.staticAttribute.petType = (EPetType)pet.mAttribute.PetType;
		pet.mAttribute.staticAttribute.pet = pet;
        obj.AddComponent<PetModel>().setModel(petInfo.staticAttribute.pet_model);
        // The link is kept both ways, unit to grid and grid to unit; the RestorePetPosition
        // helpers clear the grid side first before moving pets.
        pet.grid = grid;
        grid.pet = pet;

        // Only PetType 1 and 2 are sorted into a side; any other value still lands in agentQueue
        // and admissionQueue but in neither side list.
        switch(pet.mAttribute.PetType){
            case 1:
                petQueue.Add(pet);

                pet.name = "pet" + petInfo.staticAttribute.pet_id;
				insertPet(pet);
				if(!pet.mAttribute.isSummoned){
					// A non-summoned pet starts offset by AdmissionPosition from its grid, so its
					// entrance animation can move it into place.
					pet.transform.localPosition = grid.transform.localPosition + Defines.AdmissionPosition;
				}
                break;
            case 2:
                monsterQueue.Add(pet);

                pet.name = "monster" + petInfo.staticAttribute.pet_id;
                // BossType becomes 2 when the monster table's monster_size is "2" and 1 for every
                // other value.
                pet.mAttribute.BossType = pet.mAttribute.staticAttribute.monsterTable.monster_size == "2" ? 2 : 1;
				
                // Monsters start invisible and are revealed by their admission.
                pet.invisible();
                break;
        }
		// A unit may cover several grids; each one standingGrids reports is flagged as occupied.
		foreach (int num in analysis.standingGrids(pet, grid.gridNum)){
			Grid g = GetGrid(num);
			g.mAttribute.flagPet = true;
		}
        agentQueue.Add(pet);
		if(!pet.mAttribute.isSummoned)
        	admissionQueue.Add(pet);
	
        return pet;
    }

    //队长技能位置
    public void addLeaderSkill(EPetType petType = EPetType.pet, string state_id = ""){
		string id = state_id;
        if (id == string.Empty)
        {
            Pet leader = GetLeader(petType);
            if (leader == null) return;
            id = leader.mAttribute.staticAttribute.petTable.passive_skill;
            // A leader without a passive has passive_skill "0", which ends the call; a non-numeric
            // value makes int.Parse throw.
            if (int.Parse(id) == 0 ){
                return;
            }
        }

        SystemStruct.StateProperty stateProperty = HashCenter.state(id);
        List<Pet> pets = petQueue;
        if (petType == EPetType.monster)
            pets = monsterQueue;
        foreach (Pet pet in pets){
            // Both values are bit masks: a pet is affected when they share a bit. For example
            // main_property 5 (binary 101) and effect_target 4 (100) give 4, so the buff is added;
            // effect_target 2 (010) gives 0 and the pet is skipped.
            if ((int.Parse(pet.mAttribute.staticAttribute.main_property) & int.Parse(stateProperty.effect_target)) > 0 ){
                Adapter.AddBuff(pet, int.Parse(id));
                // Only the leader's own skill is recorded on effectedLeaderSkill; states passed in
                // by id, such as the warship list, are applied but not recorded.
                if (state_id == string.Empty)
                {
                    pet.effectedLeaderSkill = int.Parse(id);
                }
                // An extra property id is stored only when it is non-null, non-empty and not "0".
                if (stateProperty.additional_property_id != null && stateProperty.additional_property_id != "0" && stateProperty.additional_property_id != string.Empty)
                {
                    pet.mAttribute.LeaderSkillAdditionalPropertyId.Add(stateProperty.additional_property_id);
                }
            }
        }
    }

    //添加事件入场队列
    public void addEventAdmission(AbstractSpecialEvent stone)
    {
        eventAdmissionQueue.Add(stone);
    }

    //AdmissionFinish
    public bool isAdmissionFinish()
    {
        // Admission is over only when both the unit list and the special-event list are empty.
        return admissionQueue.Count  == 0 && eventAdmissionQueue.Count == 0;
    }

    //入场动作结束调用
	public void admissionCallback(Pet pet)
    {
        // Callbacks for units that are not waiting are ignored, so a repeated callback cannot
        // start the next entrance twice.
        if (!admissionQueue.Contains(pet)) return;

        admissionQueue.Remove(pet);
		// Each finished entrance starts the next one, so the whole admission runs as a chain
		// driven by these callbacks.
		admissionAnimation();
    }

    /// <summary>
    /// Event admissions are all started together by admissionAnimation once the units are done;
    /// each one only has to remove itself here.
    /// </summary>
    public void admissionCallback(AbstractSpecialEvent e)
    {
        eventAdmissionQueue.Remove(e);
    }
	
	//入场动画
	public void admissionAnimation()
	{
		// Units always enter before special events; events start only once the unit list is empty.
		if (admissionQueue.Count == 0)
        {
            foreach (AbstractSpecialEvent e in eventAdmissionQueue)
            {
                e.admission();
            }
        }
		else if(Cloud.instance.isFirstScreen() || Cloud.instance.subLevelInformation().is_init == "1")
        {
			//defines the player admission order.
			if(admissionQueue.Count == monsterQueue.Count + petQueue.Count)
            {
				if(GetLeader(EPetType.pet) != null)
					GetLeader(EPetType.pet).admission();
				else
					admissionQueue[0].admission();
            }
            else if(admissionQueue.Count <= (monsterQueue.Count + petQueue.Count) -1 && admissionQueue.Count > monsterQueue.Count)
            {
                foreach (Pet pet in admissionQueue)
                {
                    if (pet.mAttribute.PetType == 1) pet.admission();
                }
            }
			else if(admissionQueue.Count <= monsterQueue.Count)
            {
                Pet enemy = admissionQueue[0];
                enemy.admission();
            }
			
        }
		else if(admissionQueue.Count == petQueue.Count + monsterQueue.Count){
            foreach (Pet pet in petQueue){
                pet.admission();
            }
        }else if(admissionQueue.Count <= monsterQueue.Count){
            Pet enemy = admissionQueue[0];
            enemy.admission();
        }
	}
	
    //第.X回合开始
    public void petRoundStart()
    {
		// After game over no new pet round is set up.
		if(GameController.instance.GameState == EGameState.GameOver) return;

        skillQueue.Clear();
        // The round list becomes the pet list itself, so pets that die during the round drop out
        // of it as well.
        currentRoundQueue = petQueue;
		previousRoundDeathQueue.Clear();

        isMovePhaseFinish = false;

		// Paths are recomputed before the round so movement and AI work from the current board.
		Adapter.pathFinding();
        foreach (Pet pet in petQueue) {
			pet.round++;
            pet.roundState = ERoundState.roundStart;
			
            // Buffs that fire at round start are queued here and played later through
            // buffMoveNext.
            addBuffsWillTrigger(pet.buffsWillTrigger(EStateTriggerType.Normal, 0));
			
			// Cooldowns do not tick on round 0; from then on each round lowers them by one, and
			// reaching 0 shows the skill-ready cue.
			if(pet.mAttribute.SkillCD > 0 && RoundCount > 0)//checking if skill is cooling
            {
				pet.mAttribute.SkillCD--;
				if(pet.mAttribute.SkillCD == 0)
					pet.showSkillOK();
			}
        }
		GameUIController.instance.uiHead.updateSkillCD();

        // With auto fight on, every pet whose skill is ready is queued to cast this round.
        if (GameController.instance.enableAutoFight)
        {
            //添加技能队列
            searchPetSkills();
        }

		foreach (AbstractWeather weather in weatherQueue)
        {
            // Only type 3 weathers fire at round start; other weathers stay in weatherQueue
            // without being triggered here.
            if (weather.mAttribute.type == 3)
            {
                addWeatherWillTrigger(weather);
            }
		}

        //memo data

        memoData();
    }

    //怪第.X回合开始
    public void monsterRoundStart()
    {
        // skillQueue is also cleared inside searchMonsterSkills; the AI then refills it for this
        // round.
        skillQueue.Clear();
        
		Adapter.pathFinding();
        isMovePhaseFinish = false;


        currentRoundQueue = monsterQueue;
        searchMonsterSkills();

        foreach (Pet monster in monsterQueue)
        {
            monster.round++;
            monster.roundState = ERoundState.roundStart;
            addBuffsWillTrigger(monster.buffsWillTrigger(EStateTriggerType.Normal, 0));        		

			// Monster cooldowns tick only in PVE and PVEVIDEO, where the local AI chooses monster
			// skills.
			if(GameController.instance.FightMode == EFightMode.PVE|| GameController.instance.FightMode == EFightMode.PVEVIDEO){
				if (monster.mAttribute.SkillCD > 0)
				{
					monster.mAttribute.SkillCD--;
				}
			}
        }

        //memo data
        memoData();
    }

    //怪物寻找技能
    private List<SkillInformation> searchMonsterSkills()
    {
        skillQueue.Clear();
        // In PVP, VIDEO and PVEVIDEO the monster side's skills come from elsewhere, so an empty
        // queue is returned.
        if (GameController.instance.FightMode == EFightMode.PVP || 
			GameController.instance.FightMode == EFightMode.VIDEO ||
			GameController.instance.FightMode == EFightMode.PVEVIDEO)
            return skillQueue;
        
        //创建战斗相关的怪物技能记录
        foreach (Pet pet in monsterQueue)
        {
            // The AI may return several skills per monster; each becomes its own queue entry
            // marked autoLaunch.
            List<SystemStruct.SkillProperty> skills = Adapter.monsterSkillAI(pet);
            foreach (SystemStruct.SkillProperty skillProperty in skills)
            {
                skillQueue.Add(new SkillInformation(pet, skillProperty,true));
            }
        }
        return skillQueue;
    }

    //创建佣兵技能 起始技能
    public List<SkillInformation> searchPetSkills()
    {
        skillQueue.Clear();

        foreach (Pet pet in petQueue)
        {
            // A pet is queued only when its cooldown is 0 and no buff blocks it through
            // FlagBuffClosure.
            if (pet.mAttribute.SkillCD == 0 && !pet.mAttribute.FlagBuffClosure)
            {
                skillQueue.Add(new SkillInformation(pet, pet.mAttribute.petSkill,true));
            }
        }
        return skillQueue;
    }

    //技能执行
    public void skillMoveNext()
    {
        // Cleared first so a driver polling IsCurrentSkillFinish waits even when the queue turns
        // out empty.
        isCurrentSkillFinish = false;
        if (skillQueue.Count <= 0)
        {
            return;
        }
		
		isMovePhaseFinish = false;
		
        // The head entry stays in the queue while it plays; skillFinishCallback removes it.
        SkillInformation skillInfo = skillQueue[0];
        prepareSkill(skillInfo);

        //for video
        if (skillInfo.skiller.mAttribute.PetType == 2)
        {
            Video.instance.noteCommand(2, "skill", skillInfo.skiller.grid.gridNum, int.Parse(skillInfo.skillProperty.skill_id));
        }
        else
        {
            Video.instance.noteCommand(1, "skill", skillInfo.skiller.grid.gridNum, 0);
        }
    }

    //技能处理是否结束
    public bool IsCurrentSkillFinish
    {
        set { isCurrentSkillFinish = value; }
        get { return isCurrentSkillFinish; }
    }

    //准备角色技能
    public void prepareSkill(SkillInformation skillInfo)
    {
        skillInfo.skiller.prepareSkill(skillInfo);

        isCurrentSkillFinish = false;

		//V3-1 添加佣兵(不是怪物)的自操作技能 OK
        if (skillInfo.skiller.mAttribute.PetType == 1 && GameController.instance.enableAutoFight && skillInfo.autoLaunch)
        {
            // skill_cd must be numeric text; int.Parse throws otherwise.
            skillInfo.skiller.mAttribute.SkillCD = int.Parse(skillInfo.skiller.mAttribute.staticAttribute.skill_cd);
            GameUIController.instance.uiHead.updateSkillCD();
        }
    }

    //主动释放技能
    public void launchPetSkill(Pet pet)
    {
        // A hand-cast skill is queued with autoLaunch false so prepareSkill does not reset the
        // cooldown a second time.
        skillQueue.Add(new SkillInformation(pet, pet.mAttribute.petSkill,false));
        pet.mAttribute.SkillCD = int.Parse(pet.mAttribute.staticAttribute.skill_cd);
        pet.launchSkill();
    }


    //技能队列新增,版本3 版本4 暂时保留，12.18
	public void skillQueueAdd(SkillInformation skillInfo){
		skillQueue.Add(skillInfo);		
	}

    //获取技能队列
    public List<SkillInformation> getSkillQueue()
    {
        return skillQueue;
    }


    //进入移动阶段
    public void transitToMovePhase()
    {
        // An empty side has nothing to move, so the phase is skipped.
        if (currentRoundQueue.Count == 0)
        {
            return;
        }
		AttackDetermine.UpdateAttackInfo();
        Adapter.pathFinding();

        // Video replays drive movement from recorded commands, so no AI move is started here.
        if (GameController.instance.FightMode == EFightMode.VIDEO 
			|| GameController.instance.FightMode == EFightMode.PVEVIDEO )
        {
            return;
        }

        if (GameController.instance.FightMode == EFightMode.PVP)
        {
            // In PVP no AI move is started for the opponent's turn, and on the player's turn only
            // with auto fight on.
            if (!GameController.instance.isPetControl)//is monster's move, 
            {
                return;
            }

            if (!GameController.instance.enableAutoFight)
            {
                return;
            }
        }
        //怪物移动
        else if (currentRoundQueue[0].mAttribute.PetType == 2)
        {
            // The AI result indexes monsterQueue here; on the player's auto-fight turn the same
            // call indexes petQueue.
            StructAI ai = Adapter.monsterAI();
            Pet monster = monsterQueue[ai.monsterIndex];
            Grid aiTargetGrid = GetGrid(ai.toIndex);
            monster.TargetGrid = aiTargetGrid;

            MonsterMovement monsterMovement = monster.GetComponent<MonsterMovement>();
            monsterMovement.autoMove(aiTargetGrid);
        }
        //Pets移动
        else if(GameController.instance.enableAutoFight)
        {
            //Pets移动
            StructAI ai = Adapter.monsterAI();
            Pet pet = petQueue[ai.monsterIndex];
            Grid aiTargetGrid = GetGrid(ai.toIndex);
            pet.TargetGrid = aiTargetGrid;

            PetMovement petMovement = pet.GetComponent<PetMovement>();
            petMovement.autoMove(aiTargetGrid);
        }
    }

    /// <summary>
    /// Ends the move phase for whichever unit moved, takes control away from the player and queues
    /// its move-triggered buffs.
    /// </summary>
    public void moveFinishCallback(Pet pet)
    {
        isMovePhaseFinish = true;
		//V3-1
        GameController.instance.controlPower = false;
		
        addBuffsWillTrigger(pet.buffsWillTrigger(EStateTriggerType.Move,0));
    }

    //移动阶段完成了吗
    public bool isMoveFinish()
    {
        return isMovePhaseFinish;
    }

    //进入攻击阶段
	public void transitToAttackPhase()
    {
		// Attack info is refreshed before targets are searched, since movement may have changed
		// who can hit whom.
		AttackDetermine.UpdateAttackInfo();
        // The head unit's PetType stands for the whole acting side; with an empty
        // currentRoundQueue this index would fail, so it relies on at least one living unit.
        searchBeAttackers(currentRoundQueue[0].mAttribute.PetType);
        beAttackerMoveNext();
    }


    //获得被攻击队列
	private void searchBeAttackers(int attakerType)
	{
        beAttackers.Clear();
        beBossAttackers.Clear();

        foreach (Pet pet in getAll())
        {
            // Units of the acting side are skipped, as are targets with no attackers this round.
            if (pet.mAttribute.PetType == attakerType)
            {
                continue;
            }

            if (pet.attackList == null || pet.attackList.Count == 0)
            {
                continue;
            }
            
            //boss not support cross attack logic
            if (pet.attackList.Count == 1)
            {
                if (pet.attackList[0].attacker.isBoss())
                {
                    beBossAttackers.Add(pet);
                    continue;
                }
            }

            beAttackers.Add(pet);
        }
	}

    //被攻击的角色开始狙击
    public void beAttackerMoveNext()
    {
        // The finish counter restarts for each new target.
        attackFinishCount = 0;
        // Pet is a Unity component, so the implicit bool test is false both for null and for a
        // destroyed object.
        if (currentBeAttacker())
        {
            Pet beAttacker = currentBeAttacker();
            prepareAttackerQueue = currentBeAttacker().attackers;
            // One combo value is computed from all attackers of the target and passed to every
            // attacker's Attack buffs.
            int combo = Adapter.GetCombo(prepareAttackerQueue);
            foreach (Pet pet in prepareAttackerQueue)
            {
				addBuffsWillTrigger(pet.buffsWillTrigger(EStateTriggerType.Attack,combo));
            }
            // Damage for every attacker on this target is computed once here and then read by
            // statisticsATK, comboPower and attackingStart.
            normalATK = Adapter.GetNormalATK(beAttacker,beAttacker.attackers);
        }
    }

    //是否只有一个被攻击者，攻击boss时候，队列中只有boss一个角色
    private Pet currentBeAttacker()
    {
        if (beAttackers.Count == 0)
        {
            return null;
        }
        return beAttackers[0];
    }


    private Pet currentBeBossAttacker()
    {
        if (beBossAttackers.Count == 0)
        {
            return null;
        }
        return beBossAttackers[0];
    }

    //准备攻击动作
    public void prepareAttackerMoveNext()
    {
		//V3-2
        if (prepareAttackerQueue.Count <= 0)
        {
            return;
        }
        Pet prepareAttacker = prepareAttackerQueue[0];
        isCurrentPrepareAttackerFinish = false;

        // Each attacker learns its target just before preparing, since the target changes as
        // beAttackers advances.
        prepareAttacker.CurrentBeAttacker = currentBeAttacker();
        prepareAttacker.prepareAttack();
        // Per-attacker numbers and the combo multiplier are derived from normalATK, so
        // beAttackerMoveNext must have run for this target first.
        statisticsATK();
        comboPower();
    }

    //准备攻击动作完成的时候调用
    public void prepareAttackFinishCallback(Pet pet)
    {
        // Callbacks from units not in the queue are ignored; a matching unit is removed every time
        // it appears, so duplicates cannot stall the queue.
        if (prepareAttackerQueue.Contains(pet))
        {
            isCurrentPrepareAttackerFinish = true;
        }
        while (prepareAttackerQueue.Contains(pet))
        {
            prepareAttackerQueue.Remove(pet);
        }
    }

    //攻击攻击者判定
    public bool isPrepareAttackerEmpty()
    {
        return prepareAttackerQueue.Count == 0;
    }

    //被攻击者为空的场合 终止当前回合
	public bool isBeAttackerEmpty(){
		// When no normal target is left, every unit of the acting side queues its Attack buffs
		// with combo 0, returns to normal size and goes idle, ending the attack phase.
		bool result = currentBeAttacker() == null;
		bool b  = true;
		if(result){
			foreach(Pet p in currentRoundQueue){
				addBuffsWillTrigger(p.buffsWillTrigger(EStateTriggerType.Attack,0));
				p.toNormalSize();
                p.idleAction();
			}
		}
		foreach(Pet p in currentRoundQueue){
			if( p.roundState != ERoundState.roundFinish){
				b = false;
				break;
			}
		}
        

		return result;
	}

    public bool isBeBossAttackerEmpty()
    {
        // Same wrap-up as isBeAttackerEmpty, but for the boss target list.
        bool result = beBossAttackers.Count <= 0;
        if (result)
        {
            foreach (Pet p in currentRoundQueue)
            {
                addBuffsWillTrigger(p.buffsWillTrigger(EStateTriggerType.Attack, 0));
                p.toNormalSize();
                p.idleAction();
            }
        }
        return result;
    }

    public void bossAttackStart()
    {
        //有被攻击者,伤害值发布依赖动画的动作中的发射某一帧

        Pet bossTarget = currentBeBossAttacker();
        //被攻击时，当前队列为空的场合
        if (bossTarget == null)
        {
            foreach (Pet p in currentRoundQueue)
            {
                p.idleAction();
            }
            return;
        }

        // Only the first attacker is used; boss targets are collected only when they have exactly
        // one attacker.
        Pet attacker = bossTarget.attackers[0];
        attacker.beginBossAttack();

        // When isPao is true, damage waits until bossAttackFinishCallback and then hits every boss
        // target together; otherwise the first target is hit now and the rest one by one.
        if (attacker.isPao())
        {
            attacker.CurrentBeAttacker = bossTarget;
            attacker.bossAttackAction();
        }
        else
        {
            bossAttack(); 
        }

    }

    private void bossAttack()
    {
        Pet bossTarget = currentBeBossAttacker();
        //被攻击时，当前队列为空的场合
        if (bossTarget == null)
        {
            foreach (Pet p in currentRoundQueue)
            {
                p.idleAction();
            }
            return;
        }

        List<Pet> attackers = bossTarget.attackers;

        Pet attacker = attackers[0];
        attacker.CurrentBeAttacker = bossTarget;

        // Damage is recomputed for this target, since boss targets are not covered by the
        // normalATK set in beAttackerMoveNext.
        normalATK = Adapter.GetNormalATK(bossTarget, bossTarget.attackers);
        float atackValue = NormalATK.multply;
        showBeAttackerInfo(true);

        // The float damage is truncated to int, so 123.7 takes 123 HP; HP can go below zero and
        // any value at or below 0 counts as death.
        bossTarget.mAttribute.HP -= (int)atackValue;
        bossTarget.HpAnim(atackValue);
        bossTarget.beAttackedAction();
        crossBeattack(bossTarget);//交叉作用取得

        // Death is only queued here; removal from the lists happens later in deathFinishCallback
        // after the death effect plays.
        if (bossTarget.mAttribute.HP <= 0)
        {
            addDeath(bossTarget);
            new DeathPE().show(bossTarget);
        }

    }

    private void bossAttackTogether()
    {
        Debug.Log("bossAttackTogether");
        // Resolves every boss target in one pass, each with its own damage calculation, and deals
        // cross damage around each one.
        foreach (Pet bossTarget in beBossAttackers)
        {
            //被攻击时，当前队列为空的场合
            if (bossTarget == null)
            {
                continue;
            }

            normalATK = Adapter.GetNormalATK(bossTarget, bossTarget.attackers);
            float atackValue = NormalATK.multply;

            showBeAttackerInfoSingle(bossTarget);

            bossTarget.mAttribute.HP -= (int)atackValue;
            bossTarget.HpAnim(atackValue);
            bossTarget.beAttackedAction();
            crossBeattack(bossTarget);//交叉作用取得

            if (bossTarget.mAttribute.HP <= 0)
            {
                addDeath(bossTarget);
                new DeathPE().show(bossTarget);
            }

        }

    }

    //交叉攻击
    void crossBeattack(Pet pet)
    {
        // Each unit in petsCanCross takes half of what its own crossAttacker would deal, for
        // example a multiplier of 200 gives 100 HP.
        foreach (Pet crossPet in pet.petsCanCross)
        {
            List<Pet> crossAtk = new List<Pet>();
            crossAtk.Add(crossPet.crossAttacker);
            BattleValue.ReturnValue tempNormalATK = Adapter.GetNormalATK(crossPet, crossAtk);
            float atackValue = tempNormalATK.multply * 0.5f;

            showBeCrossAttackerInfo(crossPet, tempNormalATK);

            // The server is told the halved amount before HP is lowered locally.
            CommunicationBossWar.instance.notifyDamage(crossPet, (int)atackValue);//cross not use value

            crossPet.mAttribute.HP -= (int)atackValue;
            crossPet.HpAnim(atackValue);
            // The struck pet is passed so the cross hit's reaction can tell which unit it came
            // from.
            crossPet.beAttackedAction(true, pet);

            if (crossPet.mAttribute.HP <= 0)
            {
                addDeath(crossPet);
                new DeathPE().show(crossPet);
            }

        }
    }


    //表现阶段,当前被攻击者开始受到攻击
    public void attackingStart()
	{
		//版本3-2
        Pet bossTarget = currentBeAttacker();
			
        //被攻击时，当前队列为空的场合
        if (bossTarget == null){
            // With no target the round's units just return to idle.
            foreach (Pet p in currentRoundQueue){
                p.idleAction();
            }
            return;
        }

        // Combo visuals are cleared before damage so the hit reaction does not overlap the combo
        // display.
        bossTarget.releaseComboPower();
        bossTarget.showComboDisappear();
        // Uses the damage computed in beAttackerMoveNext for the whole volley on this target,
        // applied as one HP change.
        float atackValue = NormalATK.multply;

        showBeAttackerInfo();
        CommunicationBossWar.instance.notifyDamage(bossTarget, (int)atackValue, 0);

        bossTarget.mAttribute.HP -= (int)atackValue;
        bossTarget.HpAnim(atackValue);
        bossTarget.beAttackedAction();
        crossBeattack(bossTarget);//交叉作用取得

        if (bossTarget.mAttribute.HP <= 0)
        {
            addDeath(bossTarget);
            new DeathPE().show(bossTarget);
        }

        
    }

    //攻击结束
	public void attackFinishCallback(Pet pet)
	{
		// Counts one finish for each time the pet appears among the target's attackers, so a unit
		// listed twice counts twice.
		foreach (Pet p in currentBeAttacker().attackers)
        {
			if (p == pet)
            {
				attackFinishCount++;
			}
		}
	}

    //boss攻击结束
    public void bossAttackFinishCallback(Pet pet)
    {
        if (pet == null)
        {
            return;
        }

        // For isPao bosses one callback ends the whole attack: all targets are hit at once and the
        // boss list is emptied.
        if (pet.isPao())
        {
            Debug.Log("boss attck finish all callback");
            bossAttackTogether();
            pet.endBossAttack();

            beBossAttackers.Clear();
        }
        else
        {
            Debug.Log("boss attck finish callback");

            // Otherwise each callback retires the head target; the boss attack ends when none are
            // left, or else the next target is hit.
            if (beBossAttackers.Count > 0)
            {
                beBossAttackers.RemoveAt(0);
            }

            if (beBossAttackers.Count <= 0)
            {
                pet.endBossAttack();
            }
            else
            {
                bossAttack();
            }
        }
    }

    //版本3以后，无需调用
    public void beAttackedFinishCallback(Pet pet)
    {
		// Queues the unit's BeAtttack buffs, using its combo count as their combo value.
		addBuffsWillTrigger(pet.buffsWillTrigger(EStateTriggerType.BeAtttack, pet.ComboCount));
    }


    //当前被攻击的角色攻击次数走完
    public bool isCurrentAttackFinish()
    {
        // Must only be called while a target exists; the target is retired once the finish count
        // reaches its attacker count, which lets beAttackerMoveNext move to the next one.
        Pet currentBeAttacker = this.currentBeAttacker();
        bool result = false;
        if (currentBeAttacker.attackers.Count <= attackFinishCount)
        {
            result = true;
            beAttackers.Remove(currentBeAttacker);
        }
        return result;
    }


    //准备攻击角色攻击完成
	public bool IsCurrentPrepareAttackerFinish{
		get { 
			// An empty queue counts as finished, so the driver does not wait on an attacker that
			// is no longer there.
			if(isPrepareAttackerEmpty()) return true;
			return isCurrentPrepareAttackerFinish; 
		}
	}

    //状态异常触发完成
    public void buffFinishCallback(BaseBuff buff)
    {
		//V3-3
        stateTriggerQueue.Remove(buff);
        // Only the buff passed in is removed, even when buffMoveNext started several buffs with
        // the same effect id.
        isCurrentBuffFinish = true;
    }

    public void buffMoveNext()
    {
        if (stateTriggerQueue.Count > 0)
        {
            BaseBuff buff = stateTriggerQueue[0];
            int effectID = buff.effect.id;
            // Effects that can trigger a skill run one at a time; any other effect runs every
            // queued buff with the same id at once, for example three poison buffs resolve
            // together.
            if (analysis.canBuffTriggerSkill(effectID))
            {
                buff.buffResult();
            }
            else
            {
                foreach (BaseBuff pBuff in stateTriggerQueue)
                {
                    if (pBuff.effect.id == effectID)
                    {
                        pBuff.buffResult();
                    }
                }
            }

            // Cleared after the buff calls, so a callback made inside buffResult is overwritten
            // here and the driver keeps waiting.
            isCurrentBuffFinish = false;
        }
    }
    /// <summary>
    /// Appends in the given order; buffs may come from several units and keep arriving while the
    /// queue is being worked off.
    /// </summary>
    private void addBuffsWillTrigger(List<BaseBuff> buffs)
    {
        foreach (BaseBuff buff in buffs)
        {
            stateTriggerQueue.Add(buff);
        }
    }

    public bool isBuffEmpty()
    {
        return stateTriggerQueue.Count == 0;
    }


    //加入天气环境队列
	public void addWeather(AbstractWeather weather){
		weatherQueue.Add(weather);
	}

    //加入天气触发队列
	private void addWeatherWillTrigger(AbstractWeather weather){
		// Fed by petRoundStart with type 3 weathers, so the list refills once per pet round.
		weatherTriggerQueue.Add(weather);
	}

    //clear weather
	public void clearWeather(){
		// Only the ambient list is cleared; weathers already queued to trigger stay queued.
		weatherQueue.Clear();
	}

	public void weatherMoveNext(){
		// Starts only the head weather; the next starts after its callback removes it.
		if(weatherTriggerQueue.Count == 0) return;
		//V3-3
		isCurrentWeatherFinish = false;
		weatherTriggerQueue[0].effectEachRoundStart();
	}
	
	//V3-3
	public void weatherFinishCallback(AbstractWeather weather){

		// A weather that is not queued is ignored, so the finish flag is not set by a stray
		// callback.
		if(!weatherTriggerQueue.Contains(weather)) return;
		
		isCurrentWeatherFinish = true;
		weatherTriggerQueue.Remove(weather);
	}
	
	public bool IsCurrentWeatherFinish(){
		return isCurrentWeatherFinish;
	}

	public bool isWeatherEmpty(){
		return weatherTriggerQueue.Count == 0;
	}
    //加入事件到触发队列
	public void addEventsWillTrigger(AbstractSpecialEvent e){
		eventTriggerQueue.Add(e);
	}



	//下一个事件开始工作
	public void eventMoveNext(){
        // Events run one at a time from the head, like weathers.
        if (eventTriggerQueue.Count == 0)
        {
            return;
        }
		isCurrentEventFinsh = false;
		eventTriggerQueue[0].triggerEvent();
	}
	//V3-3
	public void eventFinishCallback(AbstractSpecialEvent e){
		// Unknown events are ignored, as with weathers.
		if(!eventTriggerQueue.Contains(e)) return;
		
		isCurrentEventFinsh = true;
		eventTriggerQueue.Remove(e);
	}

    //事件是否完成
	public bool IsCurrentEventFinish(){
		return isCurrentEventFinsh;
	}

    //事件队列是否为空
	public bool isEventEmpty(){
        return eventTriggerQueue.Count == 0;
    }
    //上回合死亡
	public List<string> GetPreviousDeathQueue(){
		return previousRoundDeathQueue;
	}

    //显示触发掉落buff的Drop
    public void showDrop()
    {
        foreach (Drop drop in dropQueue)
        {
        }
    }

    //去除Drop对象
    public void removeDrop(Drop drop)
    {
        dropQueue.Remove(drop);
    }

    //检查Drop对象是否全部触发完
    public bool isDropEmpty()
    {
        // Drops are added by removePet and leave through dropFinishCallback, so the list empties
        // once each drop has reported back.
        return dropQueue.Count == 0;
    }



    //技能结束Callback
    public void dropFinishCallback(Drop drop)
    {
        removeDrop(drop);
    }

    //技能队列为空检查
    public bool isSkillEmpty()
    {
        // Resets the skill finish flag once nothing is queued, so the next skill phase starts from
        // not finished.
        if (skillQueue.Count == 0)
        {
            isCurrentSkillFinish = false;
        }
        return skillQueue.Count == 0;
    }

    //技能完成后清除技能队列，触发下一个技能采发
    public void skillFinishCallback(Pet pet, string skillID)
    {
		//V 3-3
		IsCurrentSkillFinish = true;
        if (skillQueue.Count <= 0) return;

		SkillInformation finishSkill = null;
		// The last matching entry wins; a null pet matches any entry with the same skill id, and
		// if nothing matches, Remove(null) leaves the queue unchanged.
		foreach (SkillInformation info in skillQueue)
        {
            string currentSkillID = info.skillProperty.skill_id;
			if (info.skiller == pet && currentSkillID == skillID)
            {
                finishSkill = info;
            }
			else if (pet == null && currentSkillID == skillID)
            {
				finishSkill = info;
			}
        }
        skillQueue.Remove(finishSkill);
    }


    //添加死亡对象
    public void addDeath(Pet pet)
    {
        
        Debug.Log("addDeath: " + pet.mAttribute.AutoPetId);

        // The same pet can be added more than once; removePet takes out every copy.
        deathQueue.Add(pet);

        //添加死亡状态 
        List<BaseBuff> goDeathBuffs = pet.buffsWillTrigger(EStateTriggerType.Death, 0);
        addBuffsWillTrigger(goDeathBuffs);

        // A pet with death-triggered buffs is kept alive as an object so those buffs can still
        // play; removePet then takes it out of the fight instead of releasing it.
        if (goDeathBuffs.Count > 0)
        {
            pet.deathWithBuff = true;
        }
    }
    //删除死亡对象
    public void deathFinishCallback(Pet pet)
    {
        // The pet id is recorded before removal; paths and weather are refreshed afterwards
        // because the board has changed.
        previousRoundDeathQueue.Add(pet.mAttribute.staticAttribute.pet_id);
        removePet(pet);
        Adapter.pathFinding();
		GameController.instance.gameManager.weatherController.updateWeather();

    }

    //死亡步骤取得掉落物
    private void removePet(Pet pet)
    {
        //死亡
        if (pet.mAttribute.monsterDrop != null && pet.mAttribute.monsterDrop.ifDrop())
        {
            dropQueue.Add(DropCreater.createDrop(pet.transform.localPosition, pet.mAttribute.monsterDrop));
        }

        //技能按钮处理
        GameUIController.instance.uiHead.disableUIHeadButton(pet);

		Debug.Log("deathQueue remove before count: " + deathQueue.Count);
		while (deathQueue.Contains(pet))
        {
            Debug.Log("deathQueue remove pet: " + pet.mAttribute.AutoPetId);
			deathQueue.Remove(pet);
		}
		Debug.Log("deathQueue remove after count: " + deathQueue.Count);

        // Removal from all three lists is safe for either side, since List.Remove does nothing
        // when the unit is absent.
        petQueue.Remove(pet);

		agentQueue.Remove(pet);
        monsterQueue.Remove(pet);

        // Units with death buffs are only taken out of the fight; all others are released.
        if (!pet.deathWithBuff)
        {
            pet.release();
            pet = null;
        }
        else
        {
            pet.removeFromFight();
        }
    }

    //检查死亡对象的队列是否为空
    public bool deathFinish()
    {
        return deathQueue.Count == 0;
    }

    //检查怪物是否全部死亡
    public bool isMonsterAllDeath()
    {
        return monsterQueue.Count == 0;
    }

    //检查己方是否全部死亡
    public bool isPetAllDeath()
    {
        return petQueue.Count == 0;
    }

    /// <summary>
    /// Returns true when every remaining monster also appears in deathQueue, matched by AutoPetId,
    /// so the fight can end before death animations finish; an empty monster list also gives true.
    /// </summary>
    public bool isMonsterAllDying()
    {
        foreach (Pet monster in monsterQueue)
        {
            bool flag = false;
            foreach (Pet p in deathQueue)
            {
                if (p.mAttribute.AutoPetId == monster.mAttribute.AutoPetId)
                {
                    flag = true;
                    break;
                }
            }
            if (flag == false)
                return false;
        }

        return true;
    }

    //显示胜利动作
    public void winAnimation()
    {
        // Each pet enters winQueue and plays its win action; isWinFinish turns true once every
        // winCallback has arrived.
        foreach (Pet pet in petQueue)
        {
            winQueue.Add(pet);
            pet.winAction();
        }
    }

    //胜利动作结束
    public void winCallback(Pet pet)
    {
        winQueue.Remove(pet);
    }

    //胜利动作完成
    public bool isWinFinish()
    {
        return winQueue.Count == 0;
    }



    //回合数
    public int RoundCount {
        set { 
			roundCount = value;
            if (GameUIController.instance)
            {
                // The label shows the round one-based, so a stored 0 is displayed as round 1.
                GameUIController.instance.updateRound(roundCount + 1);
            }
		}
       
        get { return roundCount; }
    }

    //防御方的队列
	public List<Pet> defensePets(){
        // When the player controls the pets, the monsters are the defenders, and the other way
        // round.
        if (GameController.instance.isPetControl)
            return monsterQueue;

        return petQueue;
    }

    //合体角色队列
    public List<Pet> getAll()
    {
        return agentQueue;
    }

    //获取佣兵列表；
    public List<Pet> getPets()
    {
        return petQueue;
    }

    //获取怪物队列
    public List<Pet> getMonsters()
    {
        return monsterQueue;
    }

    //获取死亡队列
    public List<Pet> getDeaths()
    {
        return deathQueue;
    }

    //获得队长
    private Pet GetLeader(EPetType pettype = EPetType.pet)
    {
        List<Pet> list = petQueue;
        if (pettype == EPetType.monster)
            list = monsterQueue;
        // Returns the first unit flagged as leader, or null when the side has none.
        foreach (Pet pet in list)
        {
            if (pet.mAttribute.isLeader)
            {
                return pet;
            }
        }
        return null;
    }
	
	//刷新combo表现
    public void updateCombo(int attackerType)
    {
        // No combo display while data is synchronising, and only while the player is touching.
        if (GameController.instance.isDataSynchroning)
        {
            return;
        }
        if (GameController.instance.isTouching)
        {
            showCombo(attackerType);
        }
	}

    //combo表现
	private void showCombo(int attackerType)
	{
		AttackDetermine.UpdateAttackInfo();
        if (GameController.instance.isDataSynchroning)
        {
            return;
        }
        // The attacking side shows its sword counts and the other side shows the combo counts it
        // would take.
        foreach (Pet pet in getAll()){
			if(pet.mAttribute.PetType == attackerType)
            {
                //自身显示剑的数目
                pet.ShowSword();
            }else{  
                //攻击则显示combo数
                pet.ShowCombo();
            }
		}
	}

    //清除Combo表现
	public void clearCombo()
	{
        foreach (Pet pet in getAll())
        {
            pet.ReleaseCombo();
            pet.releaseAttackersSword();
        }
    }

    //一次攻击多个单位时候，一次性算出所有的攻击力
    BattleValue.ReturnValue NormalATK
    {
        set { normalATK = value; }
        get { return normalATK; }
    }

    public bool IsCurrentBuffFinish()
    {
        return isCurrentBuffFinish;
    }

    //统计攻击值
    private void statisticsATK()
    {
        if (GameController.instance.isDataSynchroning)
        {
            return;
        }
        int index = 0;
        Pet beAttacker = currentBeAttacker();
        List<Pet> attackers = beAttacker.attackers;
        // Each attacker gets its index plus a stage number. With 3 attackers the stage is 0 while
        // 3 still wait and 1 while 2 wait; when only 1 waits it is the last index of i_Atk.
        foreach (Pet attacker in attackers)
        {
            //当前为HIT状态
			
            if (prepareAttackerQueue.Count == 1)
            {
				attacker.statisticsATK(NormalATK,index,NormalATK.AtkList[0].i_Atk.Count-1);
				 
            }
            else
            {
                attacker.statisticsATK(NormalATK,index,attackers.Count - prepareAttackerQueue.Count);
            }
            index++;
        }
    }


    //设置Combo动画队列属性
    private void comboPower()
    {
        if (GameController.instance.isDataSynchroning)
        {
            return;
        }
        Pet beAttacker = currentBeAttacker();
        // Selects the combo step for the current attacker, for example 3 attackers with 2 still
        // waiting give step 1; with 1 waiting the final step in comboTimes is used.
        int index = beAttacker.attackers.Count - prepareAttackerQueue.Count;
        if (prepareAttackerQueue.Count == 1)
        {
            index = NormalATK.comboTimes.Count - 1;
        }
        float damageComboMultiply = NormalATK.comboTimes[index];
        beAttacker.showComboPower(damageComboMultiply);
    }

    //统计数值 目前有一个问题是出现黑块生命值负数，伤害会变成0
    private void showBeAttackerInfo(bool isBossAttack = false)
    {
        // Boss calls read the boss target list and play the boss attack animation; normal calls
        // read beAttackers and the normal attack animation.
        Pet beAttacker = isBossAttack ? currentBeBossAttacker() : currentBeAttacker();
        int index = 0;
        bool isCri = false;
        bool isDiversityMainProperty = false;
        bool isDiversitySecondProperty = false;
        List<bool> atkList;

        int criCount = 0;
        List<SystemStruct.Damage> damages = new List<SystemStruct.Damage>();
        foreach (AttackStruct attackInfo in beAttacker.attackList)
        {
            Pet attacker = attackInfo.attacker;
            if (isBossAttack)
            {
                attacker.bossAttackAction();
            }
            else
            {
                attacker.attackAction();
            }


            if (GameController.instance.isDataSynchroning)
            {
            }
            else
            {
                // index follows the order of attackList, so AtkList must hold the attackers in
                // that same order.
                BattleValue.OutAtkValue outAtkValue = NormalATK.AtkList[index];
                isCri = outAtkValue.isCri;
                if (isCri)
                {
                    criCount++;
                }
                atkList = analysis.propertyRestraintConverter(outAtkValue.f_multply_1);
                isDiversityMainProperty = atkList[0];
                isDiversitySecondProperty = atkList[1];
                // One damage line per hit: attack_times "2" plus 1 extra from
                // additionalAttackTimes gives 3 identical entries.
                int attackTimes = int.Parse(attacker.mAttribute.staticAttribute.attack_times) + attacker.mAttribute.additionalAttackTimes();
                SystemStruct.Damage damage = Adapter.showDamage(attacker, beAttacker, outAtkValue.i_AtkEnemy_1, attacker.mAttribute.staticAttribute.main_property,
                        isDiversityMainProperty, isDiversitySecondProperty, isCri);
                for (int i = 0; i < attackTimes; i++)
                {
                    damages.Add(damage);
                }

                // A second damage line is added only when both target and attacker have a
                // secondary property other than "0".
                if (beAttacker.mAttribute.staticAttribute.secondary_property != "0" && attacker.mAttribute.staticAttribute.secondary_property != "0")
                {
                    atkList = analysis.propertyRestraintConverter(outAtkValue.f_multply_2);
                    isDiversityMainProperty = atkList[0];
                    isDiversitySecondProperty = atkList[1];

                    SystemStruct.Damage secondDamage = Adapter.showDamage(attacker, beAttacker, outAtkValue.i_AtkEnemy_2, attacker.mAttribute.staticAttribute.secondary_property,
                            isDiversityMainProperty, isDiversitySecondProperty, isCri);
                    for (int i = 0; i < attackTimes; i++)
                    {
                        damages.Add(secondDamage);
                    }
                }
                //吸血方法处理，若果多人打一人，标记要统计成为一条记录
                attacker.stealBlood(outAtkValue.heal);

                index++;
            }
        }

        if (GameController.instance.isDataSynchroning)
        {
            return;
        }
        
        if (damages.Count > 0)
        {
            HItMainContoller.instance.ShowDamage(damages);
        }

        // Each critical adds 0.2 s of camera shake after a 0.2 s delay, so two crits shake for 0.4
        // s.
        if (criCount > 0)
        {
            GameUIController.instance.uiHead.petHeadShake(beAttacker);
            Environments.instance.shakeCameraDelay(0.2f, criCount * 0.2f);
        }
    }


    //boss攻击类型为一齐攻击时，计算值
    private void showBeAttackerInfoSingle(Pet beAttacker)
    {
        // Works like showBeAttackerInfo for one given target but plays no attack animation;
        // bossAttackTogether calls it once per target, each time after recomputing normalATK.
        int index = 0;
        bool isCri = false;
        bool isDiversityMainProperty = false;
        bool isDiversitySecondProperty = false;
        List<bool> atkList;

        int criCount = 0;
        List<SystemStruct.Damage> damages = new List<SystemStruct.Damage>();
        foreach (AttackStruct attackInfo in beAttacker.attackList)
        {
            Pet attacker = attackInfo.attacker;
            
            if (GameController.instance.isDataSynchroning)
            {
            }
            else
            {
                BattleValue.OutAtkValue outAtkValue = NormalATK.AtkList[index];
                isCri = outAtkValue.isCri;
                if (isCri)
                {
                    criCount++;
                }
                atkList = analysis.propertyRestraintConverter(outAtkValue.f_multply_1);
                isDiversityMainProperty = atkList[0];
                isDiversitySecondProperty = atkList[1];
                int attackTimes = int.Parse(attacker.mAttribute.staticAttribute.attack_times) + attacker.mAttribute.additionalAttackTimes();
                for (int i = 0; i < attackTimes; i++)
                {
                    SystemStruct.Damage damage = Adapter.showDamage(attacker, beAttacker, outAtkValue.i_AtkEnemy_1, attacker.mAttribute.staticAttribute.main_property,
                        isDiversityMainProperty, isDiversitySecondProperty, isCri);
                    damages.Add(damage);
                }

                // Here the second damage line depends only on the target having a secondary
                // property other than "0".
                if (beAttacker.mAttribute.staticAttribute.secondary_property != "0")
                {
                    atkList = analysis.propertyRestraintConverter(outAtkValue.f_multply_2);
                    isDiversityMainProperty = atkList[0];
                    isDiversitySecondProperty = atkList[1];

                    for (int i = 0; i < attackTimes; i++)
                    {
                        SystemStruct.Damage secondDamage = Adapter.showDamage(attacker, beAttacker, outAtkValue.i_AtkEnemy_2, attacker.mAttribute.staticAttribute.main_property,
                                isDiversityMainProperty, isDiversitySecondProperty, isCri);
                        damages.Add(secondDamage);
                    }
                }
                //吸血方法处理，若果多人打一人，标记要统计成为一条记录
                attacker.stealBlood(outAtkValue.heal);

                index++;
            }
        }

        if (GameController.instance.isDataSynchroning)
        {
            return;
        }

        if (damages.Count > 0)
        {
            HItMainContoller.instance.ShowDamage(damages);
        }

        if (criCount > 0)
        {
            GameUIController.instance.uiHead.petHeadShake(beAttacker);
            Environments.instance.shakeCameraDelay(0.2f, criCount * 0.2f);
        }
    }

    //统计数值 目前有一个问题是出现黑块生命值负数，伤害会变成0
    private void showBeCrossAttackerInfo(Pet beAttacker,BattleValue.ReturnValue crossATK)
    {
        // Builds damage lines for a single cross hit from the target's crossAttacker, using
        // crossATK instead of normalATK.
        int index = 0;
        bool isCri = false;
        bool isDiversityMainProperty = false;
        bool isDiversitySecondProperty = false;
        List<bool> atkList;

        int criCount = 0;
        List<SystemStruct.Damage> damages = new List<SystemStruct.Damage>();
        List<Pet> attackers = new List<Pet>();
        attackers.Add(beAttacker.crossAttacker);
        foreach (Pet attacker in attackers)
        {
            if (GameController.instance.isDataSynchroning)
            {
            }
            else
            {
                // The shown damage and heal are halved to match crossBeattack, truncated toward
                // zero: 75 becomes 37.
                BattleValue.OutAtkValue outAtkValue = crossATK.AtkList[index];
                outAtkValue.i_AtkEnemy_1 = (int)(outAtkValue.i_AtkEnemy_1 * 0.5f);
                outAtkValue.i_AtkEnemy_2 = (int)(outAtkValue.i_AtkEnemy_2 * 0.5f);
                
                outAtkValue.heal = (int)(outAtkValue.heal * 0.5f);

                isCri = outAtkValue.isCri;
                if (isCri)
                {
                    criCount++;
                }
                atkList = analysis.propertyRestraintConverter(outAtkValue.f_multply_1);
                isDiversityMainProperty = atkList[0];
                isDiversitySecondProperty = atkList[1];
                int attackTimes = int.Parse(attacker.mAttribute.staticAttribute.attack_times) + attacker.mAttribute.additionalAttackTimes();
                for (int i = 0; i < attackTimes; i++)
                {
                    SystemStruct.Damage damage = Adapter.showDamage(attacker, beAttacker, outAtkValue.i_AtkEnemy_1, attacker.mAttribute.staticAttribute.main_property,
                        isDiversityMainProperty, isDiversitySecondProperty, isCri);
                    damages.Add(damage);
                }

                if (beAttacker.mAttribute.staticAttribute.secondary_property != "0")
                {
                    atkList = analysis.propertyRestraintConverter(outAtkValue.f_multply_2);
                    isDiversityMainProperty = atkList[0];
                    isDiversitySecondProperty = atkList[1];

                    for (int i = 0; i < attackTimes; i++)
                    {
                        SystemStruct.Damage secondDamage = Adapter.showDamage(attacker, beAttacker, outAtkValue.i_AtkEnemy_2, attacker.mAttribute.staticAttribute.main_property,
                                isDiversityMainProperty, isDiversitySecondProperty, isCri);
                        damages.Add(secondDamage);
                    }
                }
                //吸血方法处理，若果多人打一人，标记要统计成为一条记录
                attacker.stealBlood(outAtkValue.heal);

                index++;
            }
        }

        if (GameController.instance.isDataSynchroning)
        {
            return;
        }

        if (damages.Count > 0)
        {
            HItMainContoller.instance.ShowDamage(damages);
        }

        if (criCount > 0)
        {
            GameUIController.instance.uiHead.petHeadShake(beAttacker);
            Environments.instance.shakeCameraDelay(0.2f, criCount * 0.2f);
        } 
    }

    //还原配置
    public void RestorePetPosition(bool init = false)
    {
        //limitPetStat
        if (init && Cloud.instance.isLimitPetStation)
        {
            LimitPetPositionAndInit();
        }
        else if (init)
        {
            initPetPosition();
        }
        else if (Cloud.instance.isLimitPetStation)
        {
            LimitPetPosition();
        }else{
			foreach(Pet p in petQueue){
				admissionQueue.Add(p);
			}
		}
    }

    private void initPetPosition()
    {
        // All grid links are cleared before any are set, so two pets swapping stations do not
        // clear each other's new link.
        foreach (Pet p in petQueue)
        {
            p.grid.pet = null;
        }

        foreach (Pet pet in petQueue)
        {
            pet.grid = GetGrid(pet.mAttribute.initStation);
            pet.adjustAngle();
            pet.grid.pet = pet;
            // Pets are placed at the admission offset and hidden, so their entrance animation
            // brings them in.
            pet.transform.localPosition = pet.grid.mAttribute.position + Defines.AdmissionPosition;
            admissionQueue.Add(pet);
            pet.invisible();
        }
    }

    private void LimitPetPosition()
    {
        foreach (Pet p in petQueue)
        {
            p.grid.pet = null;
        }
        foreach (Pet pet in petQueue)
        {
            // Pets are moved only logically: grid and angle change but the transform stays where
            // it is.
            pet.grid = GetGrid(pet.mAttribute.LimitStation);
			pet.adjustAngle();
            pet.grid.pet = pet;
        }
    }

    private void LimitPetPositionAndInit()
    {
        foreach (Pet p in petQueue)
        {
            p.grid.pet = null;
        }
        foreach (Pet pet in petQueue)
        {
            pet.grid = GetGrid(pet.mAttribute.LimitStation);
            pet.adjustAngle();
            pet.grid.pet = pet;
            pet.transform.localPosition = pet.grid.mAttribute.position + Defines.AdmissionPosition;
            admissionQueue.Add(pet);
            pet.invisible();
        }
    }

    //get grid by index
    protected Grid GetGrid(int num)
    {
        return ApplicationBase.GetGrid(num);
    }

    /// <summary>
    /// 按orderId排序后的队列
    /// </summary>
    public List<Pet> sortedPets
    {
        get { return _sortedPets; }
    }

    void insertPet(Pet petNew)
    {
        // Finds the first pet whose teamOrder is not lower and inserts before it, so ties go ahead
        // of existing equals: orders [1,3,5] with a new 3 insert at index 1.
        int seq = 0;
        foreach (Pet pet in sortedPets)
        {
            if (pet.mAttribute.teamOrder < petNew.mAttribute.teamOrder)
            {
                seq++;
                continue;
            }
            break;
        }
        sortedPets.Insert(seq, petNew);
    }


    #region server frame synchornize

    /// <summary>
    /// 更新服务器并保存本地数据
    /// </summary>
    public virtual void updateProcedure()
    {
        
    }

    public virtual void moveToNextProcedure(FightProcedure newProcedure)
    {
 
    }

    public virtual void restoreProcedure()
    {
    }

    protected virtual void memo(FightProcedure memoProcedure)
    {
    }

    public void memoData()
    {
    }

    #endregion


    #region skill frame communication

    /// <summary>
    /// set communication Delegate
    /// </summary>
    protected virtual void setCommunicationDelegate()
    {
    }

    protected virtual void commandMove(int from, int to)
    {
    }

    protected virtual void commandSkill(int skillpet, int skillID = 0)
    {

    }

    protected virtual void commandEscape()
    {
    }

    //timeout from/////////////////
    protected virtual void timeOutCommandMove()
    {
    }


    //////////////timeout from
    protected virtual void oppenentTimeOutCommandMove()
    {
    }

    #endregion



    #region release

    public virtual void release()
    {

        // Pending buffs are released before the units that carry them.
        foreach (BaseBuff buff in stateTriggerQueue)
        {
            buff.release();
        }
        stateTriggerQueue.Clear();

        // The count is read once before the loop, and null entries are skipped.
        for (int i = agentQueue.Count, j = 0; j < i; j++)
        {
            Pet pet = agentQueue[j];
            if (pet != null)
                pet.release();
            pet = null;
        }
        // All three lists are emptied after release; the other lists keep their contents.
        agentQueue.Clear();
        petQueue.Clear();
        monsterQueue.Clear();
    }
    #endregion


}
