/*
 * Singleton that marks the cells a skill covers. Enter asks the adapter for the skill's grid
 * indices, shows a background animation on each cell that exists, and records it. Exit attaches
 * DestroySelf to every recorded animation and clears the list. Enter does nothing while game data
 * is synchronising.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillRangeState : ApplicationBase
{
    private static SkillRangeState instance;
    private List<SkillBackgroundAnim> rangeQueue = new List<SkillBackgroundAnim>();

    public SkillRangeState()
    {
    }

    public void Enter(SkillInformation skillInfo)
    {
        if (GameController.instance.isDataSynchroning)
        {
            return;
        }
        List<int> gridPderMap = Adapter.ValidSkillMap(skillInfo);
        foreach (int gridPder in gridPderMap)
        {
            Grid gridPos = GetGrid(gridPder);

            // Indices that resolve to no grid get no background.
            if (gridPos != null)
            {
                showSkillBG(skillInfo,gridPos, skillInfo.skillTarget, analysis.isFullScreenSkill(skillInfo.skiller, skillInfo.skillTarget));

            }
        }
    }

    public void Exit()
    {
        foreach (SkillBackgroundAnim sanim in rangeQueue)
        {
            if (sanim != null && sanim.gameObject != null)
            {
                // Removal is left to the DestroySelf component added to each object; null entries
                // and destroyed objects are skipped.
                sanim.gameObject.AddComponent<DestroySelf>();
            }
        }
        rangeQueue.Clear();
    }

    private void showSkillBG(SkillInformation skillInfo,Grid targetGrid, SkillTarget skillTarget,bool isFullScreen)
    {
        SkillBackgroundAnim bg= null;

        bool showBgFlag = false;
        bool isBlink = false;

        // Battlefield skills, and cells that are skill targets, get a background that rotates and
        // blinks. Other cells get one that only rotates, and only when the skill is not
        // full-screen. For a full-screen skill, a non-target cell gets nothing.
        if (skillTarget.target == ESkillTarget.BattleField)
        {
            showBgFlag = true;
            isBlink = true;
            
        }
        else if (analysis.isGridSkillTarget(skillInfo.skiller, skillTarget.target, targetGrid)) 
        {
            showBgFlag = true;
            isBlink = true;
        }
        else if(!isFullScreen)
        {
            showBgFlag = true;
            isBlink = false;
        }
        else 
        {
            showBgFlag = false;
        }

        if (!showBgFlag)
            return;

        bg = SkillBackgroundAnim.init(skillInfo, targetGrid, skillTarget.target);

        if (isBlink)
        {
            bg.animType = EAnimationTypeBlink.RotateAndBlink;
        }
        else
        {
            bg.animType = EAnimationTypeBlink.Rotate;
        }

        rangeQueue.Add(bg);
    }

    public static SkillRangeState GetInstance()
    {
        if (instance == null)
        {
            instance = new SkillRangeState();
        }
        return instance;
    }
    public void release()
    {

        instance = null;
    }
}
