/*
 * Runs the fight as a stack of procedures. moveToNextProcedure pushes the current procedure and
 * enters the new one. restoreProcedure pops the last pushed procedure and calls its Exit.
 * updateProcedure executes the current procedure after the base class's update. Moving to a null
 * procedure sets end, after which all three do nothing. The class also wires Video or
 * Communication callbacks, so recorded or networked moves and skills, and PVP turn timeouts, are
 * carried out through the pets' movement components.
 */
using System.Collections.Generic;
using UnityEngine;

public class PetManagerState : PetManager
{
    /// <summary>
    /// Becomes true when a null procedure is entered; nothing here resets it.
    /// </summary>
    public bool end;
    /// <summary>
    /// Starts as a fresh instance, so the first transition pushes this initial procedure onto the
    /// stack.
    /// </summary>
    private FightProcedure procedure = new FightProcedure();
    private List<FightProcedure> procedureStack = new List<FightProcedure>();

    public PetManagerState()
    {
    }

    public override void moveToNextProcedure(FightProcedure newProcedure)
    {
        if (end == false)
        {
            // The outgoing procedure is pushed before being replaced, so restoreProcedure can
            // return to it.
            memo(procedure);
            procedure = newProcedure;

            if (procedure != null)
            {
                procedure.Enter(this);
            }
            else
            {
                end = true;
            }
        }
    }

    public override void restoreProcedure()
    {
        if (end == false)
        {
            // The restored procedure gets Exit, not Enter.
            FightProcedure restore = pop();
            procedure = restore;

            if (procedure != null)
            {
                Debug.Log("KOVALEN >>> restore procedure  :  " + procedure);
                procedure.Exit(this);
            }
        }
    }

    public override void updateProcedure()
    {
        if (end == false)
        {
            base.updateProcedure();

            if (procedure != null)
            {
                procedure.Execute(this);
            }
        }
    }

    protected override void memo(FightProcedure memoProcedure)
    {
        push(memoProcedure);
    }

    void push(FightProcedure proced)
    {
        procedureStack.Add(proced);
    }

    FightProcedure pop()
    {
        // When the stack is empty, an error is logged and PROCEDURE_fightEnd is returned instead.
        if (procedureStack.Count == 0)
        {
            Debug.LogError("KOVALEN >>>  procedure stack is empty : ");
            return ProcedureDefines.PROCEDURE_fightEnd;
        }

        // Last in, first out: after pushing A and then B, pops return B, then A.
        FightProcedure reg = procedureStack[procedureStack.Count - 1];
        procedureStack.RemoveAt(procedureStack.Count - 1);
        return reg;
    }

    public FightProcedure PROCEDURE
    {
        get { return procedure; }
    }

    #region communication

    protected override void setCommunicationDelegate()
    {
        base.setCommunicationDelegate();
        // Replay modes route commands from Video, and PVP routes them from Communication plus the
        // countdown timeouts. Other modes keep only the base delegates.
        if (GameController.instance.FightMode == EFightMode.VIDEO || GameController.instance.FightMode == EFightMode.PVEVIDEO)
        {
            Video.instance.moveCallback = commandMove;
            Video.instance.skillCallback = commandSkill;
        }
        else if (GameController.instance.FightMode == EFightMode.PVP)
        {
            Communication.instance.moveCallback = commandMove;
            Communication.instance.skillCallback = commandSkill;
            Communication.instance.escapeCallback = commandEscape;
            CommunicationCountdown.instance.timeOutCallback = timeOutCommandMove;
            CommunicationCountdown.instance.opponentTimeOutCallback = oppenentTimeOutCommandMove;
        }
    }
    protected override void commandMove(int from, int to)
    {
        base.commandMove(from, to);

        Grid fromGrid = GetGrid(from);
        Grid toGrid = GetGrid(to);

        // A move whose source grid is missing or empty is logged and dropped.
        if (fromGrid == null)
        {
            Debug.LogError("FromGrid  is null " + from);
            return;
        }
        if (toGrid == null)
        {
            Debug.LogError("ToGrid  is null " + to);
        }

        Pet newPet = fromGrid.pet;

        if (newPet == null)
        {
            Debug.LogError("CommandMove find no pet on grid " + from);
            return;
        }
        newPet.TargetGrid = toGrid;

        // A MonsterMovement component takes precedence; otherwise PetMovement moves the pet.
        MonsterMovement monsterMovement = newPet.GetComponent<MonsterMovement>();
        PetMovement petMovement = newPet.GetComponent<PetMovement>();
        if (monsterMovement != null)
        {
            monsterMovement.autoMove(toGrid);
        }
        else
        {
            petMovement.autoMove(toGrid);
        }
    }

    protected override void commandSkill(int skillpet, int skillID)
    {
        base.commandSkill(skillpet, skillID);

        Debug.Log("skill pet " + skillpet);
        Pet skillPet = GetGrid(skillpet).pet;

        // Uses the pet's own skill by default. In replay modes, type 2 pets look up the skill by
        // skillID, while other pets reload SkillCD from skill_cd and refresh the head UI.
        SystemStruct.SkillProperty skillInfo = skillPet.mAttribute.petSkill;
        if (GameController.instance.FightMode == EFightMode.VIDEO || GameController.instance.FightMode == EFightMode.PVEVIDEO)
        {
            if (skillPet.mAttribute.PetType == 2)
            {
                skillInfo = HashCenter.skill(skillID.ToString());
            }
            else 
            {
                skillPet.mAttribute.SkillCD = int.Parse(skillPet.mAttribute.staticAttribute.skill_cd);
                GameUIController.instance.uiHead.updateSkillCD();
            }
        }
        SkillInformation skill = new SkillInformation(skillPet, skillInfo, true);
        skillQueue.Add(skill);
        prepareSkill(skill);
    }

    protected override void commandEscape()
    {
        base.commandEscape();
    }

    protected override void timeOutCommandMove()
    {
        base.timeOutCommandMove();

        // Every queued pet is forced to time out, then the first is auto-moved onto its own grid,
        // ending its move without relocating it.
        if (petQueue.Count == 0)
        {
            return;
        }
        Debug.Log("timeout --- command move : " + currentRoundQueue[0].mAttribute.PetType);
        foreach (Pet pet in petQueue)
        {
            pet.timeoutForce();
        }


        AttackDetermine.UpdateAttackInfo();
        Pet newPet = petQueue[0];
        newPet.GetComponent<PetMovement>().autoMove(newPet.grid);
    }

    protected override void oppenentTimeOutCommandMove()
    {
        base.oppenentTimeOutCommandMove();

        // Moves the first queued monster onto its own grid. Unlike the player's timeout, it calls
        // no timeoutForce.
        if (monsterQueue.Count == 0)
        {
            return;
        }

        AttackDetermine.UpdateAttackInfo();
        Pet newPet = monsterQueue[0];
        newPet.GetComponent<MonsterMovement>().autoMove(newPet.grid);
    }
    # endregion


}
