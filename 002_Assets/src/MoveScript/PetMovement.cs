/*
 * Lets the player drag their own pet across the grid. touchBegan checks that the touch hit this
 * pet and marks it moveStart. touchMoved keeps it under the finger, and touchEnded snaps it to the
 * nearest grid, keeping that grid only if it is in CanStayIndex. A double click during the drag
 * ends the move in place. autoMove and autoMove_DS animate moves that come from commands or
 * timeouts and finish in autoMoveEnd, whose name is passed to Animation3D. Moves are reported to
 * Communication and Video with oldGrid as the starting grid.
 */
using UnityEngine;

using System.Collections.Generic;

public class PetMovement : BaseMovement
{
    /// <summary>
    /// Grid the pet stood on when the touch or auto move began; used as the "from" side of reported
    /// moves.
    /// </summary>
    private Grid oldGrid;
    /// <summary>
    /// Grid chosen when a drag ends or an auto move starts; it is written to the grid table.
    /// </summary>
    protected Grid newGrid;
    /// <summary>
    /// True only after touchBegan found this pet under the finger. It is cleared again when the
    /// drag is resolved.
    /// </summary>
    protected bool isActive = false;

    protected Vector3 playerposStart;
    protected Vector3 playerposMove;
    protected Vector3 playerposEnd;

    protected Transform cachedTS;

    private Grid toGrid;
    private EDirection monsterDirection = EDirection.none;

    void Start()
    {
        petControlled = GetComponent<Pet>();
        TouchDispatcher.GetInstance().EnableTouch(this);
        this.cachedTS = this.transform;
    }

    #region override

    public override void touchBegan(Vector3 touchpos)
    {
        base.touchBegan(touchpos);

        // Touch is ignored without pet control or outside the skill and buff phases.
        if (GameController.instance.isPetControl == false)
        {
            return;
        }

        if (isTouchEnabled() == false)
            return;

        // In PVP, a pet of type 2 does not react while isPetControl is set.
        if (GameController.instance.FightMode == EFightMode.PVP)
        {
            if (petControlled.mAttribute.PetType == 1 && GameController.instance.isPetControl == false)
            {
                return;
            }
            if (petControlled.mAttribute.PetType == 2 && GameController.instance.isPetControl == true)
            {
                return;
            }
        }

        if (petControlled.mAttribute.FlagBuffHold == true)
            return;
        // The start grid and position are captured before the hit test, because playerMove and
        // selectPosition measure from them.
        oldGrid = petControlled.grid;
        playerposStart = cachedTS.localPosition;
        isActive = false;
        isTouching();
        if (isActive)
        {
            // moveStart is set before showPath, so the base class also adds the grid highlight.
            // IsInTordano is cleared so touchEnded is not skipped.
            petControlled.roundState = ERoundState.moveStart;
            petControlled.IsInTordano = false;
            showPath();
        }
    }

    public override void touchMoved(Vector3 touchpos)
    {
        if (isActive == false)
            return;
        if (petControlled.roundState != ERoundState.moveStart)
            return;

        if (isTouchEnabled() == false)
            return;

        if (GameController.instance.isPetControl == false)
        {
            return;
        }

        // Once the communication countdown has reached zero, the pet stops following the finger.
        if (CommunicationCountdown.instance && CommunicationCountdown.instance.countdownTimer == 0)
        {
            return;
        }
        base.touchMoved(touchpos);
        playerMove();
        playerposMove = cachedTS.localPosition;
    }

    public override void touchEnded(Vector3 touchpos)
    {
        // The preview is cleared first, even when the release is then ignored, so hints never
        // outlive the touch.
        clearPath();
        if (isActive == false)
            return;
        // Already placed by ForceStop, so the release must not snap the pet again.
        if (petControlled.IsInTordano)
            return;
        if (isTouchEnabled() == false)
            return;
        if (GameController.instance.isPetControl == false)
        {
            return;
        }
        if (petControlled.roundState != ERoundState.moveStart)
            return;

        base.touchEnded(touchpos);
        playerposEnd = cachedTS.localPosition;

        playerAdjustPosition();
        clearPath();
    }

