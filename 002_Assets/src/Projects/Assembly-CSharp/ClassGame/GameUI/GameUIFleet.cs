/*
 * Fleet panel buttons play the click sound, except after game over, when clicks are ignored.
 */
using UnityEngine;

public class GameUIFleet : GameUIBase
{
    void Start()
    {
        bindButtons(transform);
    }

    protected override void buttonClick(GameObject button)
    {
        if (GameController.instance.GameState == EGameState.GameOver)
            return;
        base.buttonClick(button);
    }


}
