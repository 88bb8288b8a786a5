/*
 * Plays out a skill's results. A weather-summoning skill first spawns one weather effect. Then,
 * for each grid index from the adapter, it computes a SkillBack for the pet there, creates a
 * summon or per-target effect object, passes it the result, the skill info and the grid, and
 * starts it. Finally it shows the skill's character hint panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkillResultState : ApplicationBase
{
    private static SkillResultState instance;
    private SkillPE table = new SkillPE();
    public SkillResultState()
    {
    }

    public void Enter(SkillInformation skillInfo)
    {
        List<Skill> skillItemList = new List<Skill>();
        if (skillInfo.skillTarget.result == SkillResult.SummonWeather)
        {
            GameObject skill_weather = ResourceCenter.create("summon weather ","summon weather");
            SummonSkill weaterItem = skill_weather.AddComponent<SummonSkill>();
            weaterItem.skillInfo = skillInfo;
            skillItemList.Add(weaterItem);

            weaterItem.Effect();
        }

        List<int> gridPderMap = Adapter.ValidSkillMap(skillInfo);
        Debug.Log(skillInfo.skiller.name + " " + gridPderMap.Count);
        foreach (int gridPder in gridPderMap)
        {
            Grid gridPos = GetGrid(gridPder);
            GameObject go = null;
            Skill skillBehaviour = null;
            // A default SkillBack is kept when the cell has no grid or no pet, so effects on empty
            // cells still receive a result object.
            SkillBack skillBack = new SkillBack();
            if (gridPos != null && gridPos.pet != null)
            {
                skillBack = Adapter.SkillCalculate(gridPos.pet, skillInfo.skiller, skillInfo.skillProperty);
            }

            // Battlefield skills spawn a summon object for every index: SummonEvent gets an event
            // summon, and any other result, SummonGuardian included, gets a pet summon. Other
            // targets build the effect from the skill table, using the target pet, or null when
            // the cell is missing or empty.
            if (skillInfo.skillTarget.target == ESkillTarget.BattleField)
            {

                switch (skillInfo.skillTarget.result)
                {
                    case SkillResult.SummonEvent:
                        go = ResourceCenter.create("summon event ","summon event ");
                        skillBehaviour = go.AddComponent<SummonEventSkill>();
                        break;
                    case SkillResult.SummonGuardian:
                    default:
                        go = ResourceCenter.create("summon pet ","summon pet ");
                        skillBehaviour = go.AddComponent<SummonPetSkill>();
                        break;
                }
            }
            else
            {
                go = table.create(skillInfo.skiller, gridPos != null ? gridPos.pet : null, skillBack, gridPos, skillInfo.skillProperty);
                skillBehaviour = go.AddComponent<Skill>();
            }
            skillBehaviour.skillBack = skillBack;
            skillBehaviour.skillInfo = skillInfo;
            skillBehaviour.targetGrid = gridPos;
            go.name = "skill";
            skillBehaviour.Effect();
            // The loop ends early only after starting the effect on the skiller's own cell when
            // the skiller is a boss; later indices then get no effect. The other branches just
            // continue.
            if (skillInfo.skiller == null || gridPos == null)
            {
                continue;
            }
            else if (gridPos.pet == null)
            {
                continue;
            }
            else if (skillInfo.skiller == gridPos.pet)
            {
                if (gridPos.pet.isBoss())//boss不用等自己技能特效
                {
                    break;
                }
            }
        }

        hint(skillInfo);
    }

    private void hint(SkillInformation skillInfo)
    {
        string str = skillInfo.skillProperty.skill_character_hint;
        // No hint is shown when the text is empty or the literal "0"; each hint uses a fresh
        // SkillHintState.
        if (string.IsNullOrEmpty(str) || str == "0")
            return;

        SkillHintState hintState = new SkillHintState();
        hintState.Enter(str);

    }

    public static SkillResultState GetInstacne()
    {
        if (instance == null)
        {
            instance = new SkillResultState();
        }
        return instance;
    }

    public void release()
    {

        instance = null;
    }
}
