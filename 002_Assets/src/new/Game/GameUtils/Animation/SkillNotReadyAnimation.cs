/*
 * Shows a skill-not-ready label containing the remaining cooldown. After one second it moves the
 * label up by 0.6 of NGUIWidth over two seconds, then releases it.
 */
using UnityEngine;

public class SkillNotReadyAnimation : GameBase
{
	private UILabel label;
	public int skillCD;

	private void Start(){
		label = GetComponent<UILabel>();
		Invoke("anim", 1F);
		label.text = ChineseConfig.SkillNotReady[UIClass.LanguangType][0] + skillCD.ToString() + ChineseConfig.SkillNotReady[UIClass.LanguangType][1];
	}
	private void anim(){
		Animation3D.create (transform, Vector3.zero, new Vector3 (0F, Physics3D.NGUIWidth * 0.6F, 0F),2F, "animFinish", null, true);
	}
	private void animFinish(){
		sim.release (transform);
	}
}