    public override void doubleClick(Vector3 touchpos)
    {
        Debug.Log("----------- double click 1---------- " + gameObject.name + petControlled.roundState);
        clearPath();
        if (GameController.instance.isPetControl)
        {
            clearPath();
        }
        if (isTouchEnabled() == false)
            return;
        // A double click mid-drag cancels the move. The pet returns to its current grid and a move
        // from oldGrid to itself is reported and logged, then the double-click count is increased.
        if (petControlled.roundState == ERoundState.moveStart)
        {
            petControlled.roundState = ERoundState.moveEnd;
            petControlled.moveFinish();
            clearPath();
            petControlled.adjustAngle(EDirection.none, false, true);
            cachedTS.localPosition = petControlled.grid.mAttribute.position;
            GameController.instance.gameManager.updatePetGridTable(petControlled.grid, petControlled, EDirection.none);

            // communication
            Communication.instance.notifyMove(oldGrid.gridNum, oldGrid.gridNum);
            Video.instance.noteCommand(1, "move", oldGrid.gridNum, oldGrid.gridNum);
            Debug.Log("note command :  move " + oldGrid.gridNum);

            Recorder.instance.doubleClickTimes++;
        }
        Debug.Log("----------- double click 2---------- " + gameObject.name + petControlled.roundState);
    }

    #endregion

    #region pet move

    /// <summary>
    /// Keeps the finger's offset from the grab point. For example, with a start position of (2, 0,
    /// 3) and a finger that moved by a world offset of (1, 0, -1), the pet is placed at (3, 0, 2).
    /// </summary>
    protected void playerMove()
    {
        cachedTS.localPosition = playerposStart + Physics3D.screenToWorld(touchposMove) - Physics3D.screenToWorld(touchposStart);
    }

    private void playerAdjustPosition()
    {
        // Applies the final drag offset first, because selectPosition measures from the pet's
        // Shadow, whose position presumably follows this transform.
        cachedTS.localPosition = playerposStart + Physics3D.screenToWorld(touchposEnd) - Physics3D.screenToWorld(touchposStart);
        isActive = false;
        cachedTS.localPosition = selectPosition();
        GameController.instance.gameManager.updatePetGridTable(newGrid, petControlled,EDirection.none);
    }

    private void isTouching()
    {
        // isActive becomes true only if this exact object, compared by instance ID, is under the
        // starting touch. A null result leaves it false.
        List<GameObject> touchingObj = Physics3D.touchingObjects(touchposStart);
        if (touchingObj == null)
            return;
        foreach (GameObject obj in touchingObj)
        {
            if (obj.GetInstanceID() == this.gameObject.GetInstanceID())
            {
                isActive = true;
                break;
            }
        }
    }

