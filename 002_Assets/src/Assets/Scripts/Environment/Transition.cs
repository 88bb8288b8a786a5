/*
 * Empty GameBase subclass with no members of its own.
 */
using UnityEngine;

public class Transition : GameBase{

}
