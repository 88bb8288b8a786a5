/*
 * Creates a textured skill marker on a grid and keeps it spinning. init spawns the SkillBg prefab
 * just above the grid's position, scales it up and applies the skill texture; Start then begins a
 * looping rotation and adds a repeating blink only when animType is FlashingAndRotate.
 */
using UnityEngine;

public class SkillBackgroundAnim : BlinkAnimation
{
	public EAnimationTypeBlink animType = EAnimationTypeBlink.Rotate;

	public static SkillBackgroundAnim init (SkillInformation skillInfo, Grid targetGrid, ESkillTarget effectTarget)
	{
		GameObject obj = ResourceCenter.create ("SkillBg");
		obj.transform.localPosition = targetGrid.mAttribute.position + new Vector3 (0, 0.02F, 0F);
		obj.transform.localScale = Vector3.one * 200F;
		SkillBackgroundAnim bg = obj.AddComponent<SkillBackgroundAnim> ();
		GameBase.sim.setTexture (obj.transform, ResourceCenter.createTexture ("skill"));
		return bg;
	}

	void Start ()
	{
		float rate = 0.8F;
		if (animType == EAnimationTypeBlink.FlashingAndRotate) {
			// The first blink comes after 0.8 seconds and then every 0.8 seconds.
			InvokeRepeating ("blink", rate, rate);
			rotate ();
		} else {
			rotate ();
		}
	}

	void rotate ()
	{
		// An existing TweenRotation is destroyed first, so only one rotation tween drives the
		// object; the new one turns 360 degrees about y every 10 seconds and loops.
		TweenRotation rt = gameObject.GetComponent<TweenRotation> ();
		if (rt) {
			NGUITools.Destroy (rt);
		}
		rt = gameObject.AddComponent<TweenRotation> ();
		rt.from = Vector3.zero;
		rt.to = new Vector3 (0F, 360F, 0F);
		rt.duration = 10F;
		rt.style = UITweener.Style.Loop;
	}
}
