/*
 * Restricts drag movement to the step the tutorial expects. With the tutorial off, every touch
 * passes straight to PetMovement; otherwise Tutorial.instance.actionType decides. Action 1 lets
 * only the pet on the tutorial's grid move, and only onto the grid in param. Actions 0 and 4
 * accept any grid in CanStayIndex. Action 2 allows a touch start and a double click but no
 * dragging. Each drop that reaches grid selection reports through touchEndFeedback whether it
 * landed correctly.
 */
using UnityEngine;


public class PetMovementTutorial : PetMovement
{
    void Start()
    {
        petControlled = GetComponent<Pet>();
        TouchDispatcher.GetInstance().EnableTouch(this);
        cachedTS = this.transform;
    }

    public override void touchBegan(Vector3 touchpos)
    {
        if (Tutorial.instance.enableTutorial == false)
        {
            base.touchBegan(touchpos);
            return;
        }
        if (Tutorial.instance.actionType == -1)
        {
            return;
        }
        switch (Tutorial.instance.actionType)
        {
            case 1:
                // Action 1 only responds on the pet standing on Tutorial.instance.petGrid; other
                // pets ignore the touch.
                if (petControlled == ApplicationBase.GetGrid(Tutorial.instance.petGrid).pet)
                {
                    base.touchBegan(touchpos);
                }
                break;
            case 0:
            case 4:
                base.touchBegan(touchpos);
                break;
            case 2:
                base.touchBegan(touchpos);
                break;
        }
    }

    public override void touchMoved(Vector3 touchpos)
    {
        if (Tutorial.instance.enableTutorial == false)
        {
            base.touchMoved(touchpos);
            return;
        }
        // Action 2 and any action type not listed here ignore finger movement.
        switch (Tutorial.instance.actionType)
        {
            case 1:
                base.touchMoved(touchpos);
                break;
            case 0:
            case 4:
                base.touchMoved(touchpos);
                break;
            case 2:
                break;
        }
    }

    /// <summary>
    /// PetMovement.touchEnded is bypassed, so this skips its isTouchEnabled and pet-control checks.
    /// touchposEnd is assigned here directly from the event position.
    /// </summary>
    public override void touchEnded(Vector3 touchpos)
    {
        clearPath();
        if (isActive == false)
            return;
        if (petControlled.IsInTordano)
            return;
        if (petControlled.roundState != ERoundState.moveStart)
            return;

        Debug.Log("touch end ");
        touchposEnd = touchpos;
        playerposEnd = cachedTS.localPosition;

        playerAdjustPosition();
    }

    public override void doubleClick(Vector3 touchpos)
    {
        if (isTouchEnabled() == false)
            return;
        if (Tutorial.instance.actionType == 2
            || Tutorial.instance.actionType == 0
            || Tutorial.instance.actionType == 4)
        {
            // For actions 2, 0 and 4 the normal cancel applies, and the tutorial arrow is also
            // removed.
            base.doubleClick(touchpos);
            TutorialArrow.release();
        }
        // For action 1 a double click counts as a wrong answer, and the pet goes back to
        // roundStart.
        if (Tutorial.instance.actionType == 1)
        {
            clearPath();
            Tutorial.instance.touchEndFeedback(false);
            petControlled.roundState = ERoundState.roundStart;
        }
    }

    /// <summary>
    /// A private copy, since PetMovement's playerAdjustPosition is private and cannot be
    /// overridden. It differs only by using selectPositionTutorial.
    /// </summary>
    private void playerAdjustPosition()
    {
        cachedTS.localPosition = playerposStart + Physics3D.screenToWorld(touchposEnd) - Physics3D.screenToWorld(touchposStart);
        isActive = false;
        cachedTS.localPosition = selectPositionTutorial();
        GameController.instance.gameManager.updatePetGridTable(newGrid, petControlled, EDirection.none);
    }

    /// <summary>
    /// Same three outcomes as PetMovement.selectPosition, but without Communication or Video
    /// reports. In the condition, &amp;&amp; binds tighter than ||. For example, with action 1 and
    /// param 12, a drop on grid 12 is correct and a drop on any other grid reverts.
    /// </summary>
    protected Vector3 selectPositionTutorial()
    {
        Grid newGrid = selectGrid();
        Vector3 newPos = petControlled.grid.mAttribute.position;
        bool correctGrid = false;
        if (newGrid.gridNum == petControlled.grid.gridNum)
        {
            petControlled.roundState = ERoundState.roundStart;
            this.newGrid = petControlled.grid;
        }
        else if (Tutorial.instance.actionType == 1 && newGrid.gridNum == Tutorial.instance.param
            || (Tutorial.instance.actionType == 0 || Tutorial.instance.actionType == 4) && petControlled.CanStayIndex.Contains(newGrid.gridNum))
        {
            petControlled.roundState = ERoundState.moveEnd;
            petControlled.moveFinish();
            this.newGrid = newGrid;
            TutorialArrow.release();
            correctGrid = true;
        }
        else
        {
            petControlled.roundState = ERoundState.roundStart;
            newPos = petControlled.grid.mAttribute.position;
            this.newGrid = petControlled.grid;
        }
        Debug.Log("touch feed back " );
        Tutorial.instance.touchEndFeedback(correctGrid);
        return newPos;
    }

    /// <summary>
    /// Same nearest-to-shadow search as PetMovement.selectPosition, starting from the current grid.
    /// </summary>
    private Grid selectGrid()
    {
        Vector3 newPos = petControlled.grid.mAttribute.position;
        Vector3 playerPos = petControlled.Shadow.transform.position;
        Grid newGrid = petControlled.grid;

        float moveDistance = Vector3.Distance(playerPos, newPos);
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
        return newGrid;
    }

}
