/*
 * Shared movement support for a pet on the battle grid. Subclasses call showPath to spawn one hint
 * object per reachable grid index, tweened out from the pet's position, plus a highlight under the
 * pet. They call clearPath to release all of these again. The hint objects and the highlight are
 * kept in instance fields between the two calls. isTouchEnabled gates input on the pet manager's
 * current fight procedure, and ForceStop snaps the pet onto a grid and completes its move.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseMovement : TouchDelegate
{
    #region var

    // other controller or entity
    protected Pet petControlled;
    /// <summary>
    /// Read from ApplicationBase on every access. When it returns null, showPath and clearPath do
    /// nothing.
    /// </summary>
    PetManagerState petManager
    {
        get { return ApplicationBase.GetPetManager(); }
    }
    protected NumericalAnalysis analysis = ApplicationBase.analysis;
    /// <summary>
    /// The pet manager's current procedure, which isTouchEnabled compares with the ProcedureDefines
    /// phases.
    /// </summary>
    FightProcedure PROCEDURE
    {
        get
        {
            return ApplicationBase.GetPetManager().PROCEDURE;
        }
    }

    // var data
    private Transform petGridHL;
    /// <summary>
    /// Hint objects created by showPath; clearPath releases them and empties the list.
    /// </summary>
    private List<GameObject> gridsCanMove = new List<GameObject>();

    iSimple sim = new iSimple();

    #endregion

    #region override

    /// <summary>
    /// show move path
    /// </summary>
    protected void showPath()
    {
        if (petManager == null)
            return;
        // Invisible pets show no move preview.
        if (petControlled.mAttribute.isStateInvisible)
            return;

        // Set here and reset to false in clearPath, so it spans one show/clear pair.
        GameController.instance.isTouching = true;
        petManager.updateCombo(petControlled.mAttribute.PetType);
        List<int> moveGrids=new List<int>();

        // Pets with BossType 2 take their hint grids from BossMoveHint; all others use
        // CanStayIndex.
        if (petControlled.mAttribute.BossType == 2)
        {
            moveGrids = petControlled.BossMoveHint;
        }
        else 
        {
            moveGrids = petControlled.CanStayIndex;
        }
        Vector3 petpos = petControlled.grid.transform.localPosition;

        // In the tutorial, for PetType 1, action type 1 narrows the hints to the single grid index
        // in Tutorial.instance.param, and action type 2 shows no hints.
        if (Tutorial.instance.enableTutorial && petControlled.mAttribute.PetType == 1)
        {
            if (Tutorial.instance.actionType == 1 && petControlled.mAttribute.PetType == 1)
            {
                moveGrids.Clear();
                moveGrids.Add(Tutorial.instance.param);

            }
            else if (Tutorial.instance.actionType == 2 && petControlled.mAttribute.PetType == 1)
            {
                moveGrids.Clear();
            }
        }

        foreach (int gridIndex in moveGrids)
        {
            Grid gridCanMove = GameController.instance.gameManager.gridManager.getGrid(gridIndex);

            GameObject hintEffect = ResourceCenter.create("moveNewHint", "hint");

            Transform t = hintEffect.transform;
            // PetType 2 hints get a different set of three textures on their "nei", "zhong" and
            // "wai" children.
            if (petControlled.mAttribute.PetType == 2)
            {
                sim.setTexture(sim.search(t, "nei"), ResourceCenter.createTexture("010_move2_1"));
                sim.setTexture(sim.deepSearch(t, "zhong"), ResourceCenter.createTexture("010_move2_2"));
                sim.setTexture(sim.deepSearch(t, "wai"), ResourceCenter.createTexture("010_move2_3"));
            }
            // Each hint slides over 0.3 s to its grid position raised 0.05 on y. It starts at the
            // pet's grid, and for bosses at that point offset by (1.29, 0.05, -1.24).
            TweenPosition tween = TweenPosition.Begin(hintEffect, 0.3f, gridCanMove.mAttribute.position + new Vector3(0,0.05f,0));
            if (petControlled.isBoss())
            {
                tween.from = petpos + new Vector3(1.29f, 0.05f, -1.24f);
            }
            else
            {
                tween.from = petpos;
            }

            t.localScale = 208 * Vector3.one;
            gridsCanMove.Add(hintEffect);
        }

        //HighLight grid
        showHightlight();
    }

    /// <summary>
    /// clean path
    /// </summary>
    public void clearPath()
    {
        if (petManager == null)
            return;

        petManager.clearCombo();

        GameController.instance.isTouching = false;
        // Every hint is released and the list emptied, so the next showPath starts from none.
        foreach (GameObject hintEffect in gridsCanMove)
        {
            sim.release(hintEffect.transform);
        }
        gridsCanMove.Clear();

        //release highlight
        releaseHighlight();
    }

    /// <summary>
    /// teleport to new grid and move complete
    /// </summary>
    public virtual void ForceStop(Grid grid)
    {
        // PetType 2 is never snapped, and PetType 1 only while it is mid-drag in moveStart.
        if (petControlled.mAttribute.PetType == 2)
        {
            return;
        }
        if ((petControlled.mAttribute.PetType == 1) && petControlled.roundState != ERoundState.moveStart)
        {
            return;
        }
        // PetMovement.touchEnded returns early while IsInTordano is true, so a later finger
        // release does not move the pet off this grid again.
        petControlled.IsInTordano = true;
        petControlled.transform.localPosition = grid.mAttribute.position;
        clearPath();
        petControlled.moveFinish();
        GameController.instance.gameManager.updatePetGridTable(grid, petControlled, EDirection.none);
    }

    /// <summary>
    /// show gridHL
    /// </summary>
    private void showHightlight()
    {
        // The highlight appears only for non-type-2 pets in moveStart. PetMovement sets that state
        // before calling showPath, whereas MonsterMovement previews in roundStart and so gets no
        // highlight.
        if (petControlled.mAttribute.PetType == 2)
        {
            return;
        }
        if (petGridHL != null)
            return;

        if (petControlled.roundState != ERoundState.moveStart)
            return;

        petGridHL = ResourceCenter.create("moveHint", "HightLight_basemovement").transform;
        petGridHL.renderer.material.mainTexture = ResourceCenter.createTexture("highlight");

        petGridHL.localPosition = petControlled.grid.mAttribute.position;
        petGridHL.localScale = 240 * Vector3.one;

        // Paired with the headOut(…, false) call in releaseHighlight.
        GameUIController.instance.uiHead.headOut(petControlled, true);
    }

    /// <summary>
    /// release gridHL
    /// </summary>
    private void releaseHighlight()
    {
        if (petGridHL != null)
        {
            sim.release(petGridHL.transform);
        }

        petControlled.releaseMoveHL();
        GameUIController.instance.uiHead.headOut(petControlled, false);
    }

    protected bool isTouchEnabled()
    {
        // Touch is refused once every monster is dying. Otherwise it is allowed only during the
        // skill or buff phase.
        if (petManager.isMonsterAllDying())
        {
            return false;
        }
        if (PROCEDURE == ProcedureDefines.PROCEDURE_skillPhase)
        {
            return true;
        }
        if (PROCEDURE == ProcedureDefines.PROCEDURE_buffPhase)
        {
            return true;
        }
        return false;
    }

    #endregion

    public virtual  void release()
    {
        // Undoes the EnableTouch registration that the subclasses make in Start.
        if (TouchDispatcher.GetInstance() != null)
            TouchDispatcher.GetInstance().DisableTouch(this);

    }

    protected void animProtect()
    {
      
    }
}
