/*
 * Holds an up-arrow character constant and nothing else.
 */
using UnityEngine;

public class Characher
{
    public const char upArrow = '↑';

    public Characher()
    {
    }
}
