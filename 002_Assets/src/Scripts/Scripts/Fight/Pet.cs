/*
 * Drives one combat unit on the grid battle board through admission, attack, boss attack, being
 * hit, skill, death and win sequences. Each sequence starts from a public action method and runs
 * through the animation controller `ac`, Animation3D tweens and delayed Invoke calls named by
 * string. It ends by reporting to the pet manager through a finish or callback method. Update
 * polls the current clip name every frame and maps it to roundState; when the clip returns to an
 * idle pose, the earlier roundState picks which finish step runs. While GameController is
 * synchronising data, several actions skip animation and call their finish step at once, and
 * others just return. Buffs are shown as child objects named "state" plus the state id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Pet : AbstractPet
{

    /// <summary>
    /// Set false while a skill or buff clip plays, and set true once that clip returns to an idle
    /// pose or the skill is skipped because of deathWithBuff. sendSkillFinish polls it before
    /// reporting a non-closeup skill as done.
    /// </summary>
    private bool isSkillFinish;

    /// <summary>
    /// True from beginBossAttack until endBossAttack. updateAction reads it to pick the boss return
    /// path, and beAttackedAction reads it on the attacker to lengthen the hit delay.
    /// </summary>
    public bool isBossAttacking;

    /// <summary>
    /// Creates the attribute object here so it already exists when Start calls mAttribute.init with
    /// this pet.
    /// </summary>
    private Pet()
    {
        mAttribute = new PetAttribute();
    }

    /// <summary>
    /// Caches the transform and game object so later code reuses these references.
    /// </summary>
    void Awake()
    {
        cacheTransform = transform;
        cacheGameObject = gameObject;
    }

    /// <summary>
    /// The order matters: init runs before the grid number is read and before attributes are
    /// initialised. Angle, scripts and part state are then set up before positioning.
    /// </summary>
    void Start()
    {
        init();

        // The object name gets the grid number appended, e.g. "Pet" on grid 12 becomes "Pet_12".
        cacheGameObject.name = cacheGameObject.name + "_" + grid.gridNum;
        mAttribute.init(this);

        initAngle();

        initScript();

        initPartState();

        // Lets the state manager reach this pet before any buff visuals are added.
        petStateManager.pet = this;
        // positon
        if (mAttribute.PetType == 1 && !mAttribute.isSummoned)
        {
            //进入战场前的座位
            transform.localPosition = grid.mAttribute.position + Defines.AdmissionPosition;
        }

        // Every grid in BossGrids points back to this pet, so a lookup on any of those cells finds
        // it.
        foreach (Grid item in BossGrids)
        {
            item.pet = this;
        }

        // The pet stays hidden until admissionDelay decides its visibility.
        invisible();
        // Admission buffs are added after a one-frame delay, so they are applied once the rest of
        // Start has finished.
        Invoke("initAdmissionState", Time.deltaTime);
        idleAction();

    }

    void Update()
    {
        updateAction();
        updateArrow();
    }

    /// <summary>
    /// Runs every frame and turns the playing clip into roundState. When the clip later comes back
    /// to idle_fly or idle_stand, the stored state triggers the matching finish step once. It then
    /// drops to idle so the step does not repeat.
    /// </summary>
    void updateAction()
    {
        // After deathFinish sets hasDead, no further clip-driven callbacks fire.
        if (hasDead)
        {
            return;
        }
        if (GameController.instance.isDataSynchroning)
        {
            return;
        }
        string animationName = getAnimationName();
        // A clip named exactly "idle" asks the controller for its idle transition again.
        if (animationName == "idle")
        {
            idleAction();
        }
        // "bossAttack" is a substring match, so any clip whose name contains it counts as an
        // attack.
        if (animationName == "attack" || animationName.Contains("bossAttack"))
        {
            roundState = ERoundState.attack;
        }
        else if (animationName == "prepareAttack")
        {
            roundState = ERoundState.prepareAttack;
        }
        else if (animationName == "beAttacked" || animationName == "Defense1" || animationName == "Defense2")
        {
            roundState = ERoundState.beAttacked;
        }
        else if (animationName.Contains("skil") || animationName == "buff")
        {
            if (roundState == ERoundState.none)
            {
                isSkillFinish = false;
            }
            isSkillFinish = false;
            roundState = ERoundState.skill;
        }
        else if (animationName == "death")
        {
            roundState = ERoundState.death;
        }
        else if (animationName == "win" || animationName == "win2")
        {
            roundState = ERoundState.win;
        }
        // Only these two idle clips close a sequence, so the finish step waits until the action
        // clip has played out.
        if (animationName == "idle_fly" || animationName == "idle_stand")
        {
            if (roundState == ERoundState.skill)
            {
                roundState = ERoundState.idle;
                isSkillFinish = true;
            }
            else if (roundState == ERoundState.attack)
            {
                Debug.Log("roundState attack");
                // Normal attacks tween the model back before attackFinish. Boss attacks either
                // tween back first (gun bosses) or report to the manager straight away.
                if (!isBossAttacking)
                {
                    backFromBeAttacker();
                }
                else
                {

                    if (isGun())
                    {
                        bossBackFromBeAttacker();
                    }
                    else
                    {
                        bossAttackFinishCallBack();
                    }
                    Debug.Log("bossAttackFinishCallBack");
                }

                roundState = ERoundState.idle;
            }
            else if (roundState == ERoundState.beAttacked)
            {
                // The manager is told of the hit half a second after the clip ends.
                Invoke("beAttackFinish", 0.5f);
                roundState = ERoundState.idle;
            }
            else if (roundState == ERoundState.prepareAttack)
            {
                roundState = ERoundState.idle;
            }
            else if (roundState == ERoundState.win)
            {
                winFinish();
                roundState = ERoundState.idle;
            }
        }
        // deathFinish sets hasDead, and the early return above then keeps it from being called
        // again.
        if (animationName == "afterDeath")
        {
            deathFinish();
        }
    }

    /// <summary>
    /// Each admission state id is parsed with int.Parse and gained as a buff, so a non-numeric
    /// state_id throws.
    /// </summary>
    void initAdmissionState()
    {
        foreach (SystemStruct.StateProperty item in mAttribute.staticAttribute.admissionStateQueue)
        {
            gainNewBuff(int.Parse(item.state_id));
        }
    }

    #region public api

    /// <summary>
    /// previousHP lets the bar animate from the value held before the change.
    /// </summary>
    public void HpAnim(float damageValue, float previousHP = 0)
    {
        hpAnim.Anim(this, damageValue, previousHP);
    }

    public void ShowCombo()
    {
        comboAnim.showCombo(this);
    }

    /// <summary>
    /// Does nothing without a combo animation. Otherwise it releases the combo and the attackers'
    /// swords and stops the arrow rotation set by ShowSword. Arrows are restored only for a pet
    /// that is alive and visible.
    /// </summary>
    public void ReleaseCombo()
    {
        if (comboAnim == null)
        {
            return;
        }
        comboAnim.release();
        releaseAttackersSword();
        flagArrowRotate = false;
        if (!hasDead && isVisible)
        {
            recoveryArrows();
        }
    }

    /// <summary>
    /// The change is old HP minus new HP, e.g. 100 going to 80 animates 20. Both values are
    /// truncated to int, and HP is written after the animation call.
    /// </summary>
    public void SetHP(float newHP)
    {
        int damage = mAttribute.HP - (int)newHP;
        HpAnim(damage);

        mAttribute.HP = (int)newHP;
    }

    /// <summary>
    /// Negative damage heals. HP is capped at MaxHP but not floored at zero.
    /// </summary>
    public void SetDamage(float damage, Grid targetGrid = null)
    {
        int damageValue = (int)damage;

        float previousHP = mAttribute.HP;

        // Example: HP 90, MaxHP 100, damage -25 gives 115, which is clamped to 100.
        if (mAttribute.HP - damageValue > mAttribute.MaxHP)
        {
            mAttribute.HP = mAttribute.MaxHP;
        }
        else
        {
            mAttribute.HP = mAttribute.HP - damageValue;
        }

        if (damage < 0)
        {
            HeartAnimation.create(this);
        }
        HpAnim(damageValue, previousHP);

        // Only registers the death with the manager and plays the death effect. The death clip
        // itself is started later by beAttackFinish.
        if (mAttribute.HP <= 0)
        {
            GetPetManager().addDeath(this);
            new DeathPE().show(this);
        }


        //number
        string number = damageValue < 0 ? "+" + Mathf.Abs(damageValue).ToString() : damageValue.ToString();
        // The number appears over the given target grid, or over the pet itself when no grid is
        // given.
        Vector3 numberPosition = targetGrid == null ? cacheTransform.localPosition : targetGrid.mAttribute.position;
        Number.ShowDamage(numberPosition, number);
    }

    /// <summary>
    /// Only BossType 1 scales the model's grandparent to 1.2; prepareAttack calls this before the
    /// prepare clip.
    /// </summary>
    public void Largen()
    {
        Transform modelparent = Model.parent.parent;
        if (mAttribute.BossType == 1)
        {
            modelparent.transform.localScale = Vector3.one * 1.2f;
        }
    }

    /// <summary>
    /// Resets that same transform to unit scale for every type except BossType 2.
    /// </summary>
    public void toNormalSize()
    {
        if (mAttribute.BossType == 2)
        {
            return;
        }
        Model.parent.parent.localScale = Vector3.one;
    }

    /// <summary>
    /// Hiding and then showing the sword creator restarts its display with the current attackable
    /// targets. flagArrowRotate stays on until ReleaseCombo.
    /// </summary>
    public void ShowSword()
    {
        if (GameController.instance.isDataSynchroning)
        {
            return;
        }
        if (mAttribute.BossType == 2)
        {
            return;
        }
        swordCreator.beattackerList = petStructCanAttack;
        swordCreator.ShowSelf(false);
        swordCreator.ShowSelf(true);
        flagArrowRotate = true;
    }

    /// <summary>
    /// The attribute effect is removed even when no visual child named "state" plus the id is
    /// found. The visual is detached from the state manager before its object is released.
    /// </summary>
    public override void releaseBuff(int stateID)
    {
        Transform state = GameBase.sim.search(transform, "state" + stateID.ToString());
        removeStateWorkOnAttribute(stateID.ToString());
        if (state != null)
        {
            petStateManager.remove(state.gameObject);
            MemoryManager.release(state.gameObject, false);
        }
    }
    #endregion

    #region public

    /// <summary>
    /// Pets with a defense type above zero get the HuzhaoBeatenPE component on a new object; others
    /// get a BeatenPE. A cross hit uses the single crossAttacker, while a normal hit plays the
    /// effect once per attacker.
    /// </summary>
    public void showBeAttackedPE(bool isCross)
    {
        if (GameController.instance.isDataSynchroning)
        {
            return;
        }

        if (mAttribute.getDefenseType() > 0)
        {
            HuzhaoBeatenPE pe = new GameObject().AddComponent<HuzhaoBeatenPE>();
            if (isCross)
            {
                pe.show(crossAttacker, this);
            }
            else
            {
                foreach (Pet attacker in attackers)
                {
                    pe.show(attacker, this);
                }
            }
        }
        else
        {
            BeatenPE pe = new BeatenPE();
            if (isCross)
            {
                pe.show(crossAttacker, this);
            }
            else
            {
                foreach (Pet attacker in attackers)
                {
                    pe.show(attacker, this);
                }
            }
        }
    }
    #endregion

    #region buff

    public List<BaseBuff> buffsWillTrigger(EStateTriggerType buffEvent, int combo)
    {
        return Adapter.BuffsWillTrigger(this, buffEvent, combo);
    }

    /// <summary>
    /// The order is: record the buff through Adapter, show or merge its visual, then reapply all
    /// state effects from mAttribute.buff.stateInfo to the attributes.
    /// </summary>
    public void gainNewBuff(int buffID)
    {
        Adapter.AddBuff(this, buffID);
        showNewState(buffID);
        stateWorkOnAttribute(mAttribute.buff.stateInfo);
    }

    /// <summary>
    /// Adds the id to statesShowing, then makes sure only one visual exists per id and per non-zero
    /// state group.
    /// </summary>
    void showNewState(int stateID)
    {
        if (!statesShowing.Contains(stateID))
        {
            statesShowing.Add(stateID);
        }
        //remove the state which have same state_group
        string stateGroup = HashCenter.state(stateID.ToString()).state_group;
        foreach (GameObject state in petStateManager.GetStates())
        {
            Transform stateTransform = state.transform;
            // Child names are "state" followed by the id, so skipping five characters yields the
            // id, e.g. "state12" gives "12".
            string stateIDstr = stateTransform.name.Substring(5, stateTransform.name.Length - 5);
            SystemStruct.StateProperty _stateProperty = HashCenter.state(stateIDstr);

            // The id already has a visual, so no new object is made.
            if (int.Parse(stateIDstr) == stateID)
            {
                return;
            }

            // A group of "0" means ungrouped. Otherwise an existing visual of the same group is
            // renamed to the new id and reused. Example: state 12 in group "3" is showing and
            // state 15 of group "3" is gained, so the object becomes "state15" and 12 leaves
            // statesShowing.
            if (stateGroup != "0")
            {

                if (_stateProperty.state_group == stateGroup)
                {
                    statesShowing.Remove(int.Parse(stateIDstr));
                    stateTransform.name = "state" + stateID.ToString();
                    return;
                }
            }
        }

        // The new visual is parented under the pet with the naming scheme that releaseBuff and
        // restoreBuffShowing search for.
        GameObject newState = new StatePE().create(this, stateID.ToString());
        petStateManager.add(newState);
        newState.name = "state" + stateID.ToString();

        newState.transform.parent = transform;
    }
    #endregion

    #region action

    /// <summary>
    /// Moves the model part of the way toward the current target and then starts the attack clip.
    /// </summary>
    protected void runToBeAttacker()
    {
        //修正第一次攻击时的选择位置
        modelPositionBeforeAttack = Vector3.zero;
        // modelPositionBeforeAttack is reset to zero, so the later return tween ends at the
        // model's local origin.
        Vector3 direction = Vector3.zero;

        Vector3 start = cacheTransform.localPosition;
        Vector3 end = currentBeAttacker.cacheTransform.localPosition;

        // The default moves 0.3 of the way forward. A gun user uses -0.12, which steps back, and a
        // pao unit stays put at 0. Bosses halve the value, e.g. a gun boss uses -0.06.
        float percent = 0.3f;

        if (GunTable.isUsingGun(this))
        {
            percent = -0.12f;
        }
        if (isPao())
        {
            percent = 0;
        }

        if (isBoss())
        {
            percent *= 0.5f;
        }

        Vector3 translate = GameBase.sim.lerp(start, end, percent);
        direction = translate - start + modelPositionBeforeAttack;

        // The position is set to the end point at once, while the 0.1 tween runs from the saved
        // start and then calls attackAnim by name. An LSword unit skips the tween and attacks
        // immediately.
        modelParent.localPosition = direction;
        if (isLSword())
        {
            attackAnim();
        }
        else
        {
            Animation3D.create(modelParent, modelPositionBeforeAttack, direction, 0.1f, "attackAnim", cacheGameObject, false);
        }
    }

    /// <summary>
    /// Unlike runToBeAttacker, this keeps the model's current offset as the base and uses -0.3 for
    /// guns, which becomes -0.15 after boss halving. Only gun bosses tween before the clip.
    /// </summary>
    protected void bossRunToBeAttacker()
    {
        Debug.Log("boss runToBeAttacker");
        //修正第一次攻击时的选择位置
        modelPositionBeforeAttack = modelParent.transform.localPosition;
        Vector3 direction = Vector3.zero;

        Vector3 start = cacheTransform.localPosition;
        Vector3 end = currentBeAttacker.cacheTransform.localPosition;

        float percent = 0.3f;

        bool isBossGun = isGun();
        bool isBossPao = isPao();

        if (isBossGun)
        {
            percent = -0.3f;
        }
        if (isBossPao)
        {
            percent = 0;
        }

        if (isBoss())
        {
            percent *= 0.5f;
        }

        Vector3 translate = GameBase.sim.lerp(start, end, percent);
        direction = translate - start + modelPositionBeforeAttack;

        modelParent.localPosition = direction;
        if (isBossGun)
        {
            Animation3D.create(modelParent, modelPositionBeforeAttack, direction, 0.1f, "bossAttackAnim", cacheGameObject, false);
        }
        else
        {
            bossAttackAnim();
        }
    }

    /// <summary>
    /// Snaps the model to its saved offset and tweens from where it stood back to that offset over
    /// 0.05, then calls attackFinish.
    /// </summary>
    protected void backFromBeAttacker()
    {
        Vector3 start = modelParent.transform.localPosition;
        Vector3 end = modelPositionBeforeAttack;

        modelParent.localPosition = end;
        Animation3D.create(modelParent, start, end, 0.05f, "attackFinish", cacheGameObject, false);
    }

    /// <summary>
    /// Same return movement as backFromBeAttacker, but it ends by reporting the boss attack to the
    /// manager.
    /// </summary>
    protected void bossBackFromBeAttacker()
    {
        Vector3 start = modelParent.transform.localPosition;
        Vector3 end = modelPositionBeforeAttack;

        modelParent.localPosition = end;
        Animation3D.create(modelParent, start, end, 0.05f, "bossAttackFinishCallBack", cacheGameObject, false);
    }

    /// <summary>
    /// Pairs with endBossAttack. It saves the model offset so endBossAttack can restore it, and
    /// resets the boss attack index.
    /// </summary>
    public void beginBossAttack()
    {
        isBossAttacking = true;
        bossPositionBeforeAttack = modelParent.transform.localPosition;
        resetBossAtk();
    }

    public void endBossAttack()
    {

        Vector3 end = bossPositionBeforeAttack;
        modelParent.localPosition = end;

        bossAttackFinish();
    }

    private void bossAttackFinish()
    {
        isBossAttacking = false;
    }

    public void idleAction()
    {
        ac.transitToIdleAnimation();
    }

    /// <summary>
    /// During data sync, no movement happens and attackFinish still reports after its 0.2 second
    /// wait. Otherwise the run starts and the attack statistics are released.
    /// </summary>
    public void attackAction()
    {
        if (GameController.instance.isDataSynchroning)
        {
            attackFinish();
            return;
        }

        runToBeAttacker();

        statisticsRelease();
    }

    public void bossAttackAction()
    {
        bossRunToBeAttacker();

        statisticsRelease();
    }

    /// <summary>
    /// Reached by name from the run tween, or called directly for LSword units. Pao units start the
    /// clip 0.2 seconds after the effect and sound.
    /// </summary>
    void attackAnim()
    {
        new AttackPE().show(this);
        playAttackSound();
        if (isPao())
        {
            Invoke("attackAnimation", 0.2f);
        }
        else
        {
            attackAnimation();
        }
    }

    void attackAnimation()
    {
        ac.transitToAttackAnimation();
    }


    /// <summary>
    /// The sound timing depends on the unit. Pao units delay it 0.75 seconds, and a boss LGun on
    /// attack index 2 delays it 0.6 seconds. All others play it at once, and the boss clip always
    /// starts immediately.
    /// </summary>
    void bossAttackAnim()
    {
        Debug.Log("boss attackAnim");
        new BossAttackPE().show(this);

        if (!isPao())
        {
            if (isBoss() && isLGun() && ac.bossAtkIndex == 2)
            {
                Invoke("playAttackSound", 0.6f);
            }
            else
            {
                playAttackSound();
            }
        }
        else
        {
            Invoke("playAttackSound", 0.75f);
        }

        ac.transitToBossAttackAnimation();
    }

    void playAttackSound()
    {
        FightSound.GetInstance().attackSound(mAttribute.staticAttribute.pet_model);
    }

    public void resetBossAtk()
    {
        ac.resetBossAtk();
    }

    /// <summary>
    /// Starts admission after a one-frame delay.
    /// </summary>
    public void admission()
    {
        Invoke("admissionDelay", Time.deltaTime);
    }

    /// <summary>
    /// Hides opponent pets inside fog or under an invisible state, and shows all others, before
    /// choosing how the unit enters.
    /// </summary>
    void admissionDelay()
    {
        float speed = 0.5f;
        //hide
        if (isOpponentPet() && (isAroundFog || mAttribute.isStateInvisible))
        {
            invisible();
        }
        else
        {
            visible();
        }

        //begin
        if (mAttribute.PetType == 1)
        {
            if (Cloud.instance.isFirstScreen() || Cloud.instance.subLevelInformation().is_init == "1")
            {
                if (GameController.instance.isDataSynchroning)
                {
                    Animation3D.create(cacheTransform, cacheTransform.localPosition, grid.mAttribute.position, speed, "admissiionCallback", cacheGameObject, false);
                }
                else
                {
                    Animation3D.create(cacheTransform, cacheTransform.localPosition, grid.mAttribute.position, speed, "admissiionCallback", cacheGameObject, false);
                }

                if (mAttribute.isLeader && GetPetManager().getPets().Count > 1)
                {
                    if (GameController.instance.isDataSynchroning)
                    {
                        notifyManagerAdmissionFinish();
                    }
                    else
                    {
                        Invoke("notifyManagerAdmissionFinish", 0.3f);
                    }
                }
                moveAction();
            }
            else
            {
                admissionWithoutMove();
            }
        }
        else if (mAttribute.BossType == 2)
        {
            // BossType 2 plays the scale-in entry and shows its boss name.
            bossAdmission();
            BossName.init(this);
        }
        else
        {
            if (GameController.instance.isDataSynchroning)
            {
                admissiionCallback();
            }
            else
            {
                // Other units first step 0.744 along z over 0.28, then monsterNormalAdmission
                // moves them onto their grid with smoke. During sync they finish straight away.
                Animation3D.create(cacheTransform, cacheTransform.localPosition, cacheTransform.localPosition
                                    + new Vector3(0, 0, 0.744f), 0.28f, "monsterNormalAdmission", cacheGameObject, false);
            }
        }
    }

    void admissionWithoutMove()
    {
        Invoke("admissiionCallback", 1.2f);
    }

    /// <summary>
    /// Grows from 0.2 to 2.2, then bossAdmission2 settles to 2.0, each step with a 1.0 argument,
    /// before admission completes.
    /// </summary>
    void bossAdmission()
    {
        Animation3D.scale(cacheTransform, new Vector3(0.2f, 0.2f, 0.2f), new Vector3(2.2f, 2.2f, 2.2f), 1.0f, "bossAdmission2", cacheGameObject);
    }

    void bossAdmission2()
    {
        Animation3D.scale(cacheTransform, Vector3.one * 2.2f, Vector3.one * 2.0f, 1.0f, "admissiionCallback", cacheGameObject);
    }

    /// <summary>
    /// Ends every admission path. It tells the manager, shows the arrow only for pets that are not
    /// hidden, re-aims BossType 2 and returns to idle.
    /// </summary>
    void admissiionCallback()
    {
        notifyManagerAdmissionFinish();
        if (isAroundFog || mAttribute.isStateInvisible)
        {

        }
        else
        {
            arrowControl.ShowArrowDirection(this);
        }
        if (mAttribute.BossType == 2)
        {

            adjustAngle(EDirection.none, true, false);
        }
        idleAction();
    }

    void notifyManagerAdmissionFinish()
    {
        GetPetManager().admissionCallback(this);
    }

    /// <summary>
    /// Smoke is created at the pet's grid position only when the pet is not hidden.
    /// </summary>
    void showSmoke()
    {
        if (isAroundFog || mAttribute.isStateInvisible)
        {

        }
        else
        {
            GameObject ps = ResourceCenter.create("fx_012", "smoke");
            ps.transform.localPosition = grid.mAttribute.position;
        }
    }

    void monsterNormalAdmission()
    {
        Animation3D.create(cacheTransform, cacheTransform.localPosition, grid.mAttribute.position, 0.28f, "admissiionCallback", cacheGameObject, false);
        showSmoke();
    }

    public void showComboDisappear()
    {
        ComboDisappearAnimation.init(this);
    }

    /// <summary>
    /// Effects start now and the hit clip after beAttackDelay. The delay defaults to 0.25 and
    /// becomes 0.6 when an attacking LSword boss is on attack index 0 or 2. For a normal hit this
    /// only applies when it is the sole attacker. A defense type above zero removes the delay, and
    /// the cross effect on the friend gets the same delay.
    /// </summary>
    public void beAttackedAction(bool isCross = false, Pet crossBeAttackedFriend = null)
    {
        if (GameController.instance.isDataSynchroning)
        {
            beAttackFinish();
            return;
        }

        float beAttackDelay = 0.25f;
        if (isCross)
        {
            if (crossAttacker.isBoss() && crossAttacker.isBossAttacking && crossAttacker.isLSword())
            {
                if (crossAttacker.ac.bossAtkIndex == 2)
                {
                    beAttackDelay = 0.6f;
                }
                else if (crossAttacker.ac.bossAtkIndex == 0)
                {
                    beAttackDelay = 0.6f;
                }
            }
        }
        else
        {
            if (attackers.Count == 1 && attackers[0].isBoss()
                && attackers[0].isBossAttacking)
            {
                Pet attacker = attackers[0];
                if (attacker.isLSword())
                {
                    if (attacker.ac.bossAtkIndex == 2)
                    {
                        beAttackDelay = 0.6f;
                    }
                    else if (attacker.ac.bossAtkIndex == 0)
                    {
                        beAttackDelay = 0.6f;
                    }
                }
            }

        }

        if (mAttribute.getDefenseType() > 0)
        {
            beAttackDelay = 0;
        }

        Invoke("beAttackedActionDelay", beAttackDelay);

        showBeAttackedPE(isCross);

        if (isCross && crossBeAttackedFriend != null)
        {
            new CrossPE().show(crossAttacker, crossBeAttackedFriend, beAttackDelay);
        }
    }

    /// <summary>
    /// Plays the defense clip for the pet's defense type, or the plain hit clip. updateAction then
    /// sees that clip and later calls beAttackFinish.
    /// </summary>
    public void beAttackedActionDelay()
    {

        if (mAttribute.getDefenseType() > 0)
        {
            ac.transitToDefenseAnimation(mAttribute.getDefenseType());
        }
        else
        {
            ac.transitToBeAttackedAnimation();
        }
    }

    public void moveAction()
    {
        if (GameController.instance.isDataSynchroning)
        {
            return;
        }
        ac.transitToMoveAnimation();
    }

    /// <summary>
    /// During sync, this goes straight to deathFinish. Otherwise it may play the HuzhaoBreakPE
    /// effect, then plays the death clip, updates the coin count and calls removeTuijinqi on
    /// PetModel.
    /// </summary>
    public void deathAction()
    {
        if (GameController.instance.isDataSynchroning)
        {
            deathFinish();
            return;
        }

        if (mAttribute.getDefenseType() > 0)
        {
            HuzhaoBreakPE pe = new GameObject().AddComponent<HuzhaoBreakPE>();
            pe.show(this);
        }

        ac.transitToDeathAnimation();
        GameUIController.instance.changeCoinNum(this);
        GetComponent<PetModel>().removeTuijinqi();
    }

    public void skillAction()
    {
        if (GameController.instance.isDataSynchroning)
        {
            return;
        }
        ac.transitToSkillAnimation(currentSkill);
    }

    /// <summary>
    /// Resets the facing before the win clip; updateAction calls winFinish when the clip returns to
    /// idle.
    /// </summary>
    public void winAction()
    {
        adjustAngle(EDirection.none, true, false);
        ac.transitToWinAnimation();
    }

    /// <summary>
    /// A PetType 1 unit with SkillCD below zero ignores the request. Auto-launch skills fire now,
    /// while others enter the range and highlight states instead.
    /// </summary>
    public void prepareSkill(SkillInformation skillInfo)
    {
        if (mAttribute.PetType == 1 && mAttribute.SkillCD < 0)
        {
            return;
        }
        currentSkill = skillInfo;
        if (skillInfo.autoLaunch)
        {
            launchSkill();
        }
        else
        {
            SkillRangeState.GetInstance().Enter(skillInfo);
            SkillHighlightState.GetInstance().Enter(this);
        }
    }

    #endregion

    #region skill

    void skillCloseUp()
    {
        closeupTransition();
    }

    /// <summary>
    /// Head clicks stay disabled until closeupTransitionCallback. The closeup starts 0.3 seconds
    /// plus one frame after the transition begins.
    /// </summary>
    void closeupTransition()
    {
        GameUIController.instance.uiHead.isHeadClickEnable = false;
        CloseupTransition.init().type = CloseupTransition.EAnim.Begin;
        Invoke("closeup", 0.3f + Time.deltaTime);
    }

    /// <summary>
    /// The enemy model is taken from the first defense pet, so that list needs at least one entry.
    /// The main camera is closed until skillCloseupCallback reopens it.
    /// </summary>
    void closeup()
    {
        CloseUp closeup = CloseUp.create(currentSkill.skillProperty.skill_fx);
        closeup.callback = skillCloseupCallback;
        closeup.PetModelName = mAttribute.staticAttribute.pet_model;
        Pet enemy = GetPetManager().defensePets()[0];
        closeup.EnemyModelName = enemy.mAttribute.staticAttribute.pet_model;
        closeup.skillInfo = currentSkill;

        Environments.instance.closeCamera();
    }

    void skillCloseupCallback()
    {
        Environments.instance.openCamera();
        CloseupTransition.init().type = CloseupTransition.EAnim.End;
        Invoke("closeupTransitionCallback", 0.3f);
    }

    /// <summary>
    /// Restores head clicks and the boss or fight music for the stage, leaves the time-scale state
    /// and clears the highlight, then runs skillResult.
    /// </summary>
    void closeupTransitionCallback()
    {
        GameUIController.instance.uiHead.isHeadClickEnable = true;
        if (Cloud.instance.isBossLevel())
        {
            MusicController.Instance.PlayBoss(UIClass.CurrentStageID.ToString());
        }
        else
        {
            MusicController.Instance.PlayFight(UIClass.CurrentStageID.ToString());
        }

        TimeScaleState.GetInstance().Enter(false);
        //release highlight
        releaseSkillHL();
        skillResult();
    }

    /// <summary>
    /// Opponent pets in PVE or PVEVIDEO mode reset SkillCD from the static skill_cd. Closeup skills
    /// go through the transition chain, which ends in skillResult. Other skills play their clip
    /// now, or are marked finished at once when deathWithBuff is set, and run skillResult
    /// immediately.
    /// </summary>
    public void launchSkill()
    {
        if (isOpponentPet())
        {
            if (GameController.instance.FightMode == EFightMode.PVE
                || GameController.instance.FightMode == EFightMode.PVEVIDEO)
            {
                mAttribute.SkillCD = int.Parse(mAttribute.staticAttribute.skill_cd);
            }
        }
        if (GameBase.analysis.isCloseupSkill(currentSkill))
        {
            skillCloseUp();
        }
        else
        {

            if (!deathWithBuff)
            {
                skillAction();
            }
            else
            {
                isSkillFinish = true;
            }
            skillResult();
        }
    }

    /// <summary>
    /// Runs two seconds after skillResult. Cancelling first keeps a single sendSkillFinish poll
    /// running every 0.1 seconds.
    /// </summary>
    public void skillFinishCallback()
    {
        if (GameController.instance == null)
        {
            return;
        }
        CancelInvoke("sendSkillFinish");
        InvokeRepeating("sendSkillFinish", 0, 0.1f);

    }

    /// <summary>
    /// Closeup skills count as finished at once, and others wait for isSkillFinish. Once done, it
    /// reports to the manager, refreshes weather and path finding for summon results, releases a
    /// dead pet and stops the poll.
    /// </summary>
    void sendSkillFinish()
    {
        bool isExcute = false;
        if (GameBase.analysis.isCloseupSkill(currentSkill))
        {
            isExcute = true;
        }
        else
        {
            if (isSkillFinish)
            {
                isExcute = true;
            }
        }

        if (!isExcute)
        {
            return;
        }

        Debug.Log("123");
        GetPetManager().skillFinishCallback(this, currentSkill.skillProperty.skill_id);

        if (currentSkill.skillTarget.result == SkillResult.SummonPet ||
            currentSkill.skillTarget.result == SkillResult.SummonWeather || currentSkill.skillTarget.result == SkillResult.SummonEvent)
        {
            GameController.instance.gameManager.weatherController.updateWeather();
            Adapter.pathFinding();
        }

        if (hasDead)
        {
            release();
        }
        CancelInvoke("sendSkillFinish");
    }

    /// <summary>
    /// Starts the same 0.1 second finish poll as skillFinishCallback.
    /// </summary>
    void noneTargetSkillFinishCallback()
    {
        if (GameController.instance == null)
        {
            return;
        }
        Debug.Log("none target skill finish callback ");
        CancelInvoke("sendSkillFinish");
        InvokeRepeating("sendSkillFinish", 0, 0.1f);

    }

    public void releaseSkillHL()
    {
        SkillHighlightState.GetInstance().Exit();
    }

    public void releaseSkillBG()
    {
        SkillRangeState.GetInstance().Exit();
    }
    #endregion
    #region attack

    /// <summary>
    /// During sync, this reports at once. Otherwise it enlarges the pet, plays the prepare clip and
    /// reports after 0.4 seconds.
    /// </summary>
    public void prepareAttack()
    {
        if (GameController.instance.isDataSynchroning)
        {
            prepareAttackFinish();
            return;
        }
        Largen();
        ac.transitToPrepareAttackAnimation();
        Invoke("prepareAttackFinish", 0.4f);
    }
    #endregion

    #region api
    void prepareAttackFinish()
    {
        GetPetManager().prepareAttackFinishCallback(this);
    }

    /// <summary>
    /// Reached by name from the return tween or from a synced attack. The manager hears of it 0.2
    /// seconds later.
    /// </summary>
    void attackFinish()
    {
        Invoke("attackFinishProtect", 0.2f);
    }

    void attackFinishProtect()
    {
        GetPetManager().attackFinishCallback(this);
    }

    /// <summary>
    /// Returns quietly when no GameController instance exists.
    /// </summary>
    void bossAttackFinishCallBack()
    {
        if (GameController.instance == null)
        {
            return;
        }
        GetPetManager().bossAttackFinishCallback(this);
    }

    /// <summary>
    /// Reports the hit first, then starts the death sequence if HP has reached zero or below.
    /// </summary>
    void beAttackFinish()
    {
        GetPetManager().beAttackedFinishCallback(this);
        if (mAttribute.HP <= 0)
        {
            deathAction();
        }
    }

    /// <summary>
    /// Setting hasDead stops updateAction. The manager is told after one frame during sync, or
    /// after 0.3 seconds otherwise.
    /// </summary>
    void deathFinish()
    {
        hasDead = true;

        if (GameController.instance.isDataSynchroning)
        {
            Invoke("deathFinishDelay", Time.deltaTime);
            Debug.Log("deathFinishDelay");
        }
        else
        {
            Invoke("deathFinishDelay", 0.3f);
            Debug.Log("deathFinishDelay");
        }
    }

    void deathFinishDelay()
    {
        GetPetManager().deathFinishCallback(this);
    }

    public void moveFinish()
    {
        GetPetManager().moveFinishCallback(this);
    }

    public void winFinish()
    {
        GetPetManager().winCallback(this);
    }

    #endregion

    #region

    /// <summary>
    /// Zero is ignored. Any other value becomes negative damage, e.g. 15 calls SetDamage(-15),
    /// which heals and shows "+15".
    /// </summary>
    public void stealBlood(int bloodValue)
    {
        if (bloodValue != 0)
        {
            SetDamage(-bloodValue);
        }
    }

    /// <summary>
    /// Leaves the range state, enters the result state for the current skill and shows the boss
    /// skill name. Two seconds later skillFinishCallback starts polling for the end.
    /// </summary>
    void skillResult()
    {
        SkillRangeState.GetInstance().Exit();
        SkillResultState.GetInstacne().Enter(currentSkill);

        BossSkillName.init(this, currentSkill);
        //动作等待
        Invoke("skillFinishCallback", 2f);
    }

    /// <summary>
    /// Removes every child whose name matches "state" from the manager and releases it, then
    /// rebuilds the visuals from the given id list through showNewState.
    /// </summary>
    public void restoreBuffShowing(System.Collections.Generic.List<int> states)
    {
        //clear
        System.Collections.Generic.List<Transform> states_ = GameBase.sim.fuzzySearch(cacheTransform, "state");

        while (states_.Count != 0)
        {
            Transform state = states_[0];
            states_.RemoveAt(0);
            petStateManager.remove(state.gameObject);
            GameBase.sim.release(state);
        }

        //recovery
        foreach (int t in states)
        {
            showNewState(t);
        }
    }


    /// <summary>
    /// Pending Invokes are cancelled first so no delayed callback runs on a released pet. The grid
    /// link, components, sword creator and boss grid edges are freed before the pet's own object.
    /// </summary>
    public void release()
    {
        CancelInvoke();

        comboAnim.release();

        //release stand on grid
        grid.pet = null;
        GetComponent<BaseMovement>().release();
        GetComponent<BloodValue>().release();
        comboPower.release();
        atkStatistics.release();
        if (swordCreator != null)
        {
            MemoryManager.release(swordCreator.gameObject, true);
        }

        //release state edge on map
        foreach (Grid item in BossGrids)
        {
            item.releaseEdge();
        }

        //release self
        MemoryManager.release(cacheGameObject, true);
    }
    #endregion
}