    /// <summary>
    /// Finds the grid nearest the pet's shadow, starting from the current grid's distance. Because
    /// of the strict comparison, a tie keeps the current grid or the earlier one. There are three
    /// outcomes: the same grid returns to roundStart; a grid in CanStayIndex ends the move and
    /// reports it; any other grid reverts the pet to its current grid in roundStart.
    /// </summary>
    protected virtual Vector3 selectPosition()
    {
        Vector3 playerPos = petControlled.Shadow.transform.position;

        Vector3 newPos = petControlled.grid.mAttribute.position;

        float moveDistance = Vector3.Distance(playerPos, newPos);

        Grid newGrid = petControlled.grid;
        foreach (Grid grid in ApplicationBase.GetGridManager().getGrids())
        {
            Vector3 gridPos = grid.mAttribute.position;
            float tmp = Vector3.Distance(playerPos, gridPos);
            if (moveDistance > tmp)
            {
                moveDistance = tmp;
                newPos = gridPos;
                newGrid = grid;
            }
        }

        if (newGrid.gridNum == petControlled.grid.gridNum)
        {
            petControlled.roundState = ERoundState.roundStart;
            this.newGrid = petControlled.grid;
        }
        else if (petControlled.CanStayIndex.Contains(newGrid.gridNum))
        {
            petControlled.roundState = ERoundState.moveEnd;
            petControlled.moveFinish();
            this.newGrid = newGrid;
            Communication.instance.notifyMove(oldGrid.gridNum, this.newGrid.gridNum);
            Video.instance.noteCommand(1, "move", oldGrid.gridNum, this.newGrid.gridNum);
        }
        else
        {
            petControlled.roundState = ERoundState.roundStart;
            newPos = petControlled.grid.mAttribute.position;
            this.newGrid = petControlled.grid;
        }
        return newPos;
    }
    /// <summary>
    /// Unlike MonsterMovement and autoMove_DS, an equal column faces leftDown here, and no boss
    /// offset is applied.
    /// </summary>
    public void autoMove(Grid newG)
    {
        if (GameController.instance.isDataSynchroning)
        {
            autoMove_DS(newG);
            return;
        }
        petControlled.MoveCount++;
        showPath();

        if (newG.Column <= petControlled.grid.Column)
        {
            petControlled.adjustAngle(EDirection.leftDown, true, false);
            monsterDirection = EDirection.leftDown;
        }
        else
        {
            petControlled.adjustAngle(EDirection.rightDown, true, false);
            monsterDirection = EDirection.rightDown;
        }
       
        Vector3 newPos = newG.mAttribute.position;
        // oldGrid, toGrid and newGrid are set before the animation, because autoMoveEnd reads all
        // three.
        oldGrid = petControlled.grid;
        toGrid = newG;
        this.newGrid = newG;

        this.animProtect();
        Animation3D.create(cachedTS, cachedTS.localPosition, newPos, "autoMoveEnd", false);
    }

    // DataSynchron Update

    void autoMove_DS(Grid newG)
    {
        // Skips showPath. It uses the BossType 2 offset and names the pet's cached game object as
        // the callback receiver.
        Debug.LogError("pet movement : auto move ds ");
        petControlled.MoveCount++;
        if (newG.Column < petControlled.grid.Column)
        {
            petControlled.adjustAngle(EDirection.leftDown, true, false);
            monsterDirection = EDirection.leftDown;
        }
        else
        {
            petControlled.adjustAngle(EDirection.rightDown, true, false);
            monsterDirection = EDirection.rightDown;
        }
        Vector3 newPos = newG.mAttribute.position;
        if (petControlled.mAttribute.BossType == 2)
        {
            newPos = newG.mAttribute.position + new Vector3(1.29f, 0, -1.24f);
        }
        oldGrid = petControlled.grid;
        toGrid = newG;
        this.newGrid = newG;
        this.animProtect();
        Animation3D.create(cachedTS, cachedTS.localPosition, newPos, Time.deltaTime,
            "autoMoveEnd", petControlled.cacheGameObject, false);
    }
    private void autoMoveEnd()
    {
        clearPath();
        petControlled.moveFinish();
        GameController.instance.gameManager.updatePetGridTable(toGrid, petControlled, monsterDirection);
        // The facing is reset when toGrid is the pet's grid after the table update. Timeout moves,
        // which target the pet's own grid, are one such case.
        if (toGrid == petControlled.grid)
        {
            petControlled.adjustAngle(EDirection.none, false, true);
        }
        TutorialArrow.release();
        // Logs oldGrid to newGrid. The Communication notice, by contrast, sends the pet's current
        // grid as both ends.
        Video.instance.noteCommand(1, "move", oldGrid.gridNum, newGrid.gridNum);
        Communication.instance.notifyMove(petControlled.grid.gridNum, petControlled.grid.gridNum);
    }
    #endregion
}
