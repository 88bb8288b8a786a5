/*
 * Shared per-pet buff record: BuffState creates one, passes it to every added buff, treats
 * buffEffect[4] above zero as immunity and clears onetimeStateID each round.
 */
using System.Collections.Generic;

public class BuffInformation
{
    public AbstractPet target;
    public int moveState;
    public int stateMoveDirection;
    public int stateSpeedMoveDirection;
    public int stateInvisible;
    public List<int> additionalPropertyIds = new List<int>();
    //State ID that need to be kicked out
    public List<int> onetimeStateID = new List<int>();
    //4:Immunity(負)
    public int[] buffEffect = new int[5];

    public float[] noDmg = new float[] { 1, 1, 1, 1 };
    public int[] arrayAttribute;
}
