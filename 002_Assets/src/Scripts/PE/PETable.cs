/*
 * Holds the effect prefab path prefix and the normal and boss death effect names.
 */
using UnityEngine;

public class PETable
{

	public const string PERoot = "Prefabs/Pet/VFX/";

	public const string PEDeath = "fx_082";
    public const string PEDeathBoss = "fx_082_BOSS";
}
