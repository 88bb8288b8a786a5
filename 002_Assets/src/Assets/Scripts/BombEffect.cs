/*
 * Spawns the "fx_086" effect prefab at a position and attaches DestroySelf with a one-second delay
 * so the effect removes itself.
 */
using UnityEngine;

public class BombEffect : GameBase
{
	public BombEffect()
	{
	}

	public static GameObject create(Vector3 pos)
	{
		string name = "BombEffect";
		name = "fx_086";
		GameObject bombEffect = ResourceCenter.create(name, "bombEffect");
		bombEffect.transform.localPosition = pos;
		DestroySelf ds = bombEffect.AddComponent<DestroySelf>();
		ds.delTime = 1f;
		return bombEffect;
	}
}
