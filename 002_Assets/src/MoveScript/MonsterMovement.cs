/*
 * Drives a monster's moves on the grid. Touching the monster only previews its reachable grids.
 * Real moves arrive through autoMove, which turns the model toward the target column, animates it
 * there and passes the method name "moveEnd" to Animation3D.create. moveEnd clears the hints,
 * finishes the pet's move, logs the move and updates the grid table with the stored target and
 * direction. checkFog can reveal the monster before it moves, and checkFogMoveEnd hides it
 * afterwards when every grid it stands on is fogged. toGrid and monsterDirection carry state from
 * autoMove to moveEnd.
 */
using UnityEngine;

using System.Collections.Generic;

public class MonsterMovement : BaseMovement
{

    public bool isActive = false;

    private Grid toGrid;
    protected Transform cachedTS;
    private EDirection monsterDirection = EDirection.none;

    /// <summary>
    /// Called by Unity before the first frame. It registers this component with TouchDispatcher,
    /// which BaseMovement.release later undoes.
    /// </summary>
    void Start()
    {
        petControlled = GetComponent<Pet>();
        TouchDispatcher.GetInstance().EnableTouch(this);
        cachedTS = this.transform;
    }

    #region override

    public override void touchBegan(Vector3 touchpos)
    {
        base.touchBegan(touchpos);
        // A monster near fog, an invisible one, or one touched outside the skill or buff phase
        // shows nothing.
        if (petControlled.isAroundFog)
            return;

        if (petControlled.mAttribute.isStateInvisible)
            return;

        if (isTouchEnabled() == false)
            return;
        // The preview only appears before the monster has moved this round, and only when the
        // player has pet control or the fight is PVP.
        if (petControlled.roundState == 0 || petControlled.roundState == ERoundState.roundStart)
        {
            if (GameController.instance.isPetControl||GameController.instance.FightMode == EFightMode.PVP)
            {
                showPath();
            }
        }
    }

    public override void touchMoved(Vector3 touchpos)
    {
        base.touchMoved(touchpos);
    }

    public override void touchEnded(Vector3 touchpos)
    {
        base.touchEnded(touchpos);
        // Lifting the finger or double clicking always removes the preview, since touching a
        // monster never moves it.
        clearPath();
    }

    public override void doubleClick(Vector3 touchpos)
    {
        base.doubleClick(touchpos);
        clearPath();
    }

    #endregion

    #region monster move

    public void autoMove(Grid newGrid)
    {
        // During data synchronisation the move goes through autoMove_DS, which skips the fog
        // checks.
        if (GameController.instance.isDataSynchroning)
        {
            autoMove_DS(newGrid);
            return;
        }
        // toGrid must be set before checkFog, which reads toGrid.gridNum.
        toGrid = newGrid;
        checkFog();
        petControlled.MoveCount++;

        // The path is shown unless both the start grid and the target grid are fogged.
        if (newGrid.mAttribute.flagFog==false || petControlled.grid.mAttribute.flagFog==false)
        {
            showPath();
        }

        // A smaller target column faces leftDown; an equal or larger one faces rightDown. For
        // example, moving from column 3 to column 2 gives leftDown.
        if (newGrid.Column < petControlled.grid.Column )
        {
            petControlled.adjustAngle(EDirection.leftDown, true, false);
            monsterDirection = EDirection.leftDown;
        }
        else
        {
            petControlled.adjustAngle(EDirection.rightDown, true, false);
            monsterDirection = EDirection.rightDown;
        }

        Vector3 newPos = newGrid.mAttribute.position;
        // BossType 2 targets are offset by (1.29, 0, -1.24), the same x/z offset showPath uses as
        // the boss tween start.
        if (petControlled.mAttribute.BossType == 2)
        {
            newPos = newGrid.mAttribute.position + new Vector3(1.29f,0,-1.24f);
        }
        this.animProtect();
        Animation3D.create(cachedTS, cachedTS.localPosition, newPos, "moveEnd", false);
    }

    public void moveEnd()
    {
        clearPath();
        bool showCombofinish = false;

        if (showCombofinish)
        {
            showCombo();
        }
        else 
        {
            petControlled.moveFinish();
        }

        // Uses toGrid, so it must run before toGrid is reassigned by another move.
        checkFogMoveEnd();
        // Logs move command type 2 from the pet's grid to toGrid. This happens before
        // updatePetGridTable is called with the target.
        Video.instance.noteCommand(2, "move", petControlled.grid.gridNum, toGrid.gridNum);
        GameController.instance.gameManager.updatePetGridTable(toGrid, petControlled, monsterDirection);

        TutorialArrow.release();
    }
    // data synchron update
    void autoMove_DS(Grid newGrid)
    {
        // Unlike autoMove, this path skips the fog checks and always shows the path. Its animation
        // uses Time.deltaTime as a timing argument and names this gameObject as the callback
        // receiver.
        petControlled.MoveCount++;
        showPath();

        if (newGrid.Column < petControlled.grid.Column)
        {
            petControlled.adjustAngle(EDirection.leftDown, true, false);
            monsterDirection = EDirection.leftDown;
        }
        else
        {
            petControlled.adjustAngle(EDirection.rightDown, true, false);
            monsterDirection = EDirection.rightDown;
        }

        Vector3 newPos = newGrid.mAttribute.position;
        if (petControlled.mAttribute.BossType == 2)
        {
            newPos = newGrid.mAttribute.position + new Vector3(1.29f, 0, -1.24f);
        }
        toGrid = newGrid;
        this.animProtect();
        Animation3D.create(cachedTS, cachedTS.localPosition, newPos, Time.deltaTime,
            "moveEnd", this.gameObject, false);
    }

    /// <summary>
    /// Unlike the base ForceStop, this skips the PetType and roundState checks and does not
    /// teleport. It animates to the grid and finishes through moveEnd like a normal move.
    /// </summary>
    public override void ForceStop(Grid grid)
    {
        toGrid = grid;
        this.animProtect();
        Animation3D.create(cachedTS, cachedTS.localPosition, grid.mAttribute.position, "moveEnd", false);
    }

    /// <summary>
    /// Reveals the monster as soon as one of the grids it would stand on at toGrid is unfogged. It
    /// never hides the monster.
    /// </summary>
    private void checkFog()
    {
        if (petControlled.mAttribute.isStateInvisible)
            return;
        List<int> moveGrids = analysis.standingGrids(petControlled, toGrid.gridNum);

        foreach (int gridindex in moveGrids)
        {
            Grid canGrid = ApplicationBase.GetGrid(gridindex);
            if (canGrid.mAttribute.flagFog == false)
            {
                petControlled.isAroundFog = false;
                petControlled.visible();
                break;
            }
        }
    }

    /// <summary>
    /// Hides the monster only if all of its standing grids at toGrid are fogged, and never reveals
    /// it. For example, standing on one fogged and one clear grid leaves it as it was.
    /// </summary>
    private void checkFogMoveEnd()
    {
        if (petControlled.mAttribute.isStateInvisible)
            return;
        List<int> moveGrids = analysis.standingGrids(petControlled, toGrid.gridNum);

        bool allFog = true;
        foreach (int gridindex in moveGrids)
        {
            Grid canGrid = ApplicationBase.GetGrid(gridindex);
            if (canGrid.mAttribute.flagFog == false)
            {
                allFog = false;
            }
        }

        if (allFog == true)
        {
            petControlled.invisible();
        }
    }
    private void showCombo()
    {
        showComboCallback();
    }

    private void showComboCallback()
    {
        petControlled.moveFinish();
    }


    #endregion
}
